/*
 * Collects the header of a sales slip: document series, next document number from the server,
 * date, source warehouse and target warehouse. OnAppearing checks the session and resets the date
 * picker. It then either fetches a fresh number and clears the fields (arriving from "Uretim") or
 * reads back a warehouse chosen on another page from the first local settings row, whose sayfa_adi
 * selects the branch. The warehouse names and IDs are static, so one side keeps its value while
 * the page is left to pick the other. BtnIleri packs the header into gonderilen.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.SatisFisi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisFisi1 : ContentPage
    {
        /// <summary>
        /// Document date as text; Tarih1 sets it on every appearance and the date picker overwrites
        /// it.
        /// </summary>
        public static string tarihh = "";
        public static string sayfa_adi = "DepolarArasiSevk1";
        public static string gelen_sayfa_adi = "";
        /// <summary>
        /// Source (1) and target (2) warehouse IDs and names are static so they outlive navigation
        /// to the picker pages and back; Gelen_Degerler fills side 1, Gelen_Degerler2 fills side 2.
        /// </summary>
        public static string depoId1 = "";
        public static string depoId2 = "";
        public static string depoIddd2 = "";
        /// <summary>
        /// Records which side ("kaynak" or "hedef") the user went to pick.
        /// </summary>
        public static string giden = "";
        public static string depo1 = "";
        public static string depo2 = "";
        public static string terminal_serisi = "";
        public static Boolean sayfa_adi_kaynak = false;
        public ArrayList degerler = new ArrayList();
        /// <summary>
        /// Holds the single SprModell built by BtnIleri; cleared before each add so it never holds
        /// more than one.
        /// </summary>
        public ArrayList gonderilen = new ArrayList();
        public SatisFisi1(string ad)
        {
            InitializeComponent();
            // Only the value "Uretim" makes OnAppearing fetch a new number and blank the fields;
            // the warehouse buttons clear this so returning from a picker does not wipe the
            // choice.
            gelen_sayfa_adi = ad;
            BtnCikis.Clicked += BtnCikis_Clicked;
            BtnIleri.Clicked += BtnIleri_Clicked;
            BtnYeni.Clicked += BtnYeni_Clicked;
            BtnKaynakDepo.Clicked += BtnKaynakDepo_Clicked;
            BtnHedefDepo.Clicked += BtnHedefDepo_Clicked;
            // An empty key only refreshes the icon state for this page.
            SetHizliErisim("");
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_DEPO_SatisFisi.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The quick-access list comes from the MasterDetail at the bottom of the modal stack;
            // the icon shows DOLU when that list contains this page's key and BOS otherwise.
            var gelen = await (App.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR);
            string kontrol = gelen.Where(x => x == SAYFALAR.MOBIL_DEPO_SatisFisi.ToString()).FirstOrDefault();

            if (kontrol != null)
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
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The settings list must hold at least one row, since First() is used on it here and
            // in every helper below.
            List<Ayar> ListeAyar = await App.Database.VerileriGetirAsync();

            // Kontrol is async void, so it is not awaited and the branch below runs while the
            // session check is still pending.
            Kontrol();
            
            Tarih1();

            if (gelen_sayfa_adi == "Uretim")
            {
                EvrakNoSon();
                EntryHedefDepo.Text = "";
                EntryKaynak.Text = "";
                EntryBelge.Text = "";
            }
            else if (ListeAyar.First().sayfa_adi == "Depo2")
            { Gelen_Degerler2(); }
            else if (ListeAyar.First().sayfa_adi == "Depos")
            { Gelen_Degerler(); }
        }
        /// <summary>
        /// Asks the server for the next document number in the terminal's series and shows it. Any
        /// failure is swallowed, leaving the previous number in the field.
        /// </summary>
        private async void EvrakNoSon()
        {
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                string tip = "2", cins = "6", evrakTip = "15";
                // A missing terminal series becomes an empty string, so the query sends an empty
                // evraknoSeri instead of failing.
                terminal_serisi = liste.First().TerminalSeri ?? "";
                EntryEvrakTip.Text = terminal_serisi;

                HttpClient httpc = new HttpClient();
                httpc.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string URI = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNoSarf/?tip=" + tip + "&cins=" + cins +
                    "&evrakTip=" + evrakTip + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                // Double quotes in the response become spaces, so a JSON string reply such as "42"
                // shows as " 42 ", which int.TryParse in BtnIleri still accepts because it allows
                // surrounding whitespace.
                string ur = (await httpc.GetStringAsync(URI)).ToString().Replace('"', ' ');

                EntryEvrakNo.Text = ur;
            }
            catch { }
        }
        /// <summary>
        /// Without connectivity it only shows an alert. Otherwise it fetches the user's record and
        /// compares its OnlineKod with the one stored locally. On a mismatch it shows the
        /// other-device warning and kills the process, unless the decrypted server address equals
        /// the fixed address in the check. Request or parse errors are shown as an alert and the
        /// page stays open.
        /// </summary>
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                HttpClient httpc = new HttpClient();
                httpc.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string URIkullanıcı = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                try
                {
                    var kullaniciJSonString = await httpc.GetStringAsync(URIkullanıcı);
                    var kullanicilar = JsonConvert.DeserializeObject<KullaniciModel>(kullaniciJSonString);

                    if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && kullanicilar.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("UYARI", ex.Message, "TAMAM");
                }
            }
        }
        private void BtnHedefDepo_Clicked(object sender, EventArgs e)
        {
            giden = "hedef";
            gelen_sayfa_adi = "";
            // Depo2 is the target-side picker; on return OnAppearing takes the "Depo2" branch if
            // that page stored it as sayfa_adi.
            Navigation.PushAsync(new DranoTor.Depolar.Depo2());
        }
        private void BtnKaynakDepo_Clicked(object sender, EventArgs e)
        {
            giden = "kaynak";
            gelen_sayfa_adi = "";
            // Depos is the source-side picker, read back through the "Depos" branch.
            Navigation.PushAsync(new DranoTor.Depolar.Depos());
        }
        /// <summary>
        /// Clears the visible fields and the stored selections. The static depo1/depo2 values are
        /// not reset here, so the same-warehouse check still compares against earlier picks.
        /// </summary>
        private void BtnYeni_Clicked(object sender, EventArgs e)
        {
            EntryEvrakTip.Text = "";
            EntryHedefDepo.Text = "";
            EntryKaynak.Text = "";
            EntryBelge.Text = "";
            EntryEvrakNo.Text = "";
            VeritabaniTemizle();
        }
        private async void BtnIleri_Clicked(object sender, EventArgs e)
        {
            SprModell st = new SprModell();
            int evrakSira;
            // An empty or non-numeric number stops here before anything is added to gonderilen.
            if (!int.TryParse(EntryEvrakNo.Text, out evrakSira))
            {
                await DisplayAlert("UYARI", "Evrak No Boş Geçilemez!", "TAMAM");
                return;
            }
            st.EvrakSira = evrakSira;
            st.EvrakSeri = EntryEvrakTip.Text;
            st.BelgeNo = EntryBelge.Text;
            st.Tarih = tarihh;

            gonderilen.Clear();
            gonderilen.Add(st);
            // This check runs after gonderilen has been filled, so the warning leaves the model in
            // place.
            if (EntryHedefDepo.Text == "" || EntryKaynak.Text == "")
            {
                await DisplayAlert("UYARI", "Depo Alanları Boş Geçilemeez!", "TAMAM");
            }
        }
        private void BtnCikis_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private void Pckr_Tarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            string tarih = e.NewDate.ToString().Split(' ')[0];
            string tarih1 = "";

            if (tarih.Contains("/"))
            {
                tarih1 = tarih.ToString().Replace("/", "-");
            }
            else
            {
                tarih1 = tarih.ToString().Replace(".", "-");
            }

            String[] gun = tarih1.Split('-');
            // Only this invariant yyyy-MM-dd form is kept in tarihh, independent of the device
            // culture.
            tarihh = e.NewDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Limits the picker from the start of 2017 to 20 days ahead and resets it to today. It
        /// then rebuilds tarihh from the culture's short date string.
        /// </summary>
        private void Tarih1()
        {
            DateTime minTarih = System.DateTime.Now.AddDays(20);

            Pckr_Tarih.MinimumDate = Convert.ToDateTime("2017-01-01");
            Pckr_Tarih.MaximumDate = Convert.ToDateTime(minTarih);
            Pckr_Tarih.Date = DateTime.Now;
            Pckr_Tarih.Format = "dd/MM/yyyy";

            string tarih = System.DateTime.Now.ToShortDateString().Split(' ')[0];
            string tarih1 = "";

            // A slashed date is read as month/day/year: parts M, d, y are reordered to d-M-y.
            if (tarih.Contains("/"))
            {
                tarih1 = tarih.ToString().Replace("/", "-");

                String[] gun1 = tarih1.Split('-');
                tarihh = gun1[1] + "-" + gun1[0] + "-" + gun1[2];
            }
            else
            {
                // A dotted date is read as day.month.year: parts d, M, y are reordered to y-M-d.
                tarih1 = tarih.ToString().Replace(".", "-");

                String[] gun = tarih1.Split('-');
                tarihh = gun[2] + "-" + gun[1] + "-" + gun[0];
            }
        }
        /// <summary>
        /// Source-side return from Depos: refreshes the document number, then takes the warehouse
        /// name and ID stored in the settings row as side 1. It compares them with the static
        /// target name.
        /// </summary>
        private async void Gelen_Degerler()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();

            terminal_serisi = liste.First().TerminalSeri ?? "";
            EntryEvrakTip.Text = terminal_serisi;

            try
            {
                string tip = "2", cins = "6", evrakTip = "15";
                EntryEvrakTip.Text = terminal_serisi;

                HttpClient httpc = new HttpClient();
                httpc.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string URI = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNoSarf/?tip=" + tip + "&cins=" + cins +
                    "&evrakTip=" + evrakTip + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                string ur = (await httpc.GetStringAsync(URI)).ToString().Replace('"', ' ');

                EntryEvrakNo.Text = ur;

                depo1 = liste.First().depoAdi;
                depoId1 = liste.First().depoID.ToString();

                EntryKaynak.Text = depo1;

                // When both sides hold the same name, both fields are cleared and the stored
                // selections are wiped so the user must pick again.
                if (depo1 == depo2)
                {
                    await DisplayAlert("UYARI", "Hedef Depo ile Kaynak Depo Aynı Olamaz!", "TAMAM");
                    EntryHedefDepo.Text = "";
                    EntryKaynak.Text = "";
                    VeritabaniTemizle();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }
        /// <summary>
        /// Target-side counterpart of Gelen_Degerler, reading depoAdi2/depoID2 into side 2 and
        /// applying the same equality check.
        /// </summary>
        private async void Gelen_Degerler2()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            terminal_serisi = liste.First().TerminalSeri ?? "";

            try
            {
                string tip = "2", cins = "6", evrakTip = "15";
                EntryEvrakTip.Text = terminal_serisi;

                HttpClient httpc = new HttpClient();
                httpc.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string URI = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNoSarf/?tip=" + tip + "&cins=" + cins +
                    "&evrakTip=" + evrakTip + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                string ur = (await httpc.GetStringAsync(URI)).ToString().Replace('"', ' ');

                EntryEvrakNo.Text = ur;

                depo2 = liste.First().depoAdi2;
                depoId2 = liste.First().depoID2.ToString();

                EntryHedefDepo.Text = depo2;

                if (depo1 == depo2)
                {
                    await DisplayAlert("UYARI", "Hedef Depo ile Kaynak Depo Aynı Olamaz!", "TAMAM");
                    EntryHedefDepo.Text = "";
                    EntryKaynak.Text = "";
                    VeritabaniTemizle();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }
        /// <summary>
        /// Blanks the customer, stock, cost-centre, personnel, barcode, tax and both warehouse
        /// fields of the first settings row and saves it. Clearing sayfa_adi also stops OnAppearing
        /// from reapplying a warehouse choice.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            // Reloads the row by ID so the save writes back the same record.
            Ayar ayr = await App.Database.IDileGetirAsync(liste.First().ID);

            ayr.CariAdi = "";
            ayr.CariKodu = "";
            ayr.CariBakiye = "";
            ayr.CariTelefon = "";

            ayr.StokAdi = "";
            ayr.StokKodu = "";
            ayr.Birim = "";
            ayr.BirimFiyati = "";

            ayr.SorM_Adi = "";
            ayr.SorM_Kodu = "";
            ayr.Personel_Adi = "";
            ayr.Personel_Kodu = "";
            ayr.Barkodu = "";
            ayr.sayfa_adi = "";
            ayr.Vergi = 0;

            ayr.depoAdi = "";
            ayr.depoID = 0;
            ayr.depoAdi2 = "";
            ayr.depoID2 = 0;

            await App.Database.KaydetAsync(ayr);
        }
    }
}
