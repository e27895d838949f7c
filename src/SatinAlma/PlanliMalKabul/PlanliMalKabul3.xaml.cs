/*
 * Receives goods against a planned document. On construction it fetches the document's planned
 * stock lines from a web API into stokList and shows them. Each time the page appears it checks
 * connectivity and the login session, builds a date string and loads the currently selected stock.
 * Selections pass through the first Ayar record in the local database: list pages, the scanner and
 * the barcode entry write into it, and Gelen_Veriler queries the server and fills the entries from
 * it. Btn_Ekle books quantity onto a matching line and accumulates tax, and Btn_Tamamla hands
 * stokList to the next page.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using DranoTor.Enums;
using Acr.UserDialogs;

namespace DranoTor.SatinAlma.PlanliMalKabul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliMalKabul3 : ContentPage
    {
        /// <summary>
        /// Records how the current stock was chosen, so Gelen_Veriler knows which request mode to
        /// send. The list buttons, the scanner and the barcode entry each set it before the page
        /// reloads data.
        /// </summary>
        public StokPartiBarkod StokPartiBarkod;
        /// <summary>
        /// Last stock detail returned by the server; its PerakendeVergi code selects the percentage
        /// stored in vergi.
        /// </summary>
        public StokDetay StokDetay = new StokDetay();

        public double listedeki_satir_sayisi_toplam_tutar;
        public bool irsaliyemi = false;
        public double stokMiktari = 0;

        public string gelen_birim_degeri = "";
        public string sayfa_adiii = "PlanliSatis3";
        /// <summary>
        /// Tax percentage as text, set by Gelen_Veriler and parsed as a decimal in Btn_Ekle.
        /// </summary>
        public string vergi = "";
        public string satir_toplami = "";
        public string barkod_kod = "";
        /// <summary>
        /// Date text rebuilt by Tarih each time the page appears.
        /// </summary>
        public string trh = "";
        public ArrayList onceki_Sayfa_bilgileri = new ArrayList();

        string gelenStokKodu = "";
        string gelenMiktar = "";
        string p_stokKodu = "";
        /// <summary>
        /// Unit price read from the Ayar record; typed as object and formatted through ToString.
        /// </summary>
        public object gelenBirimFiyat = "";

        string p_stokBarkod = "";

        /// <summary>
        /// Document number and series, copied from PlanliMalKabul1 in Secilen_Stoklar and sent with
        /// the planned-lines request.
        /// </summary>
        public string gelenEvrakNo = "";
        public string gelenEvrakSeri = "";

        public PlanliMalKabul3()
        {
            InitializeComponent();

            // Lookup starts in stock-code mode until a button, the scanner or the barcode entry
            // changes it.
            StokPartiBarkod = StokPartiBarkod.Stok;

            EntryBarkodu.Focus();

            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";

            BtnListele_StokKodu.Clicked += BtnListele_StokKodu_Clicked;

            BtnListele_StokAdi.Clicked += BtnListele_StokAdi_Clicked;

            BtnListele_Parti.Clicked += BtnListele_Parti_Clicked;

            Btn_Temizle.Clicked += Btn_Temizle_Clicked;

            Btn_Ekle.Clicked += Btn_Ekle_Clicked;

            Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;

            // Not awaited, so the constructor returns before stokList is filled from the server.
            Secilen_Stoklar();
        }

        private async void BtnListele_Parti_Clicked(object sender, EventArgs e)
        {
            // Set before navigating so that when this page reappears after the lot list,
            // Gelen_Veriler sends mode 1.
            StokPartiBarkod = StokPartiBarkod.Parti;
            await Navigation.PushAsync(new Ortak.Partiler(EntryParti.Text,EntryStokKodu.Text));
        }

        private void BtnListele_StokKodu_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            Navigation.PushAsync(new Ortak.Stoklar(EntryStokKodu.Text, ""));
        }

        private void BtnListele_StokAdi_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            Navigation.PushAsync(new Ortak.Stoklar(EntryStokAdi.Text, ""));
        }

        private void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();

            // Passes the same stokList instance, carrying the completed and remaining quantities
            // accumulated by Btn_Ekle.
            Navigation.PushAsync(new PlanliMalKabul4(stokList));
        }

        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            // Rejects a blank or literal "0" quantity; other spellings of zero such as "0.0" pass
            // this check.
            if (Entry_Miktar.Text.Trim() == "" || Entry_Miktar.Text.Trim() == "0")
            {
                await DisplayAlert("UYARI", "Miktar giriniz.", "TAMAM");
                return;
            }
            // Quantity can only be booked onto lines of the planned document, matched by stock
            // code against the entry text.
            var stokListeden = stokList.FirstOrDefault(x => x.kod == EntryStokKodu.Text);

            if (stokListeden == null)
            {
                await DisplayAlert("UYARI", "Stok listesinde olmayan bir ürün eklenemez.", "TAMAM");
                return;
            }

            // Example: planned 10 and completed 4 leave 6 remaining, so entering 7 is refused and
            // 6 is accepted.
            if (stokListeden.kalanmiktar < double.Parse(Entry_Miktar.Text.Trim()))
            {
                await DisplayAlert("UYARI", "Miktar kalan miktardan fazla olamaz.", "TAMAM");
                return;
            }

            if (!double.TryParse(Entry_Brm_Fiyat.Text?.Trim(), out double birimFiyat))
            {
                await DisplayAlert("UYARI", "Birim fiyat giriniz.", "TAMAM");
                return;
            }

            // The entered price replaces the line's price, and Tutar is recomputed over the whole
            // completed quantity, not just this addition. Example: 4 already completed plus 2 more
            // at 5.0 gives a completed quantity of 6 and Tutar 30.
            stokListeden.birimfiyat = birimFiyat;

            stokListeden.tamamlananmiktar = stokListeden.tamamlananmiktar + double.Parse(Entry_Miktar.Text.Trim());

            stokListeden.Tutar = birimFiyat * stokListeden.tamamlananmiktar;

            stokListeden.planlananmiktar = stokListeden.planlananmiktar;
            // Remaining equals planned minus completed, e.g. 10 − 6 = 4.
            stokListeden.kalanmiktar = stokListeden.planlananmiktar - stokListeden.tamamlananmiktar;
            // Tax covers only this addition: price × quantity × rate / 100. For example 5 × 2 × 18
            // / 100 = 1.8, which is then added to the running toplamvergi.
            liste_satir_vergi = decimal.Parse(Entry_Brm_Fiyat.Text) * decimal.Parse(Entry_Miktar.Text.Trim()) * decimal.Parse(vergi) / 100;
            toplamvergi = toplamvergi + liste_satir_vergi;

            // Items are changed in place, so the source is cleared and given a fresh copy to make
            // the view read the rows again.
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = stokList.ToList();

            Temizle();
        }

        private void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Kontrol and Gelen_Veriler are async void and not awaited, so the session check and
            // the data load run concurrently.
            Kontrol();
            Tarih();
            EntryBarkodu.Focus();

            Gelen_Veriler();
        }

        private async void Gelen_Veriler()
        {
            // The overlay is hidden on both the success path and the exception path below.
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Clear);
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                // A server query is made only when Ayar holds a stock code or the barcode entry
                // has text. Otherwise the barcode entry is simply reset.
                if (((liste.First().StokKodu != null && liste.First().StokKodu != "") || (EntryBarkodu.Text != null && EntryBarkodu.Text != "")))
                {
                    int istek = 0;

                    // Maps the lookup mode to the request parameter: Stok 0, Parti 1, Barkod 2.
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Stok:
                            istek = 0;
                            break;

                        case StokPartiBarkod.Parti:
                            istek = 1;
                            break;

                        case StokPartiBarkod.Barkod:
                            istek = 2;
                            break;
                    }

                    HttpClient http = new HttpClient();
                    http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    // Host and port are stored encrypted in Ayar and decrypted here. An empty lot
                    // number is sent as "0", and only the barcode is URL-escaped.
                    var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu=" + liste.First().StokKodu + "&PartiKodu=" + liste.First().PartiKodu + "&LotNo=" + ((liste.First().LotNo != null && liste.First().LotNo != "") ? liste.First().LotNo : "0") + "&Barkod=" + Uri.EscapeDataString(liste.First().Barkodu ?? "") + "&StokPartiBarkod=" + istek + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                    var content = await http.GetStringAsync(url);

                    StokDetay = JsonConvert.DeserializeObject<StokDetay>(content);
                    // Maps the tax code to a percentage: 1→0, 2→1, 3→8, 4→18, and any other
                    // value→26.
                    vergi = StokDetay.PerakendeVergi == 1 ? "0" : StokDetay.PerakendeVergi == 2 ? "1" : StokDetay.PerakendeVergi == 3 ? "8" : StokDetay.PerakendeVergi == 4 ? "18" : "26";

                    Ayar bilgiler = await App.Database.IDileGetirAsync(liste.First().ID);

                    // Only a barcode lookup copies server fields into Ayar; in Stok and Parti
                    // modes the record is saved back unchanged.
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Barkod:
                            // A null server field keeps the value already stored in Ayar.
                            if (StokDetay.PartiKodu != null) { bilgiler.PartiKodu = StokDetay.PartiKodu; }
                            if (StokDetay.LotNo != null) { bilgiler.LotNo = StokDetay.LotNo; }
                            if (StokDetay.Kodu != null) { bilgiler.StokKodu = StokDetay.Kodu; }
                            if (StokDetay.Adi != null) { bilgiler.StokAdi = StokDetay.Adi; }
                            if (StokDetay.KalanMiktar != null) { bilgiler.Miktar = StokDetay.KalanMiktar.ToString(); }
                            if (StokDetay.BIRIM_1_AD != null) { bilgiler.Birim = StokDetay.BIRIM_1_AD; }
                            break;

                        case StokPartiBarkod.Stok:
                            break;
                        case StokPartiBarkod.Parti:
                            break;
                    }

                    await App.Database.KaydetAsync(bilgiler);

                    // The record is read again so the entries show what was actually saved.
                    liste = await App.Database.VerileriGetirAsync();

                    EntryStokAdi.Text = liste.First().StokAdi;
                    EntryStokKodu.Text = liste.First().StokKodu;
                    // Shows the lot as "parti-lot" and keeps the dash when a part is empty, e.g.
                    // "P1-" when there is no lot number.
                    EntryParti.Text = ((liste.First().PartiKodu != null && liste.First().PartiKodu != "") ? liste.First().PartiKodu : "") + "-" + ((liste.First().LotNo != null && liste.First().LotNo != "") ? liste.First().LotNo : "");
                    Entry_Miktar.Text = liste.First().Miktar;

                    // Stok_Listesi then replaces the price and checks that the stock belongs to
                    // the planned list.
                    Stok_Listesi();
                }
            }
            catch
            {
                UserDialogs.Instance.HideLoading();
            }
            // Both paths end here; the barcode entry is cleared and refocused for the next scan.
            UserDialogs.Instance.HideLoading();

            EntryBarkodu.Text = "";
            EntryBarkodu.Focus();
        }

        private async void Kontrol()
        {
            // When offline, only the warning is shown and the session check is skipped.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }

            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                HttpClient http = new HttpClient();
                http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var content = await http.GetStringAsync(url);

                KullaniciModel kul = JsonConvert.DeserializeObject<KullaniciModel>(content);

                // Unless the decrypted host equals this fixed address, a server OnlineKod that
                // differs from the stored one ends the process.
                if ((Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10") && (kul.OnlineKod != liste.First().OnlineKod))
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    return;
                }
            }
            catch (Exception Hata)
            {
                Hata.ToString();
                // The exception text is discarded, and only a generic alert is shown.
                await DisplayAlert("UYARI", "HATA", "TAMAM");
            }
        }

        private void Tutar_toplam()
        {
            // Line amount is price × quantity × gelen_birim_degeri, e.g. 2.5 × 4 × 1 = 10. It is
            // formatted with "N" in the current culture.
            liste_adet_tutar = ((double.Parse(Entry_Brm_Fiyat.Text.Trim())) * (double.Parse(Entry_Miktar.Text.Trim())) * (double.Parse(gelen_birim_degeri)));
            listedeki_satir_sayisi_toplam_tutar = (liste_adet_tutar);

            satir_toplami = String.Format("{0:N}", listedeki_satir_sayisi_toplam_tutar);
        }

        void yenile()
        {
            Liste_stoklar.ItemsSource = null;
            // Assigns stokList itself rather than a copy, unlike the refresh in Btn_Ekle.
            Liste_stoklar.ItemsSource = stokList;
        }

        void Temizle()
        {
            EntryStokKodu.Text = "";
            Entry_Brm_Fiyat.Text = "";
            Entry_Miktar.Text = "";
            EntryStokAdi.Text = "";
            EntryStokKodu.Focus();
        }

        private void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        void Tarih()
        {
            // Takes the current culture's short date and keeps the part before any space.
            string tarih = DateTime.Now.ToShortDateString().Split(' ')[0];

            string degistir = "";

            // Slash-separated dates use invariant day-month-year formatting. Dot-separated parts
            // are reversed, so day.month.year becomes year-month-day, and the two branches give
            // different orders.
            if (tarih.Contains('/'))
            {
                degistir = tarih.ToString().Replace('/', '-');
                var sonuc = degistir.Split('-');
                trh = DateTime.Now.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
            }
            else
            {
                degistir = tarih.ToString().Replace('.', '-');
                var sonuc = degistir.Split('-');
                trh = sonuc[2] + "-" + sonuc[1] + "-" + sonuc[0];
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The mode is set before scanning so the following load requests by barcode.
            StokPartiBarkod = StokPartiBarkod.Barkod;

            try
            {
                var result = await DependencyService.Get<QRServis.IQrScanningService>().ScanAsync();
                // A null result from the scanner leaves everything unchanged.
                if (result != null)
                {
                    List<Ayar> liste = await App.Database.VerileriGetirAsync();

                    Ayar bilgiler = await App.Database.IDileGetirAsync(liste.First().ID);

                    // Stored in Ayar because Gelen_Veriler reads the barcode from the record, not
                    // from the entry.
                    bilgiler.Barkodu = result;

                    await App.Database.KaydetAsync(bilgiler);

                    EntryBarkodu.Text = result;
                    Barkod = result;

                    Gelen_Veriler();
                }
            }
            catch (Exception Hata)
            {
                Hata.ToString();
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }

        /// <summary>
        /// Asks whether to add a new stock and, on yes, opens the add-stock page with the current
        /// stock code.
        /// </summary>
        public async Task StokEklemeKisim()
        {
            bool answer = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");

            if (answer)
            {
                await Navigation.PushAsync(new StokEkleme.StokEkle1(EntryStokKodu.Text));
            }
        }

        private async void EntryBarkodu_Completed(object sender, EventArgs e)
        {
            // Follows the same path as a camera scan: save the barcode to Ayar, switch to barcode
            // mode and reload.
            Barkod = EntryBarkodu.Text;

            List<Ayar> liste = await App.Database.VerileriGetirAsync();

            Ayar bilgiler = await App.Database.IDileGetirAsync(liste.First().ID);

            bilgiler.Barkodu = Barkod;

            await App.Database.KaydetAsync(bilgiler);

            StokPartiBarkod = StokPartiBarkod.Barkod;
            Gelen_Veriler();
        }

        /// <summary>
        /// Fills the entries from Ayar, then checks the stock against the planned lines. If the
        /// stock is not among them, it warns and clears the entries. If it is, the planned line's
        /// price replaces the price taken from Ayar.
        /// </summary>
        private async void Stok_Listesi()
        {
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                try
                {
                    EntryStokAdi.Text = liste.First().StokAdi;
                    gelenStokKodu = liste.First().StokKodu;

                    gelenBirimFiyat = liste.First().BirimFiyati;

                    Entry_Miktar.Text = "0";
                    Entry_Miktar.Text = "";
                    Entry_Brm_Fiyat.Text = String.Format("{0:N}", gelenBirimFiyat.ToString());

                    p_stokKodu = EntryStokAdi.Text;

                    EntryStokKodu.Text = liste.First().StokKodu.ToString();

                    gelenMiktar = stokMiktari.ToString();

                    var stok = stokList.FirstOrDefault(u => u.kod == gelenStokKodu);

                    if (stok == null)
                    {
                        await DisplayAlert("UYARI", "Listede olan ürünleri ekleyebilirsiniz!", "TAMAM");
                        Temizle();
                        return;
                    }
                    else
                    {
                        double bb = stokList.First(x => x.kod == gelenStokKodu).birimfiyat;
                        // Round-trips the double through decimal to format it with "N" in the
                        // current culture.
                        Entry_Brm_Fiyat.Text = String.Format("{0:N}", decimal.Parse(bb.ToString()));
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "");
            }
        }

        /// <summary>
        /// Loads the planned lines of the document chosen on PlanliMalKabul1 and rebuilds stokList
        /// from them.
        /// </summary>
        private async void Secilen_Stoklar()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();

            var webService = liste.First().WebService;

            // Fixed request parameters sent along with the document series and number.
            string tip = "1";
            string Cins = "0";

            gelenEvrakNo = PlanliMalKabul1.evrakNo;
            gelenEvrakSeri = PlanliMalKabul1.evrakSeri;

            try
            {
                HttpClient http = new HttpClient();
                http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/SK_StokListesi/?tip=" + tip + "&cins=" + Cins + "&evrakseri=" + gelenEvrakSeri + "&evraksira=" + gelenEvrakNo + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                var content = await http.GetStringAsync(url);

                // Cleared only after the download succeeds, so a failed request keeps the previous
                // list. A failed deserialization, however, leaves it empty.
                stokList.Clear();

                var StokListe = JsonConvert.DeserializeObject<List<SprModell>>(content);

                foreach (var item in StokListe)
                {
                    Stoklar eklenecekStok = new Stoklar();
                    eklenecekStok.ad = item.STOKADI;
                    eklenecekStok.kod = item.STOKKOD;
                    // A comma in the price is replaced by a dot and the text parsed invariantly,
                    // so "12,50" becomes 12.5.
                    eklenecekStok.birimfiyat = Convert.ToDouble(item.BIRIMFIYAT.Replace(',', '.'), CultureInfo.InvariantCulture);
                    eklenecekStok.planlananmiktar = double.Parse(item.MIKTAR.ToString());
                    // Each line starts with nothing completed, so remaining equals planned and
                    // Tutar is 0.
                    eklenecekStok.tamamlananmiktar = double.Parse(0.ToString());
                    eklenecekStok.kalanmiktar = eklenecekStok.planlananmiktar - eklenecekStok.tamamlananmiktar;
                    eklenecekStok.Tutar = eklenecekStok.birimfiyat * eklenecekStok.tamamlananmiktar;
                    eklenecekStok.Guid = item.SIPARISGUID.ToString();

                    stokList.Add(eklenecekStok);
                }

                Liste_stoklar.ItemsSource = null;
                // The view shows a copy sorted by code, while stokList keeps the server's order.
                Liste_stoklar.ItemsSource = stokList.OrderBy(x => x.kod).ToList();

            }
            catch (Exception Hata)
            {
                Hata.ToString();
                await DisplayAlert("UYARI", "HATA", "TAMAM");
            }
        }
    }
}
