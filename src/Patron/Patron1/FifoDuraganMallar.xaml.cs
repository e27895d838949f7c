/*
 * A Xamarin.Forms page that loads a stock report for a chosen date range from a server, shows it
 * in a list view, and lets the user sort it by tapping column headers or filter it with a search
 * bar. OnAppearing runs a connectivity and session check and preloads the date pickers. The fetch
 * button then calls Getir, which builds a request URL from locally stored settings, replaces
 * FifoDuraganMallarModelListesi with the result and binds it. The sort and filter handlers all
 * read that one list field, so they only show data after a successful fetch. A separate icon shows
 * whether this page is among the quick-access pages held by the MasterDetail page.
 */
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
    public partial class FifoDuraganMallar : ContentPage
    {
        /// <summary>
        /// These direction flags are static, so they are shared by every instance of this page and
        /// keep their state when the page is opened again.
        /// </summary>
        static bool isAscendingStokKodu = true;
        static bool isAscendingStokAdı = true;
        static bool isAscendingGirişTarihi = true;
        static bool isAscendingGirenMiktar = true;
        static bool isAscendingSonÇıkışTarihi = true;
        static bool isAscendingSonÇıkışMiktarı = true;
        static bool isAscendingKalanMiktar = true;
        /// <summary>
        /// Holds the full result of the last successful fetch; sorting and filtering build new
        /// lists from it and never change it.
        /// </summary>
        public List<FifoDuraganMallarModel> FifoDuraganMallarModelListesi = new List<FifoDuraganMallarModel>();

        public FifoDuraganMallar()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            // An empty argument is passed here, so the icon is set from the quick-access list when
            // the page is built.
            SetHizliErisim("");


        }

        /// <summary>
        /// Each header tap sorts the full list and then flips the flag: the first tap gives
        /// ascending order, the second descending, and so on. Because it starts from the full list,
        /// any search filter shown before the tap is dropped.
        /// </summary>
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            isAscendingStokKodu = !isAscendingStokKodu;
        }
        private async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = !isAscendingStokAdı;
        }
        private async void GirişTarihiTapped(object sender, EventArgs e)
        {
            if (isAscendingGirişTarihi)
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderBy(x => x.GirişTarihi).ToList();
            }
            else
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderByDescending(x => x.GirişTarihi).ToList();
            }
            isAscendingGirişTarihi = !isAscendingGirişTarihi;
        }
        private async void GirenMiktarTapped(object sender, EventArgs e)
        {
            if (isAscendingGirenMiktar)
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderBy(x => x.GirenMiktar).ToList();
            }
            else
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderByDescending(x => x.GirenMiktar).ToList();
            }
            isAscendingGirenMiktar = !isAscendingGirenMiktar;
        }
        private async void SonÇıkışTarihiTapped(object sender, EventArgs e)
        {
            if (isAscendingSonÇıkışTarihi)
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderBy(x => x.SonÇıkışTarihi).ToList();
            }
            else
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderByDescending(x => x.SonÇıkışTarihi).ToList();
            }
            isAscendingSonÇıkışTarihi = !isAscendingSonÇıkışTarihi;
        }
        private async void SonÇıkışMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSonÇıkışMiktarı)
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderBy(x => x.SonÇıkışMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderByDescending(x => x.SonÇıkışMiktarı).ToList();
            }
            isAscendingSonÇıkışMiktarı = !isAscendingSonÇıkışMiktarı;
        }
        private async void KalanMiktarTapped(object sender, EventArgs e)
        {
            if (isAscendingKalanMiktar)
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderBy(x => x.KalanMiktar).ToList();
            }
            else
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi.OrderByDescending(x => x.KalanMiktar).ToList();
            }
            isAscendingKalanMiktar = !isAscendingKalanMiktar;
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {

            // Passes this page's enum name, unlike the constructor's empty string, and then
            // refreshes the icon from the list that comes back.
            SetHizliErisim(Enums.SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu.ToString());

        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Uses the first page on the modal stack as the MasterDetail page and checks whether
            // the returned names include this page's name. If the cast gives null, this line
            // throws inside an async void method.
            if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu.ToString()).FirstOrDefault() != null)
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
        /// <summary>
        /// Getir is async void and is not awaited, so this handler returns before the data arrives.
        /// </summary>
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();

        }

        /// <summary>
        /// Shared counter for row shading. It flips once for each cell that appears, including
        /// cells that appear again after scrolling, so colors follow the order in which cells
        /// appear rather than the row index.
        /// </summary>
        bool isRowEven = false;
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            var viewCell = (ViewCell)sender;
            if (viewCell.View != null)
            {
                // Only cells still at the default color are painted, so a recycled view keeps the
                // color it got the first time. Starting from false, the first cell is Azure and
                // the second White.
                if (viewCell.View.BackgroundColor == default(Color))

                    if (isRowEven)
                        viewCell.View.BackgroundColor = Color.White;

                    else
                        viewCell.View.BackgroundColor = Color.Azure;

            }

            isRowEven = !isRowEven;

        }

        SearchBar searchBar;
        /// <summary>
        /// Matching ignores case and checks StokKodu or StokAdı; an empty or null search text
        /// restores the full list.
        /// </summary>
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = FifoDuraganMallarModelListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    listView.ItemsSource = FifoDuraganMallarModelListesi;
                }
            }
            else
            {
                listView.ItemsSource = FifoDuraganMallarModelListesi;
            }
        }

        protected override async void OnAppearing()
        {
            // Kontrol is async void and is not awaited, so the pickers below are set before the
            // check finishes.
            Kontrol();
            base.OnAppearing();
            // The start date defaults to one month before today and the end date to today.
            PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1).Date;
            PickerBitis.Date = DateTime.Now.Date;
        }
        private async void Kontrol()
        {
            bool isConnected = CrossConnectivity.Current.IsConnected;
            if (isConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                // Only the first stored settings row is used; First throws if none exist, and the
                // catch below only logs the error.
                List<Ayar> AyarGetir = await App.Database.VerileriGetirAsync();
                HttpClient scl2 = new HttpClient();
                scl2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var ur1 = "http://" + Sifrele.DBTdecrypt(AyarGetir.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(AyarGetir.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + AyarGetir.First().login_kul_adi + "&sifre=" + AyarGetir.First().login_sifre;
                string content1 = await scl2.GetStringAsync(ur1);
                var tryGetir2 = JsonConvert.DeserializeObject<KullaniciModel>(content1);
                // The session comparison is skipped when the decrypted host equals this fixed
                // value.
                if (Sifrele.DBTdecrypt(AyarGetir.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A mismatched OnlineKod between server and device shows a warning and then
                    // ends the app process.
                    if (tryGetir2.OnlineKod != AyarGetir.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception e1)
                {
                    Debug.WriteLine(e1.Message);
                }
            }
        }
        private async void Getir()
        {
            try
            {
                List<Ayar> ayar = await App.Database.VerileriGetirAsync();

                HttpClient scl2 = new HttpClient();
                scl2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Dates are sent as eight digits (year, month, day with no separators) and
                // StokKodu is left empty.
                var ur1 = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/PATRONFifoDuraganMallar/?&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&StokKodu=&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre;
                string content1 = await scl2.GetStringAsync(ur1);
                // DateParseHandling.None stops the JSON reader from turning date-like strings into
                // DateTime tokens before they are assigned to the model.
                FifoDuraganMallarModelListesi = JsonConvert.DeserializeObject<List<FifoDuraganMallarModel>>(content1, new JsonSerializerSettings
                { DateParseHandling = DateParseHandling.None }
                );
            }
            catch (Exception e1)
            {
                // If the request or parsing fails, the list keeps its previous contents, and the
                // line after the catch binds it again.
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");

            }
            // Runs after both success and failure, so the view always shows the current list
            // field, which replaces any active sort or filter.
            listView.ItemsSource = FifoDuraganMallarModelListesi;

        }

    }
}
