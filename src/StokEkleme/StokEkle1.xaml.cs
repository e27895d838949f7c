/*
 * A page for adding a stock item. The constructor stores an incoming code, and OnAppearing copies
 * it into the barcode and stock code entries and sets default picker choices. The picker handlers
 * keep the chosen unit and tax text in fields. Saving checks the required entries, turns the tax
 * text into a code and builds a GET URL from the first stored database record. That record
 * supplies the host, port and login. A 409 reply and any thrown error each get their own alert. A
 * star-style icon shows whether this page is in the quick-access list that the master page
 * returns.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.MasterPage;
using Plugin.Connectivity;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.StokEkleme
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StokEkle1 : ContentPage
    {
        /// <summary>
        /// Written into both the barcode and stock code entries on every OnAppearing, so edits to
        /// those entries are replaced whenever the page shows again.
        /// </summary>
        public string UretilecekBarkod = "";
        public string brim_adi = "";
        public string gelen_birim_degeri = "";
        public string vergiSecim = "";
        public StokEkle1(string gelenKod)
        {
            InitializeComponent();

            UretilecekBarkod = gelenKod;

            BtnCikis.Clicked += BtnCikis_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            BtnKaydet.Clicked += BtnKaydet_Clicked;

            // Sets the quick-access icon at construction, passing an empty page name to the master
            // page.
            SetHizliErisim("");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            EntryBarkodu.Text = UretilecekBarkod;
            EntryStokKodu.Text = UretilecekBarkod;

            // Picks the fourth tax item and the first unit item. brim_adi and vergiSecim only take
            // text once the change handlers below run.
            PckrVergi.SelectedIndex = 3;
            PckrBirim.SelectedIndex = 0;
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_STOK_StokEkle.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The first modal page is cast to MasterDetail. The icon shows DOLU only when the
            // returned list holds this page's name, and ClassId keeps the same state.
            var MAster = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var result = await MAster.HizliErisimGetir(_SAYFALAR);
            var itemToDelete = result.Where(x => x == SAYFALAR.MOBIL_STOK_StokEkle.ToString()).FirstOrDefault();

            if (itemToDelete != null)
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

        private async void BtnKaydet_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Only these three entries are required. EntryFiyat is read later, so a null price
                // throws while the URL is built, and the catch reports it.
                if (string.IsNullOrEmpty(EntryBarkodu.Text) || string.IsNullOrEmpty(EntryStokAdi.Text) || string.IsNullOrEmpty(EntryStokKodu.Text))
                {
                    await DisplayAlert("UYARI", "Lütfen Bilgileri Eksiksiz Giriniz", "TAMAM");
                    return;
                }

                string vergi = "";
                // Maps tax text to a code: "Yok"→1, "1"→2, "8"→3 and "18"→4. Any other text,
                // including the empty default, gives 1, so choosing "18" sends Vergi=4.
                if (vergiSecim == "Yok")
                    vergi = "1";
                else if (vergiSecim == "1")
                    vergi = "2";
                else if (vergiSecim == "8")
                    vergi = "3";
                else if (vergiSecim == "18")
                    vergi = "4";

                else
                    vergi = "1";

                var veri = await App.Database.VerileriGetirAsync();
                HttpClient hc = new HttpClient();
                hc.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are decrypted from the first stored record, and First throws if
                // there is none. Commas in the price become dots, so "12,5" is sent as "12.5".
                string url = "http://" + Sifrele.DBTdecrypt(veri.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veri.First().Port) + "/api/EkoYeni/" + "StokEklemePro/?" + "StokAdi=" + Uri.EscapeDataString(EntryStokAdi.Text) + "&" + "StokKodu=" + Uri.EscapeDataString(EntryStokKodu.Text) + "&" + "Barkodu=" + Uri.EscapeDataString(EntryBarkodu.Text) + "&" + "birimAdi=" + Uri.EscapeDataString(brim_adi) + "&" + "Vergi=" + vergi + "&" +
                                                                "fiyat=" + Uri.EscapeDataString(EntryFiyat.Text.Replace(',', '.')) + "&" +
                                                                "user=" + veri.First().login_kul_adi + "&" + "sifre=" + veri.First().login_sifre;
                var cevap = await hc.GetAsync(url);
                // Checked before EnsureSuccessStatusCode so a duplicate stock gets its own
                // message. Any other non-success status throws into the catch.
                if (cevap.StatusCode == System.Net.HttpStatusCode.Conflict)
                {
                    await DisplayAlert("UYARI", "Bu stok daha önce eklenmiş", "TAMAM");
                    return;
                }
                cevap.EnsureSuccessStatusCode();
                await DisplayAlert("UYARI", "Stok Eklendi", "TAMAM");
                // Leaves the page only after a successful save.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", "Stok eklenemedi: " + ex.Message, "TAMAM");
            }
        }

        /// <summary>
        /// Clears just the three text entries. The price, the picker choices and the stored unit
        /// and tax text keep their values.
        /// </summary>
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            EntryBarkodu.Text = "";
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";
        }


        private async void BtnCikis_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }

        /// <summary>
        /// Asks for confirmation first. PopToRootAsync then returns to the root page, not the
        /// previous page as a save does.
        /// </summary>
        public async Task BackButtonPressed()
        {
            var result = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
            if (result == true)
            {
                await Navigation.PopToRootAsync();
            }
        }

        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = PckrBirim.SelectedIndex;
            if (selectedIndex > -1)
            {
                // gelen_birim_degeri is also written by the tax handler, so it holds whichever
                // picker changed last.
                gelen_birim_degeri = PckrBirim.Items[selectedIndex];
                brim_adi = PckrBirim.Items[selectedIndex];
            }
        }

        private void PckrVegi_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = PckrVergi.SelectedIndex;
            if (selectedIndex > -1)
            {
                gelen_birim_degeri = PckrVergi.Items[selectedIndex];
                vergiSecim = PckrVergi.Items[selectedIndex];
            }
        }
    }
}
