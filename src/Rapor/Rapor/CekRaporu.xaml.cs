/*
 * Shows a cheque report page. Getir downloads the cheque list from a server whose host and port
 * are decrypted from locally stored settings, keeps it in FirmaCekleriModelListesi and binds it to
 * listView. Header taps re-sort that stored list and the search bar filters it, and each replaces
 * the list view's source with a new list built from the full stored list. Each time the page
 * appears, Kontrol checks connectivity and compares the server's OnlineKod with the stored one,
 * ending the process on a mismatch. A quick-access icon shows whether this page's name is among
 * the entries the master page returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CekRaporu : ContentPage
    {
        /// <summary>
        /// Toggled once for every cell that appears, so the row colour follows the order in which
        /// cells appear, not the item's position in the data.
        /// </summary>
        bool isRowEven;
        SearchBar searchBar;

        /// <summary>
        /// Starts empty, so sorting or filtering before the first fetch gives an empty list; Getir
        /// replaces it as a whole.
        /// </summary>
        public List<FirmaCekleriModel> FirmaCekleriModelListesi = new List<FirmaCekleriModel>();

        /// <summary>
        /// Static, so every instance of this page shares the sort direction and it survives
        /// navigation; true means the next tap sorts ascending.
        /// </summary>
        static bool isAscendingVade_Tarihi = true;
        static bool isAscendingBankaKodu = true;
        static bool isAscendingBankası = true;
        static bool isAscendingNeredeKodu = true;
        static bool isAscendingNerede = true;
        static bool isAscendingTutar = true;
        static bool isAscendingDöviz_Cinsi = true;

        public CekRaporu()
        {
            InitializeComponent();

            BtnGetir.Clicked += BtnGetir_Clicked;
            // The constructor passes an empty string; the icon is then set from whatever list the
            // master page returns.
            SetHizliErisim("");
        }

        #region Click İşlemleri Hızlı Erişim

        /// <summary>
        /// All seven header handlers follow this pattern: the first tap sorts ascending, later taps
        /// alternate. Example with Tutar values 5, 2, 9: the first tap shows 2, 5, 9 and the second
        /// shows 9, 5, 2. Sorting always starts from the full stored list, so any search filter in
        /// effect is dropped.
        /// </summary>
        async void Vade_TarihiTapped(
            object sender,
            EventArgs e)
        {
            if (isAscendingVade_Tarihi)
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderBy(x => x.Vade_Tarihi).ToList();
            }
            else
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderByDescending(x => x.Vade_Tarihi).ToList();
            }
            // Flipped after sorting, so the next tap on the same header reverses the order.
            isAscendingVade_Tarihi = !isAscendingVade_Tarihi;
        }

        async void BankaKoduTapped(
            object sender,
            EventArgs e)
        {
            if (isAscendingBankaKodu)
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderBy(x => x.BankaKodu).ToList();
            }
            else
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderByDescending(x => x.BankaKodu).ToList();
            }
            isAscendingBankaKodu = !isAscendingBankaKodu;
        }

        async void BankasıTapped(
            object sender,
            EventArgs e)
        {
            if (isAscendingBankası)
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderBy(x => x.Bankası).ToList();
            }
            else
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderByDescending(x => x.Bankası).ToList();
            }
            isAscendingBankası = !isAscendingBankası;
        }

        async void NeredeKoduTapped(
            object sender,
            EventArgs e)
        {
            if (isAscendingNeredeKodu)
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderBy(x => x.NeredeKodu).ToList();
            }
            else
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderByDescending(x => x.NeredeKodu).ToList();
            }
            isAscendingNeredeKodu = !isAscendingNeredeKodu;
        }

        async void NeredeTapped(
            object sender,
            EventArgs e)
        {
            if (isAscendingNerede)
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderBy(x => x.Nerede).ToList();
            }
            else
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderByDescending(x => x.Nerede).ToList();
            }
            isAscendingNerede = !isAscendingNerede;
        }

        async void TutarTapped(
            object sender,
            EventArgs e)
        {
            if (isAscendingTutar)
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderBy(x => x.Tutar).ToList();
            }
            else
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderByDescending(x => x.Tutar).ToList();
            }
            isAscendingTutar = !isAscendingTutar;
        }

        async void Döviz_CinsiTapped(
            object sender,
            EventArgs e)
        {
            if (isAscendingDöviz_Cinsi)
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderBy(x => x.Döviz_Cinsi).ToList();
            }
            else
            {
                listView.ItemsSource = FirmaCekleriModelListesi.OrderByDescending(x => x.Döviz_Cinsi).ToList();
            }
            isAscendingDöviz_Cinsi = !isAscendingDöviz_Cinsi;
        }

        async void TapGestureRecognizer_Tapped_HizliErisim(

            object sender,
            System.EventArgs e)
        {
            // Unlike the constructor call, this passes this page's enum name and then refreshes
            // the icon from the returned list.
            SetHizliErisim(SAYFALAR.MOBIL_RAPOR_CekRaporu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Expects the master page to be the first page on the modal stack; the cast yields
            // null if that page is of another type.
            var masterPage = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var tumveriListesi = await masterPage.HizliErisimGetir(_SAYFALAR);
            // The icon shows filled only when an entry exactly equals this page's enum name.
            var sonuc = tumveriListesi.Where(x => x == SAYFALAR.MOBIL_RAPOR_CekRaporu.ToString()).FirstOrDefault();
            if (sonuc != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId records the same filled or empty state as the image.
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        #endregion Click İşlemleri Hızlı Erişim


        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }

        void Cell_OnAppearing(object sender, EventArgs e)
        {
            var cellChild = (ViewCell)sender;
            if (cellChild.View != null)
            {
                // Only cells whose background is still the default are coloured, so a view that
                // already has a colour keeps it.
                if (cellChild.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                        cellChild.View.BackgroundColor = Color.White;
                    else
                        cellChild.View.BackgroundColor = Color.Azure;
                }
            }

            // Toggled even when the cell has no view, so such cells still shift the alternation.
            isRowEven = !isRowEven;
        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                // The match is a case-insensitive substring test on Nerede or Bankası; for
                // example, the text "mer" matches a Nerede of "Merkez".
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = FirmaCekleriModelListesi.Where(x => x.Nerede.ToLower().Contains(searchBar.Text.ToLower()) || x.Bankası.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    // Empty or null text restores the full stored list in its fetched order,
                    // dropping any sort.
                    listView.ItemsSource = FirmaCekleriModelListesi;
                }
            }
            else
            {
                listView.ItemsSource = FirmaCekleriModelListesi;
            }
        }

        protected override async void OnAppearing()
        {
            // Kontrol is async void and is not awaited, so base.OnAppearing runs before the
            // session check finishes.
            Kontrol();
            base.OnAppearing();
        }

        async void Kontrol()
        {
            // When offline, only the alert is shown and no session check is made.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var AyarlarVerileriniGetir = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The URL is built from the decrypted host and port, with the stored user name and
                // password as query parameters. First() throws if no settings row exists, and the
                // catch below handles that.
                var uri = "http://" + Sifrele.DBTdecrypt(AyarlarVerileriniGetir.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(AyarlarVerileriniGetir.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + AyarlarVerileriniGetir.First().login_kul_adi + "&sifre=" + AyarlarVerileriniGetir.First().login_sifre;
                var json = await client.GetStringAsync(uri);
                KullaniciModel model = JsonConvert.DeserializeObject<KullaniciModel>(json);
                // The check is skipped when the decrypted host equals this fixed address.
                // Otherwise a different OnlineKod is treated, as the alert says, as a login from
                // another device.
                if (Sifrele.DBTdecrypt(AyarlarVerileriniGetir.First().VeriTabaniYolu) != "203.0.113.10" && model.OnlineKod != AyarlarVerileriniGetir.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                }
                catch (Exception ex)
                {
                    // Any failure here (network, JSON or missing settings) is only logged, and the
                    // page stays open.
                    Debug.WriteLine(ex);
                }
            }
        }

        async void Getir()
        {
            try
            {
                var AyarlarVerileriniGetir = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // CariKodu and BankaKodu are sent empty, so the request carries no value for
                // either.
                var uri = "http://" + Sifrele.DBTdecrypt(AyarlarVerileriniGetir.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(AyarlarVerileriniGetir.First().Port) + "/api/EkoYeni/RAPORCekRaporu/?&CariKodu=&BankaKodu=&user=" + AyarlarVerileriniGetir.First().login_kul_adi + "&sifre=" + AyarlarVerileriniGetir.First().login_sifre;
                var json = await client.GetStringAsync(uri);
                // Replaces the stored list, so later sorts and filters work on this data.
                FirmaCekleriModelListesi = JsonConvert.DeserializeObject<List<FirmaCekleriModel>>(json);
            }
            catch (Exception)
            {
                // On failure the previously stored list is kept.
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Binds whatever list is stored, whether or not the fetch succeeded, so a failed
            // refresh shows the old data again and any sort or filter is reset.
            listView.ItemsSource = FirmaCekleriModelListesi;
        }
    }
}
