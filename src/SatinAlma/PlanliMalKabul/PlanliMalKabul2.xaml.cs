/*
 * Runs the header step of a planned goods-receipt flow. It collects the document series and
 * number, the date, the account, the depot and the staff fields, checks the number against the
 * server, and stores the values as one model in a static list before opening the next page. Each
 * time the page appears, it checks the session, reloads the stored selections and fetches the
 * latest document number for the chosen type. The date is set up only once. Every server URL is
 * built from the decrypted host and port and the login held in the first local settings row.
 */
using DranoTor.Depolar;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.PlanliMalKabul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliMalKabul2 : ContentPage
    {
        private DranoTor.Modull.SprModell ekle = new DranoTor.Modull.SprModell();
        public PlanliMalKabul2()
        {
            InitializeComponent();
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
        public int secili_olan;
        public static int depoNo = -1;
        /// <summary>
        /// Selected date as a yyyy-MM-dd string. Tarih1 and PckrTarih_DateSelected write it, and
        /// Btnileri_Clicked copies it into the model.
        /// </summary>
        public static string tarihh = "";
        /// <summary>
        /// Keeps the date from being reset each time the page reappears, for example after
        /// returning from a lookup page.
        /// </summary>
        private bool tarihAyarlandi;
        public static string depoID = "";
        public static string sayfa_Adi = "Planlı Mal Kabul";
        public static string gelen_sayfa_adi = "";
        public static string Plasiyer_kod = "";
        public static string terminal_serisi = "";
        /// <summary>
        /// Static, so it outlives this page instance. After a successful Btnileri_Clicked it holds
        /// exactly one SprModell.
        /// </summary>
        public static System.Collections.ArrayList sayfa_bilgileri = new System.Collections.ArrayList();
        /// <summary>
        /// Set by Btnileri_Clicked: false for picker index 0, true for any other index.
        /// </summary>
        public static bool irsaliyemi = false;
        public async Task BackButtonPressed()
        {
            // Cleanup and navigation happen only when the user confirms with the first button.
            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
            {
                // VeritabaniTemizle is async void and is not awaited, so its save may still be
                // running when PopToRootAsync starts.
                VeritabaniTemizle();
                await Navigation.PopToRootAsync();
            }
        }
        private async void BtnCikis_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }
        async void Kontrol()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var Liste = await App.Database.VerileriGetirAsync();
                var client1 = new HttpClient();
                client1.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Asks the server for the user record that matches the stored login, so its
                // OnlineKod can be compared with the local copy.
                string apiURI1 = "http://" + DranoTor.Modull.Sifrele.DBTdecrypt(Liste.First().VeriTabaniYolu) + ":" + DranoTor.Modull.Sifrele.DBTdecrypt(Liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Liste.First().login_kul_adi + "&sifre=" + Liste.First().login_sifre;

                var jsonString1 = await client1.GetStringAsync(apiURI1);

                KullaniciModel lst1 = JsonConvert.DeserializeObject<KullaniciModel>(jsonString1);

                // The session comparison is skipped when the decrypted host equals this one fixed
                // address.
                if (DranoTor.Modull.Sifrele.DBTdecrypt(Liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A different OnlineKod on the server means another device has logged in with
                    // this account. The app warns the user and then ends its own process.
                    if (lst1.OnlineKod != Liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                }
            }
        }
        protected override void OnAppearing()
        {
            // Kontrol and Gelen_Degerler are async void and run side by side without being
            // awaited. Gelen_Degerler runs again on every appearance, so it refreshes EntryNo and
            // the copied selections each time.
            Kontrol();
            Gelen_Degerler();
            if (!tarihAyarlandi)
            {
                Tarih1();
                tarihAyarlandi = true;
            }
        }
        private async void BtnListele_Clicked(object sender, EventArgs e)
        {
            // Clears gelen_sayfa_adi before the account lookup opens. This button searches by the
            // account code and the next one searches by the account name.
            gelen_sayfa_adi = "";
            await Navigation.PushAsync(new DranoTor.Ortak.Cariler(EntryCariKodu.Text));
        }
        private async void BtnListele_Clicked2(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            await Navigation.PushAsync(new DranoTor.Ortak.Cariler(EntryCariAdi.Text));
        }
        private void BtnSorM_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new DranoTor.Depolar.SorM(EntrySorM.Text));
        }
        private void Btnpersonel_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new DranoTor.Depolar.Personeller());
        }
        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new DranoTor.Depolar.Depos() { });
        }
        private async void Btnileri_Clicked(object sender, EventArgs e)
        {

            // Reads the settings again so the series and connection data are current when the user
            // moves on.
            var liste = await App.Database.VerileriGetirAsync();

            terminal_serisi = (liste.First().TerminalSeri) ?? "";
            var tablet = liste.First().WebService;


            // Index 0 checks stock movements (tip 0, cins 0, evrakTip 13). Any other index checks
            // account movements (tip 1, cins 6, evrakTip 0). In both cases the series and the
            // number typed in EntryNo are used.
            if (PckrPlansizsatis.SelectedIndex == 0)
            {
                string tip = "0";
                string cins = "0";
                string evraktip = "13";

                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string apiURI = "http://" + DranoTor.Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + DranoTor.Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriYapilirmi/?tip=" + tip + "&cins=" + cins + "&evrakTip=" + evraktip + "&evraknoSeri=" + terminal_serisi + "&evrakNosira=" + EntryNo.Text + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var jsonString = await client.GetStringAsync(apiURI);


                // Strips the JSON quotes and all spaces from the reply, so "\"1\"" becomes 1. Only
                // an exact 1 blocks the number as already used.
                string donen = jsonString.ToString().Replace('\"', ' ').Replace(" ", "");
                if (donen == "1")
                {
                    await DisplayAlert("UYARI", "Bu evrak numarasına ait kayıt vardır. Başka evrak numarası giriniz.", "TAMAM");

                    return;
                }

            }
            else
            {
                string tip = "1";
                string cins = "6";
                string evraktip = "0";

                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string apiURI = "http://" + DranoTor.Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + DranoTor.Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariHesapHareketleriYapilirMi/?tip=" + tip + "&cins=" + cins + "&evrakTip=" + evraktip + "&evraknoSeri=" + terminal_serisi + "&evrakNosira=" + EntryNo.Text + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var jsonString = await client.GetStringAsync(apiURI);


                string donen = jsonString.ToString().Replace('\"', ' ').Replace(" ", "");
                if (donen == "1")
                {
                    await DisplayAlert("UYARI", "Bu evrak numarasına ait kayıt vardır. Başka evrak numarası giriniz.", "TAMAM");

                    return;
                }
            }

            SprModell ekle = new SprModell();
            ekle.Personel = EntryPersonel.Text;
            ekle.SorumluMerkezi = EntrySorM.Text;
            ekle.Tarih = tarihh;
            ekle.EvrakSeri = EntryEvrakSeri.Text;
            // Int32.Parse allows leading and trailing whitespace, so a fetched value such as " 42
            // " parses to 42. Text that is not a whole number throws here.
            ekle.EvrakSira = Int32.Parse(EntryNo.Text);
            ekle.BelgeNo = EntryBelge.Text ?? "";
            ekle.CariKod = EntryCariKodu.Text ?? "";
            ekle.CariUnvan = EntryCariAdi.Text ?? "";
            // Personel and SorumluMerkezi are set a second time, now with an empty-string
            // fallback, and these values replace the ones set above.
            ekle.Personel = EntryPersonel.Text ?? "";
            ekle.SorumluMerkezi = EntrySorM.Text ?? "";
            ekle.DepoAdi = EntryDepo.Text ?? "";
            if (PckrPlansizsatis.SelectedIndex == 0)
            {
                irsaliyemi = false;
            }
            else
            {
                irsaliyemi = true;
            }

            // The list is cleared and filled before the depot check, so it holds the new model
            // even if the depot check below stops here.
            sayfa_bilgileri.Clear();
            sayfa_bilgileri.Add(ekle);
            // Only an empty string is rejected. Gelen_Degerler otherwise fills in "Merkez Depo"
            // when no depot was chosen.
            if (EntryDepo.Text == "")
            {
                await DisplayAlert("UYARI", "Lütfen Depo Seçiniz!", "TAMAM");
                return;
            }
            await Navigation.PushAsync(new DranoTor.SatinAlma.PlanliMalKabul.PlanliMalKabul3());

        }
        /// <summary>
        /// Resets the picker and the text fields. The series, the number and the date keep their
        /// values.
        /// </summary>
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            PckrPlansizsatis.SelectedIndex = 0;
            EntryBelge.Text = "";
            EntryDepo.Text = "";
            EntrySorM.Text = "";
            EntryPersonel.Text = "";
            EntryCariAdi.Text = "";
            EntryCariKodu.Text = "";
        }
        /// <summary>
        /// Loads the defaults for the current picker type and asks the server for the document
        /// number to show. Failures inside the outer try appear as an alert with the exception
        /// message.
        /// </summary>
        private async void Gelen_Degerler()
        {
            var liste = await App.Database.VerileriGetirAsync();

            terminal_serisi = (liste.First().TerminalSeri) ?? "";
            var tablet = liste.First().WebService;

            try
            {
                string tip2 = "0";
                string cins2 = "0";
                string evraktip2 = "13";

                var t = await App.Database.VerileriGetirAsync();

                var QRayar = await App.Database.IDileGetirAsync(t.First().ID);
                // Saves a text flag in the local settings row for the current picker index before
                // the number is requested.
                if (PckrPlansizsatis.SelectedIndex == 0)
                {
                    QRayar.Irsaliyemi = "true";
                }
                else
                {
                    QRayar.Irsaliyemi = "false";
                    tip2 = "0";
                    cins2 = "0";
                    // Any picker index other than 0 asks for the last number with evrakTip 3.
                    // Index 0 keeps evrakTip 13.
                    evraktip2 = "3";
                }
                await App.Database.KaydetAsync(QRayar);

                EntryEvrakSeri.Text = terminal_serisi;

                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string apiURI2 = "http://" + DranoTor.Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + DranoTor.Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=" + tip2 + "&cins=" + cins2 + "&evrakTip=" + evraktip2 + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var jsonString2 = await client.GetStringAsync(apiURI2);

                // Quotes are turned into spaces, not removed, so EntryNo may hold surrounding
                // spaces. Int32.Parse later accepts them.
                string donus = jsonString2.ToString().Replace('\"', ' ');

                EntryNo.Text = donus;

                try
                {
                    EntryNo.Text = donus;
                    // Account and depot are copied from static fields of PlanliMalKabul1, using
                    // empty text when they are null.
                    EntryCariKodu.Text = DranoTor.SatinAlma.PlanliMalKabul.PlanliMalKabul1.secilen_cari_kod ?? "";
                    EntryCariAdi.Text = DranoTor.SatinAlma.PlanliMalKabul.PlanliMalKabul1.secilen_cari ?? "";
                    // A null or empty depot name from PlanliMalKabul1 falls back to "Merkez Depo".
                    EntryDepo.Text = (DranoTor.SatinAlma.PlanliMalKabul.PlanliMalKabul1.depoo == null || DranoTor.SatinAlma.PlanliMalKabul.PlanliMalKabul1.depoo == "") ? "Merkez Depo" : DranoTor.SatinAlma.PlanliMalKabul.PlanliMalKabul1.depoo;
                    EntrySorM.Text = liste.First().SorM_Adi;
                    EntryPersonel.Text = liste.First().Personel_Adi;
                    Plasiyer_kod = liste.First().Personel_Kodu;
                    // Errors while filling the fields are caught by the inner catch and ignored,
                    // so no alert is shown for them.
                    EntryOP.Text = "0";
                }
                catch
                {

                }
            }

            catch (Exception Ex)
            {
                await DisplayAlert("UYARI", Ex.Message, "TAMAM");
            }
        }
        /// <summary>
        /// Changing the document type fetches the matching last number again and resets the fields
        /// from the stored values.
        /// </summary>
        private void PckrPlansizsatis_SelectedIndexChanged(object sender, EventArgs e)
        {
            Gelen_Degerler();
        }
        private void Tarih1()
        {
            // The picker allows dates from the start of 2017 up to 20 days after today, and it
            // opens on today.
            DateTime bugunTarihi1 = DateTime.Now.AddDays(20);
            PckrTarih.MinimumDate = Convert.ToDateTime("2017-01-01");
            PckrTarih.MaximumDate = Convert.ToDateTime(bugunTarihi1);
            PckrTarih.Date = DateTime.Now;

            PckrTarih.Format = "dd/MM/yyyy";
            // Only the date part of the culture's short date string is kept. The separator found
            // in it decides which branch builds tarihh.
            string[] tarihS1 = DateTime.Now.ToShortDateString().Split(' ');
            string aa = "";



            // With slash-separated cultures, tarihh is built directly from today's date in
            // invariant yyyy-MM-dd form.
            if (tarihS1[0].Contains("/"))
            {
                aa = tarihS1[0].ToString().Replace("/", "-");
                string[] atyr = aa.Split('-');
                tarihh = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

            }
            else
            {
                // With dot-separated cultures, the parts are read as day.month.year and reversed.
                // A short date in dd.MM.yyyy form becomes yyyy-MM-dd.
                aa = tarihS1[0].ToString().Replace(".", "-");
                string[] atyr = aa.Split('-');
                tarihh = atyr[2] + "-" + atyr[1] + "-" + atyr[0];

            }
        }
        private void PckrTarih_DateSelected(object sender, DateChangedEventArgs e)
        {

            // Relies on a dot-separated, day-first ToString. The last 9 characters, a space
            // followed by hh:mm:ss, are cut off before the parts are reversed into yyyy-MM-dd.
            string tarihS = e.NewDate.ToString().Replace(".", "-");
            string tarih = tarihS.Substring(0, tarihS.Length - 9);


            string[] atyr = tarih.Split('-');
            tarihh = atyr[2] + "-" + atyr[1] + "-" + atyr[0];
        }


        /// <summary>
        /// Clears the cached account, stock, unit, staff and depot fields in the first local
        /// settings row and saves it.
        /// </summary>
        async void VeritabaniTemizle()
        {
            var t = await App.Database.VerileriGetirAsync();

            var ayar = await App.Database.IDileGetirAsync(t.First().ID);
            ayar.CariAdi = "";
            ayar.CariKodu = "";
            ayar.CariBakiye = "";
            ayar.CariTelefon = "";
            ayar.StokAdi = "";
            ayar.StokKodu = "";
            ayar.Birim = "";
            ayar.BirimFiyati = "";
            ayar.SorM_Adi = "";
            ayar.SorM_Kodu = "";
            ayar.Personel_Adi = "";
            ayar.Personel_Kodu = "";
            ayar.Barkodu = "";
            ayar.Vergi = 0;
            // The depot is reset to ID 1 with an empty name, and Vergi is reset to 0, rather than
            // every field being emptied.
            ayar.depoID = 1;
            ayar.depoAdi = "";
            await App.Database.KaydetAsync(ayar);
        }
    }
}
