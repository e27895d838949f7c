/*
 * Shows stock records returned by an HTTP API in `listView`, where the API host and port come from
 * decrypted local settings. Clicking `BtnGetir` runs `Getir`, which replaces
 * `SatisFiyatiMaliyetindenDusukStoklarModelListesi`; the sort and search handlers both read that
 * field, so they only show data after a fetch. Each time the page appears, `Kontrol` compares an
 * online code from the server with the stored one and can end the process. The handlers also shade
 * rows alternately and set a quick-access icon from a list supplied by the master page.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisFiyatiMaliyetindenDusukStoklar : ContentPage
    {
        /// <summary>
        /// These flags are static, so the sort direction carries over to new instances of this
        /// page. Each tap sorts in the current direction and then flips the flag: the first tap
        /// sorts ascending and the second sorts descending.
        /// </summary>
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingSatışFiyatı = true;
        private static bool isAscendingMaliyet = true;
        private static bool isAscendingSonAlışFiyatı = true;

        /// <summary>
        /// Sorts the full loaded list, not what is on screen, so a sort drops any search filter
        /// even though the search text stays in the bar.
        /// </summary>
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu == true)
            {
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            isAscendingStokKodu = !isAscendingStokKodu;
        }
        
        private async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı == true)
            {
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = !isAscendingStokAdı;
        }
        
        /// <summary>
        /// Same toggle as the other sort handlers, using the default ordering of the `SatışFiyatı`
        /// values.
        /// </summary>
        private async void SatışFiyatıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışFiyatı == true)
            {
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.OrderBy(x => x.SatışFiyatı).ToList();
            }
            else
            {
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.OrderByDescending(x => x.SatışFiyatı).ToList();
            }
            isAscendingSatışFiyatı = !isAscendingSatışFiyatı;
        }
        
        private async void MaliyetTapped(object sender, EventArgs e)
        {
            if (isAscendingMaliyet == true)
            {
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.OrderBy(x => x.Maliyet).ToList();
            }
            else
            {
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.OrderByDescending(x => x.Maliyet).ToList();
            }
            isAscendingMaliyet = !isAscendingMaliyet;
        }
        
        private async void SonAlışFiyatıTapped(object sender, EventArgs e)
        {
            if (isAscendingSonAlışFiyatı == true)
            {
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.OrderBy(x => x.SonAlışFiyatı).ToList();
            }
            else
            {
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.OrderByDescending(x => x.SonAlışFiyatı).ToList();
            }
            isAscendingSonAlışFiyatı = !isAscendingSonAlışFiyatı;
        }

        /// <summary>
        /// Passes this page's enum name; the icon state is decided in `SetHizliErisim`.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(Enums.SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The list is requested from the first page on the modal stack, cast to
            // `MasterDetail`.
            var _hızlıerisimler = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as DranoTor.MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);
            // The icon shows `DOLU` when the returned list contains this page's name and `BOS`
            // otherwise; `ClassId` holds the same word as the image.
            if (_hızlıerisimler.FirstOrDefault(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu.ToString()) != null)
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
        
        public SatisFiyatiMaliyetindenDusukStoklar()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            // Called with an empty string, but the icon still depends only on whether this page's
            // name is in the returned list.
            SetHizliErisim("");
        }

        /// <summary>
        /// Flips on every cell appearance, so the shading follows the order in which cells appear,
        /// not their row index.
        /// </summary>
        bool isRowEven;
        SearchBar searchBar;
        public List<Modull.SatisFiyatiMaliyetindenDusukStoklarModel> SatisFiyatiMaliyetindenDusukStoklarModelListesi = new List<Modull.SatisFiyatiMaliyetindenDusukStoklarModel>();

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }

        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            var cell = (ViewCell)sender;
            if (cell.View != null)
            {
                // `new Color()` is the default value, so only views with no colour set yet are
                // shaded. Views that already have a colour keep it.
                if (cell.View.BackgroundColor == new Color())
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
            // Flips even when `View` is null, so such a cell still counts toward the alternation.
            isRowEven = !isRowEven;
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {

            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                // Null or empty text restores the full list.
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // Matches case-insensitively as a substring of the code or the name, always
                    // against the full list. For example, "ab" matches a code "XAB1". Each
                    // keystroke filters from scratch.
                    listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi;
                }
            }
            else
            {
                // When nothing is bound yet, the full list (empty before any fetch) is bound
                // without filtering.
                listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi;
            }
        }

        protected override async void OnAppearing()
        {
            // `Kontrol` is not awaited, so `base.OnAppearing` runs while the check continues.
            Kontrol();
            base.OnAppearing();
        }
        private async void Kontrol()
        {
            // Offline: shows an alert and stops here, with no server check.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }
            try
            {
                List<Modull.Ayar> liste = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Builds the URL from the decrypted host and port of the first stored settings
                // row, with the login name and password in the query. `First()` throws if there
                // are no settings; the catch below swallows it.
                var adres = "http://" + Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/" + "?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                string _result = await client.GetStringAsync(adres);
                var Cihazonlinekodu = Newtonsoft.Json.JsonConvert.DeserializeObject<Modull.KullaniciModel>(_result);
                string onlinekodu = Cihazonlinekodu.OnlineKod;
                var veritabaniyolu = Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu);//Kayıtlı veri tabanı yolu.
                // When the server's online code differs from the stored one, the process is
                // killed, unless the decrypted address equals this fixed literal.
                if (veritabaniyolu != "203.0.113.10" && onlinekodu != liste.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Any failure in reading settings, the request or the JSON shows an alert and keeps the
        /// previous list.
        /// </summary>
        private async void Getir()
        {
            try
            {
                List<Modull.Ayar> liste = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var adres = "http://" + Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/PATRONSatisFiyatiMaliyetindenDusukStoklar/" + "?&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                string _result = await client.GetStringAsync(adres);
                // Replacing the field means later sorts and searches work on the new data.
                SatisFiyatiMaliyetindenDusukStoklarModelListesi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Modull.SatisFiyatiMaliyetindenDusukStoklarModel>>(_result);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after both success and failure, so a failed fetch shows the previous list
            // (empty at first).
            listView.ItemsSource = SatisFiyatiMaliyetindenDusukStoklarModelListesi;
        }
    }
}
