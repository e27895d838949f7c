/*
 * Confirms a planned sale: it receives the stock rows picked on the previous page, shows their
 * subtotal, tax and grand total, and posts the sale to a web API whose host and port are decrypted
 * from the first local settings row. On opening, it checks connectivity and ends the process when
 * the server reports a different OnlineKod for the account. On confirm, it records either a
 * current-account movement with tax totals or an e-waybill detail, depending on the Irsaliyemi
 * setting. It then records one stock movement per completed row, saves three description lines,
 * and resets the static state shared with PlanliSatis3 and the local settings row before returning
 * to the root page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.PlanliSatis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliSatis4 : ContentPage

    {
        public List<Siparis_Model> veriler;
        public string donen_guid_degeri = "";
        /// <summary>
        /// Iskontor holds the trimmed discount percentage text captured at confirm time and is sent
        /// as the Iskonto parameter of every stock movement.
        /// </summary>
        public static string yenisiparis, Iskontor;
        public static string yeniurun;
        public double top_tutar;
        /// <summary>
        /// Subtotal plus tax, set by Hesaplama_Plansiz; the discount handler subtracts from this
        /// value rather than from the displayed total, so repeated edits do not compound.
        /// </summary>
        public decimal? gnlToplam = 0;
        public ArrayList deneeme = new ArrayList();

        /// <summary>
        /// Rows handed in by the constructor; they drive both the tax lookups and the stock
        /// movements, and are cleared after a save or a confirmed exit.
        /// </summary>
        public List<Stoklar> _veriler2 = new List<Stoklar>();
        public static List<UrunEklemeClass> urunListesi = new List<UrunEklemeClass>();
        public static string sayfa_adii = "PlanliOnay";
        public static string gelen_sayfa_adi = "";
        public static string terminal_serisi = "";
        public ArrayList stoklar = new ArrayList();

        /// <summary>
        /// Kontrol is async void and not awaited, so the session check runs alongside the total
        /// calculation. Hesaplama_Plansiz must follow InitializeComponent because it writes to the
        /// entries.
        /// </summary>
        public PlanliSatis4(List<Stoklar> list)
        {
            InitializeComponent();
            Kontrol();
            _veriler2 = list;
            Hesaplama_Plansiz(list);

            BtnOnay.Clicked += BtnOnay_Clicked;
            BtnCikiss.Clicked += BtnCikiss_Clicked;
            BtnIptal.Clicked += BtnIptal_Clicked;
        }
        private async void Kontrol()
        {
           
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                // Any failure here, such as a network error, bad JSON or an empty settings table,
                // is swallowed, and the page stays usable.
                try
                {
                var app = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(app.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(app.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + app.First().login_kul_adi + "&sifre=" + app.First().login_sifre + "";
                var cevap = await client.GetStringAsync(url);
                var cihazkontrol = JsonConvert.DeserializeObject<KullaniciModel>(cevap);

                // When the decrypted host equals this fixed address, the device check is skipped
                // entirely.
                if (Sifrele.DBTdecrypt(app.First().VeriTabaniYolu) == "203.0.113.10")
                {

                }
                else 
                {
                    // A mismatch means the server holds a newer session code for this user, so the
                    // app kills its own process after the alert.
                    if (cihazkontrol.OnlineKod != app.First().OnlineKod)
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
        private async void BtnIptal_Clicked(object sender, EventArgs e)
        {

            // Pushes a fresh PlanliSatis3 on top of the stack instead of popping back to the
            // existing one.
            await Navigation.PushAsync(new Satis.PlanliSatis.PlanliSatis3(""));
        }
        private async void BtnCikiss_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }
        /// <summary>
        /// Applies the discount percentage to subtotal plus tax. For example, subtotal 100, KDV 18
        /// and discount 10 give 118 × 0.10 = 11.8, so the total shows 106.20. Unparsable text is
        /// caught, and the last total stays.
        /// </summary>
        private void Entry_Iskonto_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Empty or "0" restores the undiscounted total. The argument is already a string
                // there, so the N format has no effect on it.
                if (Entry_Iskonto.Text != "0" && Entry_Iskonto.Text != "")
                {
                    decimal Iskonto_Hesapla = Convert.ToDecimal(Entry_Iskonto.Text) / 100;

                    decimal hesaplama = (decimal.Parse(Entry_Ara_Toplam.Text) + decimal.Parse(Entry_KDV.Text)) * Iskonto_Hesapla;

                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam - hesaplama);
                }
                else
                {
                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam.ToString());
                }
            }
            catch { }
        }
        private async void BtnOnay_Clicked(object sender, EventArgs e)
        {
            // The button stays disabled and the loading mask stays up until either the success
            // path or the catch block re-enables it, which blocks double submission.
            BtnOnay.IsEnabled = false;
            UserDialogs.Instance.ShowLoading("İşlem kaydediliyor...", MaskType.Black);
            var app = await App.Database.VerileriGetirAsync();

            string apiaddress = app.First().WebService;
           
            
       
            double cha_vergi1 = 0;
            double cha_vergi2 = 0;
            double cha_vergi3 = 0;
            double cha_vergi4 = 0;
            string fat_uuid = "";
            // A null discount entry is sent as "0".
            Iskontor = Entry_Iskonto.Text == null ? 0.ToString() : Entry_Iskonto.Text.Trim();
            HttpClient client3 = new HttpClient();
            client3.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            try
            {
                string evraktip;
               
                var depoGelenVeri = await App.Database.VerileriGetirAsync();
                // Only the exact string "false" takes the invoice path. Any other value, including
                // the empty string set by VeritabaniTemizle, takes the e-waybill path.
                if (depoGelenVeri.First().Irsaliyemi == "false")
                {
                    foreach (var item in _veriler2)
                    {
                        var client1 = new HttpClient();
                        client1.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                        var url = "http://" + Sifrele.DBTdecrypt(app.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(app.First().Port) + "/api/EkoYeni/ToptanVergi/?stokKodu=" + item.kod + "&user=" + app.First().login_kul_adi + "&sifre=" + app.First().login_sifre + "";
                        var cevap = await client1.GetStringAsync(url);
                        // The API returns a JSON string, so backslashes and quotes are blanked and
                        // trimmed to leave the bare tax class code.
                        cevap = cevap.Replace("\\", " ");
                        cevap = cevap.Replace('"', ' ').Trim();
                        // Maps the tax class to a rate: "1" is 0%, "2" is 1%, "3" is 8% and "4" is
                        // 18%. A row with Tutar 50 and class "4" adds 9 to cha_vergi4. Unknown
                        // codes add nothing.
                        if (cevap == "1")
                        {
                            cha_vergi1 += item.Tutar * 0 / 100;

                        }
                        else if (cevap == "2")
                        {
                            cha_vergi2 += item.Tutar * 1 / 100;
                        }
                        else if (cevap == "3")
                        {
                            cha_vergi3 += item.Tutar * 8 / 100;
                        }
                        else if (cevap == "4")
                        {
                            cha_vergi4 += item.Tutar * 18 / 100;
                        }
                    }
                    // Document type 63 is used both for the sequence lookup and for the account
                    // movement below.
                    evraktip = "63";
                    // Because of the break, only the first page entry is used. If the list is
                    // empty, no account movement is written and fat_uuid stays empty.
                    foreach (var iteam in PlanliSatis2.sayfa_bilgileri)
                    {
                        var gelenVeriler = (SprModell)iteam;
                        HttpClient clientEvrakSira = new HttpClient();
                        clientEvrakSira.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                        var urlEvrakSira = "http://" + Sifrele.DBTdecrypt(app.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(app.First().Port) + "/api/EkoYeni/CariHesapSonEvrakNo/?evrakTip="+ evraktip + "&evraknoSeri=" + gelenVeriler.EvrakSeri + "&user=" + app.First().login_kul_adi + "&sifre=" + app.First().login_sifre + "";
                        var responseEvrakSira = await clientEvrakSira.GetStringAsync(urlEvrakSira);
                        // Quotes become spaces, which Convert.ToInt32 accepts as surrounding
                        // whitespace. A non-numeric reply throws into the outer catch.
                        int EvrakSira = Convert.ToInt32(responseEvrakSira.ToString().Replace('"', ' '));

                        // Meblag is the subtotal text exactly as displayed, with N formatting, not
                        // the discounted total. The four tax sums are sent separately.
                        var url1 = "http://" + Sifrele.DBTdecrypt(app.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(app.First().Port) + "/api/EkoYeni/CariHesapHareketleriKayit/?CariKod=" + app.First().CariKodu + "&Tarih=" + gelenVeriler.Tarih.ToString() + "&Evraktip=" + evraktip + "&Meblag=" + Entry_Ara_Toplam.Text + "&DovizKur=1&Aciklama=&EvrakNoSeri=" + gelenVeriler.EvrakSeri + "&EvrakNoSira=" + EvrakSira.ToString() + "&CariCinsi=6&CariTip=0&BelgeTarihi=" + gelenVeriler.Tarih.ToString() + "&plasiyer_kodu=" + app.First().Personel_Kodu + "&SorumlulukMerkezi=" + app.First().SorM_Kodu + "&ChaDCins=0&ChaKarsiDCinsi=0&Cha_Vergi1=" + cha_vergi1.ToString() + "&Cha_Vergi2=" + cha_vergi2.ToString() + "&Cha_Vergi3=" + cha_vergi3.ToString() + "&Cha_Vergi4=" + cha_vergi4.ToString() + "&NormalIade=0&HareketGuid=&user=" + app.First().login_kul_adi + "&sifre=" + app.First().login_sifre + "";
                        // The returned identifier is passed as fat_uuid to every stock movement in
                        // the loop below.
                        fat_uuid = await client3.GetStringAsync(url1);
                        fat_uuid = fat_uuid.Replace('"', ' ').Trim();
                        break;
                    }
                }
                else
                {
                    foreach (var iteam in PlanliSatis2.sayfa_bilgileri)
                    {
                        var gelenVeriler = (SprModell)iteam;
                        // The e-waybill branch uses document type 1 and the page's own sequence
                        // number, and its reply is not read.
                        var url1 = "http://" + Sifrele.DBTdecrypt(app.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(app.First().Port) + "/api/EkoYeni/EIrsaliyeDetayEkle/?&evrakTip=1&evrakNoSeri=" + gelenVeriler.EvrakSeri + "&evrakNoSira=" + gelenVeriler.EvrakSira.ToString() + "&user=" + app.First().login_kul_adi + "&sifre=" + app.First().login_sifre + "";
                        var adres1 = await client3.GetStringAsync(url1);
                        break;
                    }
                }
                // Again only the first page entry is processed. evraktip is reused to carry that
                // entry's sequence number as sth_evraknoSira.
                foreach (var iteam in PlanliSatis2.sayfa_bilgileri)
                {
                    var gelenVeriler = (SprModell)iteam; 
                    evraktip = gelenVeriler.EvrakSira.ToString();
                   
                    foreach (var veri in _veriler2)
                    {
                        // Rows with zero completed quantity are skipped, so they create no stock
                        // movement.
                        if (veri.tamamlananmiktar != 0)
                        {
                            var depoId = app.First().depoID.ToString();
                            var Guid = "";
                            // The movement type is 1 for waybills and 4 otherwise. A missing LotNo
                            // is sent as "0", and BelgeNo is URL-escaped while the other values go
                            // in raw.
                            var url = "http://" + Sifrele.DBTdecrypt(app.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(app.First().Port) + "/api/EkoYeni/StokHareketKaydet/?DBCno=0&Tarih=" + gelenVeriler.Tarih + "&DBCno=0&StokKod=" + veri.kod + "&PartiKodu=" + veri.PartiKodu + "&LotNo=" + (veri.LotNo != null && veri.LotNo != "" ? veri.LotNo : "0") + "&Evraktip=" + (app.First().Irsaliyemi == "true" ? 1 : 4) + "&Miktar=" + veri.tamamlananmiktar.ToString() + "&NormalIade=0&EvrakNoSeri=" + gelenVeriler.EvrakSeri + "&EvrakNoSira=" + gelenVeriler.EvrakSira.ToString() + "&Cins=0&Tip=1&CariKodu=" + gelenVeriler.CariKod + "&BelgeNo=" + Uri.EscapeDataString(gelenVeriler.BelgeNo != null ? gelenVeriler.BelgeNo : "") + "&OdemeOP=0&DepoNo=" + depoId + "&SrmMerkezi=" + app.First().SorM_Kodu + "&GirisDepoId=" + depoId + "&CikisDepoId=" + depoId + "&Tutar=" + veri.Tutar.ToString() + "&siparistipi=planli&Iskonto=" + Iskontor + "&HareketGuid=" + Guid + "&sth_evraknoSira=" + evraktip + "&fat_uuid=" + fat_uuid + "&SiparisGuid=" + veri.Guid + "&PlasiyerKodu=" + app.First().Personel_Kodu + "&user=" + app.First().login_kul_adi + "&sifre=" + app.First().login_sifre + "";

                            Guid = await client3.GetStringAsync(url);
                        }
                    }


                    // Description failures are swallowed, so the sale is still reported as saved
                    // once the stock movements succeed.
                    try
                    {
                        HttpClient client4 = new HttpClient();
                        client4.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                        var aciklama1 = "";
                        var aciklama2 = "";
                        var aciklama3 = "";
                        aciklama1 = Uri.EscapeDataString(EntryAciklama1.Text ?? "");
                        aciklama2 = Uri.EscapeDataString(EntryAciklama2.Text ?? "");
                        aciklama3 = Uri.EscapeDataString(EntryAciklama3.Text ?? "");
                        var url = "http://" + Sifrele.DBTdecrypt(app.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(app.First().Port) + "/api/EkoYeni/EvrakAciklamaEvrakNo/?evrakseri=" + gelenVeriler.EvrakSeri + "&user=" + app.First().login_kul_adi + "&sifre=" + app.First().login_sifre + "";
                        // Fetches the document number for this series, which becomes the evraksira
                        // the descriptions attach to.
                        var Created_Fat_EvrakNo = await client4.GetStringAsync(url);
                        var url2 = "http://" + Sifrele.DBTdecrypt(app.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(app.First().Port) + "/api/EkoYeni/EvrakAciklamaEklemePro/?evraktip=" + (app.First().Irsaliyemi == "true" ? 1 : 4) + "&evrakseri=" + gelenVeriler.EvrakSeri + "&evraksira=" + Created_Fat_EvrakNo + "&acik1=" + aciklama1 + "&acik2=" + aciklama2 + "&acik3=" + aciklama3 + "&user=" + app.First().login_kul_adi + "&sifre=" + app.First().login_sifre + "";
                        await client4.GetStringAsync(url2);
                    }
                    catch { }
                    break;

                }

                
                // Reached only when every required call succeeded. Requests that completed before
                // an exception are not undone by the catch block.
                await DisplayAlert("Uyarı", "Kaydedildi", "TAMAM");
                _veriler2.Clear();
                // Clears the static row list and tax totals kept on PlanliSatis3 so the next sale
                // starts empty.
                PlanliSatis3.stokList.Clear();
                PlanliSatis3.toplamvergi = 0;
                PlanliSatis3.liste_satir_vergi = 0;
                BtnOnay.IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                // VeritabaniTemizle is async void and not awaited, so the pop to root can run
                // before the settings row is saved.
                VeritabaniTemizle();
                await Navigation.PopToRootAsync();
            }
            catch (Exception emm)
            {
                BtnOnay.IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Uyarı", emm.Message, "TAMAM");

            }
        }

        /// <summary>
        /// Asks for confirmation. Only "EVET" clears the rows and the settings row and returns to
        /// root; "HAYIR" leaves the page untouched.
        /// </summary>
        public async Task BackButtonPressed()
        {
            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
            {
                _veriler2.Clear();
                VeritabaniTemizle();
                await Navigation.PopToRootAsync();
            }
        }
        /// <summary>
        /// Blanks the customer, stock, cost-centre and staff selections on the first settings row
        /// and saves it. depoID goes back to 1 and Irsaliyemi to empty, which later confirms treat
        /// as the waybill path.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            var VerilerAyar = await App.Database.VerileriGetirAsync();
            var Gelen_data = await App.Database.IDileGetirAsync(VerilerAyar.First().ID);
            Gelen_data.CariAdi = "";
            Gelen_data.CariKodu = "";
            Gelen_data.CariBakiye = "";
            Gelen_data.CariTelefon = "";
            Gelen_data.StokAdi = "";
            Gelen_data.StokKodu = "";
            Gelen_data.Birim = "";
            Gelen_data.BirimFiyati = "";
            Gelen_data.SorM_Adi = "";
            Gelen_data.SorM_Kodu = "";
            Gelen_data.Personel_Adi = "";
            Gelen_data.Personel_Kodu = "";
            Gelen_data.Barkodu = "";
            Gelen_data.Vergi = 0;
            Gelen_data.depoID = 1;
            Gelen_data.depoAdi = "";
            Gelen_data.Irsaliyemi = "";

            var basarili = await App.Database.KaydetAsync(Gelen_data);
        }

        /// <summary>
        /// Sums each row's Tutar through a string round trip into a nullable decimal. For example,
        /// rows of 40 and 60 with toplamvergi 18 give a subtotal of 100.00, KDV of 18.00 and a
        /// total of 118.00, and store 118 in gnlToplam.
        /// </summary>
        private void Hesaplama_Plansiz(List<Stoklar> list)
        {
            decimal? iskontoSz = 0;
            foreach (Stoklar p in list)
            {
                var urun_ismi = p.ad;

                var urun_tutari = p.Tutar;
                var urungendeger = (decimal?)decimal.Parse(urun_tutari.ToString());
                iskontoSz += urungendeger;

            }
            Entry_Ara_Toplam.Text = string.Format("{0:N}", iskontoSz);
            Entry_KDV.Text = string.Format("{0:N}", PlanliSatis3.toplamvergi);
            Entry_Genel_Toplam.Text = string.Format("{0:N}", (iskontoSz + PlanliSatis3.toplamvergi));
            gnlToplam = iskontoSz + PlanliSatis3.toplamvergi;
        }
    }
}
