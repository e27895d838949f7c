/*
 * Collects the header of an unplanned goods receipt and passes it to the next page,
 * PlansizMalKabul2. Each time the page appears, it checks the connection and the login session and
 * sets the date once. It then reads the local settings row and asks the server for the next
 * document number. The picker chooses the document type sent to the server and the Irsaliyemi flag
 * stored in that row. Btnileri checks the customer, number and depot, writes one SprModell into
 * the static sayfa_bilgileri list and pushes the next page.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.MasterPage;
using System.Threading.Tasks;
using System.Globalization;
using Syncfusion.XForms.Buttons;
using Plugin.Connectivity;
using Newtonsoft.Json;
using DranoTor.Ortak;
using DranoTor.SatinAlma;
using DranoTor.Depolar;

namespace DranoTor.SatinAlma.PlansizMalKabul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlansizMalKabul1 : ContentPage
    {
        public static bool irsaliyemi;
        public static int depoNo = -1;
        /// <summary>
        /// Date as year-month-day text; it stays empty until Tarih1 or the date picker fills it,
        /// and OnAppearing only calls Tarih1 while it is empty, so a chosen date survives a return
        /// from the picker pages.
        /// </summary>
        public string tarihh = "";

        /// <summary>
        /// Static and shared across instances; Btnileri clears it and then adds exactly one
        /// SprModell before pushing the next page.
        /// </summary>
        public static ArrayList sayfa_bilgileri = new ArrayList();

        /// <summary>
        /// Passed to the PlansizMalKabul2 constructor as this page's name.
        /// </summary>
        public string sayfa_Adi = "PlansizMalKabul1";
        public string gelen_sayfa_adi = "";
        public string terminal_serisi = "";
        public PlansizMalKabul1(string ad)
        {
            InitializeComponent();

            // Defaults only; on appearing, Gelen_Degerler overwrites the depot text with the
            // stored depot name.
            PckrPlansizsatis.SelectedIndex = 0;
            EntryDepo.Text = "Merkez Depo";

            gelen_sayfa_adi = ad;

            BtnListele.Clicked += BtnListele_Clicked;
            BtnListele2.Clicked += BtnListele_Clicked2;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btnileri.Clicked += Btnileri_Clicked;
            BtnDepo.Clicked += BtnDepo_Clicked;
            Btnpersonel.Clicked += Btnpersonel_Clicked;
            BtnSorM.Clicked += BtnSorM_Clicked;

            BtnCikis.Clicked += BtnCikis_Clicked;

            SetHizliErisim("");


        }

        #region[HizliErisim]
        /// <summary>
        /// Passes this page's own key rather than an empty one, so the icon reflects the list
        /// returned for that key.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(DranoTor.Enums.SAYFALAR.MOBIL_SATINALMA_PlansizMalKabul.ToString());
        }

        /// <summary>
        /// Takes the first modal page as the MasterDetail host and fetches its quick-access list
        /// for the given key. It looks for this page's key in that list: if found, the icon and
        /// ClassId become DOLU, otherwise BOS, so ClassId carries the state as text.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {
            var anasayfa = App.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;

            bool cevap = false;

            var bilgi = (await anasayfa.HizliErisimGetir(_SAYFALAR)).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_SATINALMA_PlansizMalKabul.ToString()).FirstOrDefault();

            if (bilgi != null)
            {
                cevap = true; ;
            }

            if (cevap)
            {
                this.HizliErisim.Source = "DOLU.png";
                this.HizliErisim.ClassId = "DOLU";
            }
            else
            {
                this.HizliErisim.Source = "BOS.png";
                this.HizliErisim.ClassId = "BOS";
            }

        }
        #endregion

        #region[Cikis]

        /// <summary>
        /// Asks for confirmation and, only on EVET, pops the whole stack back to the root page.
        /// </summary>
        public async Task BackButtonPressed()
        {
            bool result = await this.DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");

            if (result)
            {
                await this.Navigation.PopToRootAsync();
            }

        }

        private async void BtnCikis_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }
        #endregion
        /// <summary>
        /// Kontrol and Gelen_Degerler are async void and are not awaited, so the session check and
        /// the field loading run at the same time rather than one after the other.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            Kontrol();
            if (tarihh == "")
            {
                Tarih1();
            }
            Gelen_Degerler();

        }
        #region[SayfaAcilisKontrolMetod]
        /// <summary>
        /// Stops with an alert when offline. Otherwise it calls the permission endpoint with the
        /// decrypted host and port and the stored login, and shows any request error and returns.
        /// </summary>
        private async void Kontrol()
        {
            if (CrossConnectivity.Current.IsConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }


            var ayarlar = await App.Database.VerileriGetirAsync();

            HttpClient http = new HttpClient();
            http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            string uri = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;

            string result;
            try
            {
                result = await http.GetStringAsync(uri);
            }
            catch (Exception hata)
            {
                await DisplayAlert("UYARI", hata.Message, "TAMAM");
                return;
            }

            KullaniciModel liste = JsonConvert.DeserializeObject<KullaniciModel>(result);

            // When the host differs from this fixed address and the server's OnlineKod differs
            // from the stored one, the message reports a login from another device and the process
            // is killed.
            if (Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) != "203.0.113.10" && liste.OnlineKod != ayarlar.First().OnlineKod)
            {
                await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }



        }
        #endregion
        /// <summary>
        /// Rebuilds the header fields from the settings row and asks the server for the next
        /// document number for the selected type.
        /// </summary>
        private async void Gelen_Degerler()
        {


            var ayarar = await App.Database.VerileriGetirAsync();

            terminal_serisi = ayarar.First().TerminalSeri ?? "";

            var ip = ayarar.First().WebService;



            try
            {
                string tip = "0";
                string cins = "0";
                string evraktip = "13";

                var ayarlar = await App.Database.VerileriGetirAsync();

                var ayar = await App.Database.IDileGetirAsync(ayarlar.First().ID);

                // Index 0 gives evraktip 13 and Irsaliyemi "true"; any other index gives evraktip
                // 3 and "false". tip and cins are "0" in both cases.
                if (PckrPlansizsatis.SelectedIndex == 0)
                {
                    ayar.Irsaliyemi = "true";
                }
                else
                {
                    ayar.Irsaliyemi = "false";
                    tip = "0";
                    cins = "0";
                    evraktip = "3";
                }

                // The flag is saved before the request, so it is stored even when the number
                // request fails.
                await App.Database.KaydetAsync(ayar);


                EntryEvrakSeri.Text = terminal_serisi;

                HttpClient http = new HttpClient();
                http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string uri = "http://" + Sifrele.DBTdecrypt(ayarar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarar.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=" + tip + "&cins=" + cins + "&evrakTip=" + evraktip + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + ayarar.First().login_kul_adi + "&sifre=" + ayarar.First().login_sifre;

                var result = await http.GetStringAsync(uri);

                // Swaps the JSON quotes for spaces, so a reply of "42" becomes " 42 ";
                // int.TryParse in Btnileri accepts the surrounding whitespace.
                string sayi = result.ToString().Replace('"', ' ');

                EntryNo.Text = sayi;

                // Errors while copying the stored names are swallowed, so they raise no alert and
                // do not undo the document number already shown.
                try
                {
                    EntrySorM.Text = ayarar.First().SorM_Adi;
                    EntryPersonel.Text = ayarar.First().Personel_Adi;
                    EntryDepo.Text = ayarar.First().depoAdi;

                    EntryCariKodu.Text = ayarar.First().CariKodu;
                    EntryCariAdi.Text = ayarar.First().CariAdi;
                }
                catch
                {

                }
            }
            catch (Exception hata)
            {
                await DisplayAlert("UYARI", hata.Message, "TAMAM");
            }
        }
        /// <summary>
        /// Limits the picker to the range from the start of 2017 to 20 days after today, selects
        /// today, and sets tarihh from the current date.
        /// </summary>
        private void Tarih1()
        {
            var today = DateTime.Now.AddDays(20);

            PckrTarih.MinimumDate = Convert.ToDateTime("2017-01-01");
            PckrTarih.MaximumDate = Convert.ToDateTime(today);
            PckrTarih.Date = DateTime.Now;

            PckrTarih.Format = "dd/MM/yyyy";

            string now = DateTime.Now.ToShortDateString().Split(' ')[0];

            string tarih = "";
            // With slash dates, tarihh comes straight from an invariant yyyy-MM-dd format.
            // Otherwise the dotted short date is taken as day, month and year and reversed, so
            // dd.MM.yyyy becomes yyyy-MM-dd.
            if (now.Contains("/"))
            {
                tarih = now.ToString().Replace("/", "-");

                string[] array = tarih.Split('-');

                tarihh = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            else
            {
                tarih = now.ToString().Replace(".", "-");

                string[] array = tarih.Split('-');

                tarihh = array[2] + "-" + array[1] + "-" + array[0];
            }

        }

        #region[Depo]
        /// <summary>
        /// Each picker button clears gelen_sayfa_adi before pushing its selection page; the SorM
        /// page gets the current text.
        /// </summary>
        private void BtnSorM_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";

            Navigation.PushAsync(new SorM(EntrySorM.Text));
        }
        #endregion
        #region[personel]
        private void Btnpersonel_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";

            Navigation.PushAsync(new Personeller());
        }
        #endregion
        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";

            Navigation.PushAsync(new Depos());
        }
        #region[ileriBtn]
        /// <summary>
        /// Checks that a customer code is present and that the document number parses as an
        /// integer.
        /// </summary>
        private async void Btnileri_Clicked(object sender, EventArgs e)
        {
            var ayarlar = await App.Database.VerileriGetirAsync();


            SprModell bilgiler = new SprModell();
            if (string.IsNullOrEmpty(EntryCariKodu.Text))
            {
                await DisplayAlert("UYARI", "Cari Bilgisi Boş Geçilemez!", "TAMAM");
                return;
            }
            int evrakSira;
            if (!int.TryParse(EntryNo.Text, out evrakSira))
            {
                await DisplayAlert("UYARI", "Evrak No Geçersiz!", "TAMAM");
                return;
            }
            // The trimmed customer code is written back to the settings row, which is saved with
            // the list update before the depot check. An empty depot therefore still leaves both
            // updated.
            ayarlar.First().CariKodu = EntryCariKodu.Text.Trim().ToString();
            bilgiler.CariKod = EntryCariKodu.Text.Trim().ToString();
            bilgiler.EvrakSeri = terminal_serisi;
            bilgiler.EvrakSira = evrakSira;
            bilgiler.BelgeNo = EntryBelge.Text;
            bilgiler.Tarih = tarihh;
            // The responsible centre comes from the stored code, not from the text in EntrySorM.
            bilgiler.SorumluMerkezi = ayarlar.First().SorM_Kodu;
            sayfa_bilgileri.Clear();
            sayfa_bilgileri.Add(bilgiler);
            await App.Database.KaydetAsync(ayarlar.First());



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
            await this.Navigation.PushAsync(new PlansizMalKabul2(sayfa_Adi));

        }
        #endregion
        #region[Temizle]

        /// <summary>
        /// Clears the screen fields and then the matching settings fields. Without the second step,
        /// the next Gelen_Degerler would refill the fields from storage.
        /// </summary>
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            PckrPlansizsatis.SelectedIndex = 0;
            EntryBelge.Text = "";
            EntryDepo.Text = "";
            EntrySorM.Text = "";
            EntryOP.Text = "";
            EntryPersonel.Text = "";
            EntryCariAdi.Text = "";
            EntryCariKodu.Text = "";

            VeritabaniTemizle();
        }

        #endregion
        #region[CariButon]
        private void BtnListele_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";

            Navigation.PushAsync(new Cariler(EntryCariKodu.Text));
        }

        /// <summary>
        /// Same page as the code search, but seeded with the customer name text.
        /// </summary>
        private void BtnListele_Clicked2(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";

            Navigation.PushAsync(new Cariler(EntryCariAdi.Text));
        }
        #endregion
        private void PckrTarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Formats as dd.MM.yyyy HH:mm:ss and turns the dots into dashes. The Substring then
            // drops the last 9 characters (the space and HH:mm:ss), which leaves dd-MM-yyyy.
            // Reversing its three parts gives yyyy-MM-dd, matching Tarih1.
            string yeniTarih = e.NewDate.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture).Replace(".", "-");

            string[] array = yeniTarih.Substring(0, yeniTarih.Length - 9).Split('-');

            tarihh = array[2] + "-" + array[1] + "-" + array[0];
        }

        /// <summary>
        /// Changing the type reloads the fields, so the Irsaliyemi flag and the document number
        /// follow the new evraktip.
        /// </summary>
        private void PckrPlansizsatis_SelectedIndexChanged(object sender, EventArgs e)
        {
            Gelen_Degerler();
        }

        private async void VeritabaniTemizle()
        {
            var ayarlar = await App.Database.VerileriGetirAsync();
            var ayar = await App.Database.IDileGetirAsync(ayarlar.First().ID);

            ayar.StokAdi = "";
            ayar.StokKodu = "";
            ayar.Birim = "";
            ayar.BirimFiyati = "";
            ayar.CariAdi = "";
            ayar.CariKodu = "";
            ayar.depoAdi = "";
            // The depot id is reset to 1, not cleared like the text fields.
            ayar.depoID = 1;
            ayar.SorM_Adi = "";
            ayar.SorM_Kodu = "";
            ayar.Personel_Adi = "";
            ayar.Personel_Kodu = "";
            await App.Database.KaydetAsync(ayar);
        }
    }
}
