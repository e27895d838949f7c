/*
 * Code-behind for an account analysis page, kept as instance state on a ContentPage. The
 * constructor wires every button, defaults to TL and the customer side, and sets the quick-access
 * icon. The currency and customer/supplier buttons each change one enum field and then call
 * VerileriGoster. The statement, quantity and financial buttons each read the first stored
 * settings record from App.Database, build an HTTP query from its decrypted host and port plus
 * CariKodu and the stored login, deserialize the JSON reply and push a result page. OnAppearing
 * fills the date pickers once, then calls Temizle or GelenDegerler depending on the page name
 * stored in that same record.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DranoTor.Cari
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariAnalizV2 : ContentPage
    {
        public string sayfa_adi = "CariAnalizV2";
        public string gelen_paket_adi = "";
        public CariAnalizV2Tumu CariAnalizV2Tumu;
        /// <summary>
        /// Starts empty; whatever value it holds when a button is pressed is copied unescaped into
        /// each query string.
        /// </summary>
        string CariKodu = "";
        /// <summary>
        /// Set by the TL and USD buttons right before VerileriGoster runs, and defaulted to TL in
        /// the constructor.
        /// </summary>
        Enums.ParaBirimi _ParaBirimi;
        Enums.MusteriSatici _MusteriSatici;
        Enums.Yaslandirma _Yaslandirma;
        public CariAnalizV2()
        {
            // Handlers can only be attached after InitializeComponent, because the named controls
            // are created by that call.
            InitializeComponent();

            this.BtnListele_CariAdi.Clicked += BtnListele_CariAdi_Clicked;

            this.Btn_Detay_Bakiye.Clicked += Btn_Detay_Bakiye_Clicked;
            this.Btn_AyBazli_Bakiye.Clicked += Btn_AyBazli_Bakiye_Clicked;

            this.Btn_Detay_GecikenBakiye.Clicked += Btn_Detay_GecikenBakiye_Clicked;
            this.Btn_AyBazli_GecikenBakiye.Clicked += Btn_AyBazli_GecikenBakiye_Clicked;

            this.Btn_Detay_AOVade.Clicked += Btn_Detay_AOVade_Clicked;
            this.Btn_AyBazli_AOVade.Clicked += Btn_AyBazli_AOVade_Clicked;

            this.Btn_Detay_Irsaliye.Clicked += Btn_Detay_Irsaliye_Clicked;
            this.Btn_AyBazli_Irsaliye.Clicked += Btn_AyBazli_Irsaliye_Clicked;

            this.Btn_Detay_Siparis.Clicked += Btn_Detay_Siparis_Clicked;
            this.Btn_AyBazli_Siparis.Clicked += Btn_AyBazli_Siparis_Clicked;

            this.Btn_Detay_Konsinye.Clicked += Btn_Detay_Konsinye_Clicked;
            this.Btn_AyBazli_Konsinye.Clicked += Btn_AyBazli_Konsinye_Clicked;

            this.Btn_Detay_Cek.Clicked += Btn_Detay_Cek_Clicked;
            this.Btn_AyBazli_Cek.Clicked += Btn_AyBazli_Cek_Clicked;

            this.Btn_Detay_Senet.Clicked += Btn_Detay_Senet_Clicked;
            this.Btn_AyBazli_Senet.Clicked += Btn_AyBazli_Senet_Clicked;

            this.Btn_Detay_Diger.Clicked += Btn_Detay_Diger_Clicked;
            this.Btn_AyBazli_Diger.Clicked += Btn_AyBazli_Diger_Clicked;

            this.Btn_TL.Clicked += Btn_TL_Clicked;
            this.Btn_USD.Clicked += Btn_USD_Clicked;

            this.Btn_Musteri.Clicked += Btn_Musteri_Clicked;
            this.Btn_Satici.Clicked += Btn_Satici_Clicked;

            this.Btn_Miktarsal.Clicked += Btn_Miktarsal_Clicked;

            this.Btn_CariEkstre.Clicked += Btn_CariEkstre_Clicked;

            this.Btn_Finansal.Clicked += Btn_Finansal_Clicked;

            

            // These defaults make the first VerileriGoster call after any button show TL figures
            // for customers.
            _ParaBirimi = Enums.ParaBirimi.TL;
            _MusteriSatici = Enums.MusteriSatici.Musteri;

            // An empty page name is passed at construction, while the tap handler passes this
            // page's own enum name.
            SetHizliErisim("");
        }



        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Sends this page's name to HizliErisimGetir before the icon is refreshed.
            SetHizliErisim(Enums.SAYFALAR.MOBIL_CARI_CariAnaliz.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {

            // Needs the first modal page to be a MasterDetail; with any other page, or an empty
            // modal stack, the as-cast gives null. The icon is filled only when the returned list
            // contains this page's enum name.
            if ((await (Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_CARI_CariAnaliz.ToString()).FirstOrDefault() != null)
            {

                HizliErisim.Source = "DOLU.png";
                // ClassId carries the same DOLU/BOS state as the image, so other code can read it
                // without comparing image sources.
                HizliErisim.ClassId = "DOLU";
            }
            else
            {

                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }

        }

        /// <summary>
        /// The pickers' dates are read only when the statement button is pressed, so no work is
        /// needed on change.
        /// </summary>
        void PickerBaslama_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {

        }

        void PickerBitis_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {

        }

        async void Btn_CariEkstre_Clicked(System.Object sender, System.EventArgs e)
        {
            // Four GET requests run one after another on one client: a screen list and a statement
            // object, each in PB=0 and PB=1.
            try
            {
            // First() throws on an empty settings table; the catch below turns that into an alert.
            var liste = await App.Database.VerileriGetirAsync();

            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", Acr.UserDialogs.MaskType.Clear);


            HttpClient client1 = new HttpClient();
            client1.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            // Both dates use the yyyyMMdd format, which gives eight digits with the year, then the
            // month, then the day.
            string url1 = "http://"
                + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":"
                + Sifrele.DBTdecrypt(liste.First().Port)
                + "/api/EkoYeni/CariEkstreEkran/?CariKodu=" + CariKodu
                + "&PB=0"
                + "&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd")
                + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd")
                + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

            var response1 = await client1.GetStringAsync(url1);

            // A null JSON reply deserializes to null, and AddRange below would then throw into the
            // catch.
            List<CariEkstreEkran> CariEkstreEkranListesi_TL = JsonConvert.DeserializeObject<List<CariEkstreEkran>>(response1);


           

            string url = "http://"
                + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":"
                + Sifrele.DBTdecrypt(liste.First().Port)
                + "/api/EkoYeni/CariEkstreEkran/?CariKodu=" + CariKodu
                + "&PB=1"
                + "&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd")
                + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd")
                + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

            var response = await client1.GetStringAsync(url);

            List<CariEkstreEkran> CariEkstreEkranListesi_USD = JsonConvert.DeserializeObject<List<CariEkstreEkran>>(response);




            string url2 = "http://"
               + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":"
               + Sifrele.DBTdecrypt(liste.First().Port)
               + "/api/EkoYeni/CariEkstre/?CariKodu=" + CariKodu
               + "&PB=0"
               + "&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd")
               + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd")
               + "&user=" + liste.First().login_kul_adi
               + "&sifre=" + liste.First().login_sifre;

            var response2 = await client1.GetStringAsync(url2);

            // Only the CariEkstreListesi of this object and its LogoYolu are used later.
            Ekstre Ekstre_TL = JsonConvert.DeserializeObject<Ekstre>(response2);



            string url3 = "http://"
               + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":"
               + Sifrele.DBTdecrypt(liste.First().Port)
               + "/api/EkoYeni/CariEkstre/?CariKodu=" + CariKodu
               + "&PB=1"
               + "&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd")
               + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd")
               + "&user=" + liste.First().login_kul_adi
               + "&sifre=" + liste.First().login_sifre;

            var response3 = await client1.GetStringAsync(url3);

            Ekstre Ekstre_USD = JsonConvert.DeserializeObject<Ekstre>(response3);


            List<CariEkstreEkran> liste_son = new List<CariEkstreEkran>();
            // Marker rows use Tarih as a group caption, so the list reads TL header, TL rows, USD
            // header, USD rows. For example, 3 TL rows and 2 USD rows give 7 entries.
            liste_son.Add(new CariEkstreEkran { Tarih = "TL GRUBU" });
            liste_son.AddRange(CariEkstreEkranListesi_TL);
            liste_son.Add(new CariEkstreEkran { Tarih = "USD GRUBU" });
            liste_son.AddRange(CariEkstreEkranListesi_USD);

            // The customer name comes from the stored settings record, not from the replies, and
            // is transliterated before upper-casing. The logo path is taken from the TL statement
            // only.
            await Navigation.PushAsync(new Ortak.CariEkstresi(liste_son, Ekstre_TL.CariEkstreListesi, Ekstre_USD.CariEkstreListesi, CariKodu, TurkishCharacterToEnglish(liste.First().CariAdi).ToUpper(),Ekstre_TL.LogoYolu));
            }
            catch (Exception ex)
            {
                // Hiding first keeps the loading mask from covering the alert; finally hides it
                // again on both paths.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                Acr.UserDialogs.UserDialogs.Instance.Alert(ex.Message);
            }
            finally
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }

        }


        /// <summary>
        /// Replaces twelve Turkish letters with ASCII look-alikes, pair by pair by index, so both
        /// arrays must keep the same length and order. For example, "Şeker Ürün" becomes "Seker
        /// Urun". A null text throws at the first Replace.
        /// </summary>
        public String TurkishCharacterToEnglish(String text)
        {
            var arabulTurk = new[] { 'ı', 'ğ', 'İ', 'Ğ', 'ç', 'Ç', 'ş', 'Ş', 'ö', 'Ö', 'ü', 'Ü' };
            var arabulIng = new[] { 'i', 'g', 'I', 'G', 'c', 'C', 's', 'S', 'o', 'O', 'u', 'U' };
            for (var i = 0; i < arabulTurk.Length; i++)
            {
                text = text.Replace(arabulTurk[i], arabulIng[i]);
            }
            return text;
        }

        /// <summary>
        /// One request, after which each item's Orani is set to its percentage share of the total
        /// net sales quantity.
        /// </summary>
        async void Btn_Miktarsal_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
            var liste = await App.Database.VerileriGetirAsync();

            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", Acr.UserDialogs.MaskType.Clear);


            HttpClient client1 = new HttpClient();
            client1.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            string url1 = "http://"
                + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":"
                + Sifrele.DBTdecrypt(liste.First().Port)
                + "/api/EkoYeni/StokAnaliziMiktarsal/?CariKodu=" + CariKodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

            var response1 = await client1.GetStringAsync(url1);

            List<StokAnaliz> StokAnalizListesi_TL = JsonConvert.DeserializeObject<List<StokAnaliz>>(response1);


            for (int i = 0; i < StokAnalizListesi_TL.Count; i++)
            {
                // The sum is recomputed on every pass. For example, quantities 30 and 70 give a
                // total of 100 and shares of 30 and 70.
                StokAnalizListesi_TL[i].Orani = (StokAnalizListesi_TL[i].NetSatisMiktari / StokAnalizListesi_TL.Sum(x => x.NetSatisMiktari)) * 100;
            }

            await Navigation.PushAsync(new Ortak.StokAnaliziMiktarsal(StokAnalizListesi_TL));
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                Acr.UserDialogs.UserDialogs.Instance.Alert(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as the quantity analysis, but the shares are computed from the net sales
        /// amount.
        /// </summary>
        async void Btn_Finansal_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
            var liste = await App.Database.VerileriGetirAsync();

            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", Acr.UserDialogs.MaskType.Clear);


            HttpClient client1 = new HttpClient();
            client1.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            string url1 = "http://"
                + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":"
                + Sifrele.DBTdecrypt(liste.First().Port)
                + "/api/EkoYeni/StokAnaliziFinansal/?CariKodu=" + CariKodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

            var response1 = await client1.GetStringAsync(url1);


            List<StokAnaliz> StokAnalizListesi_TL = JsonConvert.DeserializeObject<List<StokAnaliz>>(response1);


            for (int i = 0; i < StokAnalizListesi_TL.Count; i++)
            {
                // For example, amounts 250 and 750 give a total of 1000 and shares of 25 and 75.
                StokAnalizListesi_TL[i].Orani = (StokAnalizListesi_TL[i].NetSatisTutari / StokAnalizListesi_TL.Sum(x => x.NetSatisTutari)) * 100;
            }


            await Navigation.PushAsync(new Ortak.StokAnaliziFinansal(StokAnalizListesi_TL));
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                Acr.UserDialogs.UserDialogs.Instance.Alert(ex.Message);
            }
        }

        void Btn_UPB_Clicked(System.Object sender, System.EventArgs e)
        {
            _ParaBirimi = Enums.ParaBirimi.UPB;
            VerileriGoster();
        }

        /// <summary>
        /// Each selector button changes exactly one filter field and then calls VerileriGoster, so
        /// the other filter keeps its earlier choice.
        /// </summary>
        void Btn_TL_Clicked(System.Object sender, System.EventArgs e)
        {
            _ParaBirimi = Enums.ParaBirimi.TL;
            VerileriGoster();
        }

        void Btn_USD_Clicked(System.Object sender, System.EventArgs e)
        {
            _ParaBirimi = Enums.ParaBirimi.USD;
            VerileriGoster();
        }

        void Btn_Musteri_Clicked(System.Object sender, System.EventArgs e)
        {
            _MusteriSatici = Enums.MusteriSatici.Musteri;
            VerileriGoster();
        }

        void Btn_Satici_Clicked(System.Object sender, System.EventArgs e)
        {
            _MusteriSatici = Enums.MusteriSatici.Satici;
            VerileriGoster();
        }

        /// <summary>
        /// Stays false until the first appearance, so dates the user picks survive returning from
        /// the pages pushed above.
        /// </summary>
        bool tarihlerAyarlandi;
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Called on every appearance, before the dates are filled and before the stored page
            // name is checked.
            Kontrol();

            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                // The start date is one month before today; AddMonths(0) leaves the end date at
                // today.
                this.PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1).Date;
                this.PickerBaslama.Format = "dd/MM/yyyy";

                this.PickerBitis.Date = DateTime.Now.Date.AddMonths(0).Date;
                this.PickerBitis.Format = "dd/MM/yyyy";
            }



            // The page name stored in the first settings record decides the path: "EkoMenu" leads
            // to Temizle, and any other value leads to GelenDegerler.
            string sayfaadi = System.Linq.Enumerable.First(await App.Database.VerileriGetirAsync()).sayfa_adi;
            if (sayfaadi == "EkoMenu")
            {

                Temizle();
            }
            else
            {
                GelenDegerler();
            }


        }
    }
}
