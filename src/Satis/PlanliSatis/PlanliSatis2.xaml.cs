/*
 * Builds the header of a planned sale and hands it to the next step. On each appearance it runs a
 * session check and refreshes the header from the local settings row, the static values of
 * PlanliSatis1 and a web API that returns the last document number. The date is set only on the
 * first appearance. On "next", it asks the server whether the typed number is already taken, then
 * fills a header model and pushes PlanliSatis3. Data passes forward through public static fields
 * (tarihh, irsaliyemi, sayfa_bilgileri), which outlive any single page instance.
 */
using DranoTor.Depolar;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfComboBox.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.PlanliSatis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliSatis2 : ContentPage
    {
        public static int depoNo = -1;
        /// <summary>
        /// Date as year-month-day, rebuilt from the picker text by reversing its three parts; read
        /// when the header model is built.
        /// </summary>
        public static string tarihh = "";
        public static string depoID = "";

        public static string sayfa_Adi = "PlanliSatis2";
        public static string gelen_sayfa_adi = "";
        public static string Plasiyer_kod = "";
        public static string terminal_serisi = "";
        public static bool irsaliyemi;
        /// <summary>
        /// Carries the header model to the next page; it is cleared before each add, so it holds at
        /// most the latest header.
        /// </summary>
        public static ArrayList sayfa_bilgileri = new ArrayList();
        public int secili_olan;
        /// <summary>
        /// Guards Tarih1 so a date the user picked is not reset to today when the page reappears
        /// after a pushed page is popped.
        /// </summary>
        private bool tarihAyarlandi;
        Modull.SprModell ekle = new SprModell();

        public PlanliSatis2(string ad)
        {
            InitializeComponent();
            gelen_sayfa_adi = ad;
            // Set before the handlers are attached, so the first header refresh already sees the
            // waybill choice (index 0).
            PckrPlansizsatis.SelectedIndex = 0;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btnileri.Clicked += Btnileri_Clicked;
            BtnDepo.Clicked += BtnDepo_Clicked;
            Btnpersonel.Clicked += Btnpersonel_Clicked;
            BtnSorM.Clicked += BtnSorM_Clicked;
            BtnCikis.Clicked += BtnCikis_Clicked;
            BtnListele.Clicked += BtnListele_Clicked;
            BtnListele2.Clicked += BtnListele_Clicked2;
        }

        public async Task BackButtonPressed()
        {
            var action = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
            if (action == true)
            {
                // Not awaited, so the settings reset may still be saving while the stack pops to
                // the root.
                VeritabaniTemizle();
                await Navigation.PopToRootAsync();
            }

        }

        private async void BtnCikis_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }

        #region Genel İşlemler
        protected override void OnAppearing()
        {
            // Kontrol and Gelen_Degerler are async void and not awaited, so both run concurrently
            // and Tarih1 runs before either finishes.
            Kontrol();       
            Gelen_Degerler();
            if (!tarihAyarlandi)
            {
                Tarih1();
                tarihAyarlandi = true;
            }
        }

        /// <summary>
        /// Runs on every appearance and on every picker change, so it overwrites the header entries
        /// with fresh values each time.
        /// </summary>
        private async void Gelen_Degerler()
        {
            List<Ayar> sl = await App.Database.VerileriGetirAsync();
            // First() throws if the settings table is empty; the outer catch only covers the code
            // after this, so that exception is not shown to the user.
            terminal_serisi = sl.First().TerminalSeri ?? "";
            string webServisOlanlar = sl.First().WebService;


            try
            {
                #region Evrak Seri Numarası
                string tip = "1";
                string cins = "0";
                string evraktip = "1";

                List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
                Ayar ayar = await App.Database.IDileGetirAsync(ayarlar.First().ID);
                // Index 0 stores Irsaliyemi as "true" and queries with evrakTip 1; any other index
                // stores "false" and queries with evrakTip 4.
                if (PckrPlansizsatis.SelectedIndex == 0)
                {
                    ayar.Irsaliyemi = "true";
                }
                else
                {
                    ayar.Irsaliyemi = "false";
                    tip = "1";
                    cins = "0";
                    evraktip = "4";
 
                }
                // The choice is persisted in the settings row before the network call, so it is
                // saved even when the request fails.
                await App.Database.KaydetAsync(ayar);

                EntryEvrakSeri.Text = terminal_serisi;


                HttpClient client2 = new HttpClient();
                client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(sl.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(sl.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?" +
              "tip=" + tip + "&cins=" + cins + "&evrakTip=" + evraktip + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=" + "&user=" + sl.First().login_kul_adi + "&sifre=" + sl.First().login_sifre;
                var content2 = await client2.GetStringAsync(url);
                // Quotes become spaces rather than being removed; for a response of "42" in quotes
                // the entry shows " 42 ", which int.Parse in Btnileri_Clicked still accepts
                // because it allows surrounding whitespace.
                var result = content2.ToString().Replace('"', ' ');
                #endregion

                // Any failure while filling the entries is swallowed, leaving the remaining
                // entries with their earlier text.
                try
                {



                    EntryNo.Text = result;
                    EntryCariKodu.Text = PlanliSatis1.secilen_cari_kod ?? "";
                    EntryCariAdi.Text = PlanliSatis1.secilen_cari ?? "";
                    // A null or empty depot from the previous step falls back to the fixed name
                    // "Merkez Depo".
                    EntryDepo.Text = (PlanliSatis1.depoo == null || PlanliSatis1.depoo == "") ? "Merkez Depo"  : PlanliSatis1.depoo;
                    EntrySorM.Text = sl.First().SorM_Adi;
                    EntryPersonel.Text = sl.First().Personel_Adi;
                    Plasiyer_kod = sl.First().Personel_Kodu;
                }
                catch
                {

                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }

        private async void BtnListele_Clicked(object sender, EventArgs e)
        {
            // Clearing the static caller name before opening the customer list; the two list
            // buttons differ only in passing the code or the name as the initial text.
            gelen_sayfa_adi = "";
            await Navigation.PushAsync(new Ortak.Cariler(EntryCariKodu.Text));
        }

        private async void BtnListele_Clicked2(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            await Navigation.PushAsync(new Ortak.Cariler(EntryCariAdi.Text));
        }

        private void BtnSorM_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Depolar.SorM(EntrySorM.Text));
        }

        private void Btnpersonel_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Depolar.Personeller());
        }

        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Depolar.Depos());
        }

        private async void Btnileri_Clicked(object sender, EventArgs e)
        {
            try
            {
            List<Ayar> sl = await App.Database.VerileriGetirAsync();
            string webServisOlanlar = sl.First().WebService;
            // The duplicate check follows the picker: index 0 checks stock movements (tip 1, cins
            // 0, evrakTip 1); any other index checks customer account movements (tip 0, cins 6,
            // evrakTip 63). A reply of "1" after removing quotes and trimming means the number
            // exists and stops the flow.
            if (PckrPlansizsatis.SelectedIndex == 0)
            {
                string tip = "1";
                string cins = "0";
                string evraktip = "1";

                HttpClient client2 = new HttpClient();
                client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(sl.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(sl.First().Port) + "/api/EkoYeni/StokHareketleriYapilirmi/?" +
                    "tip=" + tip + "&cins=" + cins + "&evrakTip=" + evraktip + "&evraknoSeri=" + terminal_serisi + "&evrakNosira=" + EntryNo.Text + "&user=" + sl.First().login_kul_adi + "&sifre=" + sl.First().login_sifre;
                var content2 = await client2.GetStringAsync(url);
                var result = content2.ToString().Replace("\"", "").Trim();
                if (result == "1")
                {
                    await DisplayAlert("UYARI", "Bu evrak numarasına ait kayıt vardır. Başka evrak numarası giriniz.", "TAMAM");
                    return;
                }
            }

            else
            {
                string tip2 = "0";
                string cins2 = "6";
                string evraktip2 = "63";
                HttpClient client3 = new HttpClient();
                client3.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url2 = "http://" + Sifrele.DBTdecrypt(sl.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(sl.First().Port) + "/api/EkoYeni/CariHesapHareketleriYapilirMi/?" +
                    "tip=" + tip2 + "&cins=" + cins2 + "&evrakTip=" + evraktip2 + "&evraknoSeri=" + terminal_serisi + "&evrakNosira=" + EntryNo.Text + "&user=" + sl.First().login_kul_adi + "&sifre=" + sl.First().login_sifre; var content3 = await client3.GetStringAsync(url2);
                var result2 = content3.ToString().Replace("\"", "").Trim();
                if (result2 == "1")
                {
                    await DisplayAlert("UYARI", "Bu evrak numarasına ait kayıt vardır. Başka evrak numarası giriniz.", "TAMAM");
                    return;
                }
            }
            #region Model Bilgileri
            Modull.SprModell ekle = new Modull.SprModell();
            ekle.Personel = EntryPersonel.Text ?? "";
            ekle.SorumluMerkezi = EntrySorM.Text ?? "";
            ekle.Tarih = tarihh;
            ekle.EvrakSeri = terminal_serisi;
            // Throws FormatException on an empty or non-numeric number; the outer catch shows that
            // message and no page is pushed.
            ekle.EvrakSira = int.Parse(EntryNo.Text);
            ekle.BelgeNo = EntryBelge.Text ?? "";
            ekle.CariKod = EntryCariKodu.Text ?? "";
            ekle.CariUnvan = EntryCariAdi.Text ?? "";
            ekle.OdemePlani = EntryOP.Text ?? "";
            ekle.Personel = EntryPersonel.Text ?? "";
            ekle.SorumluMerkezi = EntrySorM.Text ?? "";
            ekle.DepoAdi = EntryDepo.Text ?? "";

            // The static flag is false for picker index 0 and true otherwise, while Gelen_Degerler
            // writes "true" for index 0 to the settings row.
            if (PckrPlansizsatis.SelectedIndex == 0)
            {
                irsaliyemi = false;
            }
            else
            {
                irsaliyemi = true;
            }

            // The model is stored before the depot check below, so a warning for an empty depot
            // still leaves this header in sayfa_bilgileri.
            sayfa_bilgileri.Clear();
            sayfa_bilgileri.Add(ekle);
            #endregion
            // Only an empty string triggers the warning; the clear button sets the depot to "" so
            // that moving on after clearing is blocked.
            if (EntryDepo.Text == "")
            {
                await DisplayAlert("UYARI", "Lütfen Depo Seçiniz!", "TAMAM");
            }
            else
            {
                await Navigation.PushAsync(new PlanliSatis3(sayfa_Adi));
            }
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }

        }

        private void PckrTarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Takes the date part before the first space and reverses its three parts: "25/03/2024
            // 00:00:00" becomes "25-03-2024" and then "2024-03-25"; a dot-separated date such as
            // "25.03.2024" gives the same result.
            var date = e.NewDate.ToString().Split(' ');
            string dates = "";
            string[] f;
            if (date[0].Contains("/"))
            {
                dates = date[0].ToString().Replace("/", "-");
                string[] b = dates.Split('-');
                tarihh = b[2] + "-" + b[1] + "-" + b[0];

            }
            else
            {
                dates = date[0].ToString().Replace(".", "-");
                f = dates.Split('-');
                tarihh = f[2] + "-" + f[1] + "-" + f[0];
            }

        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // Resetting to index 0 restores the waybill choice; customer code, name and number
            // entries are kept.
            PckrPlansizsatis.SelectedIndex = 0;

            EntryBelge.Text = "";
            EntryDepo.Text = "";
            EntrySorM.Text = "";
            EntryPersonel.Text = "";
        }

        private async void Kontrol()
        {
            // With no connection only a warning is shown; the session check is skipped.
            if (CrossConnectivity.Current.IsConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> hsp = await App.Database.VerileriGetirAsync();

                HttpClient client2 = new HttpClient();
                client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(hsp.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(hsp.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?" +
              "user=" + hsp.First().login_kul_adi + "&" + "sifre=" + hsp.First().login_sifre;
                var yetkiler = await client2.GetStringAsync(url);
                KullaniciModel ds = JsonConvert.DeserializeObject<KullaniciModel>(yetkiler);
                // The session is compared only when the decrypted host differs from one fixed
                // address; a different OnlineKod from the server means another device signed in,
                // and the process is ended.
                if (Sifrele.DBTdecrypt(hsp.First().VeriTabaniYolu) != "203.0.113.10" && ds.OnlineKod != hsp.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                }
                catch (Exception)
                {
                }

            }
        }

        private void PckrPlansizsatis_SelectedIndexChanged(object sender, EventArgs e)
        {
            Gelen_Degerler();
        }

        private void Tarih1()
        {

            #region date

            // The picker allows dates from the start of 2017 up to 20 days after today.
            DateTime maxday = DateTime.Now.AddDays(20);
            PckrTarih.MinimumDate = Convert.ToDateTime("2017-01-01");
            PckrTarih.MaximumDate = Convert.ToDateTime(maxday);
            PckrTarih.Date = DateTime.Now;
            PckrTarih.Format = "dd/MM/yyyy";
            // ToShortDateString has no time part, so dt[0] is the whole date; it is reversed the
            // same way as in PckrTarih_DateSelected to give tarihh its first value.
            var dt = DateTime.Now.ToShortDateString().Split(' ');
            string dts = "";

            if (dt[0].Contains("/"))
            {
                dts = dt[0].ToString().Replace("/", "-");
                string[] deneme = dts.Split('-');
                tarihh = deneme[2] + "-" + deneme[1] + "-" + deneme[0];
            }
            else
            {
                dts = dt[0].ToString().Replace(".", "-");

                string[] f = dts.Split('-');
                tarihh = f[2] + "-" + f[1] + "-" + f[0];
            }



            #endregion
        }

        /// <summary>
        /// Clears the customer, stock, responsibility centre and staff values saved in the settings
        /// row, sets tax to 0 and the depot id to 1, and saves the row; called only when leaving
        /// through BackButtonPressed.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            #region Bilgiler Kaydediliyor...
            List<Ayar> tablos = await App.Database.VerileriGetirAsync();
            Ayar liste = await App.Database.IDileGetirAsync(tablos.First().ID);

            liste.CariAdi = "";
            liste.CariKodu = "";
            liste.CariBakiye = "";
            liste.CariTelefon = "";
            liste.StokAdi = "";
            liste.StokKodu = "";
            liste.Birim = "";
            liste.BirimFiyati = "";
            liste.SorM_Adi = "";
            liste.SorM_Kodu = "";
            liste.Personel_Adi = "";
            liste.Personel_Kodu = "";
            liste.Barkodu = "";
            liste.Vergi = 0;
            liste.depoID = 1;
            liste.depoAdi = "";

            await App.Database.KaydetAsync(liste);
            #endregion
        }
        #endregion
    }
}
