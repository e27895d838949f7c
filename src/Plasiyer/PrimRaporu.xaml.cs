/*
 * Shows a list of PlasiyerPrimModel records fetched from an HTTP API and lets the user sort,
 * filter and browse them. Getir builds the request from the first stored login record, fills
 * PlasiyerPrimModelListesi and binds it to listView. The column tap handlers and
 * OnFilterTextChanged each build a new list from that field, so a sort drops any active filter and
 * vice versa. OnAppearing runs Kontrol, which checks connectivity and compares the server's
 * OnlineKod with the stored one. The quick-access icon's image and ClassId follow the list
 * returned by the MasterDetail page.
 */
#pragma warning disable
namespace DranoTor.Plasiyer {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms.Xaml;
    using Syncfusion.XForms.Buttons;
    using System.Net.Http;
    using Xamarin.Forms;
    using Newtonsoft.Json;
    using DranoTor.Modull;
    using DranoTor.MasterPage;
    using Syncfusion.XForms.Border;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PrimRaporu : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Flipped on every cell appearance rather than taken from the item index, so the stripe
        /// pattern follows the order in which cells appear.
        /// </summary>
        private bool isRowEven;
        
        private global::Xamarin.Forms.SearchBar searchBar;
        
        /// <summary>
        /// Holds the full, unfiltered result of the last successful Getir. Every sort and filter
        /// starts from this list, so sorting while a filter is active shows all rows again.
        /// </summary>
        public System.Collections.Generic.List<DranoTor.Modull.PlasiyerPrimModel> PlasiyerPrimModelListesi = new List<PlasiyerPrimModel>();
        
        public PrimRaporu() {
            this.InitializeComponent();
            // Data is loaded only when this button is clicked, not when the page is constructed.
            BtnGetir.Clicked += BtnGetir_Clicked;
            // Sets the icon state once at construction. The tap handler calls the same method with
            // this page's enum name.
            SetHizliErisim("");
        }
        
        /// <summary>
        /// Static, so the direction is shared by every instance of the page. The first tap sorts
        /// ascending, the second descending, the third ascending again.
        /// </summary>
        private static bool isAscendingPlasiyerKodu = true;
        
        private async void PlasiyerKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerKodu)
            {
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.PlasiyerKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.PlasiyerKodu).ToList();
            }
            // Flipped after sorting, so the next tap on this column reverses the order.
            isAscendingPlasiyerKodu = !isAscendingPlasiyerKodu;
        }
        
        private static bool isAscendingPlasiyerAdı = true;
        
        private async void PlasiyerAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerAdı)
            {
                // Same toggle pattern as the code column, keyed on PlasiyerAdı with its own static
                // flag.
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.PlasiyerAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.PlasiyerAdı).ToList();
            }
            isAscendingPlasiyerAdı = !isAscendingPlasiyerAdı;
        }
        
        private static bool isAscendingSatışTutarıAna = true;
        
        private async void SatışTutarıAnaTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarıAna)
            {
                // Each amount column keeps its own direction flag, so tapping another column never
                // resets this one.
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.SatışTutarıAna).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.SatışTutarıAna).ToList();
            }
            isAscendingSatışTutarıAna = !isAscendingSatışTutarıAna;
        }
        
        private static bool isAscendingPrimTutarıAna = true;
        
        private async void PrimTutarıAnaTapped(object sender, EventArgs e)
        {
            if (isAscendingPrimTutarıAna)
            {
                // Sorts the full list, not the current ItemsSource, so an active search is
                // dropped.
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.PrimTutarıAna).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.PrimTutarıAna).ToList();
            }
            isAscendingPrimTutarıAna = !isAscendingPrimTutarıAna;
        }
        
        private static bool isAscendingSatışTutarıAlternatif = true;
        
        private async void SatışTutarıAlternatifTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarıAlternatif)
            {
                // Same pattern for the alternate-currency sales amount.
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.SatışTutarıAlternatif).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.SatışTutarıAlternatif).ToList();
            }
            isAscendingSatışTutarıAlternatif = !isAscendingSatışTutarıAlternatif;
        }
        
        private static bool isAscendingPrimTutarıAlternatif = true;
        
        private async void PrimTutarıAlternatifTapped(object sender, EventArgs e)
        {
            if (isAscendingPrimTutarıAlternatif)
            {
                // Same pattern for the alternate-currency bonus amount.
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderBy(x => x.PrimTutarıAlternatif).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerPrimModelListesi.OrderByDescending(x => x.PrimTutarıAlternatif).ToList();
            }
            isAscendingPrimTutarıAlternatif = !isAscendingPrimTutarıAlternatif;
        }
        
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's enum name. The icon is then set from the list that
            // HizliErisimGetir returns.
            SetHizliErisim(Enums.SAYFALAR.MOBIL_PLASIYER_PrimRaporu.ToString());
        }
        
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Expects the first page on the modal stack to be a MasterDetail. The icon counts as
            // filled only if the returned sequence contains this page's enum name.
            if ((await ((Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR))).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PLASIYER_PrimRaporu.ToString()).FirstOrDefault() != null)
            {
                // ClassId mirrors the image, so other code can read the state without comparing
                // image sources.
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
            // The cast assumes this handler is attached only to ViewCell templates.
            var cell = (ViewCell)sender;
            if (cell.View != null)
            {
                // Only cells still at the default color are painted, so a reused cell keeps the
                // color it got the first time.
                if (cell.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                        cell.View.BackgroundColor = Color.White;
                    else
                        cell.View.BackgroundColor = Color.Azure;
                }
            }
            // Toggled even when the cell has no View, so that cell still shifts the stripe
            // pattern.
            isRowEven = !isRowEven;
        }
        
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Kept in a field, although only this handler reads it.
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // Case-insensitive substring match on code or name; for example, the text "ab"
                    // matches a code of "XAB1".
                    listView.ItemsSource = PlasiyerPrimModelListesi.Where(x => x.PlasiyerKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.PlasiyerAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    // Clearing the text restores the full list in its stored order, which drops
                    // any column sort.
                    listView.ItemsSource = PlasiyerPrimModelListesi;
                }
            }
            else
            {
                // Before any data is bound, the full list is shown whatever the text is.
                listView.ItemsSource = PlasiyerPrimModelListesi;
            }
        }
        
        protected override async void OnAppearing()
        {
            // Not awaited, so base.OnAppearing runs before the connectivity and session check
            // finishes.
            Kontrol();
            base.OnAppearing();
        }
        
        private async void Kontrol()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // When offline, only an alert is shown. The page stays open and no request is
                // made.
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var LoginKontrol = await App.Database.VerileriGetirAsync();
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port come from the first stored login record through
                // Sifrele.DBTdecrypt. The user name and password are sent as query-string values.
                var myUrl = "http://" + Sifrele.DBTdecrypt(LoginKontrol.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(LoginKontrol.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + LoginKontrol.First().login_kul_adi + "&sifre=" + LoginKontrol.First().login_sifre + "";
                var content3 = await httpClient.GetStringAsync(myUrl);
                var data = JsonConvert.DeserializeObject<KullaniciModel>(content3);
                // The check is skipped for one specific host. For any other host, an OnlineKod
                // that differs from the stored one ends the process after the alert is dismissed.
                if (Sifrele.DBTdecrypt(LoginKontrol.First().VeriTabaniYolu) != "203.0.113.10" && data.OnlineKod != LoginKontrol.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                }
                catch (Exception)
                {
                    // Catches every failure, including an empty login table (where First throws),
                    // network errors and JSON errors.
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }
            }
        }
        
        private async void Getir()
        {
            try
            {
                // Uses the same first login record and URL scheme as Kontrol, with a different API
                // action.
                var LoginKontrol = await App.Database.VerileriGetirAsync();
                
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(LoginKontrol.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(LoginKontrol.First().Port) + "/api/EkoYeni/PLASIYERPlasiyerPrimRaporu/?&user=" + LoginKontrol.First().login_kul_adi + "&sifre=" + LoginKontrol.First().login_sifre + "";
                var content = await httpClient.GetStringAsync(url);
                // Replaces the list only on success. The sort flags are not reset, so the next tap
                // on a column continues from its previous direction.
                PlasiyerPrimModelListesi = JsonConvert.DeserializeObject<List<PlasiyerPrimModel>>(content);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after the catch as well, so a failed request rebinds the previous list (empty
            // at first). Any search text is ignored until it changes again.
            listView.ItemsSource = PlasiyerPrimModelListesi;
        }
    }
}
#pragma warning restore
