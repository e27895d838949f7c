/*
 * A Xamarin.Forms page that fetches stock records for a chosen date from a server and shows them
 * in a list, with sorting, search filtering, alternating row colours and a quick-access icon.
 * Getir reads the first stored connection record, decrypts its host and port, requests JSON and
 * replaces EksiSeviyeyeDusenStoklarListesi before binding it to listView. The sort and filter
 * handlers build new lists from that field and never change it. Each time the page appears, the
 * date is reset to today and Kontrol checks connectivity and the login session, ending the process
 * when the session code no longer matches.
 */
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
    public partial class EksiSeviyeyeDusenler : ContentPage
    {
        /// <summary>
        /// Flips on every appearing cell, so the colours alternate in the order cells appear, not
        /// by item index.
        /// </summary>
        bool isRowEven;
        private SearchBar searchBar;
        /// <summary>
        /// These flags are static, so sort direction carries over between instances of this page.
        /// </summary>
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingDepoAdı = true;
        private static bool isAscendingEldekiMiktar = true;
        /// <summary>
        /// Getir replaces this list as a whole; the sort and search handlers only read it.
        /// </summary>
        public List<EksiSeviyeyeDusenStoklar> EksiSeviyeyeDusenStoklarListesi = new List<EksiSeviyeyeDusenStoklar>();
        public EksiSeviyeyeDusenler()
        {
            
            InitializeComponent();

            BtnGetir.Clicked += BtnGetir_Clicked;

            // With an empty key, the icon's first state comes only from whether the returned list
            // already holds this page's key.
            SetHizliErisim("");
        }
        private async void StokKoduTapped(object sender, EventArgs e)
        {

            // Sorts the full list rather than the current ItemsSource, so an active search filter
            // is dropped when a header is tapped.
            if (isAscendingStokKodu) { 

             listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            // Flips the direction after each tap: the first tap sorts ascending, the next
            // descending, and so on.
            isAscendingStokKodu = isAscendingStokKodu ? false : true;

        }
        private async void StokAdıTapped(object sender, EventArgs e)
        {


            if (isAscendingStokAdı)
            {
                listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = isAscendingStokAdı ? false : true;

        }
        private async void DepoAdıTapped(object sender, EventArgs e)
        {


            if (isAscendingDepoAdı)
            {
                listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi.OrderBy(x => x.DepoAdı).ToList();
            }
            else
            {
                listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi.OrderByDescending(x => x.DepoAdı).ToList();
            }
            isAscendingDepoAdı = isAscendingDepoAdı ? false : true;

        }
        private async void EldekiMiktarTapped(object sender, EventArgs e)
        {


            if (isAscendingEldekiMiktar)
            {
                listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi.OrderBy(x => x.EldekiMiktar).ToList();
            }
            else
            {
                listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi.OrderByDescending(x => x.EldekiMiktar).ToList();
            }
            isAscendingEldekiMiktar = isAscendingEldekiMiktar ? false : true;

        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's enum name as the key; the icon then shows whether the returned
            // list includes it.
            SetHizliErisim(DranoTor.Enums.SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Treats the first modal page as MasterPage.MasterDetail and awaits its list of
            // quick-access keys.
            var result = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);


            // The icon is set to DOLU when this page's key is in the result and to BOS otherwise;
            // ClassId records the same state as the image.
            if (result.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu.ToString()).FirstOrDefault() != null)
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
                // Only colours a view that has no background yet, so a reused cell keeps the
                // colour it got first.
                if (cell.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                        cell.View.BackgroundColor = Color.White;
                    else
                        cell.View.BackgroundColor = Color.Azure;
                }
            }
            // Flips even when the view is null, so every appearing cell counts toward the
            // alternation.
            isRowEven = !isRowEven;
        }
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                // Matching is a case-insensitive substring test on StokKodu or StokAdı; for
                // example, "ab" matches "XAB-1". Empty text restores the full list.
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                    listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi.Where((x) => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                else
                    listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi;
            }
            else
            {
                // When nothing is bound yet, the full list is bound whatever the search text is.
                listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi;
            }
        }

        protected async override void OnAppearing()
        {
            // Each appearance resets the picker to today, replacing any date chosen earlier.
            PickerBaslama.Date = DateTime.Now.Date;
            // Not awaited, so the page finishes appearing while the session check runs.
            Kontrol();
            base.OnAppearing();
        }
        private async void Kontrol()
        {
            if (CrossConnectivity.Current.IsConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                // Without a connection, only the alert is shown and no request is made.
                return;
            }
            else
            {
                try
                {
                var list = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();

                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The host and port are stored encrypted and are decrypted before the URL is
                // built; the first stored record also supplies the login.
                string url = "http://" + Sifrele.DBTdecrypt(list.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(list.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + list.First().login_kul_adi + "&sifre=" + list.First().login_sifre;
                string content = await client.GetStringAsync(url);
                var Kullanici = JsonConvert.DeserializeObject<KullaniciModel>(content);
                // For every host except this one fixed address, a session code that differs from
                // the stored one shows a warning and then ends the process.
                if (Sifrele.DBTdecrypt(list.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (Kullanici.OnlineKod != list.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                    // Any failure, such as no stored record, a network error or bad JSON, ends
                    // here with one generic alert.
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }
            }
        }
        private async void Getir()
        {
            try
            {
                var list = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();

                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The date is sent as yyyyMMdd: a four-digit year, then a two-digit month and a
                // two-digit day, with no separators.
                string url = "http://" + Sifrele.DBTdecrypt(list.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(list.First().Port) + "/api/EkoYeni/PATRONEksiSeviyeyeDusenStoklar/?&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&user=" + Uri.EscapeDataString(list.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(list.First().login_sifre ?? "");
                string content = await client.GetStringAsync(url);
                // Runs only on success; after a failure the earlier list stays in place.
                EksiSeviyeyeDusenStoklarListesi = JsonConvert.DeserializeObject<List<EksiSeviyeyeDusenStoklar>>(content);
            }
            catch (Exception)
            {

                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after the catch as well, so the list is rebound even after a failure, and any
            // search filter or sort order is cleared.
            listView.ItemsSource = EksiSeviyeyeDusenStoklarListesi;
        }
    }
}
