/*
 * Shows a report of stock items downloaded from a web API for a chosen date range and optional
 * main and sub group, and lets the user sort, search and clear the filters. Getir reads the server
 * address, port, login and group codes from the first row of the local settings table, parses the
 * JSON reply into StokSatisMiktarDegerListesi and binds it to listView. The column sort handlers
 * and the search filter all read from that one list, so each new fetch replaces what they show.
 * OnAppearing sets the default dates once, runs a connection and session check and reloads the
 * group entries from settings.
 */
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Modull;
using Newtonsoft.Json;
using Acr.UserDialogs;
using Syncfusion.XForms.Buttons;
using DranoTor.Patron.Patron1;
using DranoTor.Patron;
using Xamarin.Essentials;

namespace DranoTor.Patron.Patron1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisFiyatinaGoreEnAzSatilan : ContentPage
    {
        /// <summary>
        /// Last list returned by the API; the sort and search handlers build their views from it,
        /// and it is replaced as a whole by each successful fetch.
        /// </summary>
        public List<StokSatisMiktarDeger> StokSatisMiktarDegerListesi = new List<StokSatisMiktarDeger>();
        /// <summary>
        /// Flips on every row appearance so that consecutive rows get alternating colours.
        /// </summary>
        private bool isRowEven;
        /// <summary>
        /// Holds the search bar that last raised a text change, taken from the event sender.
        /// </summary>
        private SearchBar searchBar;

        public SatisFiyatinaGoreEnAzSatilan()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnAnaGrup.Clicked += BtnAnaGrup_Clicked;
            BtnAltGrup.Clicked += BtnAltGrup_Clicked;
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            // An empty key only reads the quick-access list to set the starting icon.
            SetHizliErisim("");
        }

        /// <summary>
        /// Clears the stock name and both group filters in the stored settings row, so the next
        /// fetch sends empty group codes.
        /// </summary>
        private async void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            var ayar = await App.Database.VerileriGetirAsync();
            // Reloads the first settings row by its ID so the saved object is the stored record.
            var item = await App.Database.IDileGetirAsync(ayar.First().ID);
            item.StokAdi = string.Empty;
            item.AltGrupAdi = string.Empty;
            item.AltGrupKodu = string.Empty;
            item.AnaGrupAdi = string.Empty;
            item.AnaGrupKodu = string.Empty;
            await App.Database.KaydetAsync(item);
            EntryAnaGrup.Text = string.Empty;
            EntryAltGrup.Text = string.Empty;
        }

        /// <summary>
        /// Each tap sorts by stock code and flips the direction flag, so taps alternate ascending
        /// and descending; the other header handlers follow the same pattern for their own column.
        /// </summary>
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                // ToList makes a new list, so the stored list keeps its original order for the
                // search filter.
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

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's key rather than an empty string; the icon is then redrawn from
            // whatever list comes back.
            SetHizliErisim(Enums.SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The quick-access list comes from the master-detail page that is first on the modal
            // stack.
            var sayfa = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);

            // A filled icon and ClassId "DOLU" mean this page's key is in the returned list;
            // otherwise the empty icon and "BOS" are set.
            if (sayfa.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = HizliErisim.ClassId = "BOS";
            }
        }
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }

        /// <summary>
        /// Colours a row only if it still has the default background, so recycled rows keep the
        /// colour they were first given.
        /// </summary>
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            var viewCell = (ViewCell)sender;
            if (viewCell.View != null)
            {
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
            // The flag flips even when the cell has no view, so such a cell still counts toward
            // the alternation.
            isRowEven = !isRowEven;
        }

        /// <summary>
        /// Matches the search text as a lower-cased substring of either the stock code or the stock
        /// name, always against the full stored list; an empty text restores that full list.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // Filtering from the stored list means the result follows its stored order,
                    // not any sort made by a header tap.
                    var filteredList = StokSatisMiktarDegerListesi.Where(x =>
                       x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) ||
                        x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())
                    ).ToList();
                    listView.ItemsSource = filteredList;
                    return;
                }
                else
                {
                    listView.ItemsSource = StokSatisMiktarDegerListesi;
                    return;
                }
            }
            listView.ItemsSource = StokSatisMiktarDegerListesi;
        }


        /// <summary>
        /// Guards the date defaults so returning from another page does not reset dates the user
        /// has chosen.
        /// </summary>
        bool tarihlerAyarlandi;
        protected async override void OnAppearing()
        {
            // Started without awaiting, so the page keeps loading while the connection and session
            // check runs.
            Kontrol();
            base.OnAppearing();
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                // Default range runs from one month before today up to today.
                PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1).Date;
                PickerBitis.Date = DateTime.Now.Date;
            }

            var ayarlar = await App.Database.VerileriGetirAsync();

            // Read on every appearance so that changes to the stored group names made while this
            // page was hidden show up here.
            EntryAnaGrup.Text = ayarlar.First().AnaGrupAdi;
            EntryAltGrup.Text = ayarlar.First().AltGrupAdi;

        }
        /// <summary>
        /// Warns when there is no connection; otherwise asks the server for the user's record and
        /// compares its OnlineKod with the stored one.
        /// </summary>
        private async void Kontrol()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var Adress = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                var streamURl = await httpClient.GetStringAsync(Adress);

                var UrunListesi = JsonConvert.DeserializeObject<KullaniciModel>(streamURl);

                // The session comparison is skipped when the decrypted host equals this fixed
                // value.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")//FİRMA
                {
                    if (UrunListesi.OnlineKod != liste.First().OnlineKod)
                    {
                        // A different OnlineKod ends the app after the user dismisses the alert.
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        var process = System.Diagnostics.Process.GetCurrentProcess();
                        process.Kill();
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
            Navigation.PushAsync(new Depolar.AnaGrup());
        }
        private void BtnAltGrup_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Depolar.AltGrup());
        }
        /// <summary>
        /// Queries the report for the picked dates and the stored group codes and binds the result.
        /// </summary>
        private async void Getir()
        {
            try
            {
                var liste = await App.Database.VerileriGetirAsync();

                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var Adress = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/PATRONSatisDegerineGoreEnAzIlkYuz/?" +
                    $"&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") +
                    "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") +
                    "&AnaGrupKodu=" + liste.First().AnaGrupKodu +
                    "&AltGrupKodu=" + liste.First().AltGrupKodu +
                    "&user=" + liste.First().login_kul_adi +
                    "&sifre=" + liste.First().login_sifre;

                var streamURl = await httpClient.GetStringAsync(Adress);

                // The whole list is replaced, so the sort and search handlers act on the newest
                // data.
                StokSatisMiktarDegerListesi = JsonConvert.DeserializeObject<List<StokSatisMiktarDeger>>(streamURl);


            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }

            // Runs after a failure too, so the list shown then is the previous one, or the empty
            // list if nothing was fetched yet.
            listView.ItemsSource = StokSatisMiktarDegerListesi;
        }

    }
}
