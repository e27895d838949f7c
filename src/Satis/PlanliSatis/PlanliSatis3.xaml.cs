/*
 * Runs the third step of a planned sale: the user picks stock lines from a server-side order and
 * records delivered quantities and prices against them. The order lines come from the
 * SK_StokListesi endpoint into the static stokList, which the ListView shows. Each barcode scan,
 * typed barcode or picker return runs Gelen_Veriler, which looks the item up on the server, writes
 * it into the first local database record and fills the entry fields. Btn_Ekle then moves the
 * typed quantity from remaining to completed on the matching line and adds its tax. Tamamla hands
 * the same stokList to PlanliSatis4.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using System.Net.Http;
using Newtonsoft.Json;
using System.Collections;
using DranoTor.Ortak;
using Plugin.Connectivity;
using DranoTor.QRServis;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace DranoTor.Satis.PlanliSatis
{
    public partial class PlanliSatis3 : ContentPage
    {
        /// <summary>
        /// Last item detail returned by the server lookup in Gelen_Veriler.
        /// </summary>
        public StokDetay StokDetay = new StokDetay();
        public string gelen_birim_degeri = "";
        public string sayfa_adiii = "PlanliSatis3";
        public string gelen_sayfa_adi = "";
        /// <summary>
        /// Tax rate of the current item as a percent string, taken from StokDetay.PerakendeVergi
        /// and read by Vergi_Top.
        /// </summary>
        public string vergi = "";
        public string satir_toplami = "";
        public string barkod_kod = "";
        public string trh = "";
        public ArrayList onceki_Sayfa_bilgileri = new ArrayList();
        /// <summary>
        /// Current lookup mode. The picker buttons, the scanner and barcode entry set it before
        /// Gelen_Veriler runs, and Gelen_Veriler turns it into the StokPartiBarkod query value.
        /// </summary>
        public Enums.StokPartiBarkod StokPartiBarkod;
        public static double liste_adet_tutar;
        public double listedeki_satir_sayisi_toplam_tutar;
        /// <summary>
        /// Static running tax total, shared by every instance of this page. While it is null,
        /// adding a line tax leaves it null, because nullable decimal arithmetic carries null
        /// through.
        /// </summary>
        public static decimal? toplamvergi;
        public static decimal? liste_satir_vergi;
        public bool irsaliyemi = false;
        private string gelenStokKodu = "";
        private string gelenMiktar = "";
        /// <summary>
        /// Static order lines, shared with PlanliSatis4 by reference. The constructor and
        /// Secilen_Stoklar clear it rather than create a new list.
        /// </summary>
        public static List<Modull.Stoklar> stokList;
        private string p_stokKodu = "";
        public double stokMiktari;
        public object gelenBirimFiyat = "";
        private string p_stokBarkod = "";
        /// <summary>
        /// Static last-used codes; only Barkod is assigned here, by the scanner and by barcode
        /// entry.
        /// </summary>
        public static String StokKodu, PartiKodu, Barkod;
        public string gelenEvrakNo = "";
        public string gelenEvrakSeri = "";
        public PlanliSatis3(string ad)
        {
            // Handlers are attached here, once per page instance, so returning to the page through
            // OnAppearing does not attach them again.
            InitializeComponent();
            StokPartiBarkod = Enums.StokPartiBarkod.Stok;
            EntryBarkodu.Focus();
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";
            BtnListele_StokKodu.Clicked += BtnListele_StokKodu_Clicked;
            BtnListele_StokAdi.Clicked += BtnListele_StokAdi_Clicked;
            BtnListele_Parti.Clicked += BtnListele_Parti_Clicked;
            Temizle();
            gelen_sayfa_adi = ad;
            Liste_stoklar.ItemsSource = null;
            // Empties the shared order list so lines from an earlier page instance are not shown
            // before Secilen_Stoklar reloads them.
            stokList.Clear();
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;
        }

        /// <summary>
        /// Sets Parti mode before opening the lot picker, so the Gelen_Veriler run on return sends
        /// StokPartiBarkod=1. The picker gets the typed lot and stock code as filters.
        /// </summary>
        private async void BtnListele_Parti_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = Enums.StokPartiBarkod.Parti;
            await Navigation.PushAsync(new Partiler(EntryParti.Text, EntryStokKodu.Text));
        }

        /// <summary>
        /// Sets Stok mode (query value 0) and opens the stock picker filtered by the typed stock
        /// code.
        /// </summary>
        private void BtnListele_StokKodu_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = Enums.StokPartiBarkod.Stok;
            Navigation.PushAsync(new Ortak.Stoklar(EntryStokKodu.Text, ""));
        }

        /// <summary>
        /// Opens the same stock picker, filtered by the typed stock name instead.
        /// </summary>
        private void BtnListele_StokAdi_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = Enums.StokPartiBarkod.Stok;
            Navigation.PushAsync(new Ortak.Stoklar(EntryStokAdi.Text, ""));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Kontrol, Gelen_Veriler and Secilen_Stoklar are async void and are not awaited, so
            // their network calls overlap. Because this runs on every appearance, coming back from
            // a picker reloads the order list, and Secilen_Stoklar resets completed quantities to
            // zero.
            Kontrol();
            EntryBarkodu.Focus();
            Gelen_Veriler();
            Secilen_Stoklar();
        }

        /// <summary>
        /// Fetches item details for the code, lot or barcode stored in the first local record and
        /// writes the result back into that record and the entry fields.
        /// </summary>
        private async void Gelen_Veriler()
        {
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Clear);
            try
            {
                var liste = await App.Database.VerileriGetirAsync();

                // The lookup runs only if the local record has a stock code or the barcode field
                // holds text. Otherwise nothing is fetched and the barcode field is just cleared.
                if (liste.First().StokKodu != null && liste.First().StokKodu != ""
                    || EntryBarkodu.Text != null && EntryBarkodu.Text != "")
                {
                    // Maps the mode to the numeric search type: Stok 0, Parti 1, Barkod 2. Any
                    // other value keeps 0.
                    var aramaTipi = 0;
                    switch (StokPartiBarkod)
                    {
                        case Enums.StokPartiBarkod.Stok:
                            aramaTipi = 0;
                            break;

                        case Enums.StokPartiBarkod.Parti:
                            aramaTipi = 1;
                            break;

                        case Enums.StokPartiBarkod.Barkod:
                            aramaTipi = 2;
                            break;

                        default:
                            break;
                    }

                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Server host and port are stored encrypted and decrypted per call. An empty
                    // LotNo is sent as "0", and only the barcode is URI-escaped.
                    var requestURI = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) +
                                     "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/" +
                                     "?StokKodu=" + liste.First().StokKodu + "" +
                                     "&PartiKodu=" + liste.First().PartiKodu + "" +
                                     "&LotNo=" + ((liste.First().LotNo != null && liste.First().LotNo != "") ? liste.First().LotNo : "0") + "" +
                                     "&Barkod=" + Uri.EscapeDataString(liste.First().Barkodu ?? "") + "" +
                                     "&StokPartiBarkod=" + aramaTipi + "" +
                                     "&user=" + liste.First().login_kul_adi + "" +
                                     "&sifre=" + liste.First().login_sifre + "";

                    var stoklar = await client.GetStringAsync(requestURI);

                    StokDetay = JsonConvert.DeserializeObject<StokDetay>(stoklar);
                    // Maps the server tax code to a percent: 1 gives "0", 2 gives "1", 3 gives
                    // "8", 4 gives "18", and any other value gives "26".
                    vergi = StokDetay.PerakendeVergi == 1 ? "0" : StokDetay.PerakendeVergi == 2 ? "1" : StokDetay.PerakendeVergi == 3 ? "8" : StokDetay.PerakendeVergi == 4 ? "18" : "26";

                    var dbveri = await App.Database.IDileGetirAsync(liste.First().ID);

                    // Only a barcode lookup copies server fields into the local record, and only
                    // the non-null ones. In Stok and Parti mode the record is saved unchanged.
                    switch (StokPartiBarkod)
                    {
                        case Enums.StokPartiBarkod.Barkod:
                            if (StokDetay.PartiKodu != null)
                            {
                                dbveri.PartiKodu = StokDetay.PartiKodu;
                            }
                            if (StokDetay.LotNo != null)
                            {
                                dbveri.LotNo = StokDetay.LotNo;
                            }
                            if (StokDetay.Kodu != null)
                            {
                                dbveri.StokKodu = StokDetay.Kodu;
                            }
                            if (StokDetay.Adi != null)
                            {
                                dbveri.StokAdi = StokDetay.Adi;
                            }
                            if (StokDetay.KalanMiktar != null)
                            {
                                dbveri.Miktar = StokDetay.KalanMiktar.ToString();
                            }
                            if (StokDetay.BIRIM_1_AD != null)
                            {
                                dbveri.Birim = StokDetay.BIRIM_1_AD;
                            }
                            break;

                        case Enums.StokPartiBarkod.Stok:
                            break;

                        case Enums.StokPartiBarkod.Parti:
                            break;

                        default:
                            break;
                    }

                    await App.Database.KaydetAsync(dbveri);
                    // The record is read again after saving, so the entry fields show what was
                    // stored rather than the raw response.
                    liste = await App.Database.VerileriGetirAsync();
                    EntryStokAdi.Text = (liste.First().StokAdi);
                    EntryStokKodu.Text = (liste.First().StokKodu);
                    // Shows lot code and lot number joined by a dash. Lot "P1" with no number
                    // shows "P1-", and neither shows "-".
                    EntryParti.Text = ((liste.First().PartiKodu != null && liste.First().PartiKodu != "" ? liste.First().PartiKodu : "") + "-" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : ""));
                    Entry_Miktar.Text = (liste.First().Miktar);
                    Stok_Listesi();
                }
            }

            catch
            {
                // Any failure in the lookup, including an empty local table, only hides the
                // spinner. No message is shown.
                UserDialogs.Instance.HideLoading();
            }

            UserDialogs.Instance.HideLoading();
            // The barcode field is cleared on both success and failure, ready for the next scan.
            EntryBarkodu.Text = "";
            EntryBarkodu.Focus();
        }

        /// <summary>
        /// Stops with an alert when offline. Otherwise it asks the server for the account's
        /// OnlineKod and compares it with the local one.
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
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var requestURI = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) +
                                 "/api/EkoYeni/YetkiKisimVeritabani3/" +
                                 "?user=" + liste.First().login_kul_adi + "" +
                                 "&sifre=" + liste.First().login_sifre + "";
                var stokimi = await client.GetStringAsync(requestURI);
                var yetkiModel = JsonConvert.DeserializeObject<KullaniciModel>(stokimi);

                // A mismatch means another device has logged in to the account: the user is warned
                // and the process is killed. The check is skipped when the decrypted host equals
                // one fixed value.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && yetkiModel.OnlineKod != liste.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                }
                catch
                {
                    // Any failure here, including a bad response, shows only a generic error
                    // alert.
                    await DisplayAlert("UYARI", "HATA", "TAMAM");
                }
            }
        }

        private async void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            // Passes the shared list itself, so PlanliSatis4 sees the completed quantities and
            // totals set by Btn_Ekle.
            await Navigation.PushAsync(new PlanliSatis4(stokList));
        }
        /// <summary>
        /// Checks the input, then books the typed quantity against the order line whose kod equals
        /// the stock code field.
        /// </summary>
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            // Rejects an empty quantity or the literal "0". Values such as "0.0" pass this check.
            if (Entry_Miktar.Text.Trim() == "" || Entry_Miktar.Text.Trim() == "0")
            {
                await DisplayAlert("UYARI", "Miktar giriniz.", "TAMAM");
                return;
            }
            // Both quantity and unit price must parse as double. A missing price field fails this
            // check.
            if (!double.TryParse(Entry_Miktar.Text.Trim(), out _) || !double.TryParse(Entry_Brm_Fiyat.Text?.Trim(), out _))
            {
                await DisplayAlert("UYARI", "Geçerli bir miktar ve birim fiyat giriniz.", "TAMAM");
                return;
            }
            // Items not in the loaded order cannot be added, even if the server lookup found them.
            var t = stokList.FirstOrDefault(x => x.kod == EntryStokKodu.Text);
            if (t == null)
            {
                await DisplayAlert("UYARI", "Stok listesinde olmayan bir ürün eklenemez.", "TAMAM");
                return;
            }
            else if (t.kalanmiktar < double.Parse(Entry_Miktar.Text.Trim()))
            {
                await DisplayAlert("UYARI", "Miktar kalan miktardan fazla olamaz.", "TAMAM");
                return;
            }
            else
            {
                // Example: planned 10, completed 3, entering 4 at price 5 gives completed 7, Tutar
                // 35 and remaining 3. The price replaces the line's earlier price, and Tutar is
                // recomputed over the whole completed amount.
                t.birimfiyat = double.Parse(Entry_Brm_Fiyat.Text.Trim());
                t.tamamlananmiktar = t.tamamlananmiktar + double.Parse(Entry_Miktar.Text.Trim());
                t.Tutar = double.Parse(Entry_Brm_Fiyat.Text) * (t.tamamlananmiktar);
                t.planlananmiktar = t.planlananmiktar;
                t.kalanmiktar = t.planlananmiktar - t.tamamlananmiktar;
                // Tax is added only for the newly entered quantity, so repeated adds build up the
                // tax for each entry.
                Vergi_Top();

                Liste_stoklar.ItemsSource = null;
                // A copy is bound in the list's own order, unsorted, unlike the sorted view set by
                // Secilen_Stoklar.
                Liste_stoklar.ItemsSource = stokList.ToList();

            }

            // Clears code, name, price and quantity, but leaves the lot and barcode fields as they
            // are.
            Temizle();
            EntryStokKodu.Focus();
        }
        private void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        private void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
        /// <summary>
        /// Sets trh from today's short date. Dot-separated day.month.year becomes year-month-day,
        /// and the slash branch assigns a fixed literal instead of the parsed parts.
        /// </summary>
        void Tarih()
        {
            var trh1 = DateTime.Now.ToShortDateString().Split(' ')[0];
            string statusDate = "";
            if (trh1.Contains("/"))
            {
                statusDate = trh1.ToString().Replace("/", "-");
                var splittedDate = statusDate.Split('-');
                trh = "17-07-2019";
            }
            else
            {
                statusDate = trh1.ToString().Replace(".", "-");
                var splittedDate = statusDate.Split('-');
                trh = splittedDate[2] + "-" + splittedDate[1] + "-" + splittedDate[0];
            }
        }
        void Vergi_Top()
        {
            // Line tax = price × quantity × rate / 100. For example, 5 × 4 × 18 / 100 = 3.6, which
            // is added to the static total.
            liste_satir_vergi = decimal.Parse(Entry_Brm_Fiyat.Text) * decimal.Parse(Entry_Miktar.Text.Trim()) * decimal.Parse(vergi.ToString()) / 100;

            toplamvergi = toplamvergi + liste_satir_vergi;
        }
        void Tutar_toplam()
        {
            // Multiplies price, quantity and the unit factor from gelen_birim_degeri, then stores
            // the result formatted with the current culture's number format.
            liste_adet_tutar = (double.Parse(Entry_Brm_Fiyat.Text.Trim()) * double.Parse(Entry_Miktar.Text.Trim()) * double.Parse(gelen_birim_degeri));
            listedeki_satir_sayisi_toplam_tutar = liste_adet_tutar;
            satir_toplami = string.Format("{0:N}", listedeki_satir_sayisi_toplam_tutar);

        }

        /// <summary>
        /// Binds the live static list rather than a copy. Setting null first forces the ListView to
        /// rebind.
        /// </summary>
        void yenile()
        {
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = stokList;
        }

        /// <summary>
        /// Switches to barcode mode, scans through the platform QR service and feeds the result
        /// into the same path as typed barcodes.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            StokPartiBarkod = Enums.StokPartiBarkod.Barkod;
            try
            {
                var result = await DependencyService.Get<IQrScanningService>().ScanAsync();
                if (result != null)
                {
                    var liste = await App.Database.VerileriGetirAsync();
                    var dbveri = await App.Database.IDileGetirAsync(liste.First().ID);
                    // The barcode is stored in the local record before the lookup, because
                    // Gelen_Veriler reads it from there and not from the entry field.
                    dbveri.Barkodu = result;
                    await App.Database.KaydetAsync(dbveri);
                    EntryBarkodu.Text = result;
                    Barkod = result;
                    Gelen_Veriler();
                }
            }
            catch (Exception e1)
            {
                // A cancelled scan returns null and is ignored. Only an exception shows this
                // alert.
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }

        /// <summary>
        /// Asks whether to create the missing item and, if confirmed, opens stock creation with the
        /// typed stock code.
        /// </summary>
        public async Task StokEklemeKisim()
        {
            var confirm = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");
            if (confirm)
            {
                await Navigation.PushAsync(new StokEkleme.StokEkle1(EntryStokKodu.Text));
            }
        }

        private async void EntryBarkodu_Completed(object sender, EventArgs e)
        {
            Barkod = EntryBarkodu.Text;
            var liste = await App.Database.VerileriGetirAsync();
            var dbv = await App.Database.IDileGetirAsync(liste.First().ID);
            // As with scanning, the typed barcode must be saved locally before Gelen_Veriler runs.
            dbv.Barkodu = Barkod;
            await App.Database.KaydetAsync(dbv);

            StokPartiBarkod = Enums.StokPartiBarkod.Barkod;
            Gelen_Veriler();
        }

        private void Temizle()
        {
            EntryStokKodu.Text = "";
            Entry_Brm_Fiyat.Text = "";
            Entry_Miktar.Text = "";
            EntryStokAdi.Text = "";
            EntryStokKodu.Focus();
        }
        /// <summary>
        /// Rebuilds the order lines from the server for the document series and number chosen in
        /// PlanliSatis1, with type and kind both fixed at "0".
        /// </summary>
        private async void Secilen_Stoklar()
        {

            var liste = await App.Database.VerileriGetirAsync();
            var onlinekod = liste.First().WebService;
            var tip = "0";
            var cins = "0";
            // Reads the document identifiers from static fields of PlanliSatis1, so that step must
            // have set them first.
            gelenEvrakNo = PlanliSatis1.evrakNo;
            gelenEvrakSeri = PlanliSatis1.evrakSeri;
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var requestURI = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) +
                                 "/api/EkoYeni/SK_StokListesi/" +
                                 "?tip=" + tip + "" +
                                 "&cins=" + cins + "" +
                                 "&evrakseri=" + gelenEvrakSeri + "" +
                                 "&evraksira=" + gelenEvrakNo + "" +
                                 "&user=" + liste.First().login_kul_adi + "" +
                                 "&sifre=" + liste.First().login_sifre + "";
                var stokimi = await client.GetStringAsync(requestURI);
                var YeniStokList = JsonConvert.DeserializeObject<List<SprModell>>(stokimi);
                // Clearing before filling means every reload starts each line again at zero
                // completed and full remaining.
                stokList.Clear();
                foreach (var item in YeniStokList)
                {
                    Modull.Stoklar s = new Modull.Stoklar();
                    s.ad = item.STOKADI;
                    s.kod = item.STOKKOD;
                    // The price comes as text with a comma decimal and is parsed invariantly, so
                    // "12,50" becomes 12.5.
                    s.birimfiyat = (Convert.ToDouble(item.BIRIMFIYAT.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture));
                    s.planlananmiktar = double.Parse(item.MIKTAR.ToString());
                    s.tamamlananmiktar = double.Parse((0).ToString());
                    // Fresh lines have remaining equal to planned and Tutar 0, since completed
                    // starts at 0.
                    s.kalanmiktar = s.planlananmiktar - s.tamamlananmiktar;
                    s.Tutar = (s.birimfiyat) * (s.tamamlananmiktar);
                    s.Guid = item.SIPARISGUID.ToString();
                    stokList.Add(s);
                }
                Liste_stoklar.ItemsSource = null;
                // The list is displayed sorted by stock code, while stokList keeps the server
                // order.
                Liste_stoklar.ItemsSource = stokList.OrderBy(x => x.kod).ToList();
            }
            catch (Exception e)
            {
                await DisplayAlert("UYARI", "HATA", "TAMAM");
            }
        }
    }
}
