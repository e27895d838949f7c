/*
 * Runs a sales-order header page whose selections live in the first row of the local settings
 * table rather than in the page. Picker pages are pushed from the buttons, and OnAppearing rereads
 * that row so stored values fill the entries on return. OnAppearing also checks connectivity and
 * compares a server-side session code with the stored one, killing the process on mismatch. The
 * forward button saves warehouse and payment plan, checks that a customer and warehouse are set,
 * then opens the item entry page. The clear and exit buttons blank the stored row.
 */
using DranoTor.Depolar;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.Satis.AlinanSiparis;
using Rg.Plugins.Popup.Contracts;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using System.Diagnostics;

namespace DranoTor.Satis.AlinanSiparis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisCariBilgi : ContentPage
    {
       
        public List<VeriModel> veriler;

        /// <summary>
        /// These fields are static, so they outlive one page instance and are shared by every
        /// instance; the constructor overwrites fatura_tip and gelen_paket_adi each time.
        /// </summary>
        public static string sayfa_adi = "SatisCariBilgi";
        public static string Text_degeri_cari_arama = "";
        public static string gelen_paket_adi = "";
        public static string plasiyer_kodu = "";
        public static string dosya_sayfa_adi = "";
        public static string fatura_tip = "";
        public static string sor_kodd = "";

        private ArrayList liste = new ArrayList();
        public SatisCariBilgi(string fatura_tipi, string pkt_ad)
        {
            InitializeComponent();
            fatura_tip = fatura_tipi;
            gelen_paket_adi = pkt_ad;
            // Only the on-screen entries are blanked here; the stored row is untouched, so
            // Gelen_Veriler refills them when the page appears.
            Temizle();

            BtnSec.Clicked += BtnSec_Clicked;
            Btn_ileri.Clicked += Btn_ileri_Clicked; ;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            BtnPlasiyer.Clicked += BtnPlasiyer_Clicked;
            BtnSrm.Clicked += BtnSrm_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            BtnDepo.Clicked += BtnDepo_Clicked;
        }

        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Depolar.Depos());
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Temizle();
        }

        /// <summary>
        /// Kontrol and Gelen_Veriler are async void and not awaited, so they run alongside the
        /// settings lookup below. First() throws if the settings table is empty.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            Kontrol();
            Gelen_Veriler();

            var ayarlar = await App.Database.VerileriGetirAsync();
            var row21 = ayarlar.First();
            // Entries are blanked when the stored sayfa_adi equals "EkoMenu".
            if (row21.sayfa_adi == "EkoMenu")
            {
                Temizle();
            }

        }

        /// <summary>
        /// Copies customer, SorM, salesperson and warehouse values from the first settings row into
        /// the entries and into the static plasiyer_kodu and sor_kodd. Any exception, including an
        /// empty table, is swallowed and leaves the entries as they were.
        /// </summary>
        private async void Gelen_Veriler()
        {
            try
            {
                var ayarlar = await App.Database.VerileriGetirAsync();
                var row = ayarlar.First();
                Entry_adi.Text = row.CariAdi;
                Entry_kodu.Text = row.CariKodu;
                Entry_telefon.Text = row.CariTelefon;
                Entry_bakiye.Text = row.CariBakiye;

                var row2 = ayarlar.First();
                EntrySrm.Text = row2.SorM_Adi;

                var row3 = ayarlar.First();
                EntryPlasiyer.Text = row3.Personel_Adi;
                plasiyer_kodu = row3.Personel_Kodu;

                var row4 = ayarlar.FirstOrDefault();
                sor_kodd = row4.SorM_Kodu;

                var row5 = ayarlar.First();
                EntryDepo.Text = row5.depoAdi;

            }
            catch
            {
            }
        }

        private async void Kontrol()
        {
            // Offline, only an alert is shown and the session check is skipped.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                var ayarlar = await App.Database.VerileriGetirAsync();
                var row = ayarlar.First();
                var row2 = ayarlar.First();
                //web
                var httpClient2 = new HttpClient();
                httpClient2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted and decrypted here. Login name and password
                // are URL-escaped, with null sent as an empty string.
                var url2 = "http://" + Sifrele.DBTdecrypt(row.VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(row2.Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Uri.EscapeDataString(row.login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(row.login_sifre ?? "") + "";

                string json2;
                try
                {
                    json2 = await httpClient2.GetStringAsync(url2);
                }
                catch (Exception)
                {
                    // A failed request ends the check quietly, so an unreachable server does not
                    // close the app.
                    return;
                }

                var data2 = Newtonsoft.Json.JsonConvert.DeserializeObject<KullaniciModel>(json2);

                // For any server address other than this fixed one, a stored OnlineKod that
                // differs from the server's is taken as a login from another device. The process
                // is killed after the alert.
                if (Sifrele.DBTdecrypt(row.VeriTabaniYolu) != "203.0.113.10")
                {
                    if (data2.OnlineKod != row.OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        var currentProcess = Process.GetCurrentProcess();
                        currentProcess.Kill();
                    }
                }

            }
        }

        /// <summary>
        /// Touches only the UI entries; any exception is ignored.
        /// </summary>
        private void Temizle()
        {
            try
            {
                Entry_adi.Text = "";
                Entry_kodu.Text = "";
                Entry_bakiye.Text = "";
                Entry_telefon.Text = "";
                EntrySrm.Text = "";
                EntryPlasiyer.Text = "";
                EntryDepo.Text = "";
            }
            catch { }

        }

        private void BtnSrm_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SorM(EntrySrm.Text));
        }

        private void BtnPlasiyer_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Depolar.Personeller());
        }

        private async void Btn_Cikis_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }

        private async void Btn_ileri_Clicked(object sender, EventArgs e)
        {
            // Stock fields are cleared and warehouse and payment plan are saved before validation,
            // so they persist even when the checks below stop navigation. Null entry texts are
            // stored as "".
            var ayarlar = await App.Database.VerileriGetirAsync();
            var row = ayarlar.First();

            var Ayar = await App.Database.IDileGetirAsync(row.ID);
            Ayar.StokAdi = "";
            Ayar.StokKodu = "";
            Ayar.Birim = "";
            Ayar.BirimFiyati = "";

            var entry35 = EntryDepo.Text;
            Ayar.depoAdi = entry35 ?? "";

            var entry36 = EntryOdeme.Text;
            Ayar.OdemePlaniAdi = entry36 ?? "";

            await App.Database.KaydetAsync(Ayar);

            // A customer counts as missing when the name is empty or the code is null.
            if (Entry_adi.Text == "" || Entry_kodu.Text == null)
            {
                await DisplayAlert("UYARI", "Lütfen Cari Seçiniz!", "TAMAM"); return;
            }
            if (EntryDepo.Text == "" || EntryDepo.Text == null)
            {
                await DisplayAlert("UYARI", "Depo Seçiniz", "TAMAM"); return;
            }

            await Navigation.PushAsync(new SiparisUrunEkleme());
        }

        private void BtnSec_Clicked(object sender, EventArgs e)
        {
            // The stored row is reset before the customer list opens, with the current code text
            // passed to it. The reset is not awaited, so it runs alongside the navigation.
            VeritabaniTemizle();
            Navigation.PushAsync(new Cariler(Entry_kodu.Text));
        }

        /// <summary>
        /// Asks for confirmation; only on "EVET" is the stored row reset and the page popped.
        /// </summary>
        public async Task BackButtonPressed()
        {
            bool answer = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
            if (answer == true)
            {
                VeritabaniTemizle();

                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Loads the row by the ID of the first settings row, so the same row that Gelen_Veriler
        /// reads is changed. Every selection field, including sayfa_adi, is blanked and Vergi is
        /// set to 0 before saving.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            var ayarlar = await App.Database.VerileriGetirAsync();
            var row = ayarlar.First();

            var Ayar = await App.Database.IDileGetirAsync(row.ID);
            Ayar.CariAdi = "";
            Ayar.CariKodu = "";
            Ayar.CariBakiye = "";
            Ayar.CariTelefon = "";
            Ayar.StokAdi = "";
            Ayar.StokKodu = "";
            Ayar.Birim = "";
            Ayar.BirimFiyati = "";
            Ayar.SorM_Adi = "";
            Ayar.SorM_Kodu = "";
            Ayar.Personel_Adi = "";
            Ayar.Personel_Kodu = "";
            Ayar.Barkodu = "";
            Ayar.sayfa_adi = "";
            Ayar.depoAdi = "";
            Ayar.OdemePlaniAdi = "";
            Ayar.Vergi = 0;
            await App.Database.KaydetAsync(Ayar);
        }
    }
}
