/*
 * A Xamarin.Forms page that loads a stock cost report from a remote API and shows it in a list.
 * The user can filter the list by search text, sort it by column header taps, and toggle a
 * quick-access icon. Each time the page appears, it checks whether the account's session has moved
 * to another device. The field StokMaliyetModelListesi holds the full fetched list; sorting and
 * filtering build new lists from it and assign them to listView.ItemsSource.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StokMaliyet : ContentPage
    {
        /// <summary>
        /// Master copy of the last successful fetch. Sort and filter results are derived from it,
        /// so filtering after a sort starts again from fetch order.
        /// </summary>
        public List<StokMaliyetModel> StokMaliyetModelListesi = new List<StokMaliyetModel>();

        public StokMaliyet()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            // Sets the quick-access icon's initial state from the saved list, using an empty page
            // argument.
            SetHizliErisim("");
        }

        /// <summary>
        /// These flags are static, so every instance of the page shares them and a column's next
        /// direction carries over when the page is opened again. Each tap sorts in the current
        /// direction and then flips the flag: the first tap sorts ascending, the second descending.
        /// </summary>
        static bool isAscendingStokKodu = true;
        static bool isAscendingStokAdı = true;
        static bool isAscendingSatışFiyatı = true;
        static bool isAscendingMaliyet = true;

        async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                listView.ItemsSource = StokMaliyetModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = StokMaliyetModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            isAscendingStokKodu = !isAscendingStokKodu;
        }

        async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource = StokMaliyetModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = StokMaliyetModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = !isAscendingStokAdı;
        }

        async void SatışFiyatıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışFiyatı)
            {
                listView.ItemsSource = StokMaliyetModelListesi.OrderBy(x => x.SatışFiyatı).ToList();
            }
            else
            {
                listView.ItemsSource = StokMaliyetModelListesi.OrderByDescending(x => x.SatışFiyatı).ToList();
            }
            isAscendingSatışFiyatı = !isAscendingSatışFiyatı;
        }

        async void MaliyetTapped(object sender, EventArgs e)
        {
            if (isAscendingMaliyet)
            {
                listView.ItemsSource = StokMaliyetModelListesi.OrderBy(x => x.Maliyet).ToList();
            }
            else
            {
                listView.ItemsSource = StokMaliyetModelListesi.OrderByDescending(x => x.Maliyet).ToList();
            }
            isAscendingMaliyet = !isAscendingMaliyet;
        }

        async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Takes the first page on the modal stack as the MasterDetail host and asks it for the
            // quick-access entries. This throws if that page is not a MasterDetail.
            List<string> HizliErisimListesi = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR);
            // Whatever argument was passed, the icon reflects only whether this page's own report
            // key is in the returned list.
            var SayfaReferansNum = HizliErisimListesi.Where(x => x == SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu.ToString()).FirstOrDefault();
            if (SayfaReferansNum != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId mirrors the icon state as a plain marker string alongside the image.
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        private void BtnGetir_Clicked(object sender, System.EventArgs e)
        {
            Getir();
        }

        /// <summary>
        /// Toggles on every appearing cell, including cells without a View, so the colours
        /// alternate by appearance order, not by data index. Cells that already have a non-default
        /// background keep it.
        /// </summary>
        bool isRowEven = false;
        void Cell_OnAppearing(object sender, System.EventArgs e)
        {
            var viewCell = (ViewCell)sender;

            if (viewCell.View != null)
            {
                if (viewCell.View.BackgroundColor == Color.Default)
                {
                    viewCell.View.BackgroundColor = isRowEven ? Color.White : Color.Azure;
                }

            }
            isRowEven = !isRowEven;
        }

        SearchBar searchBar;
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                // Non-empty text keeps items whose stock code or name contains the text, ignoring
                // case. Searching "ab" matches "AB-01" and "Kablo". Null or empty text restores
                // the full list.
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = StokMaliyetModelListesi.Where(x =>
                    x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) ||
                    x.StokAdı.ToLower().Contains(searchBar.Text.ToLower()))
                    .ToList();
                }
                else
                {
                    listView.ItemsSource = StokMaliyetModelListesi;
                }
            }
            else
            {
                listView.ItemsSource = StokMaliyetModelListesi;
            }
        }
        /// <summary>
        /// Kontrol is not awaited, so base.OnAppearing and rendering continue while the session
        /// check runs in the background.
        /// </summary>
        protected async override void OnAppearing()
        {
            Kontrol();
            base.OnAppearing();
        }
        async void Kontrol()
        {
            try
            {
            bool accessInternet = CrossConnectivity.Current.IsConnected;
            if (!accessInternet)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                // Uses the first stored settings record. The host and port are stored encrypted
                // and are decrypted only to build the URL.
                List<Ayar> datas = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(datas.First().VeriTabaniYolu)
                  + ":" + Sifrele.DBTdecrypt(datas.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + datas.First().login_kul_adi + "&sifre=" + datas.First().login_sifre;
                var item = await httpClient.GetStringAsync(url);
                KullaniciModel KullaniciModel = JsonConvert.DeserializeObject<KullaniciModel>(item);
                // Exits only when the server's OnlineKod differs from the stored one and the host
                // is not the fixed address. For any other host, a mismatched code means a login
                // from another device.
                if (Sifrele.DBTdecrypt(datas.First().VeriTabaniYolu) != "203.0.113.10" && KullaniciModel.OnlineKod != datas.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    // Kills the process outright after the user dismisses the alert, without
                    // normal app shutdown.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
            }
            catch (Exception)
            {
            }
        }

        async void Getir()
        {
            try
            {
                List<Ayar> datas = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Unlike the session check, this URL escapes the user name and password with
                // Uri.EscapeDataString and substitutes an empty string for null.
                string url = "http://" + Sifrele.DBTdecrypt(datas.First().VeriTabaniYolu)
                    + ":" + Sifrele.DBTdecrypt(datas.First().Port) + "/api/EkoYeni/PATRONStokMaliyet/?&user=" + Uri.EscapeDataString(datas.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(datas.First().login_sifre ?? "");
                var item = await httpClient.GetStringAsync(url);
                // Replaces the master list only when the request and deserialisation succeed. On
                // failure, the previous list is kept.
                StokMaliyetModelListesi = JsonConvert.DeserializeObject<List<StokMaliyetModel>>(item);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after both success and failure, so a failed fetch redisplays the previous data
            // and also drops any active sort or filter.
            listView.ItemsSource = StokMaliyetModelListesi;
        }
    }
}
