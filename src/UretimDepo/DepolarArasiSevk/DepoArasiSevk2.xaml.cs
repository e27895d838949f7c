/*
 * Drives a transfer-between-warehouses screen. The user picks source and target depots and a stock
 * item, either from picker pages or by typing or scanning a code, then adds lines with a quantity
 * and a unit, and finally completes the transfer. Each added line is kept in the in-memory
 * eklenenler list bound to Liste_stoklar and also stored in App.Database, tagged
 * EkleyenSayfa.DepolarArasiSevk. Completing sends one StokHareketEkle HTTP GET per line. The host,
 * port, depots, stock code and credentials for these requests are read from the first local
 * settings record returned by VerileriGetirAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using DranoTor.Modull;
using Plugin.Connectivity;
using DranoTor.Ortak;
using Syncfusion.SfDataGrid.XForms;

using Newtonsoft.Json;
using DranoTor.Enums;
using Acr.UserDialogs;
using DranoTor.Depolar;
using DranoTor.QRServis;

namespace DranoTor.UretimDepo.DepolarArasiSevk
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepoArasiSevk2 : ContentPage
    {
        public List<VeriModel> birimDegerleri = new List<VeriModel> { };

        public double birim_miktar;
        public string donenKatsayi = "1";
        public string stok_ad = "";
        public string gelen_birim_degeri = "";
        public string gelen_sayfa_adi = "";
        public string brim_adi = "";
        public string tarihh = "";
        /// <summary>
        /// Records which depot picker was opened last: "kaynak" for the source, "hedef" for the
        /// target.
        /// </summary>
        public string giden = "";
        public string depo1 = "";
        public string depoId1 = "", depoId2 = "", depoIddd2 = "";
        public string depo2 = "";
        public string stk_barcode_stok_adi = "";
        public string terminal_serisi = "";
        public string barkod_kod = "";
        /// <summary>
        /// Lookup mode: Stok when the stock picker is used, Parti for the parti picker, and Barkod
        /// when the code is typed or scanned.
        /// </summary>
        public StokPartiBarkod StokPartiBarkod;
        /// <summary>
        /// Lines added during this session. Each one is also a row in the local database, and
        /// yenile rebinds this list to Liste_stoklar.
        /// </summary>
        public List<Siparis_Model> eklenenler = new List<Siparis_Model> { };

        public string trh = "";
        /// <summary>
        /// Starts non-null, so the null check in Btn_Ekle_Clicked passes unless it is reassigned to
        /// null. Its PartiDetayTakibiVar flag decides whether a parti code is required.
        /// </summary>
        public StokDetay StokDetay = new StokDetay { };
        /// <summary>
        /// ad is stored in gelen_sayfa_adi. The stock and depot picker buttons clear it again
        /// before navigating away. Btn_temizle and Btn_Temizle are separate buttons with separate
        /// handlers.
        /// </summary>
        public DepoArasiSevk2(string ad)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            InitializeComponent();
            Liste_stoklar.ItemsSource = null;
            gelen_sayfa_adi = ad;
            Entry_kodu.Focus();
            Btn_Stok_Sec.Clicked += Btn_Stok_Sec_Clicked;
            Btn_PartiKodu.Clicked += Btn_PartiKodu_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;
            Btn_temizle.Clicked += Btn_temizle_Clicked;
            BtnKaynakDepo.Clicked += BtnKaynakDepo_Clicked;
            BtnHedefDepo.Clicked += BtnHedefDepo_Clicked;
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;

            Pckr_Tarih.Date = DateTime.Now;
            // The yyyyMMdd form is the one sent as the Tarih parameter. Pckr_Tarih_DateSelected
            // keeps it in step with the picker.
            tarihh = DateTime.Now.Date.ToString("yyyyMMdd");

        }
        /// <summary>
        /// Clears only after the user picks "Temizle". It then reloads the list from database rows
        /// tagged DepolarArasiSevk, so any rows still stored after the clearing calls reappear.
        /// </summary>
        private async void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            var answer = await DisplayActionSheet("Temizleme", "Kapat", null, "Vazgeç", "Temizle");
            if (answer == "Temizle")
            {
                eklenenler = new List<Siparis_Model> { };
                Temizle();
                VeritabaniTemizle();
                await StoklariSil();
                Liste_stoklar.ItemsSource = null;
                var liste = await App.Database.IslemStoklariniGetir();
                eklenenler = liste.Where(x => x.EkleyenSayfa == EkleyenSayfa.DepolarArasiSevk).ToList();
                Liste_stoklar.ItemsSource = eklenenler;
            }
        }
        private void BtnHedefDepo_Clicked(object sender, EventArgs e)
        {
            giden = "hedef";
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depo2());
        }

        private void BtnKaynakDepo_Clicked(object sender, EventArgs e)
        {
            giden = "kaynak";
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depos());
        }
        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }
        /// <summary>
        /// This is async void, so OnAppearing does not wait for it. Any network or parsing
        /// exception is swallowed and the session check is skipped.
        /// </summary>
        private async void Kontrol()
        {
            try
            {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                var liste = await App.Database.VerileriGetirAsync();
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + UrlDeger(liste.First().login_kul_adi) + "&sifre=" + UrlDeger(liste.First().login_sifre);
                var content = await httpClient.GetStringAsync(url);
                KullaniciModel di = JsonConvert.DeserializeObject<KullaniciModel>(content);
                // Ends the process when the server's OnlineKod differs from the stored one, unless
                // the decrypted host equals this fixed address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && di.OnlineKod != liste.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Converts any value to text, turning null into "", and percent-escapes it for a query
        /// string. For example, "a b&amp;c" becomes "a%20b%26c".
        /// </summary>
        private static string UrlDeger(object deger)
        {
            return Uri.EscapeDataString(Convert.ToString(deger) ?? "");
        }
        /// <summary>
        /// This runs again each time a picker page is popped. The session check, date, document
        /// number and incoming-data reload therefore repeat, and the async void calls may finish in
        /// any order.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Kontrol();
            Entry_kodu.Focus();
            Tarih();
            EvrakNoSon();
            Gelen_Veriler();
        }
        /// <summary>
        /// Asks the server for the next document number in the terminal series. The
        /// tip/cins/evrakTip values 2/6/2 match the constants that Btn_Tamamla_Clicked sends.
        /// Failures leave EntryEvrakNo unchanged.
        /// </summary>
        private async void EvrakNoSon()
        {
            try
            {
                var veriler = await App.Database.VerileriGetirAsync();
                string tip = "2";
                string cins = "6";
                string evrakTip = "2";
                terminal_serisi = veriler.First().TerminalSeri ?? "";
                EntryEvrakTip.Text = terminal_serisi;
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=" + UrlDeger(tip) + "&cins=" + UrlDeger(cins) + "&evrakTip=" + UrlDeger(evrakTip) + "&evraknoSeri=" + UrlDeger(terminal_serisi) + "&evraknoSira=" + "" + "&user=" + UrlDeger(veriler.First().login_kul_adi) + "&sifre=" + UrlDeger(veriler.First().login_sifre);
                var content = await httpClient.GetStringAsync(url);
                // Quotes in the JSON string reply become spaces, so "\"15\"" turns into " 15 ".
                // Convert.ToInt32 in Btn_Tamamla_Clicked accepts this because integer parsing
                // allows surrounding whitespace.
                String str2 = content.ToString().Replace('"', ' ');
                EntryEvrakNo.Text = str2;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Pops to the root page only when the user answers EVET.
        /// </summary>
        public async Task BackButtonPressed()
        {
            var sor = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
            if (sor == true)
            {
                await Navigation.PopToRootAsync();
            }
        }
        /// <summary>
        /// Checks that there are lines and that both depot fields hold text, then posts each line
        /// in turn.
        /// </summary>
        private async void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {
            try
            {
                var liste = await App.Database.VerileriGetirAsync();
                if (eklenenler == null || eklenenler.Count == 0)
                {
                    await DisplayAlert("UYARI", "Lütfen Stok Seçiniz.", "TAMAM");
                    return;
                }
                if (EntryKaynak.Text == null || EntryKaynak.Text == "" || EntryHedefDepo.Text == null || EntryHedefDepo.Text == "")
                {
                    await DisplayAlert("UYARI", "Lütfen Depo Seçiniz.", "TAMAM");
                    return;
                }
                // Disabled so repeated taps cannot start a second posting loop while requests are
                // still running.
                Btn_Tamamla.IsEnabled = false;
                string a = liste.First().WebService;
                // Iterates over a copy, so removing each posted line from eklenenler does not
                // break the enumeration. If a request fails part-way, the lines already posted are
                // gone and the rest stay in the list and the database.
                foreach (var item in eklenenler.ToList())
                {
                    // The exit depot (CikisDepoNo) and entry depot (GirisDepoNo) come from the
                    // settings record. EntryKaynak and EntryHedefDepo are only checked for being
                    // non-empty.
                    var depoid = liste.First().depoID;
                    var depoid2 = liste.First().depoID2;
                    UserDialogs.Instance.ShowLoading("Sevk İşlemi Yapılıyor...", MaskType.Black);
                    // Convert.ToInt32 throws on a non-numeric document number. For the first line,
                    // this sends control to the catch block before any request goes out.
                    string evrakn = ((Convert.ToInt32(EntryEvrakNo.Text))).ToString();
                    var httpClient = new HttpClient();
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // An empty or null LotNo is sent as "0". The evrak type, tip and cins are
                    // fixed at 2/2/6.
                    var url =
                        "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port)
                        + "/api/EkoYeni/StokHareketEkle/?&PartiKodu=" + UrlDeger(item.PartiKodu) + "&LotNo=" + UrlDeger(item.LotNo != null && item.LotNo != "" ? item.LotNo : "0") + "&StokKod=" + UrlDeger(item.StokKodu) + "&Miktar="
                        + UrlDeger(item.Miktar) + "&Birim=" + UrlDeger(item.BirimAdi) + "&EvrakNoSeri=" + UrlDeger(EntryEvrakTip.Text) + "&EvrakNoSira=" + UrlDeger(EntryEvrakNo.Text) + "&GirisDepoNo=" + UrlDeger(depoid2)
                        + "&CikisDepoNo=" + UrlDeger(depoid) +
                        "&Tarih=" + UrlDeger(tarihh) + "&BelgeNo=" + UrlDeger(EntryBelge.Text) + "&Evraktip=2&Tip=2&Cins=6&OdemeOP=0&NormalIade=0&PlasiyerKodu=&ProjeKodu=&SrmMerkezi=&CariKodu=" + "" +
                        ""
                        + "&user=" + UrlDeger(liste.First().login_kul_adi) + "&sifre=" + UrlDeger(liste.First().login_sifre);
                    // The reply body is not inspected. Only an exception, such as the
                    // HttpRequestException GetStringAsync raises on a non-success status, stops
                    // the loop.
                    var content = await httpClient.GetStringAsync(url);
                    await App.Database.IslemStokSil(item);
                    eklenenler.Remove(item);
                }
                await DisplayAlert("Uyarı", "Kaydedildi", "TAMAM");
                eklenenler.Clear();
                VeritabaniTemizle();
                UserDialogs.Instance.HideLoading();
                await Navigation.PopToRootAsync();
                Btn_Tamamla.IsEnabled = true;

            }

            catch
            {
                // Re-enables the button and rebinds the list, so the user sees the lines still
                // waiting to be posted.
                Btn_Tamamla.IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                yenile();
                await DisplayAlert("Uyarı", "Kayıt İşlemi Başarısız!", "TAMAM");

            }
        }


        private void Pckr_Tarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            tarihh = e.NewDate.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Stock code, name, parti and lot for the new line are read from the settings record, not
        /// from the page entries. Only the quantity and unit come from the form.
        /// </summary>
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            var debVeri = await App.Database.VerileriGetirAsync();
            // Only an empty string is rejected here. A null Text passes this check.
            if (Entry_Miktar.Text == "")
            {
                await DisplayAlert("UYARI", "Lütfen Miktar Giriniz", "TAMAM");
                return;
            }
            if (PckrBirim.SelectedIndex == -1)
            {
                await DisplayAlert("UYARI", "Birim Seçiniz", "TAMAM");
                return;
            }
            if (StokDetay == null)
            {
                await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
                return;
            }
            if (StokDetay.PartiDetayTakibiVar)
            {
                if (debVeri.First().PartiKodu == null || debVeri.First().PartiKodu == "")
                {
                    await DisplayAlert("UYARI", "Lütfen Parti Seçiniz.", "TAMAM");
                    return;
                }
            }
            Siparis_Model model = new Siparis_Model();
            // Null parti and lot values are stored as "".
            model.PartiKodu = (debVeri.First().PartiKodu != null && debVeri.First().PartiKodu != "" ? debVeri.First().PartiKodu : "");
            model.LotNo = (debVeri.First().LotNo != null && debVeri.First().LotNo != "" ? debVeri.First().LotNo : "");
            model.StokAdi = debVeri.First().StokAdi;
            model.StokKodu = debVeri.First().StokKodu;
            model.Miktar = Entry_Miktar.Text;
            model.BirimAdi = brim_adi;
            model.EkleyenSayfa = EkleyenSayfa.DepolarArasiSevk;
            // The line is saved to the database before it is added to eklenenler, so both copies
            // hold the same line.
            await App.Database.IslemStokEkle(model);
            eklenenler.Add(model);
            yenile();
            Temizle();
            Entry_kodu.Focus();
            var liste = await App.Database.IslemStoklariniGetir();

        }

        /// <summary>
        /// Passes the typed parti code and the stored stock code to the parti picker.
        /// </summary>
        private async void Btn_PartiKodu_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Parti;
            var debVeri = await App.Database.VerileriGetirAsync();
            await Navigation.PushAsync(new Ortak.Partiler(EntryPartiKodu.Text, debVeri.First().StokKodu));

        }
        private void Btn_Stok_Sec_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Ortak.Stoklar(Entry_kodu.Text, ""));
        }
        /// <summary>
        /// Removes the tapped line from eklenenler by its position in the ListView, then deletes it
        /// from the database. Any exception is swallowed, which leaves the list unchanged on
        /// screen.
        /// </summary>
        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var sor = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");
            if (sor == "Sil")
            {
                try
                {
                    int i = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                    var silinecek = e.Item as Siparis_Model;
                    eklenenler.RemoveAt(i);
                    await App.Database.IslemStokSil(silinecek);
                    yenile();
                    Temizle();
                }
                catch (Exception)
                {
                }
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// A cancelled scan returns null and leaves Entry_kodu untouched. A successful scan fills
        /// it and starts a barcode lookup.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                var LischeckQr = await App.Database.VerileriGetirAsync();
                //QR kod okuyucu 
                var qrScan = await DependencyService.Get<IQrScanningService>().ScanAsync();
                if (qrScan != null)
                {
                    Entry_kodu.Text = qrScan; //qr kodu çözümleme

                    StokPartiBarkod = StokPartiBarkod.Barkod;
                    Gelen_Veriler();
                }
            }
            catch
            {
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }

        }


        /// <summary>
        /// Offers to open the stock-creation page with the current code. Answering HAYIR does
        /// nothing.
        /// </summary>
        public async Task StokEklemeKisim()
        {
            var sorr = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");
            if (sorr == true)
            {
                await Navigation.PushAsync(new StokEkleme.StokEkle1(Entry_kodu.Text));

            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// The chosen unit text goes into brim_adi, which Btn_Ekle_Clicked stores as BirimAdi on
        /// the line.
        /// </summary>
        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selected = PckrBirim.SelectedIndex;

            if (selected > -1)
            {
                gelen_birim_degeri = PckrBirim.Items[selected];
                brim_adi = PckrBirim.Items[selected];
            }

        }
        /// <summary>
        /// Pressing enter in the code field starts a barcode-mode lookup, the same path the scanner
        /// takes.
        /// </summary>
        private async void Entry_kodu_Completed(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Barkod;
            Gelen_Veriler();
        }

        /// <summary>
        /// The list is a plain List, so the ListView only re-reads it when ItemsSource changes.
        /// Setting it to null first forces a refresh.
        /// </summary>
        private void yenile()
        {
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = eklenenler;
        }

        /// <summary>
        /// Takes the short date text up to the first space. When the parts are dot-separated, they
        /// are reordered, so a.b.c becomes c-b-a in trh. When the parts are slash-separated, trh
        /// gets a fixed string.
        /// </summary>
        private void Tarih()
        {
            var b = DateTime.Now.ToShortDateString().Split(new char[] { ' ' })[0];

            string dateString3 = "";
            if (b.Contains("/"))
            {
                dateString3 = b.ToString().Replace("/", "-");
                string[] dated3 = dateString3.Split('-');

                trh = "19-07-2019";
            }
            else
            {
                dateString3 = b.ToString().Replace(".", "-");
                string[] dated3 = dateString3.Split('-');
                trh = dated3[2] + "-" + dated3[1] + "-" + dated3[0];
            }
        }
    }
}
