/*
 * Shows the totals of an unplanned goods receipt and, when confirmed, posts it to a remote web
 * API. The constructor starts a session check, stores the lines passed in and fills the subtotal,
 * tax and grand-total fields. Confirming reads the next document numbers. It then writes either a
 * current-account movement with tax totals or e-waybill detail, depending on the stored mode, and
 * after that one stock movement per line plus the description texts. Every request URL is built
 * from the decrypted server address and port and the login held in the first local database
 * record. Static lists and totals on PlansizMalKabul1 and PlansizMalKabul2 are read here and reset
 * after a successful save.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.SfDataGrid.XForms;
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DranoTor.SatinAlma.PlansizMalKabul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlansizMalKabul3 : ContentPage
    {
        public double top_tutar;
        /// <summary>
        /// Subtotal plus tax, set by Hesaplama_Plansiz; the discount handler subtracts from this
        /// value rather than from the displayed text.
        /// </summary>
        public decimal? gnlToplam = 0;
        /// <summary>
        /// Subtotal as a double, sent as the amount of the current-account movement in the
        /// non-waybill path.
        /// </summary>
        private double Meblag;
        /// <summary>
        /// Read once when the page is built; the confirm path instead reads the Irsaliyemi text
        /// from the local database.
        /// </summary>
        public bool irsaliyemii = PlansizMalKabul1.irsaliyemi;
        public List<DranoTor.Modull.Siparis_Model> _veriler = new List<DranoTor.Modull.Siparis_Model>();
        public PlansizMalKabul3(List<DranoTor.Modull.Siparis_Model> list)
        {
            
            InitializeComponent();
            // Kontrol is async void and is not awaited, so the session check runs alongside the
            // rest of the constructor.
            Kontrol();
            // The list must be assigned before Hesaplama_Plansiz, which sums it.
            _veriler = list;
            Hesaplama_Plansiz();
            BtnOnay.Clicked += BtnOnay_Clicked;
            BtnCikiss.Clicked += BtnCikiss_Clicked;
            BtnIptal.Clicked += BtnIptal_Clicked;
        }
        /// <summary>
        /// Asks the API for the user's record and compares its OnlineKod with the one stored
        /// locally. If they differ, and the server is not one fixed address, it warns that the
        /// account is in use elsewhere and kills the process. Any failure, such as an empty local
        /// table making First throw, only shows an alert.
        /// </summary>
        async void Kontrol()
        {
            try
            {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                var lılyt = await App.Database.VerileriGetirAsync();
                HttpClient client_kullanici_kontrol = new HttpClient();
                client_kullanici_kontrol.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string kullanici_url_kontrol_link = "http://" + Sifrele.DBTdecrypt(lılyt.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(lılyt.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + lılyt.First().login_kul_adi + "&sifre=" + lılyt.First().login_sifre;
                var jsonres_kullanici_kontrol_ = await client_kullanici_kontrol.GetStringAsync(kullanici_url_kontrol_link);
                var kullanici_bilgileri_kontrol = JsonConvert.DeserializeObject<DranoTor.Modull.KullaniciModel>(jsonres_kullanici_kontrol_);
                if (Sifrele.DBTdecrypt(lılyt.First().VeriTabaniYolu) != "203.0.113.10" && kullanici_bilgileri_kontrol.OnlineKod != lılyt.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    var cikis = Process.GetCurrentProcess();
                    cikis.Kill();
                }
            }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uyarı", ex.Message, "TAMAM");
            }
        }
        private async void BtnIptal_Clicked(object sender, EventArgs e)
        {
            // Pushes a fresh second page with an empty argument instead of popping back, so the
            // navigation stack grows.
            await Navigation.PushAsync(new PlansizMalKabul2(""));
        }

        private async void BtnCikiss_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }

        /// <summary>
        /// Saves the receipt in three stages: document numbers, then an account movement or
        /// e-waybill detail, then stock movements and descriptions. On success the shared state is
        /// cleared and the app returns to the root page. Any exception re-enables the button, hides
        /// the loader and shows the message.
        /// </summary>
        private async void BtnOnay_Clicked(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("UYARI", "İntenet bağlantınızı kontrol edin!", "TAMAM");
                return;
            }
            // Every exit path after this point re-enables the button and hides the loader so the
            // user can retry.
            BtnOnay.IsEnabled = false;
            UserDialogs.Instance.ShowLoading("İşlem kaydediliyor...", MaskType.Black);

            string sonevrakserino = "";
            string soncarievrak = "";
            var a = await App.Database.VerileriGetirAsync();
            var b = a.First().WebService;
            string fat_uuid = "";
            HttpClient client3 = new HttpClient();
            client3.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            #region sonevraknoserinosonevraknosiparis
            try
            {
            // Each pass overwrites both numbers, so only the values for the last header record are
            // kept.
            foreach (DranoTor.Modull.SprModell items in PlansizMalKabul1.sayfa_bilgileri)
            {
                // Non-waybill mode asks for the last stock document number with document type 3,
                // waybill mode with type 13; the same pair of types is used when the stock
                // movements are posted.
                if ((await App.Database.VerileriGetirAsync()).First().Irsaliyemi == "false")
                {
                    var SonevraknoCek = "http://" + Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?&tip=" + 0 + "&cins=" + 0 + "&evrakTip=" + 3 + "&evraknoSeri=" + items.EvrakSeri + "&evraknoSira=" + items.EvrakSira + "&user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre;
                    sonevrakserino = await client3.GetStringAsync(SonevraknoCek);
                }
                else
                {
                    var SonevraknoCek = "http://" + Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?&tip=" + 0 + "&cins=" + 0 + "&evrakTip=" + 13 + "&evraknoSeri=" + items.EvrakSeri + "&evraknoSira=" + items.EvrakSira + "&user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre;
                    sonevrakserino = await client3.GetStringAsync(SonevraknoCek);
                }
                var SonEvraknoAl = "http://" + Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/CariHesapSonEvrakNo/?evrakTip=0&evraknoSeri=" + items.EvrakSeri + "&user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre;
                soncarievrak = await client3.GetStringAsync(SonEvraknoAl);
            }
            }
            catch (Exception ex)
            {
                BtnOnay.IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Uyarı", ex.Message, "TAMAM");
                return;
            }
            #endregion
            // The API returns JSON-encoded strings. Quotes become spaces and are trimmed, so a
            // reply of "42" in quotes becomes 42.
            soncarievrak = soncarievrak.Replace('"', ' ').Trim();
            sonevrakserino = sonevrakserino.Replace('"', ' ').Trim();

            #region siparis kaydedildi
            try
            {
                if ((await App.Database.VerileriGetirAsync()).First().Irsaliyemi == "false")
                {
                    #region vergiler toplamı
                    double cha_vergi1 = 0;
                    double cha_vergi2 = 0;
                    double cha_vergi3 = 0;
                    double cha_vergi4 = 0;
                    // For each line, asks which tax group its stock code belongs to and adds that
                    // share of Tutar. Group 2 adds 1%, group 3 adds 8% and group 4 adds 18%. Group
                    // 1 and any other reply add nothing. Example: Tutar 200 in group 4 adds 36 to
                    // cha_vergi4.
                    foreach(var item in _veriler)
                    {
                        HttpClient client_vergi = new HttpClient();
                        client_vergi.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                        var s_url_vergi = "http://" + Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/ToptanVergi/?stokKodu=" + item.StokKodu + "&user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre;
                        var TopVergi = await client_vergi.GetStringAsync(s_url_vergi);
                        // Backslashes and quotes are stripped so the reply can be compared with
                        // the plain texts 1 to 4.
                        TopVergi = TopVergi.Replace("\\", " ");
                        TopVergi = TopVergi.Replace('"', ' ').Trim();
                        if (TopVergi == "1")
                        {
                           cha_vergi1 += (item.Tutar * 0d / 100);
                        }
                        else if (TopVergi == "2")
                        {
                            cha_vergi2 += (item.Tutar * 1d / 100);
                        }
                        else if (TopVergi == "3")
                        {
                            cha_vergi3 += (item.Tutar * 8d / 100);
                        }
                        else if (TopVergi == "4")
                        {
                            cha_vergi4 += (item.Tutar * 18 / 100d);
                        }
                    }
                    #endregion
                    string evraktip = "0";
                    foreach (DranoTor.Modull.SprModell items in PlansizMalKabul1.sayfa_bilgileri)
                    {
                        HttpClient client_cari = new HttpClient();
                        client_cari.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                        var cari_son_evrak_url = "http://" + Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/CariHesapSonEvrakNo/?evrakTip=0&evraknoSeri=" + items.EvrakSeri + "&user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre;
                        // Convert.ToInt32 accepts the spaces left around the number after the
                        // quotes are replaced. A non-numeric reply throws, and the outer catch
                        // handles it.
                        int cari_evrak_sira = Convert.ToInt32((await client_cari.GetStringAsync(cari_son_evrak_url)).ToString().Replace('"', ' '));
                        // The decimal point of Meblag is turned into a comma, for example 1250.5
                        // becomes 1250,5.
                        var url = "http://" + Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/CariHesapHareketleriKayit/?CariKod=" + items.CariKod + "&Tarih=" + items.Tarih.ToString() + "&Evraktip=" + evraktip + "&Meblag=" + Meblag.ToString().Replace('.', ',') + "&DovizKur=1&Aciklama=&EvrakNoSeri=" + items.EvrakSeri + "&EvrakNoSira=" + cari_evrak_sira.ToString() + "&CariCinsi=6&CariTip=1&BelgeTarihi=" + DateTime.Now.ToShortDateString() + "&BelgeTarihi=" + items.Tarih + "&ChaDCins=0&ChaKarsiDCinsi=0&Cha_Vergi1=" + cha_vergi1.ToString() + "&Cha_Vergi2=" + cha_vergi2.ToString() + "&Cha_Vergi3=" + cha_vergi3.ToString() + "&Cha_Vergi4=" + cha_vergi4.ToString() + "&NormalIade=0&HareketGuid=&user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre;
                        // The reply is kept and passed as fat_uuid with every stock movement
                        // below. In waybill mode it stays empty.
                        fat_uuid = await client3.GetStringAsync(url);

                        // Only the first header record produces an account movement.
                        break;
                    }
                }
                else
                {
                    #region EirsaliyeDetayEkle
                    foreach (DranoTor.Modull.SprModell items in PlansizMalKabul1.sayfa_bilgileri)
                    {

                        // Uses the stock document number read in the first stage as the sequence
                        // number.
                        var EirsaliyeDetayEkle = "http://"+Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/EIrsaliyeDetayEkle/?&evrakTip=" + 13 + "&evrakNoSeri=" + items.EvrakSeri + "&evrakNoSira=" + sonevrakserino + "&user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre;

                        await client3.GetStringAsync(EirsaliyeDetayEkle);

                        break;
                    }
                    #endregion
                }

                #region urlcekme
                foreach (DranoTor.Modull.SprModell items in PlansizMalKabul1.sayfa_bilgileri)
                {
                    var evraksiraa = items.EvrakSira;
                    var evraktip = evraksiraa.ToString();
                    string url;
                    // The warehouse id from the local settings is sent as the general, entry and
                    // exit warehouse alike.
                    var depoidd = a.First().depoID.ToString() ?? "1";
                    var evrak_tiip = "";
                    if(a.First().Irsaliyemi == "true")
                    {
                        evrak_tiip = "13";
                    }
                    else
                    {
                        evrak_tiip = "3"; 
                    }
                    // Posts one stock movement per line. An empty or missing LotNo is sent as 0,
                    // and BelgeNo is URL-escaped.
                    foreach (var yolcart in _veriler)
                    {
                        string bsdp = "";
                        url = "http://" + Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/StokHareketKaydet/?DBCno=0&Tarih=" + items.Tarih.ToString() + "&DBCno=0&StokKod=" + yolcart.StokKodu + "&PartiKodu=" + yolcart.PartiKodu + "&LotNo=" + (((yolcart.LotNo != null) && (yolcart.LotNo != "")) ? yolcart.LotNo : "0") + "&Evraktip=" + evrak_tiip + "&Miktar=" + yolcart.Miktar.ToString() + "&NormalIade=0&EvrakNoSeri=" + items.EvrakSeri + "&EvrakNoSira=" + sonevrakserino + "&Cins=0&Tip=0&CariKodu=" + items.CariKod + "&BelgeNo=" + Uri.EscapeDataString(items.BelgeNo ?? "") + "&OdemeOP=0&DepoNo=" + depoidd + "&SrmMerkezi=" + items.SorumluMerkezi + "&GirisDepoId=" + depoidd + "&CikisDepoId=" + depoidd + "&Tutar=" + yolcart.Tutar.ToString() + "&siparistipi=plansiz&HareketGuid=" + bsdp + "&sth_evraknoSira=" + evraktip + "&fat_uuid="+ fat_uuid + "&user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre ;
                        HttpClient client7_ = new HttpClient();
                        client7_.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                        var link_ = url;
                        bsdp = await client7_.GetStringAsync(link_);
                    }

                    // The first call fetches the sequence number for the series, and the second
                    // posts the three escaped description texts under it.
                    try
                    {
                        var client2 = new HttpClient();
                        client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                        string aciklama1 = "";
                        string aciklama2 = "";
                        string aciklama3 = "";

                        aciklama1 = EntryAciklama1.Text ?? "";
                        aciklama2 = EntryAciklama2.Text ?? "";
                        aciklama3 = EntryAciklama3.Text ?? "";

                        string urlAciklamaKayit = "http://" + Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/EvrakAciklamaEvrakNo/?evrakseri=" + items.EvrakSeri + "&user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre;
                        var res = await client2.GetStringAsync(urlAciklamaKayit);

                        string urlAciklamaKayit2 = "http://" + Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/EvrakAciklamaEklemePro/?evraktip=" + evrak_tiip + "&evrakseri=" + items.EvrakSeri + "&evraksira=" + res + "&acik1=" + Uri.EscapeDataString(aciklama1) + "&acik2=" + Uri.EscapeDataString(aciklama2) + "&acik3=" + Uri.EscapeDataString(aciklama3) + "&user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre;
                        await client2.GetStringAsync(urlAciklamaKayit2);

                        // Both branches break, so only the first header record is processed. A
                        // failure while saving descriptions is swallowed and does not stop the
                        // success message.
                        break;
                    }
                    catch
                    {
                        break;
                    }
                }
                #endregion

                await DisplayAlert("Uyarı", "Kaydedildi", "TAMAM");
                // Resets the shared lines and tax totals so the next receipt starts empty.
                PlansizMalKabul2.stok_bilgileri.Clear();
                PlansizMalKabul2.toplamvergi = 0;
                PlansizMalKabul2.liste_satir_vergi = 0;
                _veriler.Clear();
                // Not awaited, so the return to the root page can start before the local record is
                // reset.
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
            #endregion
        }
        #region Hesaplama
        /// <summary>
        /// Sums each line's listedeki_satir_sayisi_toplam_tutar, treating null as 0, and adds the
        /// shared tax total. Example: lines of 100 and 50 with tax 27 give a subtotal of 150, KDV
        /// 27 and a grand total of 177. Non-numeric line text makes decimal.Parse throw.
        /// </summary>
        private void Hesaplama_Plansiz()
        {
            decimal? toplam = 0;
            foreach (Siparis_Model urun in _veriler)
            {
                var urunAdi = urun.StokAdi;
                var tutar = Decimal.Parse(urun.listedeki_satir_sayisi_toplam_tutar ?? "0");
                toplam = toplam + tutar;
            }
            // setlenen değerler
            Meblag = decimal.ToDouble(toplam.GetValueOrDefault());
            // The N format uses the current culture's group separator and two decimals.
            Entry_Ara_Toplam.Text = string.Format("{0:N}", toplam);
            Entry_KDV.Text = string.Format("{0:N}", PlansizMalKabul2.toplamvergi);
            Entry_Genel_Toplam.Text = string.Format("{0:N}", toplam + PlansizMalKabul2.toplamvergi);
            gnlToplam = toplam + PlansizMalKabul2.toplamvergi;

        }
        /// <summary>
        /// Clears the list and returns to the root page only if the user answers yes.
        /// </summary>
        public async Task BackButtonPressed()
        {
            var answer = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
            if (answer)
            {
                _veriler.Clear();
                await Navigation.PopToRootAsync();
            }
        }
        /// <summary>
        /// Applies the percentage in Entry_Iskonto to the parsed subtotal plus KDV and subtracts it
        /// from gnlToplam. Example: 150 and 27 with 10 gives 17.7 off, so the field shows 159.30.
        /// Empty or 0 restores the grand total. Unparsable input is ignored and leaves the previous
        /// value.
        /// </summary>
        private void Entry_Iskonto_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                if (Entry_Iskonto.Text != "0" && Entry_Iskonto.Text != "")
                {

                    decimal iskontoyuzdesi = Convert.ToDecimal(Entry_Iskonto.Text) / 100;
                    decimal iskontoliTutar = (decimal.Parse(Entry_Ara_Toplam.Text) + decimal.Parse(Entry_KDV.Text)) * iskontoyuzdesi;
                    Entry_Genel_Toplam.Text = String.Format("{0:N}", (gnlToplam - iskontoliTutar));
                }
                else
                {

                    Entry_Genel_Toplam.Text = String.Format("{0:N}", gnlToplam);
                }
            }
            catch
            {

            }
        }
        #endregion
        #region VeritabaniTemizle
        /// <summary>
        /// Loads the first local settings record by its ID and blanks the customer, stock, unit,
        /// cost-centre, staff and barcode fields. It resets tax to 0, the warehouse to 1 and the
        /// waybill flag to empty. Connection and login fields are left untouched.
        /// </summary>
        private async void VeritabaniTemizle()
        {

            var ayasrlar = await App.Database.VerileriGetirAsync();
            var deger = await App.Database.IDileGetirAsync(ayasrlar.First().ID);
            deger.CariAdi = "";
            deger.CariKodu = "";
            deger.CariBakiye = "";
            deger.CariTelefon = "";
            deger.StokAdi = "";
            deger.StokKodu = "";
            deger.Birim = "";
            deger.BirimFiyati = "";
            deger.SorM_Adi = "";
            deger.SorM_Kodu = "";
            deger.Personel_Adi = "";
            deger.Personel_Kodu = "";
            deger.Barkodu = "";
            deger.Vergi = 0;
            deger.depoID = 1;
            deger.depoAdi = "";
            deger.Irsaliyemi = "";
            // Pending stock rows are deleted before the blanked record is saved.
            await App.Database.IslemStoklariniSil();
            await App.Database.KaydetAsync(deger);
        }
        #endregion
    }
}
