/*
 * Builds a report page of stock items with the lowest sales quantity. The user picks a date range,
 * and optionally a main and a sub group, in the first stored settings record. Getir requests the
 * matching rows from the server named in those settings and keeps them in
 * StokSatisMiktarDegerListesi, which every sort handler and the search filter read from.
 * OnAppearing restores the dates once and refreshes the group names each time it shows. Kontrol
 * checks connectivity and login state in the background.
 */
using System;
using System.Net.Http;
using DranoTor.Modull;
using Newtonsoft.Json;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using DranoTor.Depolar;
using DranoTor.Patron;
using DranoTor.Patron.Patron1;
using Plugin.Connectivity;
using System.Diagnostics;

namespace DranoTor.Patron.Patron1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisMiktarinaGoreEnAzSatilan : ContentPage
    {
        /// <summary>
        /// Flipped by every cell as it appears, so that rows alternate in colour.
        /// </summary>
        private bool isRowEven;
        SearchBar searchBar;
        /// <summary>
        /// Holds the last successfully fetched rows; sorting and filtering build new lists from it
        /// and never change it.
        /// </summary>
        public List<StokSatisMiktarDeger> StokSatisMiktarDegerListesi = new List<StokSatisMiktarDeger>();
        public SatisMiktarinaGoreEnAzSatilan()
        {
            
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnAnaGrup.Clicked += BtnAnaGrup_Clicked;
            BtnAltGrup.Clicked += BtnAltGrup_Clicked;
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            // The empty argument only reads the stored quick-access state to choose the icon.
            SetHizliErisim("");
        }

        /// <summary>
        /// Clears the stored stock and group filters so that the next Getir sends empty group
        /// codes. The settings record is read again by ID before it is saved, and only the two
        /// entry fields on screen are cleared.
        /// </summary>
        private async void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            List<Modull.Ayar> dt = await App.Database.VerileriGetirAsync();
            var Ayarlar = await App.Database.IDileGetirAsync(dt.First().ID);
            Ayarlar.StokAdi = "";
            Ayarlar.AltGrupAdi = "";
            Ayarlar.AltGrupKodu = "";
            Ayarlar.AnaGrupAdi = "";
            Ayarlar.AnaGrupKodu = "";
            await App.Database.KaydetAsync(Ayarlar);
            EntryAnaGrup.Text = "";
            EntryAltGrup.Text = "";
        }
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            // Each column handler sorts the full fetched list, not the filtered one, so any search
            // filter on screen is replaced. Its flag then flips, so a second tap reverses the
            // order.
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
        private async void StokAdıTapped(object sender, EventArgs e)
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
        private async void AnaGrupAdıTapped(object sender, EventArgs e)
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
        private async void AltGrupAdıTapped(object sender, EventArgs e)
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
        private async void SatışFiyatıTapped(object sender, EventArgs e)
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
        private async void ToplamSatışMiktarıTapped(object sender, EventArgs e)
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
        private async void ToplamSatışDeğeriTapped(object sender, EventArgs e)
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

        /// <summary>
        /// Passes this page's name, then redraws the icon from the returned quick-access list.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(Enums.SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Asks the page at the bottom of the modal stack for the quick-access list. The icon
            // shows DOLU only when this page's name appears in that list.
            if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault()
                as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun.ToString()).FirstOrDefault() != null)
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
        /// <summary>
        /// Colours only views that still have the default background, so a view that is reused
        /// keeps its first colour. With isRowEven starting false, the first cell is Azure, the
        /// second White, and so on.
        /// </summary>
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            ViewCell cell = (ViewCell)sender;

            if (cell.View != null)
            {
                if (cell.View.BackgroundColor == default(Color))
                {
                    if (isRowEven == true)
                        cell.View.BackgroundColor = Color.White;
                    else
                        cell.View.BackgroundColor = Color.Azure;
                }
            }

            isRowEven = !isRowEven;
        }

        /// <summary>
        /// Also keeps the sender in the searchBar field, which the filter lambda reads.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            // Before any list is bound, the full list is shown and typed text is not applied yet.
            if (listView.ItemsSource == null)
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi;
                return;
            }

            if (searchBar == null || searchBar.Text == null || searchBar.Text == "")
            {
                listView.ItemsSource = StokSatisMiktarDegerListesi;
                return;
            }


            // Matching ignores case and looks in the code and the name. For example, "ab" matches
            // a code "XAB1".
            listView.ItemsSource = StokSatisMiktarDegerListesi.Where(x =>
                    x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) ||
                    x.StokAdı.ToLower().Contains(searchBar.Text.ToLower()))
                .ToList();
        }
        bool tarihlerAyarlandi;
        /// <summary>
        /// Kontrol is not awaited, so the checks run alongside the rest of this method.
        /// </summary>
        protected override async void OnAppearing()
        {
            Kontrol();
            base.OnAppearing();
            // Sets the default range only once, from a month ago to today. A return from the group
            // pages therefore keeps the dates the user chose.
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1).Date;
                PickerBitis.Date = DateTime.Now.Date;
            }
            // Reads the group names again each time the page shows, so choices made on the pushed
            // group pages appear here.
            List<Modull.Ayar> dt = await App.Database.VerileriGetirAsync();
            EntryAnaGrup.Text = dt.First().AnaGrupAdi;
            EntryAltGrup.Text = dt.First().AltGrupAdi;
        }
        /// <summary>
        /// Logs in with the stored credentials against the decrypted host and port. The returned
        /// OnlineKod is compared with the stored one.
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
                List<Modull.Ayar> dt = await App.Database.VerileriGetirAsync();

                //LOGİN

                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var uriCaricariSiparisi = "http://" + Modull.Sifrele.DBTdecrypt(dt.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(dt.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + dt.First().login_kul_adi + "&sifre=" + dt.First().login_sifre;

                KullaniciModel deserialized = JsonConvert.DeserializeObject<KullaniciModel>(await client.GetStringAsync(uriCaricariSiparisi));
                // For one fixed host the session comparison is skipped.
                if (Sifrele.DBTdecrypt(dt.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A different code means another device has logged in. After the alert the
                    // process is ended.
                    if (deserialized.OnlineKod != dt.First().OnlineKod)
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
            this.Navigation.PushAsync(new AnaGrup());
        }
        private void BtnAltGrup_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PushAsync(new AltGrup());
        }
        /// <summary>
        /// Sends the dates as yyyyMMdd. The group codes and credentials come from the first
        /// settings record, with null turned into an empty string and each value escaped for the
        /// URL.
        /// </summary>
        private async void Getir()
        {
            try
            {
                List<Modull.Ayar> dt = await App.Database.VerileriGetirAsync();

                //STOK

                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var uriStok = "http://" + Modull.Sifrele.DBTdecrypt(dt.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(dt.First().Port) + "/api/EkoYeni/PATRONSatisMiktarinaGoreEnAzIlkYuz/?&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&AnaGrupKodu=" + Uri.EscapeDataString(dt.First().AnaGrupKodu ?? "") + "&AltGrupKodu=" + Uri.EscapeDataString(dt.First().AltGrupKodu ?? "") + "&user=" + Uri.EscapeDataString(dt.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(dt.First().login_sifre ?? "");
                string stokk = await client.GetStringAsync(uriStok);

                var StokListesi = JsonConvert.DeserializeObject<List<StokSatisMiktarDeger>>(stokk);
                // The list is replaced only after parsing succeeds.
                StokSatisMiktarDegerListesi = StokListesi;
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");

            }
            //STOKLAR
            listView.ItemsSource = StokSatisMiktarDegerListesi;

        }
    }
}
