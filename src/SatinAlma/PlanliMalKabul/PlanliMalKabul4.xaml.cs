/*
 * Shows the money totals for a list of received stock lines and, on confirmation, posts them to a
 * remote web API whose address comes from the stored connection settings. The constructor starts a
 * session check, fills the subtotal, tax and grand total from the passed list and from
 * PlanliMalKabul3's accumulated tax, and wires the buttons. Confirming reads the first settings
 * row from App.Database. It then posts either one current-account record with per-line tax buckets
 * or a dispatch-note detail call, then one stock movement per line with a nonzero completed
 * quantity, then the document notes. Each of these uses only the first entry of
 * PlanliMalKabul2.sayfa_bilgileri. A successful save or a confirmed exit clears the shared static
 * lists, resets the settings row and returns to the root page.
 */
using DranoTor.Modull;
using DranoTor.SatinAlma.PlanliMalKabul;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Plugin.Connectivity;
using System.Diagnostics;
namespace DranoTor.SatinAlma.PlanliMalKabul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliMalKabul4 : ContentPage
    {
        public List<Siparis_Model> veriler;
        public static List<UrunEklemeClass> urunListesi = new List<UrunEklemeClass>();

        public string donen_guid_degeri = "";
        public static string sayfa_adii = "";
        public static string gelen_sayfa_adi = "";

        public static string yenisiparis;
        public static string Iskontor;
        public static string yeniurun;
        public double top_tutar = 0;
        public decimal? gnlToplam = 0;
        public ArrayList deneeme = new ArrayList();
        /// <summary>
        /// Holds the list passed to the constructor; the confirm step iterates it, and it is
        /// cleared after a successful save or a confirmed exit.
        /// </summary>
        public List<Stoklar> _veriler2 = new List<Stoklar>();
        public ArrayList stoklar = new ArrayList();

        public PlanliMalKabul4(List<Stoklar> list)
        {
            InitializeComponent();
            // Kontrol is async void and is not awaited, so the totals are filled and the handlers
            // wired while the session check may still be running.
            Kontrol();
            _veriler2 = list;
            Hesaplama_Plansiz(list);
            BtnOnay.Clicked += BtnOnay_Clicked;
            BtnCikiss.Clicked += BtnCikiss_Clicked;
            BtnIptal.Clicked += BtnIptal_Clicked;
        }

        /// <summary>
        /// When offline this only warns and returns. Otherwise it fetches the user record and
        /// compares its OnlineKod with the stored one, ending the process on a mismatch. Any
        /// request, parse or empty-table failure is swallowed by the empty catch.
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
                try
                {
                var liste = await App.Database.VerileriGetirAsync();

                HttpClient userPost = new HttpClient();

                userPost.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Host and port are decrypted from the first stored settings row; login name and
                // password travel as query parameters.
                string POSTWEBSERVİS_ADRESİ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/"
                    + "?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var response_2 = await userPost.GetStringAsync(POSTWEBSERVİS_ADRESİ);
                var UserName_2 = JsonConvert.DeserializeObject<KullaniciModel>(response_2);


                // The process is killed only when the decrypted host differs from this literal and
                // the server's OnlineKod differs from the stored one.
                if ((Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10") && (UserName_2.OnlineKod != liste.First().OnlineKod))
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    Process.GetCurrentProcess().Kill();
                }
                }
                catch { }
            }

        }

        private async void BtnOnay_Clicked(object sender, EventArgs e)
        {
            // The button is re-enabled on the success path and in the catch, but not when the
            // empty-subtotal warning is shown.
            BtnOnay.IsEnabled = false;
            UserDialogs.Instance.ShowLoading("İşlem kaydediliyor...", MaskType.Gradient);
            var liste = await App.Database.VerileriGetirAsync();
            var stokWebService = liste.First().WebService;
            // Compares against the text Hesaplama_Plansiz writes for a zero subtotal with the "N"
            // format in a culture that uses a comma decimal separator.
            if (Entry_Ara_Toplam.Text == "0,00")
            {
                await DisplayAlert("UYARI", "Lütfen Stok Ekleyin", "TAMAM");
                UserDialogs.Instance.HideLoading();
            }
            else
            {
                // One bucket per server tax code "1" to "4", accumulating Tutar times 0, 1, 8 or
                // 18 percent. For example, a line with Tutar 200 and code "3" adds 200*8/100 = 16
                // to cha_vergi3. Any other code adds nothing.
                double cha_vergi1 = 0, cha_vergi2 = 0, cha_vergi3 = 0, cha_vergi4 = 0;

                string fat_uuid = "";
                string POSTWEBSERVİS_ADRESİ = "";
                // This single client is shared by the account record, dispatch detail and stock
                // movement calls.
                HttpClient tetsClient3 = new HttpClient();
                tetsClient3.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                
                    string evraktip;
                    try
                {
                    var listele = await App.Database.VerileriGetirAsync();
                    // Irsaliyemi is stored as text. Only exactly "false" takes the account-record
                    // branch, while the stock movement below uses type 13 only for exactly "true";
                    // an empty value therefore takes the dispatch branch yet posts type 3
                    // movements.
                    if (listele.First().Irsaliyemi == "false")
                    {
                        foreach (var item in _veriler2)
                        {

                            string net = null;
                            HttpClient client2 = new HttpClient();
                            client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                            // One request per stock line fetches that stock's tax code.
                            POSTWEBSERVİS_ADRESİ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/ToptanVergi/?stokKodu=" + item.kod + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                            net = await client2.GetStringAsync(POSTWEBSERVİS_ADRESİ);
                            // Backslashes and quotes become spaces before trimming, so a JSON
                            // string reply like "3" becomes the bare 3 compared below.
                            net = net.Replace("\\", " ");
                            net = net.Replace('"', ' ');
                            net = net.Trim();
                            if (net == "1")
                            {
                                cha_vergi1 = cha_vergi1 + item.Tutar * 0 / 100;
                            }
                            else if (net == "2")
                            {
                                cha_vergi2 = cha_vergi2 + item.Tutar * 1 / 100;
                            }
                            else if (net == "3")
                            {
                                cha_vergi3 = cha_vergi3 + item.Tutar * 8 / 100;
                            }
                            else if (net == "4")
                            {
                                cha_vergi4 = cha_vergi4 + item.Tutar * 18 / 100;
                            }
                        }
                        // Fixed to "0" for the account record; later reused to carry the document
                        // sequence.
                        evraktip = "0";
                        foreach (var item3 in PlanliMalKabul2.sayfa_bilgileri)
                        {
                            HttpClient client10 = new HttpClient();
                            client10.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                            
                            string sayi;
                            SprModell gelenVeriler = (SprModell)item3;
                            POSTWEBSERVİS_ADRESİ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariHesapSonEvrakNo/?evrakTip=0&evraknoSeri=" + (gelenVeriler.EvrakSeri) + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                            var response4 = await client10.GetStringAsync(POSTWEBSERVİS_ADRESİ);
                            // Quotes become spaces, which Convert.ToInt32 tolerates as surrounding
                            // whitespace. For example, a reply of "57" with quotes yields 57.
                            // Non-numeric text throws and lands in the outer catch.
                            sayi = Convert.ToInt32((response4).ToString().Replace('"', ' ')).ToString();
                            // Meblag is the displayed subtotal text, not the grand total or the
                            // discounted amount; tax buckets are formatted with the current
                            // culture.
                            POSTWEBSERVİS_ADRESİ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariHesapHareketleriKayit/?CariKod=" + listele.First().CariKodu + "&Tarih=" + gelenVeriler.Tarih.ToString() + "&Evraktip=" + evraktip + "&Meblag=" + Entry_Ara_Toplam.Text + "&DovizKur=1&Aciklama=&EvrakNoSeri=" + gelenVeriler.EvrakSeri + "&EvrakNoSira=" + sayi + "&CariCinsi=6&CariTip=1&BelgeTarihi=" + gelenVeriler.Tarih.ToString() + "&ChaDCins=0&ChaKarsiDCinsi=0&Cha_Vergi1=" + cha_vergi1.ToString() + "&Cha_Vergi2=" + cha_vergi2.ToString() + "&Cha_Vergi3=" + cha_vergi3.ToString() + "&Cha_Vergi4=" + cha_vergi4.ToString() + "&NormalIade=0&HareketGuid=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                            // The trimmed reply becomes fat_uuid, which is passed to every stock
                            // movement below; on the dispatch branch it stays empty.
                            fat_uuid = await tetsClient3.GetStringAsync(POSTWEBSERVİS_ADRESİ);
                            fat_uuid = fat_uuid.Replace('"', ' ');
                            fat_uuid = fat_uuid.Trim();
                            // The break limits this step to the first page entry.
                            break;
                        }


                    }
                    else
                    {
                        foreach (var item3 in PlanliMalKabul2.sayfa_bilgileri)
                        {
                            SprModell gelenVeriler = (SprModell)item3;
                            // Uses the entry's existing sequence number; the reply is not read.
                            POSTWEBSERVİS_ADRESİ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/EIrsaliyeDetayEkle/?&evrakTip=13&evrakNoSeri=" + gelenVeriler.EvrakSeri + "&evrakNoSira=" + gelenVeriler.EvrakSira.ToString() + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                            var response5 = await tetsClient3.GetStringAsync(POSTWEBSERVİS_ADRESİ);

                            break;
                        }


                    }
                  
                    string Tp;
                    string Sm;
                    foreach (var item4 in PlanliMalKabul2.sayfa_bilgileri)
                    {
                        SprModell gelenVeriler = (SprModell)item4;
                        // evraktip now carries the entry's sequence number and is sent as
                        // sth_evraknoSira.
                        evraktip = gelenVeriler.EvrakSira.ToString();
                        foreach (var item in _veriler2)
                        {
                            // Lines whose completed quantity is zero get no stock movement.
                            if (item.tamamlananmiktar != 0)
                            {

                                // A null BelgeNo becomes empty because it is passed to
                                // Uri.EscapeDataString, which does not accept null.
                                string belgeNo = gelenVeriler.BelgeNo ?? "";
                                Sm = liste.First().SorM_Kodu;
                                Tp = liste.First().Personel_Kodu;

                                string hareketguid = "";
                                string depono = (liste.First().depoID).ToString();

                                // Evraktip is 13 when Irsaliyemi is "true", otherwise 3. An empty
                                // or null LotNo is sent as "0". The settings row's depot id fills
                                // the depot, entry-depot and exit-depot parameters. Iskonto is the
                                // raw entry text.
                                POSTWEBSERVİS_ADRESİ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketKaydet/?DBCno=0&Tarih=" + gelenVeriler.Tarih + "&DBCno=0&StokKod=" + item.kod + "&PartiKodu=" + item.PartiKodu + "&LotNo=" + (item.LotNo != null && item.LotNo != "" ? item.LotNo : "0") + "&Evraktip=" + (listele.First().Irsaliyemi == "true" ? 13 : 3) + "&Miktar=" + item.tamamlananmiktar.ToString() + "&NormalIade=0&EvrakNoSeri=" + gelenVeriler.EvrakSeri + "&EvrakNoSira=" + gelenVeriler.EvrakSira.ToString() + "&Cins=0&Tip=0&CariKodu=" + gelenVeriler.CariKod + "&BelgeNo=" + Uri.EscapeDataString(belgeNo) + "&OdemeOP=0&DepoNo=" + depono + "&SrmMerkezi=" + gelenVeriler.SorumluMerkezi + "&GirisDepoId=" + depono + "&CikisDepoId=" + depono + "&Tutar=" + item.Tutar + "&siparistipi=planli" + "&Iskonto=" + Entry_Iskonto.Text + "&HareketGuid=" + hareketguid + "&sth_evraknoSira=" + evraktip + "&fat_uuid=" + fat_uuid + "";
                                POSTWEBSERVİS_ADRESİ = POSTWEBSERVİS_ADRESİ + "&SiparisGuid=" + item.Guid + "&PlasiyerKodu=" + Tp + "" +
                                    "&user=" + liste.First().login_kul_adi + "" + "&sifre=" + liste.First().login_sifre + "";
                                // HareketGuid is sent empty for each line.
                                hareketguid = await tetsClient3.GetStringAsync(POSTWEBSERVİS_ADRESİ);

                            }
                        }
                      
                        // Notes are saved in their own try, so a failure here is swallowed and the
                        // save still reports success.
                        try
                        {
                            HttpClient client7 = new HttpClient();
                            client7.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                            string aciklama1 = "", aciklama2 = "", aciklama3 = "";
                            // Null note entries become empty strings because Uri.EscapeDataString
                            // does not accept null.
                            aciklama1 = (EntryAciklama1.Text == null ? "" : EntryAciklama1.Text);
                            aciklama2 = (EntryAciklama2.Text == null ? "" : EntryAciklama2.Text);
                            aciklama3 = (EntryAciklama3.Text == null ? "" : EntryAciklama3.Text);

                            POSTWEBSERVİS_ADRESİ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/EvrakAciklamaEvrakNo/?evrakseri=" + gelenVeriler.EvrakSeri + "" +
                                "&user=" + liste.First().login_kul_adi + "" + "&sifre=" + liste.First().login_sifre + "";
                            // The reply text is passed unchanged as evraksira in the next call.
                            var response3 = await client7.GetStringAsync(POSTWEBSERVİS_ADRESİ);
                            POSTWEBSERVİS_ADRESİ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/EvrakAciklamaEklemePro/?evraktip=" + (listele.First().Irsaliyemi == "true" ? 13 : 3) + "" +
                                "&evrakseri=" + gelenVeriler.EvrakSeri + "&evraksira=" + response3 + "&acik1=" + Uri.EscapeDataString(aciklama1) + "&acik2=" + Uri.EscapeDataString(aciklama2) + "" +
                                "&acik3=" + Uri.EscapeDataString(aciklama3) + "" + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                            var response2 = await client7.GetStringAsync(POSTWEBSERVİS_ADRESİ);
                        }
                        catch { }
                        // Only the first page entry is processed.
                        break;
                    }

                 
                    await DisplayAlert("Uyarı", "Kaydedildi", "TAMAM");
                    // Resetting the shared PlanliMalKabul3 list and tax totals makes the next
                    // receipt start from zero.
                    _veriler2.Clear();
                    PlanliMalKabul3.stokList.Clear();
                    PlanliMalKabul3.toplamvergi = 0;
                    PlanliMalKabul3.liste_satir_vergi = 0;
                    // VeritabaniTemizle is async void and not awaited, so navigation can start
                    // before the settings row is saved.
                    VeritabaniTemizle();
                    BtnOnay.IsEnabled = true;
                    UserDialogs.Instance.HideLoading();
                    await Navigation.PopToRootAsync();
                }
                catch (Exception ex)
                {
                    // Requests that completed before the exception are not undone; the button is
                    // re-enabled so the user can retry.
                    BtnOnay.IsEnabled = true;
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Uyarı", ex.Message, "TAMAM");
                }
               
            }


        }


        private async void BtnCikiss_Clicked(object sender, EventArgs e)
        {
            // Routes the exit button through the same confirmation prompt as BackButtonPressed.
            await BackButtonPressed();

        }
        private async void BtnIptal_Clicked(object sender, EventArgs e)
        {
            // Pushes a new PlanliMalKabul3 on top of this page instead of popping back; _veriler2
            // and the static lists are kept.
            await Navigation.PushAsync(new PlanliMalKabul3());
        }
        public async Task BackButtonPressed()
        {


            // Answering no leaves the page and all data untouched.
            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
            {
                _veriler2.Clear();
                VeritabaniTemizle();
                await Navigation.PopToRootAsync();
            }
        }
        /// <summary>
        /// Loads the settings row by the first row's ID, blanks the customer, stock, staff and
        /// other selection fields, sets the tax to 0 and the depot id to 1, and saves it. The
        /// emptied Irsaliyemi sends the next confirm into the dispatch branch unless it is set
        /// again.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            var liste = await App.Database.VerileriGetirAsync();

            var Ayar = await App.Database.IDileGetirAsync(liste.First().ID);
            Ayar.CariAdi = "";
            Ayar.CariKodu = "";
            Ayar.CariBakiye = "";
            Ayar.CariTelefon = "";
            Ayar.StokAdi = "";
            Ayar.StokKodu = "";
            Ayar.Birim = "";
            Ayar.BirimFiyati = "";
            Ayar.SorM_Adi = "";
            Ayar.SorM_Kodu = "";
            Ayar.Personel_Adi = "";
            Ayar.Personel_Kodu = "";
            Ayar.Barkodu = "";
            Ayar.Vergi = 0;
            Ayar.depoID = 1;
            Ayar.depoAdi = "";
            Ayar.Irsaliyemi = "";
            await App.Database.KaydetAsync(Ayar);
        }
        /// <summary>
        /// Each double Tutar is converted to text and parsed as a decimal under the current
        /// culture. For example, lines of 100.5 and 49.5 give a subtotal of 150; with
        /// PlanliMalKabul3.toplamvergi at 27, the grand total and gnlToplam become 177.
        /// </summary>
        void Hesaplama_Plansiz(List<Stoklar> list)
        {
            decimal? topla = 0;
            foreach (var item in list)
            {

                string miktar = item.ad;
                double toplam = item.Tutar;
                decimal? fiyat = decimal.Parse(toplam.ToString());
                topla = topla + fiyat;
            }
            // The "N" format adds group separators and two decimals, which the discount handler
            // parses back.
            Entry_Ara_Toplam.Text = string.Format("{0:N}", topla);

            Entry_KDV.Text = string.Format("{0:N}", PlanliMalKabul3.toplamvergi);
            Entry_Genel_Toplam.Text = string.Format("{0:N}", topla + PlanliMalKabul3.toplamvergi);
            gnlToplam = topla + PlanliMalKabul3.toplamvergi;
        }

        /// <summary>
        /// Treats the entry as a percentage of subtotal plus tax. For example, a subtotal of 150
        /// and tax of 27 with 10 entered gives 177*0.10 = 17.7, so the grand total shows 159.3
        /// formatted. An empty entry or "0" restores gnlToplam. Parse failures are swallowed and
        /// leave the previous total shown.
        /// </summary>
        private void Entry_Iskonto_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if ((Entry_Iskonto.Text != "0") && (Entry_Iskonto.Text != ""))
                {
                    decimal iskonto = Convert.ToDecimal(Entry_Iskonto.Text) / 100;
                    decimal iskonto2 = (decimal.Parse(Entry_Ara_Toplam.Text) + decimal.Parse(Entry_KDV.Text)) * iskonto;
                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam - iskonto2);
                }
                else
                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam);
            }
            catch
            {
            }

        }
    }
}
