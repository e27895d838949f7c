/*
 * Shows a sales report for a date range and an optional main/sub group, fetched as JSON from a
 * server whose address and port come from the first locally stored settings record. OnAppearing
 * checks the connection and the account's online code, sets the dates once, and loads the group
 * names; Getir runs when the fetch button is pressed and fills StokSatisMiktarDegerListesi. The
 * column-tap sort handlers and the search filter only reorder or filter that list in memory and
 * assign the result to listView. The clear button wipes the stored group and stock selection that
 * later requests read.
 */
using DranoTor.Depolar;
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

namespace DranoTor.Patron.Patron1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisMiktarinaGoreEnCokSatilan : ContentPage
    {
        /// <summary>
        /// Flipped on every cell appearance, so row shading follows the order in which cells
        /// appear, not their index in the list.
        /// </summary>
        bool isRowEven;
        SearchBar searchBar;
        /// <summary>
        /// Holds the full result of the last successful fetch; sorting and filtering always start
        /// from it, never from what is currently shown.
        /// </summary>
        public List<StokSatisMiktarDeger> StokSatisMiktarDegerListesi = new List<StokSatisMiktarDeger>();

        public SatisMiktarinaGoreEnCokSatilan()
        {
            InitializeComponent();

            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnAnaGrup.Clicked += BtnAnaGrup_Clicked;
            BtnAltGrup.Clicked += BtnAltGrup_Clicked;
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            SetHizliErisim("");
        }
        /// <summary>
        /// Loads the settings record whose ID matches the first stored settings entry, blanks its
        /// stock name and group names and codes, and saves it. Getir reads AnaGrupKodu and
        /// AltGrupKodu from the first settings entry, so the next request sends them empty.
        /// </summary>
        private async void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();

            var hizliErisim = await App.Database.IDileGetirAsync(Ayarlar.First().ID);

            hizliErisim.StokAdi = "";
            hizliErisim.AltGrupAdi = "";
            hizliErisim.AltGrupKodu = "";
            hizliErisim.AnaGrupAdi = "";
            hizliErisim.AnaGrupKodu = "";

            await App.Database.KaydetAsync(hizliErisim);

            EntryAnaGrup.Text = "";
            EntryAltGrup.Text = "";
        }
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            // When the flag is true the list is sorted ascending, then the flag is flipped so the
            // next tap sorts the other way; a fresh list is built from the full data, so any
            // active search filter is dropped.
            if (isAscendingStokKodu)
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.StokKodu).ToList();
            else
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.StokKodu).ToList();
            isAscendingStokKodu = !isAscendingStokKodu;
        }
        private async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.StokAdı).ToList();
            else
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.StokAdı).ToList();
            isAscendingStokAdı = !isAscendingStokAdı;
        }
        private async void AnaGrupAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingAnaGrupAdı)
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.AnaGrupAdı).ToList();
            else
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.AnaGrupAdı).ToList();
            isAscendingAnaGrupAdı = !isAscendingAnaGrupAdı;
        }
        private async void AltGrupAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingAltGrupAdı)
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.AltGrupAdı).ToList();
            else
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.AltGrupAdı).ToList();
            isAscendingAltGrupAdı = !isAscendingAltGrupAdı;
        }
        private async void SatışFiyatıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışFiyatı)
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.SatışFiyatı).ToList();
            else
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.SatışFiyatı).ToList();
            isAscendingSatışFiyatı = !isAscendingSatışFiyatı;
        }
        private async void ToplamSatışMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingToplamSatışMiktarı)
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.ToplamSatışMiktarı).ToList();
            else
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.ToplamSatışMiktarı).ToList();
            isAscendingToplamSatışMiktarı = !isAscendingToplamSatışMiktarı;
        }
        private async void ToplamSatışDeğeriTapped(object sender, EventArgs e)
        {
            if (isAscendingToplamSatışDeğeri)
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderBy(x => x.ToplamSatışDeğeri).ToList();
            else
                listView.ItemsSource = StokSatisMiktarDegerListesi.OrderByDescending(x => x.ToplamSatışDeğeri).ToList();
            isAscendingToplamSatışDeğeri = !isAscendingToplamSatışDeğeri;
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun.ToString());
        }
        /// <summary>
        /// Asks the MasterDetail page at the bottom of the modal stack for its quick-access list.
        /// The icon shows DOLU when that list contains this page's SAYFALAR name and BOS otherwise.
        /// The constructor passes an empty string, while a tap on the icon passes this page's name.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {
            var response = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR);

            var Liste = response.Where(x => x == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun.ToString()).FirstOrDefault();
            if (Liste != null)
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
            ViewCell viewCell = (ViewCell)sender;

            if (viewCell.View != null)
            {
                // Only cells still carrying the default colour get one, so a recycled view keeps
                // the colour it was first given.
                if (viewCell.View.BackgroundColor == default(Color))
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
            isRowEven = !isRowEven;
        }
        /// <summary>
        /// Filters the full list by a case-insensitive substring match on StokKodu or StokAdı; for
        /// example, the text "ab" matches a code "XAB1". Empty or null text restores the whole
        /// list. When nothing has been shown yet, the full list is assigned whatever the text is.
        /// </summary>
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;

            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = StokSatisMiktarDegerListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower())
                                                                               || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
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
            Kontrol();
            base.OnAppearing();

            // The date pickers are set only on the first appearance, so returning from the group
            // pages keeps the dates the user chose; the defaults are one month ago through today.
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1);
                PickerBitis.Date = DateTime.Now.Date;
            }

            // Group names are read again on every appearance, so the entries show the first
            // settings record as it is stored when the page returns into view.
            List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();
            EntryAnaGrup.Text = Ayarlar.First().AnaGrupAdi;
            EntryAltGrup.Text = Ayarlar.First().AltGrupAdi;
        }
        /// <summary>
        /// Without a connection, only an alert is shown. Otherwise the server returns the account's
        /// current OnlineKod. When the stored host, after Sifrele.DBTdecrypt, is not the fixed
        /// address, a code different from the locally stored one means another device has signed
        /// in: an alert is shown and then the process is killed. Any exception during the request
        /// or parsing only shows an alert.
        /// </summary>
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
                List<Ayar> Liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Host and port are stored in the form that Sifrele.DBTdecrypt reads, and each is
                // passed through it before the URL is built.
                var IP = "http://" + Sifrele.DBTdecrypt(Liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Liste.First().login_kul_adi + "&sifre=" + Liste.First().login_sifre;
                var Json = await client.GetStringAsync(IP);

                var response = JsonConvert.DeserializeObject<KullaniciModel>(Json);

                if (Sifrele.DBTdecrypt(Liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (response.OnlineKod != Liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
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
            Navigation.PushAsync(new AnaGrup());
        }
        private void BtnAltGrup_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AltGrup());
        }
        /// <summary>
        /// Sends the two dates, the stored group codes and the login to the report endpoint and
        /// deserialises the reply into the list.
        /// </summary>
        private async void Getir()
        {
            try
            {
                List<Ayar> Liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Dates are sent as yyyyMMdd, eight digits with zero-padded month and day, so the
                // fifth of March is sent as the year followed by 0305. The picker dates are used
                // as they are, without comparing start and end.
                var IP = "http://" + Sifrele.DBTdecrypt(Liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Liste.First().Port) + "/api/EkoYeni/PATRONSatisMiktarinaGoreEnCokIlkYuz/?" +
                         "&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&AnaGrupKodu=" + Liste.First().AnaGrupKodu + "&AltGrupKodu=" + Liste.First().AltGrupKodu +
                         "&user=" + Liste.First().login_kul_adi + "&sifre=" + Liste.First().login_sifre;

                var Json = await client.GetStringAsync(IP);
                StokSatisMiktarDegerListesi = JsonConvert.DeserializeObject<List<StokSatisMiktarDeger>>(Json);
            }
            catch (Exception)
            {
                // After a failed request the previous list is left unchanged and is shown again
                // below.
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            
            // Runs whether or not the fetch succeeded, and clears any on-screen sort or filter by
            // showing the full list.
            listView.ItemsSource = StokSatisMiktarDegerListesi;
        }
    }
}
