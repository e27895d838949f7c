/*
 * Collects the header of a document on one page: series, source depot, document number and date,
 * with a quick-access icon in the corner. When the page appears, it checks the connection and the
 * login session with the server, sets up the date picker and the tarihh field, and clears the
 * entries if the page was opened from "Uretim". It then refills the series and depot from the
 * first stored settings row and asks the server for the document number. Kontrol and
 * Gelen_Degerler are async void, so they are not awaited and run side by side. Static fields such
 * as giden and gelen_sayfa_adi keep their values across navigation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.SarfCikisi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sarf1 : ContentPage
    {
        /// <summary>
        /// Selected date as yyyy-MM-dd. Tarih1 and the date picker set it, and BtnIleri_Clicked
        /// reads it.
        /// </summary>
        public static string tarihh = "";
        public static string sayfa_adi = "Sarf1";
        /// <summary>
        /// Caller name from the constructor. "Uretim" makes OnAppearing blank the entries, and
        /// opening the depot list resets it to "".
        /// </summary>
        public static string gelen_sayfa_adi = "";
        public static string depoId1 = "";
        /// <summary>
        /// Set to "kaynak" just before the depot list is pushed; being static, it keeps that value
        /// across page instances.
        /// </summary>
        public static string giden = "";
        public static string depo1 = "";
        public static string terminal_serisi = "";
        public ArrayList degerler = new ArrayList();
        /// <summary>
        /// Gets one SprModell on each Ileri press and is not cleared anywhere in this page.
        /// </summary>
        public ArrayList gonderilen = new ArrayList();
        public static bool sayfa_adi_kaynak = false;

        public Sarf1(string ad)
        {
            InitializeComponent();
            gelen_sayfa_adi = ad;
            BtnCikis.Clicked += BtnCikis_Clicked;
            BtnIleri.Clicked += BtnIleri_Clicked;
            BtnYeni.Clicked += BtnYeni_Clicked;
            BtnKaynakDepo.Clicked += BtnKaynakDepo_Clicked;
            
            // An empty key only reads the current quick-access list and sets the icon.
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(Enums.SAYFALAR.MOBIL_DEPO_SarfCikisi.ToString());
        }

        /// <summary>
        /// Takes the first modal page as MasterDetail, awaits HizliErisimGetir for the given key,
        /// and then checks whether this page's key is in the returned list. If it is, the icon and
        /// ClassId become DOLU; if not, they become BOS.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {
            var ss = (App.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);
            var deger = (await ss).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_DEPO_SarfCikisi.ToString()).FirstOrDefault();
            if (deger != null)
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
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Kontrol and Gelen_Degerler are not awaited, so Gelen_Degerler starts even when
            // Kontrol stops early on the connection check.
            Kontrol();
            Tarih1();
            // Gelen_Degerler runs after this step, so the blanked entries are filled again from
            // the settings and the server.
            if (gelen_sayfa_adi == "Uretim")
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
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }
          
            //Kontrol
            try
            {
            List<Modull.Ayar> liste = await App.Database.VerileriGetirAsync();            
            var httpClient = new System.Net.Http.HttpClient();
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // Host and port are decrypted from the first settings row, and the stored login name
            // and password are sent as query values.
            var url = "http://" + Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
            var content2 = await httpClient.GetStringAsync(url);
            Modull.KullaniciModel kullanicilar1 = Newtonsoft.Json.JsonConvert.DeserializeObject<Modull.KullaniciModel>(content2);
            // If the server's OnlineKod differs from the stored one, the process is ended. The
            // only exception is the host compared here.
            if (Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu)!="203.0.113.10" && kullanicilar1.OnlineKod != liste.First().OnlineKod)
            {
                await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            }
            catch (Exception ex)
            {
                // Any failure lands here and is shown as an alert, including First on an empty
                // settings list or an HTTP error.
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }

        //Butonlar        
        private void BtnKaynakDepo_Clicked(object sender, EventArgs e)
        {
            giden = "kaynak";
            // Clearing this keeps OnAppearing from blanking the entries when the page shows again
            // after the depot list.
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depolar.Depos());
        }

        private void BtnYeni_Clicked(object sender, EventArgs e)
        {
            EntryEvrakTip.Text = "";
            EntryKaynak.Text = "";
            EntryBelge.Text = "";
            EntryEvrakNo.Text = "";
            // The entries are cleared at once, while the settings row is cleared without awaiting
            // the save.
            VeritabaniTemizle();
        }

        private async void BtnIleri_Clicked(object sender, EventArgs e)
        {
            Modull.SprModell spr = new Modull.SprModell();
            // The text comes from the server with its quotes turned into spaces: "\"42\"" becomes
            // " 42 ". int.TryParse allows spaces on either side, so it yields 42.
            if (!int.TryParse(EntryEvrakNo.Text, out int evrakSira))
            {
                await DisplayAlert("UYARI", "Evrak No geçerli bir sayı olmalıdır!", "TAMAM");
                return;
            }
            spr.EvrakSira = evrakSira;
            spr.EvrakSeri = EntryEvrakTip.Text;
            spr.BelgeNo = EntryBelge.Text;
            spr.Tarih = tarihh;
            gonderilen.Add(spr);
            // Only an empty string raises this alert.
            if (EntryKaynak.Text == "")
            {
                await DisplayAlert("UYARI", "Depo Alanı Boş Geçilemeez!", "TAMAM");
                return;
            }
        }

        private void BtnCikis_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private void Pckr_Tarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            var zaa = e.NewDate.ToString().Split(' ')[0];
            string a = "";
            if (zaa.Contains("/"))
            {
                a = zaa.ToString().Replace("/", "-");
            }
            else
            {
                a = zaa.ToString().Replace(".", "-");
            }
            var b = a.Split('-');
            // tarihh is taken straight from NewDate in invariant yyyy-MM-dd form, whatever the
            // device's date separator.
            tarihh = e.NewDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Tarih1()
        {
            DateTime zaman;
            // The picker allows dates from a fixed lower bound up to 20 days after today, starts
            // on today and shows dd/MM/yyyy.
            zaman = DateTime.Now.AddDays(20);
            Pckr_Tarih.MinimumDate = Convert.ToDateTime("2017-01-01");
            Pckr_Tarih.MaximumDate = Convert.ToDateTime(zaman);
            Pckr_Tarih.Date = DateTime.Now;
            Pckr_Tarih.Format = "dd/MM/yyyy";
            string vv = DateTime.Now.ToShortDateString().Split(' ')[0];
            string a = "";
            // The branch depends on the separator in the culture's short date. A '/' gives the
            // invariant yyyy-MM-dd form straight away.
            if (vv.Contains("/"))
            {
                a = vv.ToString().Replace("/", "-");
                var b = a.Split('-');
                tarihh = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            else
            {
                a = vv.ToString().Replace(".", "-");
                var b = a.Split('-');
                // Otherwise the separators become '-' and the parts are reversed. dd.MM.yyyy
                // splits into [dd, MM, yyyy] and becomes yyyy-MM-dd.
                tarihh = b[2] + "-" + b[1] + "-" + b[0];
            }
        }
        private async void Gelen_Degerler()
        {
            List<Modull.Ayar> liste = await App.Database.VerileriGetirAsync();
            // A null TerminalSeri is stored as "", so the series entry and the query get an empty
            // value.
            terminal_serisi = liste.First().TerminalSeri == null ? "" : liste.First().TerminalSeri;

            try {

                string tip = "1";
                string evrakTip = "0";
                EntryEvrakTip.Text = terminal_serisi;
                var httpClient = new System.Net.Http.HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // tip "1" and evrakTip "0" are fixed, and evraknoSira goes out empty. The reply is
                // put into the document number entry.
                var url = "http://" + Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNoSarf/?tip=" + tip + "&evrakTip=" + evrakTip + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=" + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var content2 = await httpClient.GetStringAsync(url);
                // The reply is a JSON string, and its quotes are replaced by spaces rather than
                // removed.
                var evraksira = content2.ToString().Replace('"', ' ');
                EntryEvrakNo.Text = evraksira;

                EntryEvrakTip.Text = terminal_serisi;
                // The depot name comes from the settings row that VeritabaniTemizle blanks, so
                // after "Yeni" this shows empty.
                EntryKaynak.Text = liste.First().depoAdi == null ? "" : liste.First().depoAdi;
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }

        /// <summary>
        /// Loads the first settings row again by its ID, blanks its cari, stock, unit, personnel,
        /// barcode, page and depot fields, sets Vergi and depoID to zero, and saves the row back.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Modull.Ayar> liste_urunE1 = await App.Database.VerileriGetirAsync();
            Modull.Ayar ayr = await App.Database.IDileGetirAsync(liste_urunE1.First().ID);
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
            await App.Database.KaydetAsync(ayr);
            
            
        }
    }
}
