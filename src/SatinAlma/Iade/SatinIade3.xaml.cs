/*
 * Final step of a purchase return: it shows the return totals and, when confirmed, posts the
 * return to a web API built from the first stored settings row. The constructor takes the order
 * lines, starts a session check and fills subtotal, tax and grand total from static state on
 * SatinIade2. On confirmation it fetches the next document number, records either a
 * current-account movement with per-category tax (invoice case) or an e-waybill detail (waybill
 * case), posts each line as a stock movement, then adds document notes. After that it clears the
 * shared static state and the local settings record and returns to the root page.
 */
using System;
using System.Collections;
using System.Net.Http;
using DranoTor.Modull;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using Plugin.Connectivity;
using System.Threading.Tasks;

namespace DranoTor.SatinAlma.Iade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatinIade3 : ContentPage
    {
        public double top_tutar;
        /// <summary>
        /// Grand total before discount, set by Hesaplama_Plansiz; the discount handler always
        /// subtracts from this value rather than from the displayed text, so repeated edits don't
        /// stack.
        /// </summary>
        public decimal? gnlToplam = 0;
        /// <summary>
        /// The confirm handler chooses its branches from the stored Irsaliyemi setting, not from
        /// this field.
        /// </summary>
        public bool irsaliyemii;
        /// <summary>
        /// Siparis_Model lines handed over by the previous page; each one is taxed and posted as a
        /// stock movement on confirmation, and the list is cleared after a save or on exit.
        /// </summary>
        public ArrayList _veriler = new ArrayList();
        public SatinIade3(ArrayList list)
        {
            InitializeComponent();
            // Kontrol is async void and not awaited, so the constructor goes on while the session
            // check is still running.
            Kontrol();
            _veriler = list;
            this.irsaliyemii = SatinIade1.irsaliyemi;
            // Totals come from SatinIade2.stok_bilgileri, not from the list passed in.
            Hesaplama_Plansiz();

            BtnOnay.Clicked += BtnOnay_Clicked;
            BtnCikiss.Clicked += BtnCikiss_Clicked;
            BtnIptal.Clicked += BtnIptal_Clicked;
        }
        /// <summary>
        /// Checks connectivity, then asks the API for the user's record and compares its OnlineKod
        /// with the locally stored one; a mismatch means another device has logged in with this
        /// account. Any exception from the request or parsing is swallowed and the page stays open.
        /// </summary>
        private async void Kontrol()
        {

            var current = CrossConnectivity.Current;
            if (!current.IsConnected)
            {

                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }

            try
            {
            var veriler = await App.Database.VerileriGetirAsync();
            HttpClient client4 = new HttpClient();
            client4.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            var reqeust = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;
            var content = await client4.GetStringAsync(reqeust);
            var list = JsonConvert.DeserializeObject<KullaniciModel>(content);

            // The online code is compared only when the decrypted server address differs from this
            // fixed address.
            if (Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) != "203.0.113.10")
            {

                if (list.OnlineKod != veriler.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
            }
            catch (Exception)
            {
            }
            
        }
        private void BtnIptal_Clicked(object sender, EventArgs e)
        {
            // Cancel pushes a new SatinIade2 with an empty argument instead of popping back.
            Navigation.PushAsync(new SatinIade2(""));
        }

        private async void BtnCikiss_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }

        private async void BtnOnay_Clicked(object sender, EventArgs e)
        {
            // Disabled until the save succeeds or fails, so a second tap can't post the return
            // twice.
            BtnOnay.IsEnabled = false;
            UserDialogs.Instance.ShowLoading("İade işleminiz gerçekleştiriliyor...", MaskType.Gradient);
            try
            {
            var veriler = await App.Database.VerileriGetirAsync();
            var webserviceip = veriler.First().WebService;
            string sonevrakserino = "";
            string req;
            HttpClient client3 = new HttpClient();
            client3.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            double cha_vergi1 = 0;
            double cha_vergi2 = 0;
            double cha_vergi3 = 0;
            double cha_vergi4 = 0;
            string fat_uuid = "";
            // Each header row overwrites sonevrakserino, so only the answer for the last row is
            // kept; evrakTip 3 is asked for the invoice case and 13 for the waybill case.
            foreach (SprModell gelenVeriler in SatinIade1.sayfa_bilgileri)
            {
                if (veriler.First().Irsaliyemi == "false")
                {
                    req = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?&tip=0&cins=0&evrakTip=3&evraknoSeri=" + gelenVeriler.EvrakSeri + "&evraknoSira=" + gelenVeriler.EvrakSira + "&user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;
                    sonevrakserino = await client3.GetStringAsync(req);
                }
                else
                {
                    req = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?&tip=0&cins=0&evrakTip=13&evraknoSeri=" + gelenVeriler.EvrakSeri + "&evraknoSira=" + gelenVeriler.EvrakSira + "&user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;
                    sonevrakserino = await client3.GetStringAsync(req);
                }
            }
            // The API returns a JSON string, so quotes are turned into spaces and trimmed:
            // "\"42\"" becomes "42".
            sonevrakserino = sonevrakserino.Replace('"', ' ').Trim();
                string evraktip = "";
                // The settings are read again here; only the exact text "false" takes the invoice
                // path, any other value, including empty, takes the waybill path.
                if ((await App.Database.VerileriGetirAsync()).First().Irsaliyemi == "false")
                {
                    
                    // ToptanVergi returns a category code for each stock; codes 1 to 4 add 0, 1, 8
                    // or 18 percent of the line amount to their own bucket, and any other code
                    // adds nothing. Example: Tutar 200 with code "4" adds 200 * 18 / 100 = 36 to
                    // cha_vergi4.
                    foreach (Siparis_Model item in _veriler)
                    {
                        var urun_cinsi_url = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/ToptanVergi/?stokKodu=" + item.StokKodu + "&user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;
                        var urun_cinsi = await new HttpClient { DefaultRequestHeaders = { { "User-Agent", "Mozilla" } } }.GetStringAsync(urun_cinsi_url);

                        // Backslashes and quotes are removed so an escaped JSON answer compares
                        // equal to the bare code such as "4".
                        urun_cinsi = urun_cinsi.Replace("\\", " ");
                        urun_cinsi = urun_cinsi.Replace('"', ' ').Trim();

                        if (urun_cinsi == "1")
                        {
                            cha_vergi1 += (item.Tutar * 0) / 100;
                        }
                        else if (urun_cinsi == "2")
                        {
                            cha_vergi2 += (item.Tutar * 1) / 100;
                        }
                        else if (urun_cinsi == "3")
                        {
                            cha_vergi3 += (item.Tutar * 8) / 100;
                        }
                        else if (urun_cinsi == "4")
                        {
                            cha_vergi4 += (item.Tutar * 18) / 100;
                        }
                    }

                    evraktip = "0";
                    // The break means only the first header row is used: it fetches the next
                    // current-account number, records the movement with the displayed subtotal as
                    // amount and the four tax buckets, and keeps the answer in fat_uuid for every
                    // stock movement below.
                    foreach (SprModell gelenVeriler in SatinIade1.sayfa_bilgileri)
                    {
                        var data = await App.Database.VerileriGetirAsync();
                        HttpClient client4 = new HttpClient();
                        client4.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                        var request = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/CariHesapSonEvrakNo/?evrakTip=0&evraknoSeri=" + gelenVeriler.EvrakSeri + "&user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;

                        var content1 = await client4.GetStringAsync(request);

                        // Quotes become spaces, which Convert.ToInt32 accepts around digits:
                        // "\"15\"" gives 15. A non-numeric answer throws and ends in the outer
                        // catch.
                        int request1 = Convert.ToInt32(content1.ToString().Replace('"', ' '));

                        string url3 = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/CariHesapHareketleriKayit/?CariKod=" + data.First().CariKodu + "&Tarih=" + gelenVeriler.Tarih.ToString() + "&Evraktip=" + evraktip + "&Meblag=" + Entry_Ara_Toplam.Text + "&DovizKur=1&Aciklama=&EvrakNoSeri=" + gelenVeriler.EvrakSeri + "&EvrakNoSira=" + request1.ToString() + "&CariCinsi=6&CariTip=1&BelgeTarihi=" + gelenVeriler.Tarih + "&ChaDCins=0&ChaKarsiDCinsi=0&Cha_Vergi1=" + cha_vergi1.ToString() + "&Cha_Vergi2=" + cha_vergi2.ToString() + "&Cha_Vergi3=" + cha_vergi3.ToString() + "&Cha_Vergi4=" + cha_vergi4.ToString() + "&NormalIade=1&HareketGuid=&user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;

                        fat_uuid = await client3.GetStringAsync(url3);
                        break;
                    }
                }
                else
                {
                    

                    // Waybill case: only the first header row is sent, with the number fetched
                    // above, and fat_uuid stays empty.
                    foreach (SprModell gelenVeriler in SatinIade1.sayfa_bilgileri)
                    {
                        string url3 = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/EIrsaliyeDetayEkle/?&evrakTip=1&evrakNoSeri=" + gelenVeriler.EvrakSeri + "&evrakNoSira=" + sonevrakserino + "&user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;

                        await client3.GetStringAsync(url3);
                        break;
                    }
                }
                // The break at the end of the notes block, in both try and catch, stops this loop
                // after the first header row.
                foreach (SprModell gelenVeriler in SatinIade1.sayfa_bilgileri)
                {
                    var evrakseri = Convert.ToInt32(gelenVeriler.EvrakSira);
                    // evraktip is reused here to carry the header sequence number, sent as
                    // sth_evraknoSira.
                    evraktip = evrakseri.ToString();

                    foreach (Siparis_Model tp in _veriler)
                    {
                        // The stored depot id is sent as depot, entry depot and exit depot alike.
                        var depono = veriler.FirstOrDefault().depoID;
                        string depoa = depono.ToString() ?? "";
                        // req8 starts empty for every line, so each request carries an empty
                        // HareketGuid.
                        string req8 = "";

                        // Evraktip 1 and Tip 1 are sent when Irsaliyemi is "true", otherwise 3 and
                        // 0; an empty lot becomes "0" and the document number is URL-escaped.
                        string url3 = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/StokHareketKaydet/?DBCno=0&Tarih=" + gelenVeriler.Tarih.ToString() + "&DBCno=0&StokKod=" + tp.StokKodu + "&PartiKodu=" + tp.PartiKodu + "&LotNo=" + (!string.IsNullOrEmpty(tp.LotNo) ? tp.LotNo : "0") + "&Evraktip=" + (veriler.First().Irsaliyemi == "true" ? 1 : 3) + "&Miktar=" + tp.Miktar.ToString() + "&NormalIade=1&EvrakNoSeri=" + gelenVeriler.EvrakSeri + "&EvrakNoSira=" + sonevrakserino + "&Cins=0&Tip=" + (veriler.First().Irsaliyemi == "true" ? 1 : 0) + "&CariKodu=" + gelenVeriler.CariKod + "&BelgeNo=" + Uri.EscapeDataString(gelenVeriler.BelgeNo ?? "") + "&OdemeOP=0&DepoNo=" + depoa + "&SrmMerkezi=&GirisDepoId=" + depoa + "&CikisDepoId=" + depoa + "&Tutar=" + tp.Tutar.ToString() + "&siparistipi=plansiz&HareketGuid=" + req8 + "&sth_evraknoSira=" + evraktip + "&fat_uuid=" + fat_uuid + "&user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;
                        req8 = await client3.GetStringAsync(url3);
                    }
                    // The three note entries are escaped, the API supplies the sequence number for
                    // the series, and the notes are posted; a failure here is swallowed, so the
                    // save is still reported as done.
                    try
                    {
                        HttpClient client5 = new HttpClient();
                        client5.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                        string aciklama1 = "";
                        string aciklama2 = "";
                        string aciklama3 = "";

                        aciklama1 = Uri.EscapeDataString(EntryAciklama1.Text ?? "");
                        aciklama2 = Uri.EscapeDataString(EntryAciklama2.Text ?? "");
                        aciklama3 = Uri.EscapeDataString(EntryAciklama3.Text ?? "");


                        string request2 = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/EvrakAciklamaEvrakNo/?evrakseri=" + gelenVeriler.EvrakSeri + "&user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;

                        var prequest = await client5.GetStringAsync(request2);
                        string url4 = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/EvrakAciklamaEklemePro/?evraktip=" + (veriler.First().Irsaliyemi == "true" ? 1 : 3) + "&evrakseri=" + gelenVeriler.EvrakSeri + "&evraksira=" + prequest + "&acik1=" + aciklama1 + "&acik2=" + aciklama2 + "&acik3=" + aciklama3 + "&user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;

                        await client5.GetStringAsync(url4);
                        break;
                    }
                    catch
                    {
                        break;
                    }
                }
                await DisplayAlert("Uyarı", "Kaydedildi", "TAMAM");
                // Static lists and tax totals on SatinIade2 are reset so the next return starts
                // empty.
                _veriler.Clear();
                SatinIade2.stok_bilgileri.Clear();
                SatinIade2.toplamvergi = 0;
                SatinIade2.liste_satir_vergi = 0;
                // VeritabaniTemizle is async void and not awaited, so navigation can happen before
                // the record is saved.
                VeritabaniTemizle();
                BtnOnay.IsEnabled = true;       
                UserDialogs.Instance.HideLoading();
                await this.Navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {
                // Any failure re-enables the button, hides the loader and shows the message;
                // requests already sent before the failure are not undone.
                BtnOnay.IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Uyarı", ex.Message, "TAMAM");
            }
        }
        /// <summary>
        /// Sums each line's total text with decimal.Parse, which uses the current culture and
        /// throws on bad text. Example: lines "100" and "50" with toplamvergi 27 give subtotal 150,
        /// tax 27 and grand total 177, each shown with the N format.
        /// </summary>
        private void Hesaplama_Plansiz()
        {
            decimal? toplam = 0;

            foreach (Siparis_Model item in SatinIade2.stok_bilgileri)
            {
                var stokad = item.StokAdi;
                decimal? tt = decimal.Parse(item.listedeki_satir_sayisi_toplam_tutar);
                toplam = toplam + tt;
            }

            Entry_Ara_Toplam.Text = string.Format("{0:N}", toplam);
            Entry_KDV.Text = string.Format("{0:N}", SatinIade2.toplamvergi);
            Entry_Genel_Toplam.Text = string.Format("{0:N}", toplam + SatinIade2.toplamvergi);
            gnlToplam = toplam + SatinIade2.toplamvergi;
        }
        /// <summary>
        /// Asks for confirmation; only on yes are the lines cleared and the stack popped to the
        /// root page.
        /// </summary>
        public async Task BackButtonPressed()
        {
            var result = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
            if (result)
            {
                _veriler.Clear();
                await this.Navigation.PopToRootAsync();
            }
        }
        /// <summary>
        /// Reads the discount as a percentage of subtotal plus tax, parsed back from the displayed
        /// text, and subtracts it from gnlToplam. Example: 10 with 150 and 27 gives 0.10 * 177 =
        /// 17.7 and a grand total of 159.30. Parse errors are ignored and leave the last shown
        /// value.
        /// </summary>
        private void Entry_Iskonto_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (Entry_Iskonto.Text != "0" && Entry_Iskonto.Text != "")
                {
                    decimal i = (Convert.ToDecimal(Entry_Iskonto.Text) / 100);
                    decimal top_tutar = ((decimal.Parse(Entry_Ara_Toplam.Text) + decimal.Parse(Entry_KDV.Text)) * i);
                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam - top_tutar);
                }
                else
                {
                    // The value is already text when passed in, so it appears in the decimal's
                    // default form, not the N format.
                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam.ToString());
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Loads the first stored settings row by ID, blanks the account, stock, cost-centre, staff
        /// and barcode fields, resets tax to 0, depot to 1 and the waybill flag, then saves it.
        /// Host, port and login fields are left alone, so later requests still reach the server.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            var liste = await App.Database.VerileriGetirAsync();
            var veri = await App.Database.IDileGetirAsync(liste.First().ID);
            veri.CariAdi = "";
            veri.CariKodu = "";
            veri.CariBakiye = "";
            veri.CariTelefon = "";
            veri.StokAdi = "";
            veri.StokKodu = "";
            veri.Birim = "";
            veri.BirimFiyati = "";
            veri.SorM_Adi = "";
            veri.SorM_Kodu = "";
            veri.Personel_Adi = "";
            veri.Personel_Kodu = "";
            veri.Barkodu = "";
            veri.Vergi = 0;
            veri.depoID = 1;
            veri.depoAdi = "";
            veri.Irsaliyemi = "";

            await App.Database.KaydetAsync(veri);
        }

    }

}
