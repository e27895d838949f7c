/*
 * Runs a page for entering the header of a waste stock issue: date, document series and number,
 * document reference and source depot. When the page appears it checks connectivity and whether
 * the logged-in session is still current, sets up the date picker, and fills the series, next
 * document number and depot name from the first stored settings row and a server call. The static
 * tarihh holds the chosen date as year-month-day text and is copied into the SprModell record that
 * the Next button builds. The New button blanks the entries and clears the selection fields saved
 * in that settings row.
 */
using DranoTor.Depolar;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Enums;

namespace DranoTor.UretimDepo.FireCikisi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fire1 : ContentPage
    {
        /// <summary>
        /// Shared by every instance; set by Tarih1 on each appearance and by the date picker
        /// handler, with dashes between the parts, and copied into the record built by
        /// BtnIleri_Clicked.
        /// </summary>
        public static string tarihh = "";
        public static string sayfa_adi = "Sarf1";
        /// <summary>
        /// Set from the constructor argument; when it equals "Uretim" the entries are blanked on
        /// appearing, and BtnKaynakDepo_Clicked empties it so that coming back from depot selection
        /// does not blank them.
        /// </summary>
        public static string gelen_sayfa_adi = "";
        public static string depoId1 = "";
     
        public static string giden = "";
        public static string depo1 = "";
        public static string terminal_serisi = "";
        public ArrayList degerler = new ArrayList();
        public ArrayList gonderilen = new ArrayList();
        public static bool sayfa_adi_kaynak = false;
        public Fire1(string ad)
        {
            InitializeComponent();
            gelen_sayfa_adi = ad;
            BtnCikis.Clicked += BtnCikis_Clicked;
            BtnIleri.Clicked += BtnIleri_Clicked;
            BtnYeni.Clicked += BtnYeni_Clicked;
            BtnKaynakDepo.Clicked += BtnKaynakDepo_Clicked;
            // An empty key still fetches the stored quick-access list, so the icon starts out
            // showing whether this page is already in it.
            SetHizliErisim("");
        }
        async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's own key to HizliErisimGetir; the icon is then set from whatever
            // list comes back.
            SetHizliErisim(SAYFALAR.MOBIL_DEPO_FireCikis.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Takes the first modal page as the MasterDetail and calls it directly, so one must be
            // at the bottom of the modal stack.
            var oku = (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault()) as MasterDetail;

            var dbdegerler = await oku.HizliErisimGetir(_SAYFALAR);
            // The icon shows DOLU when the returned list contains this page's key and BOS
            // otherwise; ClassId keeps the same state as text.
            var result = dbdegerler.Where(x => x == SAYFALAR.MOBIL_DEPO_FireCikis.ToString()).FirstOrDefault();
            if (result != null)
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
        protected override  void OnAppearing()
        {
            base.OnAppearing();
            // Kontrol and Gelen_Degerler are async void and not awaited, so they run alongside the
            // rest of this method and their alerts and entry values arrive later.
            Kontrol();
          Tarih1();        

            // Coming from Uretim the entries are cleared first; Gelen_Degerler then refills
            // series, number and depot, leaving only the document reference empty.
            if (gelen_sayfa_adi =="Uretim")
            {
                EntryEvrakTip.Text = "";
                EntryKaynak.Text = "";
                EntryBelge.Text = "";
                EntryEvrakNo.Text = "";
            }
            Gelen_Degerler();
        }

        private async void Kontrol()
        {

            if (CrossConnectivity.Current.IsConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {

                try
                {
                // Server address and port are stored encrypted and decrypted for each request; the
                // credentials travel in the query string.
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient http = new HttpClient();
                http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string URLL = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                var music = http.GetStringAsync(URLL);
                KullaniciModel kullanici_bilgi = JsonConvert.DeserializeObject<KullaniciModel>(await music);
                // A differing OnlineKod means the stored session code no longer matches the
                // server's, so the app ends its own process; the check is skipped when the
                // decrypted host equals the fixed address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && kullanici_bilgi.OnlineKod != liste.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                }
                catch (Exception ex)
                {
                    // Network or parse errors only show an alert, and the page stays open.
                    await DisplayAlert("UYARI", ex.Message, "TAMAM");
                }
            }
        }


        private void BtnKaynakDepo_Clicked(object sender, EventArgs e)
        {
            giden = "kaynak";
            // Clearing this keeps OnAppearing from blanking the entries when the page returns from
            // Depos.
            gelen_sayfa_adi = "";

            Navigation.PushAsync(new Depos());
        }
        private void BtnYeni_Clicked(object sender, EventArgs e)
        {
            EntryEvrakTip.Text = "";
            EntryKaynak.Text = "";
            EntryBelge.Text = "";
            EntryEvrakNo.Text = "";

            // Also clears the selection fields in the stored settings row, including depoAdi, so
            // Gelen_Degerler shows an empty depot on the next appearance.
            VeritabaniTemizle();
        }
        private async void BtnIleri_Clicked(object sender, EventArgs e)
        {
            SprModell gonderilecek = new SprModell();
            try
            {
                // The number comes from Gelen_Degerler with its quotes turned into spaces;
                // Convert.ToInt32 accepts surrounding whitespace, so " 42 " parses as 42.
                // Non-numeric text shows the message and returns before anything is queued.
                gonderilecek.EvrakSira = Convert.ToInt32(EntryEvrakNo.Text);
            }
            catch (FormatException ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
                return;
            }
            gonderilecek.EvrakSeri = EntryEvrakTip.Text;//evrak tip
            gonderilecek.BelgeNo = EntryBelge.Text;// belge no
            gonderilecek.Tarih = tarihh;
            // The record is queued in gonderilen before the depot check below, which only warns.
            gonderilen.Add(gonderilecek);

            if (EntryKaynak.Text == "")
            {
                await DisplayAlert("UYARI", "Depo Alanı Boş Geçilemeez!", "TAMAM");
            }
        }

        private void BtnCikis_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }



        private void Pckr_Tarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            string trh = e.NewDate.ToString().Split(' ')[0];
            string tarih = "";
            if (trh.Contains("/"))
            {
                tarih = Convert.ToString(trh).Replace("/", "-");
            }
            else
            {
                tarih = Convert.ToString(trh).Replace(".", "-");
            }

            string[] tarihh11 = tarih.Split('-');
            // Only this line sets the result: the invariant yyyy-MM-dd format gives zero-padded
            // month and day whatever the device culture.
            tarihh = e.NewDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        private void Tarih1()
        {
            DateTime tarih1;

            tarih1 = DateTime.Now.AddDays(20);

            // Selectable dates run from a fixed lower bound to 20 days ahead, and the picker
            // starts on today.
            Pckr_Tarih.MinimumDate = Convert.ToDateTime("2017-01-01");
            Pckr_Tarih.MaximumDate = Convert.ToDateTime(tarih1);
            Pckr_Tarih.Date = DateTime.Now;
            Pckr_Tarih.Format = "dd/MM/yyyy";

            string OLMA1 = DateTime.Now.ToShortDateString().Split(' ')[0];
            string OLMA2 = "";


            // Slash-separated short dates use the invariant formatting; otherwise the
            // dot-separated parts are reversed, so day.month.year becomes year-month-day, which
            // holds only when the short date puts the day first.
            if (OLMA1.Contains("/"))
            {
                OLMA2 = Convert.ToString(OLMA1).Replace("/", "-");
                string[] tarih11 = OLMA2.Split('-');

                tarihh = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                OLMA2 = Convert.ToString(OLMA1).Replace(".", "-");
                string[] tarih11 = OLMA2.Split('-');
                tarihh = tarih11[2] + "-" + tarih11[1] + "-" + tarih11[0];
            }
        }

        private async void Gelen_Degerler()
        {

            // The first settings row is read outside the try, so an empty settings table is not
            // caught here.
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            terminal_serisi = liste.First().TerminalSeri ?? "";
            try
            {
                string tip1 = "1";
                string evrakTip1 = "0";

                EntryEvrakTip.Text = terminal_serisi;

                HttpClient http1 = new HttpClient();
                http1.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Asks the server for the last document number of this series, passing tip 1 and
                // evrakTip 0 as fixed values.
                string URL1 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNoSarf/?tip=" + tip1 + "&evrakTip=" + evrakTip1 + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                var music1 = await http1.GetStringAsync(URL1);

                // The quote marks of the JSON string become spaces rather than being removed, so a
                // quoted 17 becomes " 17 ".
                string evrakno = music1.ToString().Replace('"', ' ');

                EntryEvrakNo.Text = evrakno;


                EntryEvrakTip.Text = terminal_serisi;

                EntryKaynak.Text = liste.First().depoAdi ?? "";
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }

            
        }

       
        private async void VeritabaniTemizle()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            // Reloads the same first row by its ID so that the save below updates that row.
            var item = await App.Database.IDileGetirAsync(liste.First().ID);


            item.CariAdi = "";
            item.CariKodu = "";
            item.CariBakiye = "";
            item.CariTelefon = "";

            item.StokAdi = "";
            item.StokKodu = "";
            item.Birim = "";
            item.BirimFiyati = "";

            item.SorM_Adi = "";
            item.SorM_Kodu = "";

            item.Personel_Adi = "";
            item.Personel_Kodu = "";

            item.Barkodu = "";
            item.sayfa_adi = "";


            // Numeric fields are reset to 0 rather than left blank.
            item.Vergi = 0;

            item.depoAdi = "";
            item.depoID = 0;
            await App.Database.KaydetAsync(item);
        }
    }
}
