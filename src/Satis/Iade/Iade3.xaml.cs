/*
 * Final step of a sales return: it shows subtotal, tax and grand total, then on confirmation posts
 * the return to a remote HTTP API. On construction it checks connectivity and the server session,
 * then fills the totals from the static line items and tax kept by Iade2. On confirm it reads the
 * last document number for the headers in Iade1.sayfa_bilgileri. Without a waybill it records a
 * current-account movement with per-rate tax totals; with one it adds e-waybill detail. It then
 * posts one stock movement per line, adds up to three note lines, clears shared state and the
 * local settings record, and returns to the root page.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Net.Http;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Connectivity;
using DranoTor.Modull;


namespace DranoTor.Satis.Iade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Iade3 : ContentPage
    {
        public double top_tutar;
        /// <summary>
        /// Grand total (subtotal plus tax) set by Hesaplama_Plansiz; the discount handler always
        /// subtracts from this stored value, so repeated edits to the discount do not compound.
        /// </summary>
        public decimal? gnlToplam = new decimal();
        /// <summary>
        /// Field initializers run before the constructor body, so this captures Iade1.irsaliyemi at
        /// creation; the confirm logic reads the waybill flag from the local settings record
        /// instead.
        /// </summary>
        public bool irsaliyemii = Iade1.irsaliyemi;
        /// <summary>
        /// Holds Siparis_Model lines; each loop casts its elements to Siparis_Model, so an element
        /// of any other type throws InvalidCastException.
        /// </summary>
        public ArrayList _veriler = new ArrayList();
        /// <summary>
        /// Filled from TerminalSeri on confirm and used as the document series for the note lines.
        /// </summary>
        public string terminal_serisi = "";

        /// <summary>
        /// InitializeComponent must run first so the Entry controls exist before Hesaplama_Plansiz
        /// writes them; Kontrol is async void, so the constructor carries on after its first await
        /// while the session check is still running.
        /// </summary>
        public Iade3(ArrayList list)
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
        /// Session check: it fetches the account record from YetkiKisimVeritabani3 and compares its
        /// OnlineKod with the locally stored one. A mismatch means another device has logged in, so
        /// after the alert the process is killed. Errors, including an empty settings table making
        /// First() throw, are shown as an alert.
        /// </summary>
        private async void Kontrol()
        {
            if (CrossConnectivity.Current.IsConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> ayarListesi = await App.Database.VerileriGetirAsync();
                var client2 = new HttpClient();
                client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string geturi2 = "http://" + Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarListesi.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + ayarListesi.First().login_kul_adi + "&sifre=" + ayarListesi.First().login_sifre;
                var result2 = await client2.GetStringAsync(geturi2);
                var list_json_model2 = JsonConvert.DeserializeObject<KullaniciModel>(result2);



                // The OnlineKod comparison is skipped when the decrypted server address equals
                // this one fixed value.
                if (Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (list_json_model2.OnlineKod != ayarListesi.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        var thisApp = System.Diagnostics.Process.GetCurrentProcess();
                        thisApp.Kill();
                    }
                }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Uyarı", ex.Message, "TAMAM");
                }
            }

        }
        /// <summary>
        /// Cancel pushes a new Iade2 page onto the stack rather than popping back to an existing
        /// one.
        /// </summary>
        private async void BtnIptal_Clicked(object sender, EventArgs e)
        {
          await Navigation.PushAsync(new Iade2(""));

        }

        private async void BtnCikiss_Clicked(object sender, EventArgs e)
        {
            // Exit goes through the same yes/no confirmation as BackButtonPressed.
            await BackButtonPressed();
        }

        private async void BtnOnay_Clicked(object sender, EventArgs e)
        {
            // Blocks a second submission while requests are in flight; both the success path and
            // the catch block re-enable it.
            BtnOnay.IsEnabled = false;

            //yauklaniyor
            UserDialogs.Instance.ShowLoading("İade işleminiz gerçekleştiriliyor...", MaskType.Black);
            List<Ayar> ayarListesi = await App.Database.VerileriGetirAsync();
            terminal_serisi = ayarListesi.First().TerminalSeri ?? "";


            string webserviceip = ayarListesi.First().WebService;
            string sonevrakserino = "";
            double cha_vergi1 = 0;
            double cha_vergi2 = 0;
            double cha_vergi3 = 0;
            double cha_vergi4 = 0;
            string fat_uuid = "";
            var client3 = new HttpClient();
            client3.DefaultRequestHeaders.Add("User-Agent", "Mozilla");


            // Any HTTP, parse or cast failure inside this block re-enables the button, hides the
            // loading dialog and shows the exception message.
            try
            {
            //sonevrakserino çekiliyor
            foreach (var item in Iade1.sayfa_bilgileri)
            {
                // Each header is queried, but sonevrakserino is overwritten on every pass, so only
                // the last header's result survives. Document type 4 is requested when the stored
                // flag is "false", 1 otherwise.
                var data = (SprModell)item;
                // The settings are re-read from the database on each pass and compared with the
                // string "false", so any other value, including empty, takes the else branch.
                if ((await App.Database.VerileriGetirAsync()).First().Irsaliyemi == "false")
                {


                    string geturi3 = "http://" + Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarListesi.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?&tip=1&cins=0&evrakTip=4&evraknoSeri=" + data.EvrakSeri + "&evraknoSira=" + data.EvrakSira + "&user=" + ayarListesi.First().login_kul_adi + "&sifre=" + ayarListesi.First().login_sifre;
                    sonevrakserino = await client3.GetStringAsync(geturi3);


                }
                else
                {

                    string geturi3 = "http://" + Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarListesi.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=1&cins=0&evrakTip=1&evraknoSeri=" + data.EvrakSeri + "&evraknoSira=" + data.EvrakSira + "&user=" + ayarListesi.First().login_kul_adi + "&sifre=" + ayarListesi.First().login_sifre;
                    sonevrakserino = await client3.GetStringAsync(geturi3);

                }



            }

            // The API returns a JSON string, so the quotes become spaces and are trimmed, e.g.
            // "\"125\"" becomes 125.
            sonevrakserino = sonevrakserino.Replace('"', ' ').Trim();
            //irsaliye oncesi kısım

                if ((await App.Database.VerileriGetirAsync()).First().Irsaliyemi == "false")
                {
                    // For each line, ToptanVergi returns a tax class code for the stock. Codes 1
                    // to 4 add the line Tutar times 0, 1, 8 or 18 percent to separate totals; a
                    // Tutar of 200 with code 4 adds 36 to cha_vergi4. Any other code adds nothing.
                    foreach (Siparis_Model item in _veriler)
                    {


                        var client4 = new HttpClient();
                        client4.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                        string getvat = "http://" + Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarListesi.First().Port) + "/api/EkoYeni/ToptanVergi/?stokKodu=" + item.StokKodu + "&user=" + ayarListesi.First().login_kul_adi + "&sifre=" + ayarListesi.First().login_sifre;
                        var miktar4 = await client4.GetStringAsync(getvat);
                        // Backslashes and quotes are stripped so an escaped reply like "\"4\""
                        // compares equal to "4".
                        miktar4 = miktar4.Replace("\\", " ");
                        miktar4 = miktar4.Replace('"', ' ').Trim();
                        if (miktar4 == "1")
                        {
                            cha_vergi1 = cha_vergi1 + item.Tutar * 0d / 100d;


                        }
                        else if (miktar4 == "2")
                        {
                            cha_vergi2 = cha_vergi2 + item.Tutar * 1d / 100d;


                        }
                        else if (miktar4 == "3")
                        {
                            cha_vergi3 = cha_vergi3 + item.Tutar * 8d / 100d;


                        }
                        else if (miktar4 == "4")
                        {
                            cha_vergi4 = cha_vergi4 + item.Tutar * 18d / 100d;


                        }

                    }
                    // Passed as Evraktip both to the last-number lookup and to the account
                    // movement below.
                    string evraktip = "63";

                    //irsaliyesiz payına girebilmek için evraksira dan yukarı alıncak
                    foreach (var item in Iade1.sayfa_bilgileri)
                    {
                        // The break at the end of this loop means only the first header produces
                        // an account movement.
                        var _y = (SprModell)item;

                        var irsaliyesizevraksirasi = await App.Database.VerileriGetirAsync();

                        var depodaki_stok = new HttpClient();
                        depodaki_stok.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                        string geturistok = "http://" + Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarListesi.First().Port) + "/api/EkoYeni/CariHesapSonEvrakNo/?evrakTip=63&evraknoSeri=" + _y.EvrakSeri + "&user=" + ayarListesi.First().login_kul_adi + "&sifre=" + ayarListesi.First().login_sifre;

                        var yenievrakno = await depodaki_stok.GetStringAsync(geturistok);

                        // Convert.ToInt32 accepts the surrounding spaces left after removing the
                        // quotes; a non-numeric reply throws FormatException, which is handled by
                        // the outer catch.
                        int yenievraknoint = Convert.ToInt32(yenievrakno.ToString().Replace('"', ' '));


                        // Meblag sends the subtotal exactly as displayed, in "N" format with group
                        // separators. The four tax totals come from the loop above. The reply is
                        // kept as fat_uuid and attached to every stock movement.
                        string kontrolet = "http://" + Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarListesi.First().Port) + "/api/EkoYeni/CariHesapHareketleriKayit/?CariKod=" + ayarListesi.First().CariKodu + "&Tarih=" + _y.Tarih + "&Evraktip=" + evraktip + "&Meblag=" + Entry_Ara_Toplam.Text + "&DovizKur=1&Aciklama=&EvrakNoSeri=" + _y.EvrakSeri + "&EvrakNoSira=" + yenievraknoint.ToString() + "&CariCinsi=6&CariTip=0&BelgeTarihi=" + _y.Tarih + "&ChaDCins=0&ChaKarsiDCinsi=0&Cha_Vergi1=" + cha_vergi1.ToString() + "&Cha_Vergi2=" + cha_vergi2.ToString() + "&Cha_Vergi3=" + cha_vergi3.ToString() + "&Cha_Vergi4=" + cha_vergi4.ToString() + "&NormalIade=1&HareketGuid=&user=" + ayarListesi.First().login_kul_adi + "&sifre=" + ayarListesi.First().login_sifre;
                        fat_uuid = await client3.GetStringAsync(kontrolet);

                        break;
                    }

                }
                else
                {
                    //irsaliye kısmı
                    foreach (var item in Iade1.sayfa_bilgileri)
                    {

                        // Waybill branch: only the first header is used, adding e-waybill detail
                        // of type 13 under the last document number fetched above.
                        var _y = (SprModell)item;

                        string geturi_tarih = "http://" + Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarListesi.First().Port) + "/api/EkoYeni/EIrsaliyeDetayEkle/?&evrakTip=13&evrakNoSeri=" + _y.EvrakSeri + "&evrakNoSira=" + sonevrakserino + "&user=" + ayarListesi.First().login_kul_adi + "&sifre=" + ayarListesi.First().login_sifre;
                        await client3.GetStringAsync(geturi_tarih);
                        break;

                    }
                }



                string tp;


                // Only the first header is used because of the break below; one StokHareketKaydet
                // request is sent per line. EvrakNoSira carries the fetched last number, while
                // sth_evraknoSira carries the header's own EvrakSira.
                foreach (var item in Iade1.sayfa_bilgileri)
                {
                    var data = (SprModell)item;
                    int temp_evrak_sira_ = data.EvrakSira;
                    string evraktip;
                    evraktip = temp_evrak_sira_.ToString();
                    foreach (Siparis_Model lst_stok_products in _veriler)
                    {

                        // The same warehouse id from the settings record is sent as the warehouse,
                        // entry warehouse and exit warehouse.
                        tp = ayarListesi.FirstOrDefault().depoID.ToString() ?? "";
                        string kabul = "";

                        // An empty or null LotNo is sent as "0". With the waybill flag "true",
                        // Evraktip is 13 and Tip is 0; otherwise they are 4 and 1. Only BelgeNo is
                        // URL-escaped.
                        string geturi1 = "http://" + Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarListesi.First().Port) + "/api/EkoYeni/StokHareketKaydet/?DBCno=0" + "&Tarih=" + data.Tarih + "&DBCno=0" + "&StokKod=" + lst_stok_products.StokKodu + "&PartiKodu=" + lst_stok_products.PartiKodu +
                           "&LotNo=" + (lst_stok_products.LotNo == null || lst_stok_products.LotNo == "" ? "0" : lst_stok_products.LotNo) +
                            "&Evraktip=" + (ayarListesi.First().Irsaliyemi == "true" ? 13 : 4) + "&Miktar=" + lst_stok_products.Miktar + "&NormalIade=1" + "&EvrakNoSeri=" + data.EvrakSeri + "&EvrakNoSira=" + sonevrakserino + "&Cins=0" + "&Tip=" + (ayarListesi.First().Irsaliyemi == "true" ? 0 : 1) + "&CariKodu=" +
                          data.CariKod + "&BelgeNo=" + Uri.EscapeDataString(data.BelgeNo ?? "") + "&OdemeOP=0" + "&DepoNo=" + (tp) + "&SrmMerkezi=" + ayarListesi.First().SorM_Kodu + "&GirisDepoId=" + (tp) +
                            "&CikisDepoId=" + (tp) + "&Tutar=" + lst_stok_products.Tutar + "&siparistipi=plansiz" + "&HareketGuid=" + kabul + "&sth_evraknoSira=" + evraktip + "&fat_uuid=" + fat_uuid + "&user=" + ayarListesi.First().login_kul_adi + "&sifre=" + ayarListesi.First().login_sifre;


                        kabul = await client3.GetStringAsync(geturi1);



                    }

                    break;

                }

                #region Aciklamalari ekleme
                // This block has its own try with an empty catch, so a failure while adding notes
                // still ends in the success message.
                try
                {
                    var httpClient = new HttpClient();
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    string evraktip = "";
                    string aciklama2 = "";
                    string aciklama3 = "";
                    //ilk başta kaydedilen evraksira ösgren
                    evraktip = EntryAciklama1.Text ?? "";
                    aciklama2 = EntryAciklama2.Text ?? "";
                    aciklama3 = EntryAciklama3.Text ?? "";

                    string getasd = "http://" + Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarListesi.First().Port) +
                     "/api/EkoYeni/EvrakAciklamaEvrakNo/?evrakseri=" + terminal_serisi + "&user=" + ayarListesi.First().login_kul_adi + "&sifre=" + ayarListesi.First().login_sifre + "";

                    // Looks up the document number for the terminal series and passes the reply as
                    // evraksira without further processing.
                    var asd = await httpClient.GetStringAsync(getasd);

                    string kod = "http://" + Sifrele.DBTdecrypt(ayarListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarListesi.First().Port) + "/api/EkoYeni/EvrakAciklamaEklemePro/?evraktip=" + (ayarListesi.First().Irsaliyemi == "true" ? 13 : 4) + "&evrakseri=" + terminal_serisi + "&evraksira=" + asd +
                     "&acik1=" + Uri.EscapeDataString(evraktip) + "&acik2=" + Uri.EscapeDataString(aciklama2) + "&acik3=" + Uri.EscapeDataString(aciklama3) + "&user=" + ayarListesi.First().login_kul_adi + "&sifre=" + ayarListesi.First().login_sifre;

                    var sonuc = await httpClient.GetStringAsync(kod);
                }
                catch (Exception)
                {

                }
                #endregion

                await DisplayAlert("Uyarı", "Kaydedildi", "TAMAM");

                // Clears the static lines and tax totals in Iade2 so the next return starts empty;
                // Iade1.sayfa_bilgileri is left as is.
                _veriler.Clear();
                Iade2.stok_bilgileri.Clear();
                Iade2.toplamvergi = new decimal();
                Iade2.liste_satir_vergi = new decimal();

                // VeritabaniTemizle is async void and not awaited, so navigation continues while
                // the settings record is still being saved.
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
        /// Sums the per-line totals held as strings in Iade2.stok_bilgileri, not in _veriler. For
        /// lines of 100.50 and 49.50 with Iade2.toplamvergi of 27, the subtotal is 150 and the
        /// grand total 177. decimal.Parse uses the current culture, and a bad value throws out of
        /// the constructor.
        /// </summary>
        private void Hesaplama_Plansiz()
        {
            decimal? tutar = 0;
            foreach (Siparis_Model item in Iade2.stok_bilgileri)
            {
                var id = item.StokAdi;
                decimal? tutar_ = decimal.Parse(item.listedeki_satir_sayisi_toplam_tutar);

                tutar = tutar + tutar_;
            }

            // "{0:N}" gives two decimals with group separators, e.g. 1234.5 shows as 1,234.50
            // under an en-US culture.
            Entry_Ara_Toplam.Text = string.Format("{0:N}", tutar);
            Entry_KDV.Text = string.Format("{0:N}", Iade2.toplamvergi);

            Entry_Genel_Toplam.Text = string.Format("{0:N}", tutar + Iade2.toplamvergi);
            gnlToplam = tutar + Iade2.toplamvergi;
        }


        /// <summary>
        /// Returns a Task so the Exit handler can await it. Answering yes clears _veriler and pops
        /// to the root page; answering no leaves the page as it is.
        /// </summary>
        public async Task BackButtonPressed()
        {
            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
            {
                _veriler.Clear();
                await Navigation.PopToRootAsync();
            }
        }


        /// <summary>
        /// Loads the first settings record by ID and blanks the customer, stock, cost-centre,
        /// staff, barcode and warehouse fields. It resets Vergi to 0, depoID to 1 and clears the
        /// waybill flag. Server, port and login fields are untouched, so later requests can still
        /// connect.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> ayarListesi = await App.Database.VerileriGetirAsync();

            Ayar klntemizle = await App.Database.IDileGetirAsync(ayarListesi.First().ID);

            klntemizle.CariAdi = "";
            klntemizle.CariKodu = "";
            klntemizle.CariBakiye = "";
            klntemizle.CariTelefon = "";
            klntemizle.StokAdi = "";
            klntemizle.StokKodu = "";
            klntemizle.Birim = "";
            klntemizle.BirimFiyati = "";
            klntemizle.SorM_Adi = "";
            klntemizle.SorM_Kodu = "";
            klntemizle.Personel_Adi = "";
            klntemizle.Personel_Kodu = "";
            klntemizle.Barkodu = "";
            klntemizle.Vergi = 0;
            klntemizle.depoID = 1;
            klntemizle.depoAdi = "";
            klntemizle.Irsaliyemi = "";

            await App.Database.KaydetAsync(klntemizle);
        }

        /// <summary>
        /// Discount percent handler: the discount is (subtotal + tax) × percent / 100, read back
        /// from the formatted entries. With a subtotal of 100, tax of 18 and a 10 percent discount,
        /// 11.8 is removed and the total shows 106.20. Parse errors are swallowed, leaving the last
        /// shown total.
        /// </summary>
        private void Entry_Iskonto_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (Entry_Iskonto.Text != "0" && Entry_Iskonto.Text != "")
                {
                    decimal isko = Convert.ToDecimal(Entry_Iskonto.Text) / 100;
                    decimal iskonto_son = (decimal.Parse(Entry_Ara_Toplam.Text) + decimal.Parse(Entry_KDV.Text)) * isko;

                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam - iskonto_son);
                }
                else
                {
                    // For "0" or empty input the undiscounted total is restored; a string is
                    // passed to the format, so it appears in its plain ToString form rather than
                    // with N formatting.
                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam.ToString());
                }
            }
            catch (Exception) { }

        }
    }
}
