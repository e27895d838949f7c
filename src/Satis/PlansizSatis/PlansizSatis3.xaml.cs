/*
 * Final step of an unplanned sale. It takes the collected order lines, shows the subtotal, tax and
 * grand total, and on confirmation posts the sale to a remote HTTP API. Server address, port and
 * login come from the first row of the local database, and the address and port are decrypted with
 * Sifrele.DBTdecrypt for every URL. Header data and tax totals are read from static state on
 * PlansizSatis1 and PlansizSatis2, and that state is cleared after a successful save. The local
 * row is reset on save or on confirmed exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.PlansizSatis
{
    /// <summary>
    /// Plansız Satış Açıklaması: Satis/PlansizSatis
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlansizSatis3 : ContentPage
    {
        public double top_tutar;
        /// <summary>
        /// Grand total set by Hesaplama_Plansiz as subtotal plus PlansizSatis2.toplamvergi; the
        /// discount handler subtracts from it and shows it again when the discount is cleared.
        /// </summary>
        public decimal? gnlToplam = 0;
        /// <summary>
        /// Copied from the static flag when the page is created; the confirm flow instead reads
        /// Irsaliyemi from the local database each time.
        /// </summary>
        public bool irsaliyemii = PlansizSatis1.irsaliyemi;
        public List<Siparis_Model> _veriler = new List<Siparis_Model>();
        public string terminal_serisi = "";
        /// <summary>
        /// Subtotal as a double, sent as the Meblag parameter of the account movement with '.'
        /// replaced by ','.
        /// </summary>
        public double Meblag;
        /// <summary>
        /// Kontrol is started without being awaited, so the session check runs while the page
        /// builds. _veriler must be assigned before Hesaplama_Plansiz, because the totals are
        /// summed from it.
        /// </summary>
        public PlansizSatis3(List<Siparis_Model> list)
        {
            InitializeComponent();
            Kontrol();
            _veriler = list;
            Hesaplama_Plansiz();

            BtnOnay.Clicked += BtnOnay_Clicked;
            BtnCikiss.Clicked += BtnCikiss_Clicked;
            BtnIptal.Clicked += BtnIptal_Clicked;
        }
        /// <summary>
        /// Checks connectivity, then fetches the user record from the server and compares its
        /// OnlineKod with the stored one. A mismatch means another device has logged in, and the
        /// process is killed. Any exception, including a network failure, only shows an alert.
        /// </summary>
        private async void Kontrol()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var liste = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "";
                // User name and password travel as plain query parameters. The same URL prefix
                // pattern is repeated for every call in this page.
                url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var KullaniciModel = Newtonsoft.Json.JsonConvert.DeserializeObject<KullaniciModel>(await client.GetStringAsync(url));
                // The OnlineKod comparison is skipped when the decrypted server address equals
                // this fixed address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (KullaniciModel.OnlineKod != liste.First().OnlineKod)
                    {
                        await this.DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        // Kill ends the app immediately after the alert is dismissed; there is no
                        // navigation or save first.
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Uyarı", ex.Message, "TAMAM");
                }
            }
        }
        private async void BtnIptal_Clicked(object sender, EventArgs e)
        {
            // Cancel pushes a new PlansizSatis2 with empty arguments onto the stack instead of
            // popping back.
            await Navigation.PushAsync(new PlansizSatis2("", ""));
        }


        private async void BtnCikiss_Clicked(object sender, EventArgs e)
        {

            // Exit reuses the same yes/no confirmation as the hardware back path.
            await BackButtonPressed();
        }


        /// <summary>
        /// Confirm handler. The button is disabled and a loading overlay is shown so a second tap
        /// cannot post the sale twice. Both are restored on success and in the catch. The steps run
        /// in order: document numbers, then either the account movement with taxes or the
        /// e-dispatch detail, then the stock movements, then the notes.
        /// </summary>
        private async void BtnOnay_Clicked(object sender, EventArgs e)
        {
            BtnOnay.IsEnabled = false;
            UserDialogs.Instance.ShowLoading("İşlem kaydediliyor...", MaskType.None);

            var liste = await App.Database.VerileriGetirAsync();
            terminal_serisi = liste.First().TerminalSeri ?? "";
            var WebService = liste.First().WebService;
            var sonevrakserino = "";
            var soncarievrak = "";
            // Tax accumulators, one per tax group code returned by ToptanVergi.
            var cha_vergi1 = 0.0;
            var cha_vergi2 = 0.0;
            var cha_vergi3 = 0.0;
            var cha_vergi4 = 0.0;
            var fat_uuid = "";
            var client3 = new HttpClient();
            client3.DefaultRequestHeaders.Add("User-Agent", "Mozilla");


            try
            {
            // Each header record overwrites sonevrakserino and soncarievrak, so the last record's
            // numbers win. Irsaliyemi is compared as the string "false": the invoice path asks for
            // evrakTip 4, and the dispatch path asks for evrakTip 1 plus the account number for
            // type 63.
            foreach (SprModell data in PlansizSatis1.sayfa_bilgileri)
            {
                if ((await App.Database.VerileriGetirAsync()).First().Irsaliyemi == "false")
                {
                    var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?&tip=1&cins=0&evrakTip=4&evraknoSeri=" + data.EvrakSeri + "&evraknoSira=" + data.EvrakSira + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                    sonevrakserino = await client3.GetStringAsync(url);
                }
                else
                {
                    var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=1&cins=0&evrakTip=1&evraknoSeri=" + data.EvrakSeri + "&evraknoSira=" + data.EvrakSira + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                    sonevrakserino = await client3.GetStringAsync(url);

                    var cariurl = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariHesapSonEvrakNo/?evrakTip=63&evraknoSeri=" + data.EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                    soncarievrak = await client3.GetStringAsync(cariurl);
                }
            }

            // Responses arrive as JSON-encoded strings, so quotes become spaces and are trimmed.
            // For example, "\"125\"" becomes 125.
            soncarievrak = soncarievrak.Replace('"', ' ').Trim();
            sonevrakserino = sonevrakserino.Replace('"', ' ').Trim();

                if ((await App.Database.VerileriGetirAsync()).First().Irsaliyemi == "false")
                {
                    // For each line, the stock's tax group is fetched and cleaned of backslashes
                    // and quotes. The line total is then added at 0, 1, 8 or 18 percent for groups
                    // 1 to 4. For example, Tutar 200 in group "4" adds 36 to cha_vergi4. Any other
                    // code adds nothing.
                    foreach (var item in _veriler)
                    {
                        var client4 = new HttpClient();
                        client4.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                        var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/ToptanVergi/?stokKodu=" + item.StokKodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                        var status = await client4.GetStringAsync(url);

                        status = status.Replace("\\", " ");
                        status = status.Replace('"', ' ').Trim();
                        var chaTutar = item.Tutar;

                        switch (status)
                        {
                            case "1":
                                cha_vergi1 = cha_vergi1 + ((chaTutar * 0) / 100);
                                break;
                            case "2":
                                cha_vergi2 = cha_vergi2 + ((chaTutar * 1) / 100);
                                break;
                            case "3":
                                cha_vergi3 = cha_vergi3 + ((chaTutar * 8) / 100);
                                break;
                            case "4":
                                cha_vergi4 = cha_vergi4 + ((chaTutar * 18) / 100);
                                break;
                        }
                    }

                    string evraktip = "63";
                    // The break at the end means only the first header record gets an account
                    // movement. A fresh type-63 document number is fetched for it.
                    foreach (SprModell data in PlansizSatis1.sayfa_bilgileri)
                    {
                        var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariHesapSonEvrakNo/?evrakTip=63&evraknoSeri=" + data.EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                        var client4 = new HttpClient();
                        client4.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                        var content = await client4.GetStringAsync(url);

                        // Convert.ToInt32 throws on a non-numeric reply, which sends control to
                        // the outer catch before any stock line is posted.
                        int? cariyirmidort = Convert.ToInt32(content.ToString().Replace('"', ' '));

                        // The reply to this call is kept as fat_uuid and passed with every stock
                        // movement below.
                        var url1 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariHesapHareketleriKayit/?CariKod=" + data.CariKod + "&Tarih=" + data.Tarih + "&Evraktip=" + evraktip + "&Meblag=" + Meblag.ToString().Replace('.', ',') + "&DovizKur=1&Aciklama=&EvrakNoSeri=" + data.EvrakSeri + "&EvrakNoSira=" + cariyirmidort + "&CariCinsi=6&CariTip=0&BelgeTarihi=" + data.Tarih + "&ChaDCins=0&ChaKarsiDCinsi=0&Cha_Vergi1=" + cha_vergi1 + "&Cha_Vergi2=" + cha_vergi2 + "&Cha_Vergi3=" + cha_vergi3 + "&Cha_Vergi4=" + cha_vergi4 + "&NormalIade=0&HareketGuid=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                        fat_uuid = await client3.GetStringAsync(url1);
                        break;
                    }
                }
                else
                {
                    // Dispatch path: adds the e-dispatch detail once, for the first header record,
                    // using the fetched stock document number.
                    foreach (SprModell item in PlansizSatis1.sayfa_bilgileri)
                    {
                        var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/EIrsaliyeDetayEkle/?&evrakTip=1&evrakNoSeri=" +
                                  item.EvrakSeri + "&evrakNoSira=" + sonevrakserino + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                        await client3.GetStringAsync(url);
                        break;
                    }
                }

                // Posts one stock movement per order line under the header. Both the try and the
                // catch end in break, so only the first header record is processed.
                foreach (SprModell data in PlansizSatis1.sayfa_bilgileri)
                {
                    var evrakSira = data.EvrakSira;
                    string evraktip = evrakSira + "";
                    foreach (var item in _veriler)
                    {
                        // The first row's depot id is used for the depot, entry depot and exit
                        // depot alike.
                        string depo_id = liste.FirstOrDefault().depoID.ToString() ?? "";
                        // Reset for each line, so every request sends an empty HareketGuid.
                        string hareketguid = "";

                        // Evraktip is 1 when Irsaliyemi is "true", otherwise 4. LotNo defaults to
                        // "0" and Tutar uses ',' as the decimal mark. EvrakNoSira carries the
                        // fetched number, while sth_evraknoSira carries the header's own
                        // EvrakSira.
                        var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketKaydet/?" +
                                  "   DBCno=0&Tarih=" + data.Tarih +
                                  "&DBCno=0&" +
                                  "StokKod=" + item.StokKodu + "&" +
                                  "PartiKodu=" + item.PartiKodu + "&" +
                                  "LotNo=" + (string.IsNullOrEmpty(item.LotNo) ? "0" : item.LotNo) + "&" +
                                  "Evraktip=" + (liste.First().Irsaliyemi == "true" ? 1 : 4) + "&" +
                                  "Miktar=" + item.Miktar + "&" +
                                  "NormalIade=0&" +
                                  "EvrakNoSeri=" + data.EvrakSeri + "&" +
                                  "EvrakNoSira=" + sonevrakserino + "&" +
                                  "Cins=0&" +
                                  "Tip=1&" +
                                  "CariKodu=" + data.CariKod + "&" +
                                  "BelgeNo=" + Uri.EscapeDataString(data.BelgeNo ?? "") + "&" +
                                  "OdemeOP=" + data.OdemePlani + "&" +
                                  "DepoNo=" + depo_id + "&" +
                                  "SrmMerkezi=" + data.SorumluMerkezi + "&" +
                                  "GirisDepoId=" + depo_id + "&" +
                                  "CikisDepoId=" + depo_id + "&" +
                                  "Tutar=" + item.Tutar.ToString().Replace(".", ",") + "&" +
                                  "siparistipi=plansiz&HareketGuid=" + hareketguid + "&" +
                                  "sth_evraknoSira=" + evraktip + "&" +
                                  "fat_uuid=" + fat_uuid + "&" +
                                  "user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                        hareketguid = await client3.GetStringAsync(url);
                    }
                    // The three note fields are URL-escaped and saved against the document number
                    // the server returns for this series. A failure here is swallowed and ends the
                    // loop, so the sale is still reported as saved.
                    try
                    {
                        var client4 = new HttpClient();
                        client4.DefaultRequestHeaders.Add("User-Agent", "Mozilla");


                        string aciklama1 = "";
                        string aciklama2 = "";
                        string aciklama3 = "";

                        aciklama1 = Uri.EscapeDataString(EntryAciklama1.Text ?? "");
                        aciklama2 = Uri.EscapeDataString(EntryAciklama2.Text ?? "");
                        aciklama3 = Uri.EscapeDataString(EntryAciklama3.Text ?? "");

                        var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/EvrakAciklamaEvrakNo/?evrakseri=" + data.EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                        var content = await client4.GetStringAsync(url);
                        var abc = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/EvrakAciklamaEklemePro/?evraktip=" + (liste.First().Irsaliyemi == "true" ? 1 : 4) + "&evrakseri=" + data.EvrakSeri + "&evraksira=" + content + "&acik1=" + aciklama1 + "&acik2=" + aciklama2 + "&acik3=" + aciklama3 + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                        await client4.GetStringAsync(abc);
                        break;
                    }
                    catch
                    {
                        break;
                    }

                }

                // After success, the lines, the static stock list and the tax totals are cleared,
                // the local row is reset, the button is re-enabled and the stack pops to the root.
                await DisplayAlert("Uyarı", "Kaydedildi", "TAMAM");
                _veriler.Clear();
                PlansizSatis2.stok_bilgileri.Clear();
                PlansizSatis2.toplamvergi = 0;
                PlansizSatis2.liste_satir_vergi = 0;
                // VeritabaniTemizle is async void and is not awaited, so navigation proceeds while
                // the reset may still be running.
                VeritabaniTemizle();
                BtnOnay.IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                await Navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {
                BtnOnay.IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Uyarı", ex.Message, "TAMAM");
            }
        }

        /// <summary>
        /// Sums each line's total string with decimal.Parse under the current culture. An empty or
        /// invalid value throws from the constructor. For example, lines of 100 and 50 with a
        /// stored tax of 27 give a subtotal of 150 and a grand total of 177.
        /// </summary>
        void Hesaplama_Plansiz()
        {
            decimal? ToplamTutar = 0;
            foreach (Siparis_Model data in _veriler)
            {

                var stokadi = data.StokAdi;
                var tutar = ToplamTutar + decimal.Parse(data.listedeki_satir_sayisi_toplam_tutar);
                ToplamTutar = tutar;

            }
            Meblag = Decimal.ToDouble(ToplamTutar.Value);

            // The N format adds culture group separators, which the discount handler later parses
            // back.
            Entry_Ara_Toplam.Text = string.Format("{0:N}", ToplamTutar);//////////// Kdvsiz Para´/////////////////
            Entry_KDV.Text = string.Format("{0:N}", PlansizSatis2.toplamvergi); //////////Kdv//////////////////
            Entry_Genel_Toplam.Text = string.Format("{0:N}", (ToplamTutar + PlansizSatis2.toplamvergi));////////Toplam////////////////

            gnlToplam = ToplamTutar + PlansizSatis2.toplamvergi;
        }
        /// <summary>
        /// Only a confirmed yes clears the lines and the local row and returns to the root. The
        /// static state on PlansizSatis2 is left as it is.
        /// </summary>
        public async Task BackButtonPressed()
        {
            var result = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");

            if (result != false)
            {
                _veriler.Clear();
                VeritabaniTemizle();
                await Navigation.PopToRootAsync();
            }
        }

        /// <summary>
        /// Blanks the customer, stock, responsible-center and staff fields of the first local row,
        /// sets Vergi to 0, depoID back to 1 and Irsaliyemi to empty, then saves. Connection
        /// settings and credentials are untouched.
        /// </summary>
        async void VeritabaniTemizle()
        {
            var list = await App.Database.VerileriGetirAsync();
            var data = await App.Database.IDileGetirAsync(list.First().ID);
            data.CariAdi = "";
            data.CariKodu = "";
            data.CariBakiye = "";
            data.CariTelefon = "";
            data.StokAdi = "";
            data.StokKodu = "";
            data.Birim = "";
            data.BirimFiyati = "";
            data.SorM_Adi = "";
            data.SorM_Kodu = "";
            data.Personel_Adi = "";
            data.Personel_Kodu = "";
            data.Barkodu = "";
            data.Vergi = 0;
            data.depoID = 1;
            data.depoAdi = "";
            data.Irsaliyemi = "";
            await App.Database.KaydetAsync(data);
        }
        /// <summary>
        /// Applies a percentage discount to the displayed subtotal plus tax and subtracts it from
        /// gnlToplam. For example, 150 + 27 with 10 gives 17.7 off, so 159.3 is shown. Any parse
        /// error is ignored, and the previous total stays on screen.
        /// </summary>
        private void Entry_Iskonto_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (Entry_Iskonto.Text != "0" && Entry_Iskonto.Text != "")
                {
                    var iskonto1 = ((Convert.ToDecimal(Entry_Iskonto.Text)) / 100);
                    var iskonto2 = (decimal.Parse(Entry_Ara_Toplam.Text) + decimal.Parse(Entry_KDV.Text)) * (iskonto1);
                    var iskontolutoplam = gnlToplam- (iskonto2);
                    Entry_Genel_Toplam.Text = string.Format("{0:N}", iskontolutoplam);
                }
                else
                {
                    // The value is converted to a string first, so the N format does not apply and
                    // the plain decimal text is shown.
                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam.ToString());
                }
            }
            catch { }
        }
    }
}
