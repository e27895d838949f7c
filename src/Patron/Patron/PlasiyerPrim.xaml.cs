/*
 * Shows a PlasiyerPrim report. Getir downloads PlasiyerPrimModel rows from a server whose host,
 * port and login come from the first stored Ayar record, keeps them in PlasiyerPrimModelListesi
 * and binds them to listView. The column tap handlers and the search bar build new lists from that
 * stored list, so sorting and filtering never fetch again. Each time the page appears, Kontrol
 * checks connectivity and compares the server's OnlineKod with the stored one, and ends the
 * process if they differ. The quick-access icon shows whether this report's key is in the list
 * HizliErisimGetir returns.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerPrim : ContentPage
    {
        /// <summary>
        /// Sort direction flags, one per column. Each handler sorts ascending while its flag is
        /// true and then flips it, so taps alternate between ascending and descending. Because the
        /// flags are static, they keep their state across instances of this page.
        /// </summary>
        private static bool isAscendingPlasiyerKodu = true;
        private static bool isAscendingPlasiyerAdı = true;
        private static bool isAscendingSatışTutarıAna = true;
        private static bool isAscendingPrimTutarıAna = true;
        private static bool isAscendingSatışTutarıAlternatif = true;
        private static bool isAscendingPrimTutarıAlternatif = true;
        /// <summary>
        /// Holds the last downloaded rows. Sorting and filtering only build new lists from it and
        /// never change it. It stays empty until a call to Getir succeeds.
        /// </summary>
        public List<PlasiyerPrimModel> PlasiyerPrimModelListesi = new List<PlasiyerPrimModel>();
        /// <summary>
        /// Alternation state for row shading, flipped on every Cell_OnAppearing call.
        /// </summary>
        bool isRowEven;
        SearchBar searchBar;
        public PlasiyerPrim()
        {
            InitializeComponent();

            {
                BtnGetir.Clicked += BtnGetir_Clicked;
                // At construction an empty key is passed. The icon state depends only on whether
                // this report's key is in the returned list.
                SetHizliErisim("");
            }
        }
        async void PlasiyerKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerKodu)
            {

                // Sorts the full list, not what is currently shown, so an active search filter is
                // replaced by all the rows in sorted order.
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.PlasiyerKodu).ToList();
            }
            else
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.PlasiyerKodu).ToList();

            }
            isAscendingPlasiyerKodu = !isAscendingPlasiyerKodu;
        }
        async void PlasiyerAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerAdı)
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.PlasiyerAdı).ToList();
            }
            else
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.PlasiyerAdı).ToList();

            }
            isAscendingPlasiyerAdı = !isAscendingPlasiyerAdı;
        }
        async void SatışTutarıAnaTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarıAna)
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.SatışTutarıAna).ToList();
            }
            else
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.SatışTutarıAna).ToList();

            }
            isAscendingSatışTutarıAna = !isAscendingSatışTutarıAna;
        }
        async void PrimTutarıAnaTapped(object sender, EventArgs e)
        {
            if (isAscendingPrimTutarıAna)
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.PrimTutarıAna).ToList();
            }
            else
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.PrimTutarıAna).ToList();

            }
            isAscendingPrimTutarıAna = !isAscendingPrimTutarıAna;
        }
        async void SatışTutarıAlternatifTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarıAlternatif)
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.SatışTutarıAlternatif).ToList();
            }
            else
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.SatışTutarıAlternatif).ToList();

            }
            isAscendingSatışTutarıAlternatif = !isAscendingSatışTutarıAlternatif;
        }
        async void PrimTutarıAlternatifTapped(object sender, EventArgs e)
        {
            if (isAscendingPrimTutarıAlternatif)
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.PrimTutarıAlternatif).ToList();
            }
            else
            {

                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.PrimTutarıAlternatif).ToList();

            }
            isAscendingPrimTutarıAlternatif = !isAscendingPrimTutarıAlternatif;
        }
        async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Assumes the first modal page is a MasterDetail. Whatever argument is passed, the
            // returned list is searched for this report's key, and null means the key is absent.
            string _HIZLIERISIM = (await (Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu.ToString()).FirstOrDefault();
            if (_HIZLIERISIM != null)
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
        void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }
        void Cell_OnAppearing(object sender, EventArgs e)
        {

            var viewCell = (ViewCell)sender;
            if (viewCell.View != null)
            {
                // Only cells still at the default color are shaded, so a recycled cell keeps the
                // color from its first appearance. Shading follows the order in which cells
                // appear, not the item index, so scrolling back can give two neighbouring rows the
                // same color.
                if (viewCell.View.BackgroundColor == Color.Default)
                {
                    if (isRowEven)
                    {
                        viewCell.View.BackgroundColor = Color.White;
                    }
                    else
                    {
                        viewCell.View.BackgroundColor = Color.Azure;
                    }
                }
            }
            // The flag is flipped even when View is null, so such a cell still shifts the
            // alternation.
            isRowEven = !isRowEven;
        }
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // Case-insensitive substring match on PlasiyerKodu or PlasiyerAdı. For
                    // example, typing "ab" keeps a row whose name is "Abc".
                    listView.ItemsSource = PlasiyerPrimModelListesi.Where(x => x.PlasiyerKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.PlasiyerAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    // Empty or cleared text restores the full list in download order, which drops
                    // any sort.
                    listView.ItemsSource = PlasiyerPrimModelListesi;
                }
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimModelListesi;
            }
        }
        protected async override void OnAppearing()
        {

            // Kontrol is not awaited, so base.OnAppearing runs and the page is usable while the
            // check is still in progress.
            Kontrol();
            base.OnAppearing();
        }
        async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> listem_;
                listem_ = await App.Database.VerileriGetirAsync();
                var http = new HttpClient();
                http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port pass through Sifrele.DBTdecrypt. First() throws if there are no
                // settings records, and the catch below turns that into the alert.
                string mail_url_ = @"http://" + (Sifrele.DBTdecrypt(listem_.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(listem_.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3" + @"/?user=" + listem_.First().login_kul_adi + "&sifre=" + listem_.First().login_sifre);
                var _VeritabaniKordinati = await http.GetStringAsync(mail_url_);
                KullaniciModel kod = JsonConvert.DeserializeObject<KullaniciModel>(_VeritabaniKordinati);
                // The session check is skipped for one specific decrypted host value.
                if (Sifrele.DBTdecrypt(listem_.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // If the server's OnlineKod differs from the locally stored one, the process
                    // ends once the alert is dismissed.
                    if (kod.OnlineKod != listem_.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                    // Any failure in reading settings, the request or deserialization ends up
                    // here, and the session check is then skipped.
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }
            }
        }
        async void Getir()
        {
            try
            {
                {
                    List<Ayar> listem_;
                    listem_ = await App.Database.VerileriGetirAsync();
                    var http = new HttpClient();
                    http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Uses the same server and credentials as Kontrol, with PlasiyerKodu sent
                    // empty.
                    string mail_url_ = @"http://" + (Sifrele.DBTdecrypt(listem_.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(listem_.First().Port) + "/api/EkoYeni/PATRONPlasiyerPrimRaporu" + @"/?&PlasiyerKodu=&user=" + listem_.First().login_kul_adi + "&sifre=" + listem_.First().login_sifre);

                    string _CevapStr = await http.GetStringAsync(mail_url_);
                    // The list is replaced only on success. A failed request leaves the previous
                    // list in place.
                    PlasiyerPrimModelListesi = JsonConvert.DeserializeObject<List<PlasiyerPrimModel>>(_CevapStr);
                }
            }
            catch (Exception)
            {

                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }

            // Runs after both success and failure, so the view shows either the new rows or the
            // earlier list, which is empty if the first fetch fails.
            listView.ItemsSource = PlasiyerPrimModelListesi;
        }
    }
}
