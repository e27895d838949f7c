/*
 * Shows a retail stock list fetched from a web API, lets the user filter it by name and pick one
 * item, then closes the page. The constructor starts the download, wires the search box and exit
 * button, and sets the quick-access icon. The download fills veriler, which FilterItem narrows for
 * display. Tapping an item copies its fields into public static fields, which keep their values
 * after the page is popped, and then returns to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Tekstil.AlinanSiparisTekstil;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Tekstil.Stoktekstil
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerakendeStoklar : ContentPage
    {
        /// <summary>
        /// Selection results are static, so they outlive this page, and each tap overwrites them.
        /// </summary>
        public static object barkod_kodu = 0;
        public static string stok_adi = "", stok_kodu = "", birim = "";
        public static string gelen_sayfa_adi = "";
        public static string sayfa_ad = "StokPerakende";
        public static string gelen_arama_degeri = "";
        public static string birim_fiyat = "";
        public static int vergii = 0;
        /// <summary>
        /// Holds the full unfiltered list from the last download, and stays null until
        /// Stoklar_Listesi finishes.
        /// </summary>
        public List<VeriModel> veriler;
        public PerakendeStoklar()
        {
            InitializeComponent();

            // Stoklar_Listesi is async void, so the constructor does not wait for it, and the list
            // appears once the request completes.
            Stoklar_Listesi();
            Arama_Yapma();
            BtnCik.Clicked += BtnCik_Clicked;
            SetHizliErisim("");

        }

        private async void BtnCik_Clicked(object sender, EventArgs e)
        {
            
            await BackButtonPressed();
        }
        async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {

            SetHizliErisim(DranoTor.Enums.SAYFALAR.MOBIL_STOK_StokSayim.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {

            // Asks the master page, taken as the first entry on the modal stack, for its
            // quick-access entries, passing either the page name or an empty string.
            var getir_hizli_erisime_ekle = (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as DranoTor.MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);

            // The icon shows DOLU only when the returned entries contain the stock-count page
            // name, whatever argument was passed.
            var a = (await getir_hizli_erisime_ekle).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_STOK_StokSayim.ToString()).FirstOrDefault();
            if (a != null)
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
        private void Arama_Yapma()
        {
            Stok_search.TextChanged += (s, e) =>
            {
                //filtering your source
                FilterItem(Stok_search.Text);
            };

            Stok_search.SearchButtonPressed += (s, e) =>
            {
                FilterItem(Stok_search.Text);
            };
        }

        void FilterItem(string filter)
        {

            Listeye_gelen_Stok.BeginRefresh();

            // Blank or whitespace text restores the whole list. Otherwise names are matched as
            // substrings ignoring case, so the filter "ab" keeps "Tabak".
            if (string.IsNullOrWhiteSpace(filter))
            {
                Listeye_gelen_Stok.ItemsSource = veriler;
            }
            else
            {
                // If the download has not finished yet, veriler is null and the list becomes
                // empty.
                Listeye_gelen_Stok.ItemsSource = veriler?
                    .Where(x => x.StokAdi.ToLower().Contains(filter.ToLower()));
            }
            Listeye_gelen_Stok.EndRefresh();
        }
        private async void Stoklar_Listesi()
        {
            var veriler2 = await App.Database.VerileriGetirAsync();
            var webservice = veriler2.First().WebService;
            // A null page name from TekstilUrunEkle becomes an empty string.
            gelen_sayfa_adi = TekstilUrunEkle.sayfa_adiii ?? "";
            try
            {

                HttpClient client = new HttpClient
                {
                    DefaultRequestHeaders = { { "User-Agent", "Mozilla" } }
                };

                // Host and port are stored encrypted and decrypted here, while user name and
                // password are URL-escaped, with null sent as an empty value.
                string obj = await client.GetStringAsync("http://" + Sifrele.DBTdecrypt(veriler2.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler2.First().Port) + "/api/EkoYeni/PerakendeUrunListesi/?stokKodu=&user=" + Uri.EscapeDataString(veriler2.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(veriler2.First().login_sifre ?? ""));
                veriler = JsonConvert.DeserializeObject<List<VeriModel>>(obj);
                Listeye_gelen_Stok.ItemsSource = veriler;
            }
            catch (Exception ex)
            {
                // Network and JSON errors are shown in an alert and leave veriler unchanged.
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }
        public async Task BackButtonPressed()
        {
            // The page is popped only when the user answers EVET.
            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR") == true)
            {
                Navigation.PopAsync();
            }
        }
        async void Listeye_gelen_Stok_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            var secilen_urun = e.Item as VeriModel;
            vergii = secilen_urun.Vergi;
            birim_fiyat = secilen_urun.BirimFiyati;
            barkod_kodu = secilen_urun.BarkodNo;
            stok_adi = secilen_urun.StokAdi;
            stok_kodu = secilen_urun.StokKodu;
            birim = secilen_urun.Birim;

            // Maps the Vergi code to the stored value, replacing the raw code assigned above: 1
            // gives 0, 2 gives 1, 3 gives 8, 4 gives 18, and any other code gives 26.
            vergii = ((secilen_urun.Vergi == 1) ? 0 : ((secilen_urun.Vergi == 2) ? 1 : ((secilen_urun.Vergi == 3) ? 8 : ((secilen_urun.Vergi == 4) ? 18 : 26))));
            // A missing price falls back to "0" and a missing barcode to 0, so these fields always
            // hold a value after a tap.
            if (birim_fiyat == null)
            {
                birim_fiyat = "0";
            }
            if (barkod_kodu == null)
            {
                barkod_kodu = 0;

            }
            // Returns to the previous page only after the selection has been stored.
            await Navigation.PopAsync();
        }
    }
}
