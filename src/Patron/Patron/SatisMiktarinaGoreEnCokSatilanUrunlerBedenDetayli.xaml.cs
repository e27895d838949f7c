/*
 * Fetches stock cost records from a server and shows them in a list view that can be sorted by
 * column, filtered by search text and striped by row. The fetch button runs Getir, which reads
 * stored connection settings from the local database, builds a request URL from them and
 * deserializes the JSON reply into StokMaliyetModelListesi. The sort, filter and display handlers
 * all read that shared list. Each time the page appears, Kontrol checks connectivity and compares
 * the server's online code with the stored one, ending the process when they differ.
 * SetHizliErisim sets a quick-access icon to filled or empty depending on whether this page
 * appears in the list the master page returns.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Enums;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli : ContentPage
    {
         /// <summary>
         /// Flipped once per cell appearance so neighbouring cells alternate colors; it is never
         /// reset, so the first color depends on how many cells appeared before.
         /// </summary>
         bool isRowEven;
        /// <summary>
        /// Holds the last fetched records; the sort and filter handlers rebuild ItemsSource from
        /// this list, not from what is on screen, so sorting drops an active search filter.
        /// </summary>
        public List<Modull.StokMaliyetModel> StokMaliyetModelListesi = new List<Modull.StokMaliyetModel>();
        SearchBar searchBar;
        /// <summary>
        /// These flags are static, so each column's next sort direction carries over between
        /// instances of this page.
        /// </summary>
        static bool isAscendingStokKodu = true;
        static bool isAscendingStokAdı = true;
        static bool isAscendingSatışFiyatı = true;
        static bool isAscendingMaliyet = true;
        public SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            // Passes an empty string on construction, while the tap handler passes this page's
            // name; in both cases the icon is set from the list that comes back.
            SetHizliErisim("");
        }
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            // The first tap sorts ascending and the flag then flips, so the next tap sorts
            // descending; for codes A, C, B this gives A, B, C, then C, B, A.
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

        private async void StokAdıTapped(object sender, EventArgs e)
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

        private async void SatışFiyatıTapped(object sender, EventArgs e)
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

        private async void MaliyetTapped(object sender, EventArgs e)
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

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Requires the first modal page to be a MasterDetail; otherwise the cast gives null
            // and the next call throws.
            var _MasterDetail = (App.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail);
            var liste = await _MasterDetail.HizliErisimGetir(_SAYFALAR);

            // The icon shows DOLU when the returned list contains this page's name and BOS
            // otherwise, and ClassId records the same state.
            if (liste.Where(x => x == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli.ToString()).FirstOrDefault() != null)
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
            var c = (ViewCell)sender;

            if (c.View != null)
            {
                // Only views still at the default color get a stripe, so a view that already has a
                // color keeps it.
                if (c.View.BackgroundColor == default(Color))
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

            // Flips even when the cell has no view, so the parity follows the order in which cells
            // appear.
            isRowEven = !isRowEven;
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;

            // Until the list has been filled, any text change simply shows the full list.
            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // Matches case-insensitively on a substring of either the code or the name;
                    // for example, "ab" matches the code "XAB1".
                    listView.ItemsSource = StokMaliyetModelListesi.Where(x =>
                    x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) ||
                    x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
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


        protected override async void OnAppearing()
        {
            // Kontrol is not awaited, so base.OnAppearing runs before the connectivity and session
            // check has finished.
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
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The server address and port are stored encrypted and are decrypted before use,
                // while the user name and password go into the query string.
                string url = "http://" + Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var response = await client.GetStringAsync(url);
                var contact = Newtonsoft.Json.JsonConvert.DeserializeObject<Modull.KullaniciModel>(response);

                // The online-code comparison is skipped when the decrypted address equals this one
                // literal value.
                if (Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // If the server's online code differs from the stored one, the app shows an
                    // alert and then ends its own process.
                    if (contact.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
              }
              catch (Exception)
              {
                // Any failure in the local read, the request or the parsing leads to this same
                // generic alert.
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
              }
               
            }
        }

        private async void Getir()
        {
            try
            {               
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/PATRONStokMaliyet/?&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var response = await client.GetStringAsync(url);
                // Replaces the shared list only on success; if the request fails, the previous
                // contents remain.
                StokMaliyetModelListesi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Modull.StokMaliyetModel>>(response);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }

            // Runs after both success and failure, so the list shows either the new data or
            // whatever was loaded before.
            listView.ItemsSource = StokMaliyetModelListesi;
        }
    }
}
