/*
 * Shows a stock purchase report page: a button fetches the report rows for the current day from a
 * server, and the rows fill a list view. The server's address and port come from a locally stored
 * record. Header taps re-sort the full list by one column and flip the direction each time, while
 * the search bar filters it by stock code or name; both replace the list view's source without
 * changing the stored list. Each time the page appears it checks the connection and compares the
 * server's online code with the stored one, ending the process on a mismatch. Tapping a row can
 * open a detail page for that row's purchases.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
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
    public partial class StokAlimDetayliRaporu : ContentPage
    {
        /// <summary>
        /// Holds the last successfully fetched rows. Sorting and filtering both start from this
        /// list, so sorting a column drops an active search filter, and typing a search drops the
        /// current sort.
        /// </summary>
        public List<StokAlimRaporu> StokAlimRaporuListesi = new List<StokAlimRaporu>();
     
        public StokAlimDetayliRaporu()
        {
            InitializeComponent();
            // The list stays empty until this button fetches the report.
            BtnGetir.Clicked += BtnGetir_Clicked;

            // Sets the quick-access icon when the page is built, passing an empty key rather than
            // this page's own key.
            SetHizliErisim("");
        
        }
        async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The action sheet returns the text of the chosen button, so only the "Detay" choice
            // navigates; any other result does nothing.
            var action = await DisplayActionSheet("Detaylar", "Kapat", null, "Detay");
            if (action == "Detay")
            {
                StokAlimRaporu tappedItem = e.Item as StokAlimRaporu;

                // The detail page receives only the tapped row's Alımlar collection.
                await Navigation.PushAsync(new StokAlimDetayliRaporuDetay(tappedItem.Alımlar));
            }
        }
        private void StokKoduTapped(System.Object arg1, System.EventArgs arg2)
        {
            // Each header handler sorts by its column in the direction its flag names, then flips
            // the flag so the next tap reverses the order; the first tap uses whatever value the
            // flag starts with.
            if (isAscendingStokKodu)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            isAscendingStokKodu = !isAscendingStokKodu;
        }
        private void StokAdıTapped(System.Object arg1, System.EventArgs arg2)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = !isAscendingStokAdı;
        }
        private void CinsiTapped(System.Object arg1, System.EventArgs arg2)
        {
            if (isAscendingCinsi)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x => x.Cinsi).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.Cinsi).ToList();
            }
            isAscendingCinsi = !isAscendingCinsi;
        }
        private void AnaGrupKoduTapped(System.Object arg1, System.EventArgs arg2)
        {
            if (isAscendingAnaGrupKodu)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x => x.AnaGrupKodu).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.AnaGrupKodu).ToList();
            }
            isAscendingAnaGrupKodu = !isAscendingAnaGrupKodu;
        }
        private void AnaGrupAdıTapped(System.Object arg1, System.EventArgs arg2)
        {
            if (isAscendingAnaGrupAdı)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x => x.AnaGrupAdı).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.AnaGrupAdı).ToList();
            }
            isAscendingAnaGrupAdı = !isAscendingAnaGrupAdı;
        }
        private void AltGrupKoduTapped(System.Object arg1, System.EventArgs arg2)
        {
            if (isAscendingAltGrupKodu)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x => x.AltGrupKodu).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.AltGrupKodu).ToList();
            }
            isAscendingAltGrupKodu = !isAscendingAltGrupKodu;
        }
        private void AltGrupAdıTapped(System.Object arg1, System.EventArgs arg2)
        {
            if (isAscendingAltGrupAdı)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x => x.AltGrupAdı).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.AltGrupAdı).ToList();
            }
           isAscendingAltGrupAdı = !isAscendingAltGrupAdı;

        }
        private void TümDepolarTapped(System.Object arg1, System.EventArgs arg2)
        {
            if (isAscendingTümDepolar)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x =>x.TümDepolar).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.TümDepolar).ToList();
            }
            isAscendingTümDepolar = !isAscendingTümDepolar;
        }
        private void BirimTapped(System.Object arg1, System.EventArgs arg2)
        {
            if (isAscendingBirim)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x => x.Birim).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.Birim).ToList();
            }
            isAscendingBirim = !isAscendingBirim;
        }
        private void SatışFiyatıTapped(System.Object arg1, System.EventArgs arg2)

        {
            if (isAscendingSatışFiyatı)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x => x.SatışFiyatı).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.SatışFiyatı).ToList();
            }
            isAscendingSatışFiyatı = !isAscendingSatışFiyatı;
        }
        private void ParaBirimiTapped(System.Object arg1, System.EventArgs arg2)
        {
            if (isAscendingParaBirimi)
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderBy(x => x.ParaBirimi).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi.OrderByDescending(x => x.ParaBirimi).ToList();
            }
            isAscendingParaBirimi = !isAscendingParaBirimi;
        }

        /// <summary>
        /// Unlike the constructor, which passes an empty string, this passes the page's own key to
        /// SetHizliErisim.
        /// </summary>
        async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Treats the first modal page as the MasterDetail and asks it for the quick-access
            // list for the given key. If this page's key is in the result, the icon and its
            // ClassId become DOLU; otherwise they become BOS.
            if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu.ToString()).FirstOrDefault() != null)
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
        /// Flips on every appearing cell, so the colours alternate by the order in which cells
        /// appear, not by row index. A cell that already has a colour keeps it, but the flag still
        /// flips.
        /// </summary>
        bool isRowEven;
        void Cell_OnAppearing(object sender, EventArgs e)
        {
            var cell = (ViewCell)sender;
            if (cell.View != null)
            {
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
        SearchBar searchBar;
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            // When the list view has no source yet, any text simply sets the full list as the
            // source without filtering.
            if (listView.ItemsSource != null)
            {
                // Matching is a case-insensitive substring test on stock code or stock name; for
                // example, the text "ab" matches the code "XAB1". Null or empty text shows the
                // full list again.
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = StokAlimRaporuListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
       
                    listView.ItemsSource = StokAlimRaporuListesi;

                }
            }
            else
            {
                listView.ItemsSource = StokAlimRaporuListesi;

            }
        }
        protected override async void OnAppearing()
        {

            // Kontrol is async void and is not awaited, so base.OnAppearing runs before the server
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
                // All values are read from the first stored record. Host and port are decrypted
                // with Sifrele.DBTdecrypt, while the user name and password go into the query
                // string as stored.
                var b = await App.Database.VerileriGetirAsync();

                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var url = "http://" + Sifrele.DBTdecrypt(b.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(b.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + b.First().login_kul_adi + "&sifre=" + b.First().login_sifre;
                var content = await client.GetStringAsync(url);
                KullaniciModel liste = Newtonsoft.Json.JsonConvert.DeserializeObject<KullaniciModel>(content);



                // The session check is skipped for one fixed host. For any other host, a
                // difference between the server's OnlineKod and the stored one shows a warning and
                // then ends the process.
                if (Sifrele.DBTdecrypt(b.First().VeriTabaniYolu) != "203.0.113.10" && liste.OnlineKod != b.First().OnlineKod)
                {

                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    var currentProcess = Process.GetCurrentProcess();
                    currentProcess.Kill();

                }
                }
                catch (Exception)
                {
                    // Any failure in this block, including an empty local store reaching First()
                    // or a failed request, only shows a warning, and the page stays open.
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }
            }
        }
        async void Getir()
        {


            try
            {
                var b = await App.Database.VerileriGetirAsync();

                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Both date parameters are today's date formatted as yyyyMMdd, so the report
                // covers only the current day. The group, warehouse and kind filters are sent
                // empty, and Birim is sent as 1.
                var url = "http://" + Sifrele.DBTdecrypt(b.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(b.First().Port) + "/api/EkoYeni/RAPORStokAlimDetayliRaporu/?&tarih1=" + DateTime.Now.AddYears(0).ToString("yyyyMMdd") + "&tarih2=" + DateTime.Now.AddYears(0).ToString("yyyyMMdd") + "&AnaGrupKodu=&AltGrupKodu=&SeciliDepolar=&CinsKodu=&Birim=1&user=" + b.First().login_kul_adi + "&sifre=" + b.First().login_sifre;
                var content = await client.GetStringAsync(url);
                 // Replaces the list only when the request and parsing succeed; on failure the
                 // previous rows stay.
                 StokAlimRaporuListesi = Newtonsoft.Json.JsonConvert.DeserializeObject<List< StokAlimRaporu>>(content);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");

               

            }
            // Runs after both the success and the failure path, so after a failure the list view
            // shows the earlier rows, or the initial empty list. Any active search filter or sort
            // is replaced by the unsorted full list.
            listView.ItemsSource = StokAlimRaporuListesi;

     

        
        }

    }
}
