/*
 * Shows a per-warehouse turnover report for a chosen date range. The range comes from the two date
 * pickers or from three preset buttons, and the presets also save it into the first Ayar settings
 * record. BtnGetir fetches the rows as JSON from an HTTP endpoint whose host, port and login come
 * from that same record, and keeps them in CiroRaporuDepoBazlıListesi. Column taps and the search
 * bar build new lists from that stored result and only swap the list view's ItemsSource, so the
 * fetched data itself is never reordered or trimmed. Each time the page appears, it checks
 * connectivity and compares the account's OnlineKod with the server's.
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
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CiroBilgisiDepoBazli : ContentPage
    {
        #region sıralama
        /// <summary>
        /// The sort flags are static, so every instance of this page shares them and they keep
        /// their state when the page is reopened. Each tap sorts in the current direction and then
        /// flips it, so the first tap on a column sorts ascending.
        /// </summary>
        static bool isAscendingDepoKodu = true;
        static bool isAscendingDepoAdı = true;
        static bool isAscendingSatışTutarı = true;
        #endregion
        /// <summary>
        /// Flipped for every cell that appears, so that neighbouring rows get alternating colours.
        /// </summary>
        bool isRowEven;
        SearchBar searchBar;
        /// <summary>
        /// Holds the last successful fetch and starts empty. Sorting and filtering read from it but
        /// never change it.
        /// </summary>
        public List<CiroRaporuDepoBazlı> CiroRaporuDepoBazlıListesi = new List<CiroRaporuDepoBazlı>();
        public CiroBilgisiDepoBazli()
        {

            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            Btn_GecenAy.Clicked += Btn_GecenAy_Clicked;
            Btn_BuAy.Clicked += Btn_BuAy_Clicked;
            Btn_Bugun.Clicked += Btn_Bugun_Clicked;
            // Sets the quick-access icon at construction using an empty argument. The tap handler
            // passes this page's SAYFALAR value instead.
            SetHizliErisim("");
        }
        private async void Btn_GecenAy_Clicked(object sender, EventArgs e)
        {
            // The darker colour marks the selected preset, and the other two buttons are reset to
            // the lighter colour.
            Btn_GecenAy.BackgroundColor = Color.FromRgb(8, 97, 135);
            Btn_BuAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_Bugun.BackgroundColor = Color.FromRgb(3, 150, 212);
            // Reads the settings list, then re-reads the first record by its ID before changing
            // and saving it. If the settings table is empty, First() throws.
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            var item = await App.Database.IDileGetirAsync(liste.First().ID);
            // Uses AddMonths(-1) for both year and month so that month 1 rolls back to month 12 of
            // the previous year. The end is start + 1 month - 1 day, the last day of that month; a
            // 30-day month gives days 1 to 30.
            item.BaslamaTarihi = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1);
            item.BitisTarihi = item.BaslamaTarihi.AddMonths(1).AddDays(-1);
            PickerBaslama.Date = item.BaslamaTarihi;
            PickerBitis.Date = item.BitisTarihi;
            await App.Database.KaydetAsync(item);
        }

        private async void Btn_BuAy_Clicked(object sender, EventArgs e)
        {
            Btn_GecenAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_BuAy.BackgroundColor = Color.FromRgb(8, 97, 135);
            Btn_Bugun.BackgroundColor = Color.FromRgb(3, 150, 212);
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            var item = await App.Database.IDileGetirAsync(liste.First().ID);
            // Start is day 1 of the current month. The end is computed the same way, giving the
            // last day of this month.
            item.BaslamaTarihi = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            item.BitisTarihi = item.BaslamaTarihi.AddMonths(1).AddDays(-1);
            PickerBaslama.Date = item.BaslamaTarihi;
            PickerBitis.Date = item.BitisTarihi;
            await App.Database.KaydetAsync(item);
        }

        private async void Btn_Bugun_Clicked(object sender, EventArgs e)
        {
            Btn_GecenAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_BuAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_Bugun.BackgroundColor = Color.FromRgb(8, 97, 135);
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            var item = await App.Database.IDileGetirAsync(liste.First().ID);
            item.BaslamaTarihi = DateTime.Now.Date;
            // The end is midnight tomorrow minus one second, which is 23:59:59 of today.
            item.BitisTarihi = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            PickerBaslama.Date = item.BaslamaTarihi;
            PickerBitis.Date = item.BitisTarihi;
            await App.Database.KaydetAsync(item);
        }
        private async void DepoKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingDepoKodu == true)
            {
                // ToList makes a new sorted list, so the stored report keeps its fetched order.
                listView.ItemsSource = CiroRaporuDepoBazlıListesi.OrderBy(x => x.DepoKodu).ToList();
            }
            else
            {

                listView.ItemsSource = CiroRaporuDepoBazlıListesi.OrderByDescending(x => x.DepoKodu).ToList();
            }

            isAscendingDepoKodu = !isAscendingDepoKodu;
        }
        private async void DepoAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingDepoAdı == true)
            {
                listView.ItemsSource = CiroRaporuDepoBazlıListesi.OrderBy(x => x.DepoAdı).ToList();
            }
            else
            {

                listView.ItemsSource = CiroRaporuDepoBazlıListesi.OrderByDescending(x => x.DepoAdı).ToList();
            }

            isAscendingDepoAdı = !isAscendingDepoAdı;
        }
        private async void SatışTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarı == true)
            {
                listView.ItemsSource = CiroRaporuDepoBazlıListesi.OrderBy(x => x.SatışTutarı).ToList();
            }
            else
            {

                listView.ItemsSource = CiroRaporuDepoBazlıListesi.OrderByDescending(x => x.SatışTutarı).ToList();
            }

            isAscendingSatışTutarı = !isAscendingSatışTutarı;
        }
        #region hızlı erişim
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli.ToString());

        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Takes the first modal page as MasterDetail and asks it for the quick-access list.
            // The icon shows DOLU when this page's SAYFALAR name is in the list, and BOS
            // otherwise. ClassId is set to match the icon.
            var Tamam = await (((Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault()) as MasterDetail).HizliErisimGetir(_SAYFALAR));
            if (Tamam.Where(x => x == SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli.ToString()).FirstOrDefault() != null)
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
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }
        void Cell_OnAppearing(object sender, EventArgs e)
        {
            ViewCell cell = (ViewCell)sender;
            if (cell.View != null)
            {
                // Only cells that still have the default background are coloured, so a recycled
                // cell keeps its earlier colour. The flag flips for every cell, even those that
                // are skipped.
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
            isRowEven = !isRowEven;
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // This is a case-insensitive substring match on DepoAdı only. It always starts
                    // from the full stored list, so filtering drops any sort order applied
                    // earlier.
                    listView.ItemsSource = CiroRaporuDepoBazlıListesi.Where(x => x.DepoAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    // When the text is null or empty, the full list is restored. It is also
                    // restored in the else branch when there is no source yet.
                    listView.ItemsSource = CiroRaporuDepoBazlıListesi;
                }
            }
            else
            {
                listView.ItemsSource = CiroRaporuDepoBazlıListesi;
            }
        }

        protected override async void OnAppearing()
        {
            // Kontrol is not awaited, so the pickers are reset while the check is still running.
            // They start at one month before today and end today, whatever range a preset saved
            // earlier.
            Kontrol();
            base.OnAppearing();
            PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1).Date;
            PickerBitis.Date = DateTime.Now.Date;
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
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                // The host and port are decrypted from the stored settings, and the user name and
                // password are sent as query parameters.
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url =
                    "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) +
                    ":" + Sifrele.DBTdecrypt(liste.First().Port) +
                    "/api/EkoYeni/YetkiKisimVeritabani3/?user=" +
                    liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                KullaniciModel model = JsonConvert.DeserializeObject<KullaniciModel>(await client.GetStringAsync(url));
                // The OnlineKod comparison is skipped for one particular host. For any other host,
                // a code that differs from the stored one means another device has signed in. In
                // that case the alert is shown and the process is ended.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (model.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                    // Any failure, whether network, JSON parsing or an empty settings table, shows
                    // the same generic alert.
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }
            }
        }
        private async void Getir()
        {
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url =
                    "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) +
                    ":" + Sifrele.DBTdecrypt(liste.First().Port) +
                    "/api/EkoYeni/RAPORCiroRaporuDepoBazli/?&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&user=" +
                    liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var rest = await client.GetStringAsync(url);
                // The stored list is replaced only when the request and parsing both succeed. On
                // failure the previous result stays.
                CiroRaporuDepoBazlıListesi = JsonConvert.DeserializeObject<List<CiroRaporuDepoBazlı>>(rest);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // This runs after both the success path and the failure path. After an error, the list
            // shows the last successful fetch, or nothing on the first fetch, with any earlier
            // sort or filter cleared.
            listView.ItemsSource = CiroRaporuDepoBazlıListesi;
        }
    }
}
