/*
 * Prepares the header of a return document before its lines are entered on Iade2. On appearing,
 * the page checks that this device's session code still matches the server's, sets the date picker
 * and the `tarihh` string, and loads the saved settings into the entry fields. It then asks the
 * server for the next document number for the terminal series. The picker choice is written back
 * to the stored settings and decides which document type is requested. `Btnileri` copies the
 * header into the static `sayfa_bilgileri` list, which stays shared after this page is left, and
 * then opens Iade2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using DranoTor.Depolar;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.TextInputLayout;
using System.Net.Http;
using Acr.UserDialogs;
using DranoTor.Enums;

namespace DranoTor.Satis.Iade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Iade1 : ContentPage
    {
        public static int depoNo = -1;
        /// <summary>
        /// Static, so the list outlives this page; `Btnileri` clears it and adds one `SprModell`
        /// each time it runs.
        /// </summary>
        public static ArrayList sayfa_bilgileri = new ArrayList();
        /// <summary>
        /// Holds the selected date with its three parts reversed. For example, "25/03/2024" becomes
        /// "2024-03-25"; the real order depends on the device culture's short date pattern.
        /// </summary>
        public string tarihh = "";
        public string sayfa_Adi = "Iade1";
        public static bool irsaliyemi;
        public string gelen_sayfa_adi = "";
        public string terminal_serisi = "";
        /// <summary>
        /// `Temizle` runs after `EntryDepo` is set to "Merkez Depo", so the depot field is empty
        /// until `Gelen_Degerler` fills it from the settings.
        /// </summary>
        public Iade1(string ad)
        {
            InitializeComponent();
            gelen_sayfa_adi = ad;
            PckrPlansizsatis.SelectedIndex = 0;
            EntryDepo.Text = "Merkez Depo";
            BtnListele.Clicked += BtnListele_Clicked;
            BtnListele2.Clicked += BtnListele_Clicked2;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btnileri.Clicked += Btnileri_Clicked;
            BtnDepo.Clicked += BtnDepo_Clicked;
            Btnpersonel.Clicked += Btnpersonel_Clicked;
            BtnSorM.Clicked += BtnSorM_Clicked;
            BtnCikis.Clicked += BtnCikis_Clicked;
            Temizle();
            SetHizliErisim("");
        }
        async void TapGestureRecognizer_Tapped_HizliErisim(System.Object sender, System.EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_SATIS_Iade.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Takes the first modal page as the MasterDetail shell and asks it for the
            // quick-access list for the given key. The icon and its ClassId show filled when that
            // list contains this page's key, and empty otherwise.
            if (((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_SATIS_Iade.ToString())).FirstOrDefault() != null)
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

        public async Task BackButtonPressed()
        {
            // The page stack is popped to the root only if the user confirms with "EVET".
            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
            {
                await Navigation.PopToRootAsync();
            }
        }

        async void BtnCikis_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }
        /// <summary>
        /// When offline, only an alert is shown. When online, the stored login is sent to the
        /// server and its OnlineKod is compared with the stored one. A mismatch means another
        /// device has logged in, so the process is killed. Any exception is swallowed, so a network
        /// failure leaves the page running.
        /// </summary>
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
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted and are decrypted for each request.
                string address = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) +
                    ":" + Sifrele.DBTdecrypt(liste.First().Port) +
                    "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var JsonString = await httpClient.GetStringAsync(address);
                KullaniciModel Onlinegiris = JsonConvert.DeserializeObject<KullaniciModel>(JsonString);
                // The session code comparison is skipped when the decrypted host equals this fixed
                // address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (Onlinegiris.OnlineKod != liste.First().OnlineKod)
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
        /// <summary>
        /// Unlike `BtnTemizle_Clicked`, this does not clear `EntryOP`.
        /// </summary>
        private void Temizle()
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
        /// `Kontrol` and `Gelen_Degerler` are async void, so they are not awaited and run
        /// concurrently. `Tarih1` is synchronous and sets `tarihh` before either of them resumes.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Kontrol();
            Tarih1();
            Gelen_Degerler();
        }

        /// <summary>
        /// Reads the first settings record and saves the invoice flag chosen by the picker. It then
        /// asks the server for the next sequence number of the terminal series and fills the header
        /// fields from the settings. Failures before the field copy are shown to the user as an
        /// alert.
        /// </summary>
        private async void Gelen_Degerler()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            terminal_serisi = liste.First().TerminalSeri == null ? "" : liste.First().TerminalSeri;
            string web_service_adres = liste.First().WebService;
            try
            {
                string tip = "1";
                string cins = "0";
                string evraktip = "1";
                // The settings record is reloaded by its ID so that `KaydetAsync` writes back to
                // the same row.
                List<Ayar> liste1 = await App.Database.VerileriGetirAsync();
                Ayar ayarlarr = await App.Database.IDileGetirAsync(liste1.First().ID);

                // Index 0 stores Irsaliyemi as "true" with `evraktip` 1; any other index stores
                // "false" with `evraktip` 4. `tip` and `cins` are 1 and 0 in both cases.
                if (PckrPlansizsatis.SelectedIndex == 0)
                {
                    ayarlarr.Irsaliyemi = "true";
                }
                else
                {
                    ayarlarr.Irsaliyemi = "false";
                    tip = "1";
                    cins = "0";
                    evraktip = "4";
                }


                await App.Database.KaydetAsync(ayarlarr);
                EntryEvrakSeri.Text = terminal_serisi;
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string address = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) +
                    ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/" + "api/EkoYeni/StokHareketleriSonEvrakNo/?tip=" + tip + "&cins=" + cins +
                    "&evrakTip=" + evraktip + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + liste1.First().login_kul_adi +
                    "&sifre=" + liste1.First().login_sifre + "";
                var cls1 = await httpClient.GetStringAsync(address);
                String strCls1 = cls1.ToString();
                // The reply is a JSON string, so its quotes become spaces: "\"125\"" becomes " 125
                // ". `Int32.Parse` in `Btnileri` accepts the surrounding whitespace.
                strCls1 = strCls1.Replace('"', ' ');
                EntryNo.Text = strCls1;

                // Errors while copying the saved names into the fields are ignored, so the
                // document number already shown is kept.
                try
                {
                    EntrySorM.Text = liste.First().SorM_Adi;
                    EntryPersonel.Text = liste.First().Personel_Adi;
                    EntryDepo.Text = liste.First().depoAdi;
                    EntryCariKodu.Text = liste.First().CariKodu;
                    EntryCariAdi.Text = liste.First().CariAdi;
                }
                catch
                {

                }
            }
            catch (Exception e)
            {
                await DisplayAlert("UYARI", e.Message, "TAMAM");
            }

        }
        /// <summary>
        /// Limits the picker to dates from 2017-01-01 up to 20 days ahead. It builds `tarihh` from
        /// the current culture's short date, splitting on a space to drop any time part. The
        /// separator is '/' or is otherwise replaced from '.' to '-'. For example, "05.03.2024"
        /// becomes "2024-03-05".
        /// </summary>
        private void Tarih1()
        {
            DateTime min_tarih = DateTime.Now.AddDays(20);
            PckrTarih.MinimumDate = Convert.ToDateTime("2017-01-01");
            PckrTarih.MaximumDate = Convert.ToDateTime(min_tarih);
            PckrTarih.Date = DateTime.Now;
            PckrTarih.Format = "dd/MM/yyyy";
            string aa = DateTime.Now.ToShortDateString().Split(' ')[0];
            string aa2 = "";
            if (aa.Contains("/"))
            {
                aa2 = aa.ToString().Replace("/", "-");
                string[] mydate = aa2.Split('-');
                tarihh = mydate[2] + "-" + mydate[1] + "-" + mydate[0];
            }
            else
            {
                aa2 = aa.ToString().Replace(".", "-");
                string[] mydate = aa2.Split('-');
                tarihh = mydate[2] + "-" + mydate[1] + "-" + mydate[0];
            }
        }
        private void BtnSorM_Clicked(object sender, EventArgs e)
        {
            // Each selection button clears `gelen_sayfa_adi` before pushing its list page.
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new SorM(EntrySorM.Text));
        }
        private void Btnpersonel_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Personeller());
        }
        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depos());
        }
        /// <summary>
        /// The cari code is taken from the stored settings, not from `EntryCariKodu`. `Int32.Parse`
        /// throws when `EntryNo` is empty or not numeric.
        /// </summary>
        private async void Btnileri_Clicked(object sender, EventArgs e)
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            SprModell sayfa1_bilgileri = new SprModell();
            sayfa1_bilgileri.CariKod = liste.First().CariKodu;
            sayfa1_bilgileri.EvrakSeri = EntryEvrakSeri.Text;
            sayfa1_bilgileri.EvrakSira = Int32.Parse(EntryNo.Text);
            sayfa1_bilgileri.BelgeNo = EntryBelge.Text;
            sayfa1_bilgileri.OdemePlani = EntryOP.Text;
            sayfa1_bilgileri.Tarih = tarihh;
            // The shared list is refilled before validation, so it holds this header even when an
            // alert below stops navigation.
            sayfa_bilgileri.Clear();
            sayfa_bilgileri.Add(sayfa1_bilgileri);

            // Only the empty string is rejected here; the depot check below also rejects null.
            if (EntryCariKodu.Text == "")
            {
                await DisplayAlert("UYARI", "Cari Bilgisi Boş Geçilemez!", "TAMAM");
                return;
            }
            if (EntryDepo.Text == "" || EntryDepo.Text == null)
            {
                await DisplayAlert("UYARI", "Depo Seçiniz", "TAMAM");
                return;
            }
            await Navigation.PushAsync(new Iade2(sayfa_Adi));
        }

        /// <summary>
        /// Resets the same fields as `Temizle`, plus the payment plan field.
        /// </summary>
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            PckrPlansizsatis.SelectedIndex = 0;
            EntryBelge.Text = "";
            EntryDepo.Text = "";
            EntrySorM.Text = "";
            EntryPersonel.Text = "";
            EntryOP.Text = "";
            EntryCariAdi.Text = "";
            EntryCariKodu.Text = "";
        }

        private async void BtnListele_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            // The current code text is passed to the customer list, and the name button below
            // passes the name text instead.
            await Navigation.PushAsync(new Cariler(EntryCariKodu.Text));
        }

        private async void BtnListele_Clicked2(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            await Navigation.PushAsync(new Cariler(EntryCariAdi.Text));
        }

        private void PckrTarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            // `NewDate.ToString()` includes the time, so splitting on the first space keeps only
            // the date part before it is reversed as in `Tarih1`.
            string aa = e.NewDate.ToString().Split(' ')[0];
            string aa2 = "";
            if (aa.Contains("/"))
            {
                aa2 = aa.ToString().Replace("/", "-");
                string[] mydate = aa2.Split('-');
                tarihh = mydate[2] + "-" + mydate[1] + "-" + mydate[0];
            }
            else
            {
                aa2 = aa.ToString().Replace(".", "-");
                string[] mydate = aa2.Split('-');
                tarihh = mydate[2] + "-" + mydate[1] + "-" + mydate[0];
            }
        }

        private void PckrPlansizsatis_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The requested document type depends on the picker, so the document number and stored
            // flag are fetched again on every change.
            Gelen_Degerler();
        }
    }
}
