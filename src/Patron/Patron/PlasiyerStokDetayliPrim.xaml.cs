/*
 * Shows a report of PlasiyerPrimRaporuStokDetayliModel rows in listView. Getir loads those rows
 * over HTTP into PlasiyerPrimRaporuStokDetayliModelListesi, and every other handler rebinds
 * listView from that same list. Column tap handlers sort it by one field, switching direction on
 * each tap. OnFilterTextChanged narrows it by PlasiyerKodu or PlasiyerAdı. Because each of these
 * starts from the full list, sorting drops an active filter and a new filter drops the sort. Each
 * time the page appears, Kontrol checks connectivity and the session code, and SetHizliErisim sets
 * the quick-access icon.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Net.Http;
using System.Runtime.InteropServices.ComTypes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using System.Collections.Generic;
using DranoTor.Enums;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerStokDetayliPrim : ContentPage
    {
        /// <summary>
        /// These direction flags are static, so every instance of this page shares them and the
        /// last direction is kept after the page is reopened; true means the next tap on that
        /// column sorts ascending.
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
        /// Parity toggle used by Cell_OnAppearing to alternate row colours; it flips once per cell
        /// appearance and is never reset here.
        /// </summary>
        bool isRowEven;
        SearchBar searchBar;
        /// <summary>
        /// The full fetched result, replaced as a whole by Getir; sorting and filtering only
        /// produce new lists from it, so it keeps the server order.
        /// </summary>
        public List<Modull.PlasiyerPrimRaporuStokDetayliModel> PlasiyerPrimRaporuStokDetayliModelListesi = new List<Modull.PlasiyerPrimRaporuStokDetayliModel>();
        public PlasiyerStokDetayliPrim()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            // Sets the initial icon state by passing an empty key to the master page's lookup.
            SetHizliErisim("");
        }
        private async void TarihTapped(object sender, System.EventArgs e)
        {
            // Example: the first tap on this column sorts by Tarih ascending, the second tap
            // descending, the third ascending again.
            if (isAscendingTarih)
            {
                // Each sort orders a fresh copy of the full list, so any search filter shown
                // before the tap is discarded.
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.Tarih).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.Tarih).ToList();
            }
            // Flips the flag so the next tap reverses the order; each handler below follows the
            // same pattern with its own flag.
            isAscendingTarih = isAscendingTarih == true ? false : true;
        }

        private async void PlasiyerKoduTapped(object sender, System.EventArgs e)
        {
            if (isAscendingPlasiyerKodu)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.PlasiyerKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.PlasiyerKodu).ToList();
            }
            isAscendingPlasiyerKodu = isAscendingPlasiyerKodu == true ? false : true;
        }

        private async void PlasiyerAdıTapped(object sender, System.EventArgs e)
        {
            if (isAscendingPlasiyerAdı)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.PlasiyerAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.PlasiyerAdı).ToList();
            }
            isAscendingPlasiyerAdı = isAscendingPlasiyerAdı == true ? false : true;
        }

        private async void StokKoduTapped(object sender, System.EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            isAscendingStokKodu = isAscendingStokKodu == true ? false : true;
        }

        private async void StokAdıTapped(object sender, System.EventArgs e)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = isAscendingStokAdı == true ? false : true;
        }

        private async void SatışTutarıTapped(object sender, System.EventArgs e)
        {
            if (isAscendingSatışTutarı)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.SatışTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.SatışTutarı).ToList();
            }
            isAscendingSatışTutarı = isAscendingSatışTutarı == true ? false : true;
        }

        private async void PrimTutarıTapped(object sender, System.EventArgs e)
        {
            if (isAscendingPrimTutarı)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.PrimTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.PrimTutarı).ToList();
            }
            isAscendingPrimTutarı = isAscendingPrimTutarı == true ? false : true;
        }

        /// <summary>
        /// StokMiktar sort; like the others, it does not reset the other columns' flags, so each
        /// column keeps its own direction.
        /// </summary>
        private async void StokMiktarTapped(object sender, System.EventArgs e)
        {
            if (isAscendingStokMiktar)
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderBy(x => x.StokMiktar).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.OrderByDescending(x => x.StokMiktar).ToList();
            }
            isAscendingStokMiktar = isAscendingStokMiktar == true ? false : true;
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's SAYFALAR key, and SetHizliErisim then updates the icon from the
            // list that comes back.
            SetHizliErisim(SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Relies on the first page of the modal stack being a MasterPage.MasterDetail, because
            // HizliErisimGetir is called on the result of that cast.
            var ListeHizliErisim = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);
            // The icon shows DOLU when this page's key appears in the returned list and BOS
            // otherwise; ClassId carries the same state as a string.
            if (ListeHizliErisim.Where(x => x == SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu.ToString()).FirstOrDefault() != null)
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
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            ViewCell cell = (ViewCell)sender;
            if (cell.View != null)
            {
                // Only cells that still have the default background get painted, so a recycled
                // cell keeps the colour it was given first.
                if (cell.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                    {
                        cell.View.BackgroundColor = Color.White;
                    }
                    else
                    {
                        cell.View.BackgroundColor = Color.Azure;
                    }
                }
            }
            // The parity flips even when the colour was left unchanged, so the white and azure
            // pattern follows the order in which cells appear, not their positions in the list.
            isRowEven = !isRowEven;
        }
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                // Null or empty search text restores the whole list.
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // Case-insensitive substring match on PlasiyerKodu or PlasiyerAdı, always
                    // applied to the full list; for example, the text "ab" matches a code "XAB1".
                    listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi.Where(x => (x.PlasiyerKodu.ToLower()).Contains(searchBar.Text.ToLower()) ||
                                                                                           (x.PlasiyerAdı.ToLower()).Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi;
                }
            }
            else
            {
                // With nothing bound yet, the full list is bound regardless of the text.
                listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi;
            }
        }
        protected async override void OnAppearing()
        {
            // Kontrol is not awaited, so base.OnAppearing runs while the connectivity and session
            // checks are still in progress.
            Kontrol();
            base.OnAppearing();
        }
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                // değilsek erişemeyiz..
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Modull.Ayar> VeriListesi = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The host and port are stored encrypted and decrypted with DBTdecrypt; the URL is
                // built from the first stored Ayar record.
                var _Uri = "http://" + Modull.Sifrele.DBTdecrypt(VeriListesi.First().VeriTabaniYolu)
                    + ":" + Modull.Sifrele.DBTdecrypt(VeriListesi.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user="
                    + VeriListesi.First().login_kul_adi + "&sifre=" + VeriListesi.First().login_sifre;
                Modull.KullaniciModel content = JsonConvert.DeserializeObject<Modull.KullaniciModel>(await client.GetStringAsync(_Uri));
                // The session comparison is skipped when the decrypted host equals this fixed
                // address.
                if (Modull.Sifrele.DBTdecrypt(VeriListesi.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A server OnlineKod that differs from the locally stored one leads to the
                    // alert and then to ending the process.
                    if (content.OnlineKod != VeriListesi.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        // Killing the process ends the app right after the alert is dismissed.
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                }
            }
        }
        private async void Getir()
        {
            try
            {
                List<Modull.Ayar> VeriListesi = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // PlasiyerKodu is sent empty, so the request applies no code filter on the client
                // side.
                var _Uri = "http://" + Modull.Sifrele.DBTdecrypt(VeriListesi.First().VeriTabaniYolu)
                    + ":" + Modull.Sifrele.DBTdecrypt(VeriListesi.First().Port) + "/api/EkoYeni/PATRONPlasiyerPrimRaporuStokDetayli/?&PlasiyerKodu=" +
                    "&user=" + VeriListesi.First().login_kul_adi + "&sifre=" + VeriListesi.First().login_sifre;

                var content = await client.GetStringAsync(_Uri);
                // On success the list is replaced; an empty JSON array yields an empty list and an
                // empty view.
                PlasiyerPrimRaporuStokDetayliModelListesi = JsonConvert.DeserializeObject<List<Modull.PlasiyerPrimRaporuStokDetayliModel>>(content);
            }
            catch (Exception Ex)
            {
                // Any failure, including First() on an empty settings table, lands here, and the
                // previously loaded list is kept.
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs whether or not the fetch succeeded, so listView is rebound to the current list
            // and any sort or filter is cleared.
            listView.ItemsSource = PlasiyerPrimRaporuStokDetayliModelListesi;
        }
    }
}
