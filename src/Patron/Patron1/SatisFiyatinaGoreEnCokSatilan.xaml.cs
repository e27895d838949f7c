/*
 * Shows a date-ranged list of products fetched from a remote API, with sortable columns, a search
 * filter and a quick-access marker for this page. On appearing, the page checks that the session
 * is still valid and fills the group entries from the first locally stored settings record. Getir
 * reads the server address, port, credentials and group codes from that same record and replaces
 * StokSatisMiktarDegerListesi with the response. Every sort and filter handler rebuilds
 * listView.ItemsSource from that shared list rather than from what is currently displayed.
 */
using DranoTor.Depolar;
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisFiyatinaGoreEnCokSatilan : ContentPage
    {

        /// <summary>
        /// Alternates on every cell appearance to stripe rows. It starts false, so the first row
        /// drawn is Azure.
        /// </summary>
        bool isRowEven;
        /// <summary>
        /// Holds the search bar that last raised a text change. Each change overwrites it.
        /// </summary>
        SearchBar searchBar;

        public SatisFiyatinaGoreEnCokSatilan()
        {
            InitializeComponent();

            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnAnaGrup.Clicked += BtnAnaGrup_Clicked;
            BtnAltGrup.Clicked += BtnAltGrup_Clicked;
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;

            // An empty key reads the quick-access state without passing this page's key, so the
            // star icon matches the stored state when the page opens.
            SetHizliErisim("");
        }

        private async void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            // Changes only the first settings record. Getir reads the group codes from that
            // record, so the next fetch sends empty AnaGrupKodu and AltGrupKodu and is not limited
            // to any group.
            var liste = await App.Database.VerileriGetirAsync();
            Ayar liste2 = await App.Database.IDileGetirAsync(liste.First().ID);
            liste2.StokAdi = "";
            liste2.AltGrupAdi = "";
            liste2.AltGrupKodu = "";
            liste2.AnaGrupAdi = "";
            liste2.AnaGrupKodu = "";
            await App.Database.KaydetAsync(liste2);

            EntryAnaGrup.Text = "";
            EntryAltGrup.Text = "";
        }

        /// <summary>
        /// Replaced as a whole by each successful Getir. Sorting and filtering build new lists from
        /// it and leave it unchanged.
        /// </summary>
        public List<StokSatisMiktarDeger> StokSatisMiktarDegerListesi = new List<StokSatisMiktarDeger>();
        

        /// <summary>
        /// Each header tap flips the direction, so the first tap sorts ascending when the flag
        /// starts true. Sorting starts from the full list, so any active search filter is not kept
        /// in the result.
        /// </summary>
        private async void StokKoduTapped(Object sender, EventArgs e)
        {

            if (isAscendingStokKodu)
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.StokKodu).ToList();
            }

            isAscendingStokKodu = !isAscendingStokKodu;
        }

        private async void StokAdıTapped(Object sender, EventArgs e)
        {

            if (isAscendingStokAdı)
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.StokAdı).ToList();
            }

            isAscendingStokAdı = !isAscendingStokAdı;
        }

        private async void AnaGrupAdıTapped(Object sender, EventArgs e)
        {

            if (isAscendingAnaGrupAdı)
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.AnaGrupAdı).ToList();
            }
            else
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.AnaGrupAdı).ToList();
            }

            isAscendingAnaGrupAdı = !isAscendingAnaGrupAdı;
        }

        private async void AltGrupAdıTapped(Object sender, EventArgs e)
        {

            if (isAscendingAltGrupAdı)
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.AltGrupAdı).ToList();
            }
            else
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.AltGrupAdı).ToList();
            }

            isAscendingAltGrupAdı = !isAscendingAltGrupAdı;
        }

        private async void SatışFiyatıTapped(Object sender, EventArgs e)
        {

            if (isAscendingSatışFiyatı)
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.SatışFiyatı).ToList();
            }
            else
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.SatışFiyatı).ToList();
            }

            isAscendingSatışFiyatı = !isAscendingSatışFiyatı;
        }

        private async void ToplamSatışMiktarıTapped(Object sender, EventArgs e)
        {

            if (isAscendingToplamSatışMiktarı)
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.ToplamSatışMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.ToplamSatışMiktarı).ToList();
            }

            isAscendingToplamSatışMiktarı = !isAscendingToplamSatışMiktarı;
        }
        /// <summary>
        /// Same toggle pattern as the other headers, keyed on the total sales value.
        /// </summary>
        private async void ToplamSatışDeğeriTapped(Object sender, EventArgs e)
        {

            if (isAscendingToplamSatışDeğeri)
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.ToplamSatışDeğeri).ToList();
            }
            else
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.ToplamSatışDeğeri).ToList();
            }

            isAscendingToplamSatışDeğeri = !isAscendingToplamSatışDeğeri;
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's key, then updates the icon from the list returned for that key.
            SetHizliErisim(SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Assumes the first modal page is a MasterDetail. The awaited result is a list of page
            // keys.
            var ModuleList = (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as DranoTor.MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);

            // The icon and ClassId show whether this page's key is in the returned list.
            if ((await ModuleList).Where(x => x == SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun.ToString()).FirstOrDefault() != null)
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

        void Cell_OnAppearing(object sender, EventArgs e)
        {
            ViewCell cell = (ViewCell)sender;
            if (cell.View != null)
            {
                // Only views that have no color yet are painted, so a reused view keeps its first
                // stripe. The flag still flips for every appearance.
                if (cell.View.BackgroundColor == default)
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

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                // Case-insensitive substring match on stock code or stock name. For example, "ab"
                // matches a code of "AB-10".
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = StokSatisMiktarDegerListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    // Clearing the text shows the full, unsorted list again.
                    listView.ItemsSource = StokSatisMiktarDegerListesi;
                }
            }
            else
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi;
            }
        }

        bool tarihlerAyarlandi;
        protected override async void OnAppearing()
        {
            // Not awaited, so the session check runs alongside the date and entry setup below.
            Kontrol();
            base.OnAppearing();
            // Dates are set only on the first appearance, so returning from a group page keeps the
            // user's range. On the first show, the range runs from one month before today to
            // today.
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1).Date;
                PickerBitis.Date = DateTime.Now.Date;
            }

            // Entries are read again on every appearance, so group names saved to the first record
            // while another page was open are shown on return.
            var liste = await App.Database.VerileriGetirAsync();

            EntryAnaGrup.Text = liste.First().AnaGrupAdi;
            EntryAltGrup.Text = liste.First().AltGrupAdi;
        }

        private async void Kontrol()
        {
            // When offline, only a message is shown and no request is made.
            if (CrossConnectivity.Current.IsConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                HttpClient httpClientyer2u = new HttpClient();
                httpClientyer2u.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The host and port are stored encrypted and decrypted for each request. The
                // stored user name and password go in the query string.
                var KONTROL = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var UrunlerKONTROL = await httpClientyer2u.GetStringAsync(KONTROL);

                KullaniciModel veri2 = JsonConvert.DeserializeObject<KullaniciModel>(UrunlerKONTROL);
                // The device-code comparison is skipped when the decrypted host equals this fixed
                // address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A different OnlineKod on the server than in the local record ends the
                    // process after the alert is dismissed.
                    if (veri2.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        var closer = System.Diagnostics.Process.GetCurrentProcess();
                        closer.Kill();
                    }
                }
                }
                catch (Exception)
                {
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }
            }

        }

        private void BtnAnaGrup_Clicked(object sender, EventArgs e)
        {
            // Not awaited. The group selection is read from the settings record when this page
            // appears again.
            Navigation.PushAsync(new AnaGrup());
        }

        private void BtnAltGrup_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AltGrup());
        }

        private async void Getir()
        {
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                HttpClient httpClientyer2u = new HttpClient();
                httpClientyer2u.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Dates are sent as yyyyMMdd, a four-digit year followed by a two-digit month and
                // day. Group codes come from the stored record, not from the entry text.
                var veri = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/PATRONSatisDegerineGoreEnCokIlkYuz/?&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&AnaGrupKodu=" + liste.First().AnaGrupKodu + "&AltGrupKodu=" + liste.First().AltGrupKodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";

                var Urunler = await httpClientyer2u.GetStringAsync(veri);

                // On failure this assignment is skipped, so the previous results stay in the list.
                StokSatisMiktarDegerListesi = JsonConvert.DeserializeObject<List<StokSatisMiktarDeger>>(Urunler);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after both success and failure, resetting any sort or filter to the fetched
            // order.
            listView.ItemsSource = StokSatisMiktarDegerListesi;
        }
    }
}
