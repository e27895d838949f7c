/*
 * Prepares an inter-warehouse transfer form from the first row of the local database. That row
 * supplies the source and target warehouse names and ids, the terminal series and the server
 * connection data, and a REST endpoint supplies the last document number. Each time the page
 * appears it checks connectivity and the session code, resets the date picker, and refreshes one
 * warehouse depending on the sayfa_adi value read back from the row. The warehouse buttons push
 * the Depos or Depo2 pages after setting giden and clearing gelen_sayfa_adi. The local row and the
 * public static fields are the state shared across those navigations.
 */
using System;
using DranoTor.MasterPage;
using System.Collections;
using System.Linq;
using System.Net.Http;
using DranoTor.Depolar;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.DepolarArasiSevk
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepoAraSevk1 : ContentPage
    {
        /// <summary>
        /// Dash-separated date text built by Tarih1 and Pckr_Tarih_DateSelected; BtnIleri copies it
        /// into the model.
        /// </summary>
        public static string tarihh = "";
        public static string sayfa_adi = "DepolarArasiSevk1";
        /// <summary>
        /// A value of "Uretim" makes OnAppearing blank the form and fetch a new number; the
        /// warehouse buttons clear it so the return trip does not blank the form again.
        /// </summary>
        public static string gelen_sayfa_adi = "";
        public static string depoId1 = "";
        public static string depoId2 = "";
        public static string depoIddd2 = "";
        /// <summary>
        /// Set to "kaynak" or "hedef" just before a warehouse page is pushed; this file only writes
        /// it.
        /// </summary>
        public static string giden = "";
        public static string depo1 = "";
        public static string depo2 = "";
        public static string terminal_serisi = "";
        public static bool sayfa_adi_kaynak = false;
        public ArrayList degerler = new ArrayList();
        /// <summary>
        /// BtnIleri clears this list before adding, so it holds at most one SprModell.
        /// </summary>
        public ArrayList gonderilen = new ArrayList();

        /// <summary>
        /// The constructor stores ad before OnAppearing runs; VeriKontrol and SetHizliErisim are
        /// async void and not awaited, so they can finish after OnAppearing has started.
        /// </summary>
        public DepoAraSevk1(string ad)
        {
            InitializeComponent();
            gelen_sayfa_adi = ad;
            BtnCikis.Clicked += BtnCikis_Clicked;
            BtnIleri.Clicked += BtnIleri_Clicked;
            BtnYeni.Clicked += BtnYeni_Clicked;
            BtnKaynakDepo.Clicked += BtnKaynakDepo_Clicked;
            BtnHedefDepo.Clicked += BtnHedefDepo_Clicked;
            VeriKontrol();
            // Called with an empty string here; the tap handler passes this page's enum name
            // instead.
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {

            SetHizliErisim(Enums.SAYFALAR.MOBIL_DEPO_DepolarArasiSevk.ToString());
        }

        /// <summary>
        /// Asks the MasterDetail for a list of page names and shows DOLU.png when this page's enum
        /// name is in it, BOS.png otherwise; ClassId mirrors the chosen image.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The as-cast yields null when the first modal page is not a MasterDetail or the stack
            // is empty.
            MasterDetail _md = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var _liste = await _md.HizliErisimGetir(_SAYFALAR);

            if (_liste.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_DEPO_DepolarArasiSevk.ToString()).FirstOrDefault() != null)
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
        /// <summary>
        /// Copies both warehouse names and ids from the first local row into the static fields and
        /// entries; First() throws if the table has no rows.
        /// </summary>
        private async void VeriKontrol()
        {
           var tablo = await App.Database.VerileriGetirAsync();
            depo1 = tablo.First().depoAdi;
            depoId1 = tablo.First().depoID.ToString();
            EntryKaynak.Text = depo1;

            depo2 = tablo.First().depoAdi2;
            depoId2 = tablo.First().depoID2.ToString();
            EntryHedefDepo.Text = depo2;
        }

        /// <summary>
        /// The local row is read once here, and the same snapshot decides the branch below and the
        /// terminal series.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            var new_data = await App.Database.VerileriGetirAsync();
            // Kontrol runs without being awaited; Tarih1 resets the picker to today on every
            // appearance, so a date picked before navigating away is replaced.
            Kontrol();
            Tarih1();
            // Coming from the production page starts a fresh form: new document number, empty
            // warehouse and document fields.
            if (gelen_sayfa_adi == "Uretim")
            {
                EvrakNoSon();
                EntryHedefDepo.Text = "";
                EntryKaynak.Text = "";
                EntryBelge.Text = "";
            }
            else
            {
                // Otherwise the returning picker page is recognised by the sayfa_adi stored in the
                // row, and only that side's warehouse is refreshed.
                if (new_data.First().sayfa_adi == "Depo2")
                {

                    Gelen_Degerler2();

                }
                else if (new_data.First().sayfa_adi == "Depos")
                {
                    Gelen_Degerler();

                }
            }
            // Null is turned into an empty string so the entry and the request URLs never contain
            // null.
            terminal_serisi = new_data.First().TerminalSeri ?? "";
            EntryEvrakTip.Text = terminal_serisi;
            
        }
        #region Evrak No Ser Mekanizması
         /// <summary>
         /// Fetches the last document number for the terminal series and puts it in EntryEvrakNo.
         /// </summary>
         private async void EvrakNoSon()
        {
            try
            {
                var tablo = await App.Database.VerileriGetirAsync();
                // Fixed type, kind and document-type values sent with every number request;
                // evraknoSira is left empty.
                string tip22 = "2", cins22 = "6", evrakTip22 = "2";
                  terminal_serisi = tablo.First().TerminalSeri ?? "";
                EntryEvrakTip.Text= terminal_serisi;

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted in the row and decrypted with
                // Sifrele.DBTdecrypt for each request.
                var url = "http://" + Sifrele.DBTdecrypt(tablo.First().VeriTabaniYolu) + ":" + 
                  Sifrele.DBTdecrypt(tablo.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=" + tip22 + "&cins=" + cins22 + "&evrakTip=" + evrakTip22 + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + tablo.First().login_kul_adi + "&sifre=" + tablo.First().login_sifre;
                var content = await client.GetStringAsync(url);
                // Quote characters become spaces, so a JSON string reply "15" shows as " 15 ";
                // int.TryParse in BtnIleri accepts surrounding whitespace and still reads 15.
                string veri = content.ToString().Replace('"', ' ');
                EntryEvrakNo.Text = veri;

            }
            catch (Exception )
            {
            }

        }
        #endregion
        /// <summary>
        /// Shows an alert when offline; otherwise loads the user record from the server and
        /// compares its online code with the one stored locally.
        /// </summary>
        private async void Kontrol()
        {
            if (CrossConnectivity.Current.IsConnected == false)//internet yok
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var liste = await App.Database.VerileriGetirAsync();//veri tabanında ki bütün satırları getirir
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi
                    + "&sifre=" + liste.First().login_sifre;
                var content = await client.GetStringAsync(url);
                // When the decrypted host differs from one fixed address and the codes differ, the
                // app alerts and ends its own process; any exception in this check is ignored.
                KullaniciModel hesapKontrol = JsonConvert.DeserializeObject<KullaniciModel>(content);
                //  2 farklı cihazdan giriş yapıldığında geçiş izni

                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && hesapKontrol.OnlineKod != liste.First().OnlineKod)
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

        /// <summary>
        /// Pushes Depo2 for the target warehouse; the selection comes back through the local row
        /// and Gelen_Degerler2.
        /// </summary>
        private void BtnHedefDepo_Clicked(object sender, EventArgs e)
        {
            giden = "hedef";
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depo2());
        }

        private void BtnKaynakDepo_Clicked(object sender, EventArgs e)
        {
            giden = "kaynak";
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depos());
        }

        /// <summary>
        /// Clears the entries and blanks the local row; the static depo1 and depo2 keep their
        /// values.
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

        /// <summary>
        /// Builds the transfer model from the entries; a non-numeric document number becomes 0
        /// because the TryParse result is ignored.
        /// </summary>
        private async void BtnIleri_Clicked(object sender, EventArgs e)
        {
            SprModell modell= new SprModell();

            int.TryParse(EntryEvrakNo.Text, out int evrakSira);
            modell.EvrakSira = evrakSira;
            modell.EvrakSeri = EntryEvrakTip.Text;
            modell.BelgeNo = EntryBelge.Text;
            modell.Tarih = tarihh;
            gonderilen.Clear();
            gonderilen.Add(modell);
            // Only the warehouse entries are checked, and the check runs after the model has been
            // added to gonderilen.
            if (EntryHedefDepo.Text == "" || EntryKaynak.Text == "")
            {
                await DisplayAlert("UYARI", "Depo Alanları Boş Geçilemeez!", "TAMAM");
                return;
            }
        }

        private void BtnCikis_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        /// <summary>
        /// Reformats the picked date from culture text: "M/D/Y" becomes "D-M-Y", while "D.M.Y" or
        /// "D-M-Y" becomes "Y-M-D".
        /// </summary>
        private void Pckr_Tarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            var tarih_kontrol = e.NewDate.ToString().Split(' ')[0];
            string kontrol = "";
            if (tarih_kontrol.Contains("/"))
            {
                kontrol = tarih_kontrol.ToString().Replace("/", "-");
            }
            else
            {
                kontrol = tarih_kontrol.ToString().Replace(".", "-");
            }
            var tarih = kontrol.Split('-');
            // The "/" test is repeated on the original text because kontrol no longer contains
            // slashes.
            tarihh = tarih_kontrol.Contains("/") ? tarih[1] + "-" + tarih[0] + "-" + tarih[2] : tarih[2] + "-" + tarih[1] + "-" + tarih[0];
        }

        /// <summary>
        /// Limits the picker to the range from 2017-01-01 up to 20 days ahead, selects today, and
        /// sets tarihh with the same reordering as Pckr_Tarih_DateSelected.
        /// </summary>
        private void Tarih1()
        {
            var yil = DateTime.Now.AddDays(20);
            Pckr_Tarih.MinimumDate = Convert.ToDateTime("2017-01-01");

            Pckr_Tarih.MaximumDate = Convert.ToDateTime(yil);
            Pckr_Tarih.Date = DateTime.Now;

            Pckr_Tarih.Format = "dd/MM/yyyy";
            // Splitting on a space keeps only the date part when the culture string carries more.
            var tarih_kontrol = DateTime.Now.ToShortDateString().Split(' ')[0];
            string kontrol = "";
            if (tarih_kontrol.Contains("/"))
            {
                kontrol = tarih_kontrol.ToString().Replace("/", "-");
                var tarih1 = kontrol.Split('-');
                tarihh = tarih1[1] + "-" + tarih1[0] + "-" + tarih1[2];
            }
            else
            {
                kontrol = tarih_kontrol.ToString().Replace(".", "-");
                var tarih = kontrol.Split('-');
                tarihh = tarih[2] + "-" + tarih[1] + "-" + tarih[0];
            }
        }

        /// <summary>
        /// Refreshes the document number, then takes the source warehouse from the row and compares
        /// it with the static target name.
        /// </summary>
        private async void Gelen_Degerler()
        {
            var liste = await App.Database.VerileriGetirAsync();
            try
            {


                #region DepolarArasiStokSevktipi2SerisecRestCall
                string tip22 = "2", cins22 = "6", evrakTip22 = "2";
                EntryEvrakTip.Text = terminal_serisi;

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + 
                    Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=" + tip22 + "&cins=" + cins22 + "&evrakTip=" + evrakTip22 + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var content = await client.GetStringAsync(url);
                string veri = content.ToString().Replace('"', ' ');
                EntryEvrakNo.Text = veri;
                #endregion
                depo1 = liste.First().depoAdi;
                depoId1 = liste.First().depoID.ToString();
                EntryKaynak.Text = depo1;
                // Equal names clear both entries and static names and blank the local row, so the
                // user has to pick both warehouses again.
                if (depo1 == depo2)
                {
                    await DisplayAlert("UYARI", "Hedef Depo ile Kaynak Depo Aynı Olamaz!", "TAMAM");
                    EntryHedefDepo.Text = "";
                    EntryKaynak.Text = "";
                    depo1 = null;
                    depo2 = null; 
                    VeritabaniTemizle();
                }
            }
            catch (Exception a)
            {
                // Network, parse and empty-table failures inside the try are shown to the user as
                // an alert with the exception message.
                await DisplayAlert("UYARI", a.Message, "TAMAM");
            }
        }

        /// <summary>
        /// Mirror of Gelen_Degerler for the target side: it reads depoAdi2 and depoID2 into depo2
        /// and EntryHedefDepo.
        /// </summary>
        private async void Gelen_Degerler2()
        {
            var liste = await App.Database.VerileriGetirAsync();
            try
            {
                #region DepolarArasiStokSevktipi2SerisecRestCall
                string tip22 = "2", cins22 = "6", evrakTip22 = "2";
                EntryEvrakTip.Text = terminal_serisi;

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=" + tip22 + "&cins=" + cins22 + "&evrakTip=" + evrakTip22 + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var content = await client.GetStringAsync(url);
                string veri = content.ToString().Replace('"', ' ');
                EntryEvrakNo.Text = veri;
                #endregion
                depo2 = liste.First().depoAdi2;
                depoId2 = liste.First().depoID2.ToString();
                EntryHedefDepo.Text = depo2;
                if (depo1 == depo2)
                {
                    await DisplayAlert("UYARI", "Hedef Depo ile Kaynak Depo Aynı Olamaz!", "TAMAM");
                    EntryHedefDepo.Text = "";
                    EntryKaynak.Text = "";
                    depo1 = null;
                    depo2 = null;
                    VeritabaniTemizle();
                }
            }
            catch (Exception a)
            {
                await DisplayAlert("UYARI", a.Message, "TAMAM");
            }
        }

        /// <summary>
        /// Reloads the first row by its ID, blanks its customer, stock, unit, personnel, barcode
        /// and warehouse fields, and saves it.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            var tablo = await App.Database.VerileriGetirAsync();

            var satir = await App.Database.IDileGetirAsync(tablo.First().ID);
            satir.CariAdi = "";//cari adı
            satir.CariKodu = "";
            satir.CariBakiye = "";
            satir.CariTelefon = "";
            satir.StokAdi = "";
            satir.StokKodu = "";
            satir.Birim = "";//bizim kullandığımız birimadı
            satir.BirimFiyati = "";
            satir.SorM_Adi = "";
            satir.SorM_Kodu = "";
            satir.Personel_Adi = "";
            satir.Personel_Kodu = "";
            satir.Barkodu = "";
            // With sayfa_adi emptied, the next OnAppearing outside the production flow runs
            // neither warehouse branch.
            satir.sayfa_adi = "";
            satir.Vergi = 0;
            satir.depoAdi = "";
            satir.depoID = 0;
            satir.depoAdi2 = "";
            satir.depoID2 = 0;

            await App.Database.KaydetAsync(satir);
        }
    }
}
