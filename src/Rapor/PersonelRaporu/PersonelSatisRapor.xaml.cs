/*
 * Shows a per-personnel sales report for a date range stored in the first local settings (Ayar)
 * row of App.Database. Date pickers and the preset buttons write the range to that row and then
 * call VerileriGetir. VerileriGetir rebuilds an HTTP GET URL from the decrypted host and port, the
 * stored dates and the login fields, and binds the returned main-group list and its totals.
 * Tapping a row loads that group's sub-group data, and the movements button loads raw movements;
 * each result is pushed as a new page. On appearing, Kontrol, TarihleriDoldur and VerileriGetir
 * start together, and every server call needs at least one settings row to exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Plugin.Connectivity;

namespace DranoTor.Rapor.PersonelRaporu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonelSatisRapor : ContentPage
    {
        public string tarihh = "";
        public static int depoNo = -1;
        public string sayfa_Adi = "PersonelSatisRapor";
        public string gelen_sayfa_adi = "";
        public string terminal_serisi = "";
        public static bool irsaliyemi;
        public string ParaBirimi = "";
        /// <summary>
        /// The constructor keeps the caller's page name in gelen_sayfa_adi and wires the button
        /// handlers. It calls SetHizliErisim with an empty string so the shortcut icon is set once
        /// when the page is built.
        /// </summary>
        public PersonelSatisRapor(string ad)
        {
            ParaBirimi = "";
            InitializeComponent();
            gelen_sayfa_adi = ad;
            Btn_Hareketler.Clicked += Btn_Hareketler_Clicked;

            Btn_GecenAy.Clicked += Btn_GecenAy_Clicked;
            Btn_BuAy.Clicked += Btn_BuAy_Clicked;
            Btn_Bugun.Clicked += Btn_Bugun_Clicked;

            SetHizliErisim("");
        }
        #region Hizli_Erisim

        /// <summary>
        /// Unlike the constructor, the tap passes this page's SAYFALAR name to HizliErisimGetir.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {


            SetHizliErisim(Enums.SAYFALAR.MOBIL_RAPOR_PersonelSatis.ToString());


        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Needs the first modal page to be a MasterDetail; otherwise the `as` cast yields null
            // and the call throws. The result is searched for this page's own SAYFALAR name.
            var kontrol = (await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_RAPOR_PersonelSatis.ToString()).FirstOrDefault();



            // The icon shows DOLU when this page's name is in the returned list and BOS otherwise.
            // ClassId holds the same state as text.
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
        #endregion
        #region TarihEvents
        /// <summary>
        /// Loads the first settings row, reloads it by ID, stores the new start date and saves it
        /// before refreshing, because VerileriGetir reads the dates from the database and not from
        /// the pickers. When code changes a picker's Date, as the preset buttons do, DateSelected
        /// fires as well, so this handler can also run after them.
        /// </summary>
        async void PickerBaslama_DateSelected(object sender, DateChangedEventArgs e)
        {
            List<Modull.Ayar> ayar = await App.Database.VerileriGetirAsync();
            var ayarlar = await App.Database.IDileGetirAsync(ayar.First().ID);

            ayarlar.BaslamaTarihi = e.NewDate;

            await App.Database.KaydetAsync(ayarlar);

            VerileriGetir();


        }
        async void PickerBitis_DateSelected(object sender, DateChangedEventArgs e)
        {
            List<Modull.Ayar> ayar = await App.Database.VerileriGetirAsync();
            var ayarlar = await App.Database.IDileGetirAsync(ayar.First().ID);

            ayarlar.BitisTarihi = e.NewDate;
            await App.Database.KaydetAsync(ayarlar);

            VerileriGetir();
        }
        /// <summary>
        /// The darker colour marks the chosen preset, and the other two buttons are reset to the
        /// lighter one.
        /// </summary>
        async void Btn_GecenAy_Clicked(object sender, EventArgs e)
        {
            Btn_GecenAy.BackgroundColor = Color.FromRgb(8, 97, 135);
            Btn_BuAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_Bugun.BackgroundColor = Color.FromRgb(3, 150, 212);

            List<Modull.Ayar> ayar = await App.Database.VerileriGetirAsync();
            var ayarlar = await App.Database.IDileGetirAsync(ayar.First().ID);
            // Year and Month are both taken from the same AddMonths(-1) value, so in January the
            // range becomes December of the previous year.
            ayarlar.BaslamaTarihi = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 01);
            // The end is the start plus one month minus one day. In March this gives the 1st to
            // the 29th or 28th of February.
            ayarlar.BitisTarihi = ayarlar.BaslamaTarihi.AddMonths(1).AddDays(-1);

            PickerBaslama.Date = ayarlar.BaslamaTarihi;
            PickerBitis.Date = ayarlar.BitisTarihi;

            await App.Database.KaydetAsync(ayarlar);

            VerileriGetir();



        }
        async void Btn_BuAy_Clicked(object sender, EventArgs e)
        {
            Btn_GecenAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_BuAy.BackgroundColor = Color.FromRgb(8, 97, 135);
            Btn_Bugun.BackgroundColor = Color.FromRgb(3, 150, 212);


            List<Modull.Ayar> ayar = await App.Database.VerileriGetirAsync();
            var ayarlar = await App.Database.IDileGetirAsync(ayar.First().ID);

            ayarlar.BaslamaTarihi = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 01);
            ayarlar.BitisTarihi = ayarlar.BaslamaTarihi.AddMonths(1).AddDays(-1);

            PickerBaslama.Date = ayarlar.BaslamaTarihi;
            PickerBitis.Date = ayarlar.BitisTarihi;

            await App.Database.KaydetAsync(ayarlar);

            VerileriGetir();

        }
        async void Btn_Bugun_Clicked(object sender, EventArgs e)
        {
            Btn_GecenAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_BuAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_Bugun.BackgroundColor = Color.FromRgb(8, 97, 135);

            List<Modull.Ayar> ayar = await App.Database.VerileriGetirAsync();
            var ayarlar = await App.Database.IDileGetirAsync(ayar.First().ID);

            // The end is 23:59:59 today. The URL sends only yyyyMMdd, so both ends format to the
            // same day.
            ayarlar.BaslamaTarihi = DateTime.Now.Date;
            ayarlar.BitisTarihi = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

            PickerBaslama.Date = ayarlar.BaslamaTarihi;
            PickerBitis.Date = ayarlar.BitisTarihi;

            await App.Database.KaydetAsync(ayarlar);
            VerileriGetir();


        }
        private void Btn_Hareketler_Clicked(object sender, EventArgs e)
        {
            HareketleriGetir();
        }
        #endregion
        #region Functions

        /// <summary>
        /// Stored dates older than 20 years, such as an unset default DateTime, become one month
        /// ago for the start and today for the end. Only the fields that were too old are changed
        /// before the row is saved.
        /// </summary>
        public async void TarihleriDoldur()
        {
            List<Modull.Ayar> TarihSorgu = await App.Database.VerileriGetirAsync();

            var ayarlar = await App.Database.IDileGetirAsync(TarihSorgu.First().ID);


            if (TarihSorgu.First().BaslamaTarihi < DateTime.Now.AddYears(-20).Date)
            {
                ayarlar.BaslamaTarihi = DateTime.Now.AddMonths(-1).Date;

            }
            if (TarihSorgu.First().BitisTarihi < DateTime.Now.AddYears(-20).Date)
            {
                ayarlar.BitisTarihi = DateTime.Now.Date;

            }
            await App.Database.KaydetAsync(ayarlar);

            // The row is read again after saving so the pickers show what the database now holds,
            // formatted as dd/MM/yyyy.
            List<Modull.Ayar> liste = await App.Database.VerileriGetirAsync();

            PickerBaslama.Date = liste.First().BaslamaTarihi;
            PickerBaslama.Format = "dd/MM/yyyy";
            PickerBitis.Date = liste.First().BitisTarihi;
            PickerBitis.Format = "dd/MM/yyyy";



        }
        /// <summary>
        /// The list is cleared first. If any step fails (no settings row, a network error, bad
        /// JSON), the exception is swallowed and the list stays empty while the totals keep their
        /// earlier text.
        /// </summary>
        public async void VerileriGetir()
        {
            try
            {
                Liste_Anagruplar.ItemsSource = null;
                List<Modull.Ayar> yenisorgu = await App.Database.VerileriGetirAsync();
                // Each call creates a new HttpClient. The header check is therefore always false
                // and User-Agent is always added.
                HttpClient webI = new HttpClient();
                if (!webI.DefaultRequestHeaders.Contains("User-Agent"))
                {
                    webI.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                }
                // The host and port are stored encrypted and decrypted for each request. The dates
                // go out as yyyyMMdd, so any time part is dropped.
                String url = "http://" + Modull.Sifrele.DBTdecrypt(yenisorgu.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(yenisorgu.First().Port) + "/api/EkoYeni/CariPersonelHareketAnalizGetirAnaGrup" + "/?&" + "baslama=" + yenisorgu.First().BaslamaTarihi.ToString("yyyyMMdd") + "&bitis=" + yenisorgu.First().BitisTarihi.ToString("yyyyMMdd")
                    + "&user=" + yenisorgu.First().login_kul_adi + "&sifre=" + yenisorgu.First().login_sifre;



                var veriler = await webI.GetStringAsync(url);

                List<Modull.CariPersonelHareketModel> stoklar = JsonConvert.DeserializeObject<List<Modull.CariPersonelHareketModel>>(veriler);

                // Rows are sorted by Miktar from highest to lowest. The totals use the "N" format,
                // which means group separators and two decimals in the current culture.
                Liste_Anagruplar.ItemsSource = stoklar.OrderByDescending(x => x.Miktar);
                Toplam_Miktar.Text = string.Format("{0:N}", stoklar.Sum(x => x.Miktar));
                Toplam_Tutar.Text =string.Format("{0:N}", stoklar.Sum(x => x.Tutar));

            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Uses the same query as VerileriGetir on the sub-group endpoint, with the tapped
        /// AnagrupKodu added. The result list is handed to PersonelSatisRaporDetay. On any failure
        /// nothing is shown and no page opens.
        /// </summary>
        public async void DetaylariGetir(string AnagrupKodu)
        {
            try
            {
                List<Modull.Ayar> yenisorgu = await App.Database.VerileriGetirAsync();
                HttpClient webI = new HttpClient();
                if (!webI.DefaultRequestHeaders.Contains("User-Agent"))
                {
                    webI.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                }
                String url = "http://" + Modull.Sifrele.DBTdecrypt(yenisorgu.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(yenisorgu.First().Port) + "/api/EkoYeni/CariPersonelHareketAnalizGetirAltGrup" + "/?&" + "baslama=" + yenisorgu.First().BaslamaTarihi.ToString("yyyyMMdd") + "&bitis=" + yenisorgu.First().BitisTarihi.ToString("yyyyMMdd")
                    + "&AnagrupKodu="+ AnagrupKodu + "&user=" + yenisorgu.First().login_kul_adi + "&sifre=" + yenisorgu.First().login_sifre;



                var veriler = await webI.GetStringAsync(url);

                List<Modull.CariPersonelHareketModel> stoklar = JsonConvert.DeserializeObject<List<Modull.CariPersonelHareketModel>>(veriler);

                await Navigation.PushAsync(new PersonelSatisRaporDetay(stoklar));

            }
            catch (Exception e) { }
        }
        /// <summary>
        /// Uses the same date range and login as the main query, but the endpoint returns movement
        /// rows. They are pushed onto PersonelSatisRaporDetayHareket, and failures are swallowed
        /// without navigating.
        /// </summary>
        public async void HareketleriGetir()
        {
            try
            {
                List<Modull.Ayar> yenisorgu = await App.Database.VerileriGetirAsync();
                HttpClient webI = new HttpClient();
                if (!webI.DefaultRequestHeaders.Contains("User-Agent"))
                {
                    webI.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                }
                String url = "http://" + Modull.Sifrele.DBTdecrypt(yenisorgu.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(yenisorgu.First().Port) + "/api/EkoYeni/CariPersonelHareketGetir" + "/?&" + "baslama=" + yenisorgu.First().BaslamaTarihi.ToString("yyyyMMdd") + "&bitis=" + yenisorgu.First().BitisTarihi.ToString("yyyyMMdd")
                    + "&user=" + yenisorgu.First().login_kul_adi + "&sifre=" + yenisorgu.First().login_sifre;



                var veriler = await webI.GetStringAsync(url);

                List<Modull.CariPersonelHareketModel> stoklar = JsonConvert.DeserializeObject<List<Modull.CariPersonelHareketModel>>(veriler);

                await Navigation.PushAsync(new PersonelSatisRaporDetayHareket(stoklar));

            }
            catch (Exception e) { }
        }
        #endregion

        #region BackButton
        /// <summary>
        /// Returns a Task so callers can await the confirmation. Only an "EVET" answer pops back to
        /// the navigation root.
        /// </summary>
        public async Task BackButtonPressed()
        {


            bool cevap = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
            if (cevap)
            {
                await Navigation.PopToRootAsync();
            }
        }
        async void BtnCikis_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }


        #endregion

        private async void Liste_Anagruplar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Only the "Detay" button continues. "Kapat" returns the cancel text, so nothing
            // happens.
            var secenek = await DisplayActionSheet("Detay", "Kapat", null, "Detay");
            if (secenek == "Detay")
            {
                int index = Liste_Anagruplar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                Modull.CariPersonelHareketModel item = e.Item as Modull.CariPersonelHareketModel;


                // The item's AnaGrupKodu selects which sub-group data DetaylariGetir requests.
                DetaylariGetir(item.AnaGrupKodu);
                
            }
        }

        /// <summary>
        /// The three calls are async void and not awaited, so they run interleaved. VerileriGetir
        /// can read the stored dates before TarihleriDoldur has replaced out-of-range ones.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Kontrol();

            TarihleriDoldur();
            VerileriGetir();
        }
        /// <summary>
        /// Without connectivity it alerts and stops. Otherwise it fetches the user record, and a
        /// failed request returns silently.
        /// </summary>
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }
            else
            {
                List<Modull.Ayar> yenisorgu = await App.Database.VerileriGetirAsync();
                HttpClient webI = new HttpClient();
                if (!webI.DefaultRequestHeaders.Contains("User-Agent"))
                {
                    webI.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                }
                String url = "http://" + Modull.Sifrele.DBTdecrypt(yenisorgu.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(yenisorgu.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3" + "/?" + "user=" + yenisorgu.First().login_kul_adi + "&sifre=" + yenisorgu.First().login_sifre;

                string veriler;
                try
                {
                    veriler = await webI.GetStringAsync(url);
                }
                catch (Exception)
                {
                    return;
                }
                Modull.KullaniciModel kullanici = JsonConvert.DeserializeObject<Modull.KullaniciModel>(veriler);



                // The check is skipped when the decrypted host equals one fixed address.
                // Otherwise, if the server's OnlineKod differs from the stored one, the user is
                // alerted and the process is killed.
                if (Modull.Sifrele.DBTdecrypt(yenisorgu.First().VeriTabaniYolu) != "203.0.113.10" && kullanici.OnlineKod != yenisorgu.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }


            }
        }
    }
}
