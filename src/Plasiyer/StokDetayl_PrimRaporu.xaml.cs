/*
 * Shows a salesperson commission report broken down by stock item, fetched as JSON from a server
 * whose host and port come decrypted from the first locally stored settings row. Getir fills
 * PlasiyerPrimRaporuStokDetayliModelListesi, and the sort and filter handlers build new lists from
 * it for listView. When the page appears, Kontrol checks connectivity and, for most hosts, whether
 * the server's OnlineKod for this login still matches the stored one; a mismatch ends the process.
 * SetHizliErisim sets the quick-access icon from the list of pages that MasterDetail reports.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StokDetaylıPrimRaporu : ContentPage
    {
        /// <summary>
        /// These direction flags are static, so every instance of this page shares them and a
        /// direction carries over when the page is opened again. Each handler sorts ascending when
        /// its flag is true and then flips it, so taps alternate ascending, descending, ascending.
        /// </summary>
        private static bool isAscendingTarih = true;
        private static bool isAscendingPlasiyerKodu = true;
        private static bool isAscendingPlasiyerAdı = true;
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingSatışTutarı = true;
        private static bool isAscendingPrimTutarı = true;
        private static bool isAscendingSatışTutarıAlternatif = true;
        private static bool isAscendingPrimTutarıAlternatif = true;
        private static bool isAscendingStokMiktar = true;

        /// <summary>
        /// Alternates the row colour in Cell_OnAppearing; it flips on every cell that appears, not
        /// only on cells it recolours.
        /// </summary>
        bool isRowEven;
        /// <summary>
        /// Starts empty, so sorting or filtering before the first fetch shows an empty list; Getir
        /// replaces the whole list on success.
        /// </summary>
        public List<PlasiyerPrimRaporuStokDetayliModel> PlasiyerPrimRaporuStokDetayliModelListesi = new List<PlasiyerPrimRaporuStokDetayliModel>();

        public StokDetaylıPrimRaporu()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            // Passes an empty page key, which only reads the current quick-access state for the
            // icon; the tap handler passes this page's key instead.
            SetHizliErisim("");
        }

        #region Sıralama
        async void TarihTapped(object sender, EventArgs e)
        {
            // Sorts the full fetched list, not what listView currently shows, so any active search
            // filter is dropped by sorting.
            if (isAscendingTarih)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.Tarih).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.Tarih).ToList();
            }
            isAscendingTarih = !isAscendingTarih;
        }

        async void PlasiyerKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerKodu)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.PlasiyerKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.PlasiyerKodu).ToList();
            }
            isAscendingPlasiyerKodu = !isAscendingPlasiyerKodu;
        }

        async void PlasiyerAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerAdı)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.PlasiyerAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.PlasiyerAdı).ToList();
            }
            isAscendingPlasiyerAdı = !isAscendingPlasiyerAdı;
        }

        async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            isAscendingStokKodu = !isAscendingStokKodu;
        }

        async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = !isAscendingStokAdı;
        }

        async void SatışTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarı)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.SatışTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.SatışTutarı).ToList();
            }
            isAscendingSatışTutarı = !isAscendingSatışTutarı;
        }

        async void PrimTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingPrimTutarı)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.PrimTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.PrimTutarı).ToList();
            }
            isAscendingPrimTutarı = !isAscendingPrimTutarı;
        }

        async void StokMiktarTapped(object sender, EventArgs e)
        {
            if (isAscendingStokMiktar)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.StokMiktar).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.StokMiktar).ToList();
            }
            isAscendingStokMiktar = !isAscendingStokMiktar;
        }
        #endregion     

        #region Hızlı Erişim
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Sends this page's key to HizliErisimGetir, then redraws the icon from the list that
            // call returns.
            SetHizliErisim(SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Takes the first modal page as the MasterDetail that owns quick-access data and
            // checks whether the returned keys include this page's key. The ClassId set below
            // mirrors the icon state, DOLU when present and BOS when absent.
            if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }
        #endregion

        void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }

        #region GridArkaPlanRengi
        /// <summary>
        /// Colours rows alternately: with isRowEven false the first cell gets Azure, the next
        /// White, and so on. Only views still at the default colour are painted, so a recycled view
        /// keeps the colour it got earlier.
        /// </summary>
        void Cell_OnAppearing(object sender, EventArgs e)
        {
            var c = (ViewCell)sender;
            if (c.View != null)
            {
                if (c.View.BackgroundColor == default(Color))
                {
                    if (isRowEven) c.View.BackgroundColor = Color.White;
                    else c.View.BackgroundColor = Color.Azure;
                }
            }

            isRowEven = !isRowEven;
        }
        #endregion

        #region Filter

        SearchBar searchBar;
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Kept in a field so the Where lambda below reads the current text when the list is
            // built.
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                // Matches the text case-insensitively against salesperson code or name only; stock
                // fields are not searched. Empty or null text restores the full list.
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi
                    .Where(x => x.PlasiyerKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.PlasiyerAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi;
                }
            }
            else
            {
                // With no source yet, the unfiltered list is bound whatever the text is.
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi;
            }
        }
        #endregion

        #region Veritabanı Kontrol
        protected override async void OnAppearing()
        {
            // Not awaited, so base.OnAppearing runs while the check is still in progress.
            Kontrol();
            base.OnAppearing();
        }
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                // Without a connection only the alert is shown; the session check is skipped until
                // the page appears again.
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                // First() throws on an empty settings table; the catch below turns that into the
                // generic alert.
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                System.Net.Http.HttpClient clientGiriş = new System.Net.Http.HttpClient();
                clientGiriş.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Host and port are stored encrypted and decrypted on each call; user name and
                // password travel as query parameters of the plain HTTP request.
                string vericontrol1 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?" + "user=" +
                liste.First().login_kul_adi + "&sifre=" +
                liste.First().login_sifre;
                KullaniciModel control = (KullaniciModel)JsonConvert.DeserializeObject(await clientGiriş.GetStringAsync(vericontrol1), typeof(KullaniciModel));
                // The OnlineKod comparison is skipped when the decrypted host equals this literal
                // address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A different OnlineKod from the server means another device has logged in to
                    // this account; after the alert the process is killed rather than navigating
                    // away.
                    if (control.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                    // Any failure, including network, decryption or JSON errors, ends in this one
                    // message, and the session check is not repeated.
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }
            }
        }
        #endregion

        private async void Getir()
        {
            try
            {
                // Builds its request the same way as Kontrol, but calls the stock-detailed
                // commission report endpoint.
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                System.Net.Http.HttpClient clientGiriş = new System.Net.Http.HttpClient();
                clientGiriş.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string vericontrol1 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/PLASIYERPlasiyerPrimRaporuStokDetayli/?" + "&user=" +
                                           liste.First().login_kul_adi + "&sifre=" +
                                           liste.First().login_sifre;
                string vericontrols = await clientGiriş.GetStringAsync(vericontrol1);

                // Replaces the list the sort and filter handlers read, so later sorts and searches
                // work on this result.
                PlasiyerPrimRaporuStokDetayliModelListesi = (List<PlasiyerPrimRaporuStokDetayliModel>)JsonConvert.DeserializeObject(vericontrols, typeof(List<PlasiyerPrimRaporuStokDetayliModel>));

            }
            catch (Exception)
            {
                // On failure the previous list stays in place, and the line below binds it again.
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs whether or not the fetch succeeded and binds the unfiltered list, so any search
            // text is no longer applied until it changes.
            listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi;
        }
    }
}
