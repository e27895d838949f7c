/*
 * Analyses one customer account against a remote server. Each data handler reads the first
 * settings row from the local database, decrypts host and port with Sifrele.DBTdecrypt, builds a
 * GET URL from CariKodu, the date pickers and the stored login, deserializes the JSON with
 * Json.NET and pushes a result page. The currency and buyer/seller buttons only store a choice in
 * a field and call VerileriGoster. OnAppearing starts the session check, sets the date range once,
 * then calls Temizle or GelenDegerler according to the stored page name. The handlers show a
 * loading overlay, and CariEkstresi hides it in its own OnAppearing.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Finans
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariAnalizV2 : ContentPage
    {
        /// <summary>
        /// Current selections, read when VerileriGoster runs; the constructor starts them at TL and
        /// Musteri.
        /// </summary>
        ParaBirimi _ParaBirimi;
        MusteriSatici _MusteriSatici;
        Yaslandirma _Yaslandirma;

        public string sayfa_adi = "CariAnalizV2";

        public string gelen_paket_adi = "";
        public CariAnalizV2Tumu CariAnalizV2Tumu;
        /// <summary>
        /// Customer code placed in every request URL of this page; an empty value is sent as an
        /// empty CariKodu parameter.
        /// </summary>
        string CariKodu = "";
        public CariAnalizV2()
        {
            InitializeComponent();

            // Handlers are attached here in code, one pair of detail and month-based buttons per
            // ageing column.
            BtnListele_CariAdi.Clicked += BtnListele_CariAdi_Clicked;
            Btn_Detay_Bakiye.Clicked += Btn_Detay_Bakiye_Clicked;
            Btn_AyBazli_Bakiye.Clicked += Btn_AyBazli_Bakiye_Clicked;
            Btn_Detay_GecikenBakiye.Clicked += Btn_Detay_GecikenBakiye_Clicked;
            Btn_AyBazli_GecikenBakiye.Clicked += Btn_AyBazli_GecikenBakiye_Clicked;
            Btn_Detay_AOVade.Clicked += Btn_Detay_AOVade_Clicked;
            Btn_AyBazli_AOVade.Clicked += Btn_AyBazli_AOVade_Clicked;

            Btn_Detay_Irsaliye.Clicked += Btn_Detay_Irsaliye_Clicked;
            Btn_AyBazli_Irsaliye.Clicked += Btn_AyBazli_Irsaliye_Clicked;

            Btn_Detay_Siparis.Clicked += Btn_Detay_Siparis_Clicked;
            Btn_AyBazli_Siparis.Clicked += Btn_AyBazli_Siparis_Clicked;

            Btn_Detay_Konsinye.Clicked += Btn_Detay_Konsinye_Clicked;
            Btn_AyBazli_Konsinye.Clicked += Btn_AyBazli_Konsinye_Clicked;

            Btn_Detay_Cek.Clicked += Btn_Detay_Cek_Clicked;
            Btn_AyBazli_Cek.Clicked += Btn_AyBazli_Cek_Clicked;

            Btn_Detay_Senet.Clicked += Btn_Detay_Senet_Clicked;
            Btn_AyBazli_Senet.Clicked += Btn_AyBazli_Senet_Clicked;

            Btn_Detay_Diger.Clicked += Btn_Detay_Diger_Clicked;
            Btn_AyBazli_Diger.Clicked += Btn_AyBazli_Diger_Clicked;

            Btn_TL.Clicked += Btn_TL_Clicked;
            Btn_USD.Clicked += Btn_USD_Clicked;

            Btn_Musteri.Clicked += Btn_Musteri_Clicked;
            Btn_Satici.Clicked += Btn_Satici_Clicked;

            Btn_Miktarsal.Clicked += Btn_Miktarsal_Clicked;
            Btn_CariEkstre.Clicked += Btn_CariEkstre_Clicked;

            Btn_Finansal.Clicked += Btn_Finansal_Clicked;

            // Set after wiring so the first refresh has a currency and a side to work with.
            _ParaBirimi = ParaBirimi.TL;
            _MusteriSatici = MusteriSatici.Musteri;
        }
        private void PickerBaslama_DateSelected(object sender, DateChangedEventArgs e)
        {

        }
        private void PickerBitis_DateSelected(object sender, DateChangedEventArgs e)
        {

        }
        /// <summary>
        /// Makes four sequential requests: CariEkstreEkran for the on-screen rows and CariEkstre
        /// for the statement objects, each once with PB=0 (TL) and once with PB=1 (USD).
        /// </summary>
        private async void Btn_CariEkstre_Clicked(object sender, EventArgs e)
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();

            // The overlay stays up across all four awaits; the finally block and
            // CariEkstresi.OnAppearing both hide it.
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Black);
            try
            {

            HttpClient client = new HttpClient();

            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            // Both dates use the yyyyMMdd pattern, so a picker date becomes eight digits, year
            // first; the same range goes into all four URLs.
            var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariEkstreEkran/?CariKodu=" + CariKodu + "&PB=0&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
            var jsonString = await client.GetStringAsync(url);
            List<CariEkstreEkran> CariEkstreEkranListesi_TL = JsonConvert.DeserializeObject<List<CariEkstreEkran>>(jsonString);

            var urla = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariEkstreEkran/?CariKodu=" + CariKodu + "&PB=1&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
            var jsonStringa = await client.GetStringAsync(urla);
            List<CariEkstreEkran> CariEkstreEkranListesi_USD = JsonConvert.DeserializeObject<List<CariEkstreEkran>>(jsonStringa);

            var urlc = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariEkstre/?CariKodu=" + CariKodu + "&PB=0&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
            var jsonStringc = await client.GetStringAsync(urlc);
            // Ekstre carries the statement list plus LogoYolu; only the TL object's logo path is
            // passed on.
            Ekstre Ekstre_TL = JsonConvert.DeserializeObject<Ekstre>(jsonStringc);

            var urld = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariEkstre/?CariKodu=" + CariKodu + "&PB=1&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
            var jsonStringd = await client.GetStringAsync(urld);
            Ekstre Ekstre_USD = JsonConvert.DeserializeObject<Ekstre>(jsonStringd);

            // Builds the grid source: a marker row whose only field is Tarih, the TL rows, a
            // second marker, then the USD rows. For example, 3 TL rows and 2 USD rows give 7 grid
            // rows.
            List<CariEkstreEkran> yenikategori = new List<CariEkstreEkran>();

            yenikategori.Add(new CariEkstreEkran()
            {
                Tarih = "TL GRUBU"
            });

            yenikategori.AddRange(CariEkstreEkranListesi_TL);

            yenikategori.Add(new CariEkstreEkran()
            {
                Tarih = "USD GRUBU"
            });
            yenikategori.AddRange(CariEkstreEkranListesi_USD);

            // The customer name comes from the first settings row, passed through
            // TurkishCharacterToEnglish and upper-cased before it reaches the statement page.
            await Navigation.PushAsync(new CariEkstresi(yenikategori, Ekstre_TL.CariEkstreListesi, Ekstre_USD.CariEkstreListesi, CariKodu, TurkishCharacterToEnglish(liste.First().CariAdi).ToUpper(), Ekstre_TL.LogoYolu));
            }
            catch (Exception)
            {
                // Any failed request or deserialization ends up here; the overlay is hidden before
                // the alert so the alert is not covered.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Hata", "Veriler getirilemedi.", "TAMAM");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Replaces each of the twelve Turkish letters with its paired ASCII letter, one pass per
        /// pair. For example, "ağaç" becomes "agac", and the caller's ToUpper then gives "AGAC".
        /// </summary>
        public string TurkishCharacterToEnglish(string text)
        {
            char[] p1 = { 'ı', 'ğ', 'İ', 'Ğ', 'ç', 'Ç', 'ş', 'Ş', 'ö', 'Ö', 'ü', 'Ü' };
            char[] p2 = { 'i', 'g', 'I', 'G', 'c', 'C', 's', 'S', 'o', 'O', 'u', 'U' };
            for (int i = 0; i < p1.Length; i++)
            {
                text = text.Replace(p1[i], p2[i]);
            }
            return text;
        }
        /// <summary>
        /// Fetches quantity-based stock figures for this customer and fills each row's share before
        /// opening StokAnaliziMiktarsal.
        /// </summary>
        private async void Btn_Miktarsal_Clicked(object sender, EventArgs e)
        {
            try
            {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();

            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Black);

            HttpClient client = new HttpClient();

            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokAnaliziMiktarsal/?CariKodu=" + CariKodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
            var jsonString = await client.GetStringAsync(url);
            List<StokAnaliz> StokAnalizListesi = JsonConvert.DeserializeObject<List<StokAnaliz>>(jsonString);

            for (int i = 0; i < StokAnalizListesi.Count; i++)
            {
                // Share is the row's NetSatisMiktari over the sum across all rows, times 100.
                // Quantities 20, 30 and 50 total 100 and give 20, 30 and 50.
                StokAnalizListesi[i].Orani = (StokAnalizListesi[i].NetSatisMiktari) / StokAnalizListesi.Sum(x => x.NetSatisMiktari) * 100;
            }

            await Navigation.PushAsync(new StokAnaliziMiktarsal(StokAnalizListesi));
            }
            catch (Exception ex)
            {
                // Hides the overlay and shows the raw exception message.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert(ex.Message);
            }
        }
        /// <summary>
        /// Same flow as the quantity view, but it calls StokAnaliziFinansal and computes shares
        /// from NetSatisTutari.
        /// </summary>
        private async void Btn_Finansal_Clicked(object sender, EventArgs e)
        {
            try
            {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();

            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Black);

            HttpClient client = new HttpClient();

            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokAnaliziFinansal/?CariKodu=" + CariKodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
            var jsonString = await client.GetStringAsync(url);
            List<StokAnaliz> StokAnalizListesi = JsonConvert.DeserializeObject<List<StokAnaliz>>(jsonString);

            for (int i = 0; i < StokAnalizListesi.Count; i++)
            {
                // Amounts of 250 and 750 total 1000 and give shares of 25 and 75.
                StokAnalizListesi[i].Orani = (StokAnalizListesi[i].NetSatisTutari) / StokAnalizListesi.Sum(x => x.NetSatisTutari) * 100;
            }

            await Navigation.PushAsync(new StokAnaliziFinansal(StokAnalizListesi));
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert(ex.Message);
            }
        }

        /// <summary>
        /// Switches to the customer's own currency and refreshes like the TL and USD buttons.
        /// </summary>
        private void Btn_UPB_Clicked(object sender, EventArgs e)
        {

            _ParaBirimi = ParaBirimi.UPB;
            VerileriGoster();
        }
        private void Btn_TL_Clicked(object sender, EventArgs e)
        {
            _ParaBirimi = ParaBirimi.TL;
            VerileriGoster();

        }
        private void Btn_USD_Clicked(object sender, EventArgs e)
        {
            _ParaBirimi = ParaBirimi.USD;
            VerileriGoster();
        }
        /// <summary>
        /// Buyer and seller buttons only change the side; currency and dates stay as they were.
        /// </summary>
        private void Btn_Musteri_Clicked(object sender, EventArgs e)
        {
            _MusteriSatici = MusteriSatici.Musteri;
            VerileriGoster();
        }
        private void Btn_Satici_Clicked(object sender, EventArgs e)
        {
            _MusteriSatici = MusteriSatici.Satici;
            VerileriGoster();
        }

        /// <summary>
        /// Keeps the date range from being reset each time the page reappears, for example when
        /// returning from a pushed result page.
        /// </summary>
        bool tarihlerAyarlandi;
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Kontrol is async void and not awaited, so the session check runs alongside the date
            // setup and the settings read below.
            Kontrol();

            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                // The default range runs from one month before today to today, both at midnight.
                PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1).Date;
                PickerBaslama.Format = "dd/MM/yyyy";

                PickerBitis.Date = DateTime.Now.Date.AddMonths(0).Date;
                PickerBitis.Format = "dd/MM/yyyy";
            }


            // The stored sayfa_adi tells which page led here: "EkoMenu" clears the page through
            // Temizle, and any other value goes to GelenDegerler.
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            var GelenSayfa = liste.First().sayfa_adi;
            if (GelenSayfa == "EkoMenu")
            {
                Temizle();
            }
            else
            {
                GelenDegerler();
            }
        }
        /// <summary>
        /// Checks connectivity first; when connected, asks the server for the user record of the
        /// stored login to compare session codes.
        /// </summary>
        async void Kontrol()
        {
            var current = Plugin.Connectivity.CrossConnectivity.Current;
            if (!current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient clienta = new HttpClient();
                clienta.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Login and password are escaped here, and a null becomes an empty string before
                // escaping.
                var urla = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Uri.EscapeDataString(liste.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(liste.First().login_sifre ?? "") + "";
                var jsonStringa = await clienta.GetStringAsync(urla);
                KullaniciModel kullanicimodel = JsonConvert.DeserializeObject<KullaniciModel>(jsonStringa);

                // Outside one fixed server address, a server OnlineKod that differs from the
                // stored one means another device has logged in; the user is warned and the
                // process is ended.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && kullanicimodel.OnlineKod != liste.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                }
                catch { }
            }

        }

    }
}
