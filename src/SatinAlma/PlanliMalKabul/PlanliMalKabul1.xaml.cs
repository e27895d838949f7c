/*
 * Lists open planned purchase orders from an HTTP API and lets the user pick one to continue the
 * goods-receipt flow. The constructor wires the buttons and loads the saved customer and depot
 * names from the first local Ayar settings record. Each time the page appears, OnAppearing checks
 * the session, resets the date range, and then either clears or reloads those fields. The list
 * button, the sequence-number entry and the QR scan all end in GetirAsync, which builds the query
 * from that same Ayar record and binds the result rows to Liste_Cariler. Tapping a row stores the
 * selection in the static fields and in the Ayar record, then pushes PlanliMalKabul2.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.QRServis;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.PlanliMalKabul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliMalKabul1 : ContentPage
    {
        /// <summary>
        /// Start and end of the listing range as yyyyMMdd strings; Tarih1 and Tarih2 set them on
        /// every appearance and the date pickers overwrite them, and being static they are shared
        /// by every instance of the page.
        /// </summary>
        public static string trh1 = "";
        public static string trh2 = "";

        /// <summary>
        /// Copied from the tapped row in Liste_Cariler_ItemTapped and overwritten on each tap;
        /// static, so they stay readable after this page pushes the next one.
        /// </summary>
        public static string secilen_cari = "";
        public static string secilen_cari_kod = "";
        public static string depoo = "";
        public static string evrakSeri = "";
        public static string evrakNo = "";

        public string sayfa_adi = "PlanliMalKabul";
        /// <summary>
        /// Name of the calling page; when it is "SatinAlmaMenu", OnAppearing clears the fields
        /// instead of reloading them, and every button or text change resets it to "" so that
        /// returning from a pushed page reloads instead of wiping.
        /// </summary>
        public string gelen_sayfa_adi = "";
        public ArrayList giden_veriler = new ArrayList();
        /// <summary>
        /// Rows bound to the list; GetirAsync replaces it with a new ArrayList on each call.
        /// </summary>
        public ArrayList eklenen = new ArrayList();

        public PlanliMalKabul1(string ad)
        {
            InitializeComponent();
            gelen_sayfa_adi = ad;
            // The selected index is sent as sip_cins in the GetirAsync query.
            PickerPlanlisatis.SelectedIndex = 0;

            eklenen.Clear();

            BtnCikis.Clicked += BtnCikis_Clicked;
            BtnListele.Clicked += BtnListele_Clicked;
            BtnDepo.Clicked += BtnDepo_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;

            VerileriGetir();

            // An empty page name is passed here, whereas the tap handler passes this page's own
            // name; either way the icon is set from the returned list.
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_SATINALMA_PlanliMalKabul.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Asks the MasterDetail page at the bottom of the modal stack for the quick-access
            // list; the icon and its ClassId become DOLU when this page's name is in the list and
            // BOS otherwise.
            List<string> liste = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);
            if (liste.Where(x => x == SAYFALAR.MOBIL_SATINALMA_PlanliMalKabul.ToString()).FirstOrDefault() != null)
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

        //Klavyeden Enter Tuşuna Basınca Girilen Sıra No ile Listeyi Getirir
        private async void EntrySiraNo_Completed(object sender, EventArgs e)
        {
            try
            {
                String cari = "";
                String depo = "";
                // A ten-year window ending today, with empty customer and depot, so that only the
                // typed sequence number narrows the query and the pickers and saved selection are
                // ignored.
                DateTime tr = DateTime.Now.Date;
                tr = tr.AddYears(-10);
                String bugun2 = tr.ToString("yyyyMMdd");
                tr = DateTime.Now.Date;
                String bugun1 = tr.ToString("yyyyMMdd");

                GetirAsync(cari, depo, bugun2, bugun1, EntrySiraNo.Text);
            }
            catch (Exception)
            {
                await DisplayAlert("Uyarı", "Ürün Bulunamadı!", "TAMAM");
            }
        }

        //Qr Tuşuna Basınca Listeyi QR Kod okutup Getirir
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A null result means nothing was read; a scanned value is written into
                // EntrySiraNo so it shows as if it had been typed.
                string result = await DependencyService.Get<IQrScanningService>().ScanAsync();

                if (result != null)
                {
                    EntrySiraNo.Text = result;

                    String cari = "";
                    String depo = "";
                    DateTime tr = DateTime.Now.Date;
                    tr = tr.AddYears(-10);
                    String bugun2 = tr.ToString("yyyyMMdd");
                    tr = DateTime.Now.Date;
                    String bugun1 = tr.ToString("yyyyMMdd");

                    GetirAsync(cari, depo, bugun2, bugun1, result);
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }

        private void Tarih1()
        {
            // The start picker allows three years back through tomorrow and defaults to one year
            // ago; trh1 is kept in step so that listing without touching the picker uses a
            // one-year window.
            PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-3);
            PickerTarihilk.MaximumDate = Convert.ToDateTime(DateTime.Now.AddDays(1));
            PickerTarihilk.Date = DateTime.Now.Date.AddYears(-1).Date;
            PickerTarihilk.Format = "dd/MM/yyy";
            trh1 = DateTime.Now.Date.AddYears(-1).ToString("yyyyMMdd");
        }
        private void Tarih2()
        {
            // Same limits as the start picker, defaulting to today.
            PickerTarihSon.MinimumDate = DateTime.Now.AddYears(-3);
            PickerTarihSon.MaximumDate = Convert.ToDateTime(DateTime.Now.AddDays(1));
            PickerTarihSon.Date = DateTime.Now.Date.AddYears(0).Date;
            PickerTarihSon.Format = "dd/MM/yyy";
            trh2 = DateTime.Now.Date.ToString("yyyyMMdd");
        }
        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            Tarihilk.IsEnabled = true;
            PickerTarihilk.IsEnabled = true;
            // Keeps trh1 in the same yyyyMMdd format the query expects.
            trh1 = e.NewDate.ToString("yyyyMMdd");
        }
        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            TarihSon.IsEnabled = true;
            PickerTarihSon.IsEnabled = true;
            trh2 = e.NewDate.ToString("yyyyMMdd");
        }

        public async void VerileriGetir()
        {
            try
            {
                // If there are no settings rows, FirstOrDefault yields null, the property access
                // throws, and the empty catch leaves both fields as they were.
                List<Modull.Ayar> Ayarlar = await App.Database.VerileriGetirAsync();
                EntryCari.Text = Ayarlar.FirstOrDefault().CariAdi ?? "";
                EntryDepo.Text = Ayarlar.FirstOrDefault().depoAdi ?? "";
            }
            catch
            {
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Kontrol is not awaited, and the dates are reset on every appearance, so dates picked
            // before opening another page are lost on return.
            Kontrol();
            Tarih1();
            Tarih2();

            try
            {
                // Coming from the menu starts blank; any other return reloads the names that the
                // selection pages saved into the Ayar record.
                if (gelen_sayfa_adi == "SatinAlmaMenu")
                {
                    Temizle();
                }
                else
                {
                    List<Modull.Ayar> Ayarlar = await App.Database.VerileriGetirAsync();
                    EntryCari.Text = Ayarlar.FirstOrDefault().CariAdi ?? "";
                    EntryDepo.Text = Ayarlar.FirstOrDefault().depoAdi ?? "";
                }
            }
            catch
            {
            }
        }

        private async void Kontrol()
        {
            // With a connection, the stored server address and port are decrypted with
            // Sifrele.DBTdecrypt and the login is checked against YetkiKisimVeritabani3; request
            // or parse errors are ignored.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var url = "http://" + Modull.Sifrele.DBTdecrypt(Ayarlar.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(Ayarlar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Ayarlar.First().login_kul_adi + "&sifre=" + Ayarlar.First().login_sifre;
                var json = await client.GetStringAsync(url);
                KullaniciModel sonuc = JsonConvert.DeserializeObject<KullaniciModel>(json);
                // One specific server address skips the check; for any other address, an OnlineKod
                // different from the stored one shows the alert and then ends the process.
                if (Modull.Sifrele.DBTdecrypt(Ayarlar.First().VeriTabaniYolu) != "203.0.113.10" && sonuc.OnlineKod != Ayarlar.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    Process.GetCurrentProcess().Kill();
                }
                }
                catch (Exception)
                {
                }
            }
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // Clearing the stored record as well stops a later reload in OnAppearing from bringing
            // the old names back.
            Temizle();
            VeritabaniTemizle();
        }

        private async void Liste_Cariler_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Rows are SprModell objects built by GetirAsync.
            var item = e.Item as SprModell;
            secilen_cari = item.CariUnvan;
            secilen_cari_kod = item.CariKod;
            depoo = item.DepoAdi;
            evrakSeri = item.EvrakSeri;
            evrakNo = item.EvrakSira.ToString();

            // The list is read only to get the first record's ID; that record is then fetched by
            // ID, updated and saved, so the chosen customer persists locally.
            List<Ayar> yuklemeDepolari = await App.Database.VerileriGetirAsync();
            Ayar yuklemed = await App.Database.IDileGetirAsync(yuklemeDepolari.First().ID);
            yuklemed.CariKodu = secilen_cari_kod;
            yuklemed.CariAdi = secilen_cari;
            await App.Database.KaydetAsync(yuklemed);

            // Reset so that coming back from PlanliMalKabul2 reloads the fields instead of
            // clearing them.
            gelen_sayfa_adi = "";
            await Navigation.PushAsync(new PlanliMalKabul2());
        }
        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            // The current customer text is passed to the customer list page.
            Navigation.PushAsync(new Ortak.Cariler(EntryCari.Text));
        }
        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depolar.Depos());
        }

        private void EntryDepo_TextChanged(object sender, TextChangedEventArgs e)
        {
            gelen_sayfa_adi = "";
        }
        private void EntryCari_TextChanged(object sender, TextChangedEventArgs e)
        {
            gelen_sayfa_adi = "";
        }

        private void BtnListele_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            Listele();
        }

        //Listeleme Fonksiyonu
        public async void GetirAsync(string CariKodu, string DepoNo, string tarih1, string tarih2, string SiraNo)
        {
            // Gives each row a 1-based EklemeID in server order; for example, three results get 1,
            // 2 and 3.
            int sayac = 1;
            eklenen = new ArrayList();

            List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // sip_tip is fixed at 1 and only open ("Açık") orders are requested; empty arguments
            // go out as empty query values.
            var url = "http://" + Modull.Sifrele.DBTdecrypt(Ayarlar.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(Ayarlar.First().Port) + "/api/EkoYeni/SiparisListesiGetir_Yeni/?sip_tip=1&sip_cins=" + PickerPlanlisatis.SelectedIndex + "&AcikmiKapalimi=Açık&MusteriKodu=" + CariKodu + "&DepoNo=" + DepoNo + "&BaslamaTarihi=" + tarih1 + "&BitisTarihi=" + tarih2 + "&EvrakSeri=&EvrakSira=" + SiraNo + "&BelgeNo=&user=" + Ayarlar.First().login_kul_adi + "&sifre=" + Ayarlar.First().login_sifre;
            var json = await client.GetStringAsync(url);
            List<PlanliClass> sonuc = JsonConvert.DeserializeObject<List<PlanliClass>>(json);

            foreach (PlanliClass spr in sonuc)
            {
                SprModell sprr = new SprModell();
                sprr.EvrakSira = spr.EvrakSira;
                sprr.CariKod = spr.MusteriKodu;
                sprr.CariUnvan = spr.CariAdi;
                sprr.EvrakSeri = spr.EvrakSeri;
                sprr.DovizCinsi = spr.DovizCinsi + "";
                sprr.DovizKuru = spr.DovizKuru + "";
                // A payment plan of 0 maps to "Peşin" and any other value maps to "Ödemeli".
                sprr.OdemePlani = spr.OdemePlani == 0 ? "Peşin" : "Ödemeli";
                sprr.DepoAdi = spr.DepoAdi;
                sprr.DepoId = spr.DepoNumarasi + "";
                // The order date is turned into a string and parsed back so it can be shown as
                // dd.MM.yyyy.
                sprr.Tarih = DateTime.Parse(spr.SiparisTarihi.ToString()).ToString("dd.MM.yyyy");
                sprr.FirmaAdi = spr.FirmaAdi;
                sprr.FirmaNo = spr.FirmaNo + "";
                sprr.SiparisToplami = spr.SiparisTutari + "";
                sprr.EklemeID = sayac;
                sayac += 1;

                eklenen.Add(sprr);
            }
            // Closes the loading dialog opened by Listele; the entry and QR paths open none, so
            // this call has nothing to close for them.
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            // ArrayList raises no change notifications, so the ItemsSource is cleared and then
            // given the new list to force a full rebind.
            Liste_Cariler.ItemsSource = null;
            Liste_Cariler.ItemsSource = eklenen;
        }

        //Listele Butonuna Basıldığında Gerçekleşecek Fonksiyon
        private async void Listele()
        {
            // Hidden either at the end of GetirAsync or in the catch below.
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Listeleniyor...", Acr.UserDialogs.MaskType.Clear);

            List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();
            try
            {
                // Customer code and depot ID come from the Ayar record that the selection pages
                // fill, and the dates come from trh1 and trh2.
                GetirAsync(Ayarlar.First().CariKodu, Ayarlar.First().depoID + "", trh1, trh2, EntrySiraNo.Text);
            }
            catch (Exception hata)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await DisplayAlert("UYARI", hata.Message, "TAMAM");
            }
        }

        private async void BtnCikis_Clicked(object sender, EventArgs e)
        {
            var result = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
            if (result)
            {
                // The stored selection is cleared before leaving, so the next entry starts without
                // it.
                VeritabaniTemizle();
                await Navigation.PopAsync();
            }
        }

        private void PickerPlanlisatis_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        //Alanları Temizle Fonksiyonu
        private void Temizle()
        {
            // Resets only the visible inputs; the dates and the stored record are left unchanged.
            PickerPlanlisatis.SelectedIndex = 0;
            EntryDepo.Text = "";
            EntryCari.Text = "";
            EntrySiraNo.Text = "";
        }

        //Veritabanını Temizle Fonksiyonu
        private async void VeritabaniTemizle()
        {
            // Empties the name, code, unit and price fields of the first Ayar record and saves it;
            // the other fields of that record keep their values.
            List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();
            Ayar yuklemeDepolari = await App.Database.IDileGetirAsync(Ayarlar.First().ID);
            yuklemeDepolari.depoAdi = "";
            yuklemeDepolari.CariAdi = "";
            yuklemeDepolari.CariKodu = "";
            yuklemeDepolari.DepoNo = "";
            yuklemeDepolari.StokAdi = "";
            yuklemeDepolari.StokKodu = "";
            yuklemeDepolari.Birim = "";
            yuklemeDepolari.BirimFiyati = "";
            yuklemeDepolari.SorM_Adi = "";
            yuklemeDepolari.SorM_Kodu = "";
            yuklemeDepolari.Personel_Adi = "";
            yuklemeDepolari.Personel_Kodu = "";
            await App.Database.KaydetAsync(yuklemeDepolari);
        }
    }
}
