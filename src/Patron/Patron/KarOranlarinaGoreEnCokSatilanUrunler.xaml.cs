/*
 * Shows a stock cost and sale-price list fetched from a remote API, with column sorting, text
 * filtering, striped rows and a quick-access favourite icon. Each time the page appears, Kontrol
 * checks connectivity and whether the stored session is still valid. Pressing the button runs
 * Getir, which fills StokMaliyetModelListesi and binds it to listView. The sort, filter and row
 * handlers all read that list and replace listView.ItemsSource.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KarOranlarinaGoreEnCokSatilanUrunler : ContentPage
    {
        /// <summary>
        /// Sort direction flags are static, so a column's next direction carries over to later
        /// instances of this page.
        /// </summary>
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingSatışFiyatı = true;
        private static bool isAscendingMaliyet = true;
        /// <summary>
        /// Toggled on every cell appearance, including cells without a view, to alternate row
        /// colours.
        /// </summary>
        private bool isRowEven;
        /// <summary>
        /// The full unfiltered result of the last successful fetch; the sort and filter handlers
        /// derive their views from it.
        /// </summary>
        public List<StokMaliyetModel> StokMaliyetModelListesi = new List<StokMaliyetModel>();
        private SearchBar searchBar;

        public KarOranlarinaGoreEnCokSatilanUrunler()
        {
            InitializeComponent();

            BtnGetir.Clicked += BtnGetir_Clicked;

            SetHizliErisim("");
        }

        private async void StokKoduTapped(object sender, System.EventArgs e)
        {
            // The first tap sorts ascending and flips the flag, so the second tap sorts
            // descending. Sorting starts from the full list, so any active search filter is
            // dropped.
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

        private async void StokAdıTapped(object sender, System.EventArgs e)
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

        private async void SatışFiyatıTapped(object sender, System.EventArgs e)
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

        private async void MaliyetTapped(object sender, System.EventArgs e)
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

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, System.EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The root page is taken as the first modal page; quick-access entries are read from
            // it.
            var rootPage = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            // Whatever key is passed (empty from the constructor, this page's key from the tap),
            // the icon is filled only if the returned list contains this page's key.
            if ((await rootPage.HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId mirrors the icon state so other code can read it without comparing image
                // sources.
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

        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            ViewCell cell = (ViewCell)sender;
            if (cell.View != null)
            {
                // Only views still at the default colour are painted, so a view that already has a
                // colour keeps it when it appears again.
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
                // Matching is a case-insensitive substring test on either the stock code or the
                // stock name; for example "ab" matches code "XAB1".
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = StokMaliyetModelListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    // Clearing the text restores the full list in its fetched order, not the last
                    // sorted order.
                    listView.ItemsSource = StokMaliyetModelListesi;
                }
            }
            else
            {
                listView.ItemsSource = StokMaliyetModelListesi;
            }
        }    

        protected override async void OnAppearing()
        {
            // Kontrol is async void and not awaited, so base.OnAppearing runs before the network
            // check finishes.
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
                    var listekkk = await App.Database.VerileriGetirAsync();
                    HttpClient client1 = new HttpClient();
                    client1.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Host and port are stored encrypted and decrypted per request; only the first
                    // stored record is used.
                    var uri1 = "http://" + Sifrele.DBTdecrypt(listekkk.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(listekkk.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + listekkk.First().login_kul_adi + "&sifre=" + listekkk.First().login_sifre;

                    KullaniciModel kullanicimodel = JsonConvert.DeserializeObject<KullaniciModel>(await client1.GetStringAsync(uri1));

                    // Besides the one host compared here, a different OnlineKod on the server than
                    // the stored one means another device has signed in, so the user is warned and
                    // the process is ended.
                    if (Sifrele.DBTdecrypt(listekkk.First().VeriTabaniYolu) != "203.0.113.10" && (kullanicimodel.OnlineKod != listekkk.First().OnlineKod))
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

        private async void Getir()
        {
            try
            {
                var getir = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                //Buraya kadar olan kısım gerekli bilgileri veri tabanından çekerek başlatıyor.
                var uri = "http://" + Sifrele.DBTdecrypt(getir.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(getir.First().Port) + "/api/EkoYeni/PATRONStokMaliyet/?&user=" + getir.First().login_kul_adi + "&sifre=" + getir.First().login_sifre;
                var content = await client.GetStringAsync(uri);
                // The list is replaced only after a successful download and parse.
                StokMaliyetModelListesi = JsonConvert.DeserializeObject<List<StokMaliyetModel>>(content);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }

            // This runs even after a failure, so the view then shows the previously fetched list,
            // or an empty list if nothing was fetched yet.
            listView.ItemsSource = StokMaliyetModelListesi;
        }
    }
}
