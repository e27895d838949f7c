/*
 * A page that loads stock cost rows over HTTP and shows them in a list view. The user can sort the
 * rows by tapping one of four column headers and can filter them by code or name. The server host
 * and port come from the first locally stored record and are decrypted; the stored login is added
 * to the query string. Each time the page appears, it checks connectivity and compares the
 * account's online code with the server's, killing the process on a mismatch. Sorting, filtering
 * and loading all read or replace StokMaliyetModelListesi, which starts empty until Getir fills
 * it.
 */
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HareketGormeyenStoklar : ContentPage
    {

        /// <summary>
        /// The full, unfiltered result set that the sort and filter handlers work from. Getir
        /// replaces it as a whole.
        /// </summary>
        public List<StokMaliyetModel> StokMaliyetModelListesi = new List<StokMaliyetModel>();

        /// <summary>
        /// Flipped each time a cell appears, so which rows get which color depends on the order in
        /// which cells appear.
        /// </summary>
        bool isRowEven = false;
        private SearchBar searchBar;
        /// <summary>
        /// These flags are static, so the sort direction carries over to new instances of this
        /// page. Each is flipped after use, so the first tap on a header sorts ascending and the
        /// second sorts descending.
        /// </summary>
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı= true;
        private static bool isAscendingSatışFiyatı = true;
        private static bool isAscendingMaliyet = true;

        public HareketGormeyenStoklar()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            // The argument is an empty string, but the result is still searched for this page's
            // own name, so the icon shows the current quick-access state.
            SetHizliErisim("");
        }

        private  async void StokKoduTapped(object sender, EventArgs e)
        {
            // Sorts the full list rather than the shown items, so tapping a header drops any
            // active search filter.
            if (isAscendingStokKodu)
                listView.ItemsSource = StokMaliyetModelListesi.OrderBy(x => x.StokKodu).ToList();
            
            else
                listView.ItemsSource = StokMaliyetModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            
            isAscendingStokKodu = !isAscendingStokKodu;
        }

        private async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
                listView.ItemsSource = StokMaliyetModelListesi.OrderBy(x => x.StokAdı).ToList();
            else
                listView.ItemsSource = StokMaliyetModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            isAscendingStokAdı = !isAscendingStokAdı;
        }
        private async void SatışFiyatıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışFiyatı)
                listView.ItemsSource = StokMaliyetModelListesi.OrderBy(x => x.SatışFiyatı).ToList();
            else
                listView.ItemsSource = StokMaliyetModelListesi.OrderByDescending(x => x.SatışFiyatı).ToList();
            isAscendingSatışFiyatı = !isAscendingSatışFiyatı;
        }
        private async void MaliyetTapped(object sender, EventArgs e)
        {
            if (isAscendingMaliyet)
                listView.ItemsSource = StokMaliyetModelListesi.OrderBy(x => x.Maliyet).ToList();
            else
                listView.ItemsSource = StokMaliyetModelListesi.OrderByDescending(x => x.Maliyet).ToList();
            isAscendingMaliyet = !isAscendingMaliyet;
        }
        #region Hızlı Erisime Ekle
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's name to the master page and then refreshes the icon from what it
            // returns.
            SetHizliErisim(Enums.SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Takes the first modal page as the master page and fetches its quick-access entries.
            // If any entry equals this report's name, the filled icon is shown; otherwise the
            // empty one is.
            if ((((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu.ToString()).FirstOrDefault())) != null)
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

        #region VERI GETIRME
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }
        void Cell_OnAppearing(object sender, EventArgs e)
        {
            var c = (ViewCell)sender;
            if (c.View != null)
            {
                // Only views still at the default color are painted, so a view that already has a
                // color keeps it.
                if (c.View.BackgroundColor == default)
                {
                    if (isRowEven)
                    {
                        c.View.BackgroundColor = Color.White;
                    }
                    else
                    {
                        c.View.BackgroundColor = Color.Azure;
                    }
                }
            }
            // Flipped even when the cell has no view, so the alternation counts every appearing
            // cell.
            isRowEven = !isRowEven;
        }
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            // Before any data is shown, the full list is assigned whatever the search text is.
            if (listView.ItemsSource != null)
            {
                // Case-insensitive substring match on either code or name. For example, "ab"
                // matches a code of "XAB1".
                if (searchBar != null && searchBar.Text != null && searchBar.Text!= "")
                    listView.ItemsSource = StokMaliyetModelListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                else
                    listView.ItemsSource = StokMaliyetModelListesi;
            }
            else
            {
                listView.ItemsSource = StokMaliyetModelListesi;
            }
        }
        #endregion
        #region Kontrol
        protected override async void OnAppearing()
        {
            // Not awaited, so base.OnAppearing runs before the connectivity and session check
            // finishes.
            Kontrol();
            base.OnAppearing();
        }
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                    var liste = await App.Database.VerileriGetirAsync();
                    var client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Built from the first stored record. If the local store is empty, First
                    // throws, and the catch below shows the alert.
                    var uri = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                    var json = await client.GetStringAsync(uri);
                    var data = Newtonsoft.Json.JsonConvert.DeserializeObject<KullaniciModel>(json);

                    // The session comparison is skipped for this one host. For any other host, a
                    // differing online code means the account is signed in elsewhere, and the app
                    // ends its own process.
                    if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && data.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                catch (Exception)
                {
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }
            }
        }
        #endregion
        #region Get Ve Set
        private async void Getir()
        {
            try
            {
                var liste = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Uses the same first-record host, port and credentials as Kontrol, but calls the
                // stock cost endpoint instead.
                var uri = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/PATRONStokMaliyet/?&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var json = await client.GetStringAsync(uri);
                StokMaliyetModelListesi = JsonConvert.DeserializeObject<List<StokMaliyetModel>>(json);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after the catch too, so when a fetch fails the previously loaded list, or the
            // empty one, is shown again.
            listView.ItemsSource = StokMaliyetModelListesi;
        }
        #endregion
    }
}
