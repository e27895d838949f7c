/*
 * A page that collects stock lines (stock, quantity, unit, batch, lot) and posts them one by one
 * to a web API as a stock movement document between a source and a target warehouse. Each time the
 * page appears it checks the login session, asks the API for the next document number and reloads
 * the stock lookup. Stock, batch and warehouse choices happen on other pages, and Btn_Ekle then
 * reads the chosen values from the first settings row (Ayar) of the local database. Lines live
 * both in eklenenler and in local database rows tagged EkleyenSayfa.SatisFisi, and every add,
 * delete or upload changes both.
 */
using Newtonsoft.Json;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Tables;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using DranoTor.Depolar;
using DranoTor.Modull;
using DranoTor.Ortak;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Syncfusion.XForms.ComboBox;
using DranoTor.Enums;
using DranoTor.StokEkleme;
using Acr.UserDialogs;
using DranoTor.QRServis;

namespace DranoTor.UretimDepo.SatisFisi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisFisi2 : ContentPage
    {
        public double birim_miktar;
        public List<VeriModel> birimDegerleri = new List<VeriModel>();
        public List<VeriModel> stklr;
        public string stok_ad = "";
        public string gelen_birim_degeri = "";
        public string brim_adi = "";
        public string stk_barcode_stok_adi = "";
        public string barkod_kod = "";
        /// <summary>
        /// Records how the current stock code was chosen: from the stock list, the batch page, or a
        /// scanned or typed barcode. It is set before navigating away or before calling
        /// Gelen_Veriler.
        /// </summary>
        public StokPartiBarkod StokPartiBarkod = StokPartiBarkod.Stok;
        /// <summary>
        /// Pending lines, bound to Liste_stoklar. They match the local rows tagged SatisFisi, and
        /// Btn_Tamamla removes each line once it has been sent.
        /// </summary>
        public List<Siparis_Model> eklenenler = new List<Siparis_Model>();
        public string trh = "";
        /// <summary>
        /// Rows for the PDF table in Pdfyazdir. Liste_stoklar_ItemTapped removes entries from it by
        /// the same index as from eklenenler.
        /// </summary>
        List<CustomerPdf> customerDetails = new List<CustomerPdf>();
        /// <summary>
        /// Btn_Ekle refuses to add a line while this is null. Its PartiDetayTakibiVar flag makes a
        /// batch code mandatory.
        /// </summary>
        public StokDetay StokDetay = new StokDetay();
        /// <summary>
        /// The constructor builds the row template, clears the inputs, keeps ad in gelen_sayfa_adi,
        /// wires the button handlers and sets the date picker to today.
        /// </summary>
        public SatisFisi2(string ad)
        {
            InitializeComponent();
            Liste_stoklar.ItemTemplate = StokSatirSablonu();
            Temizle();
            Liste_stoklar.ItemsSource = null;
            gelen_sayfa_adi = ad;
            Entry_kodu.Focus();
            Btn_Stok_Sec.Clicked += Btn_Stok_Sec_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;
            Btn_temizle.Clicked += Btn_temizle_Clicked;
            BtnKaynakDepo.Clicked += BtnKaynakDepo_Clicked;
            BtnHedefDepo.Clicked += BtnHedefDepo_Clicked;
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            Btn_PartiKodu.Clicked += Btn_PartiKodu_Clicked;
            Pckr_Tarih.Date = DateTime.Now;

            // The default tarihh is today's date as eight digits (year, month, day) with no
            // separators, in the form the upload URL sends as Tarih.
            DateTime zaman = DateTime.Now;
            zaman = zaman.Date; // Gelen zamanın sadece tarih kısmını alır.
            tarihh = zaman.ToString("yyyyMMdd"); // Burada gelen zamanı string olarak kullanıyorum.
        }

        /// <summary>
        /// Switches to batch mode before opening Partiler, passing the typed batch code and the
        /// stock code stored in the first settings row. A stock therefore needs to be chosen before
        /// a batch.
        /// </summary>
        private async void Btn_PartiKodu_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Parti;
            List<Ayar> ayar = await App.Database.VerileriGetirAsync();
            await Navigation.PushAsync(new Partiler(EntryPartiKodu.Text, ayar.First().StokKodu));
        }

        /// <summary>
        /// Only the "Temizle" choice clears anything; "Vazgeç", "Kapat" or dismissing the sheet
        /// leave the lines untouched.
        /// </summary>
        private async void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            var secilenyazi = await DisplayActionSheet("Temizleme", "Kapat", null, "Vazgeç", "Temizle");
            if (secilenyazi == "Temizle")
            {
                eklenenler = new List<Siparis_Model>();
                Temizle();
                VeritabaniTemizle();
                await StoklariSil();
                Liste_stoklar.ItemsSource = null;
                // After clearing, the list is rebuilt from the database rows still tagged
                // SatisFisi, so the grid shows what storage actually holds.
                var tumstoklar = await App.Database.IslemStoklariniGetir();
                eklenenler = tumstoklar.Where(x => x.EkleyenSayfa == EkleyenSayfa.SatisFisi).ToList();
                Liste_stoklar.ItemsSource = eklenenler;
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// giden tells the warehouse page which field it is filling. The push is not awaited, so
        /// the handler returns at once.
        /// </summary>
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

        /// <summary>
        /// Keeps tarihh in step with the picker; this value is the Tarih sent with every line in
        /// Btn_Tamamla.
        /// </summary>
        private void Pckr_Tarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            DateTime zaman = e.NewDate;
            zaman = zaman.Date; // Gelen zamanın sadece tarih kısmını alır.
            tarihh = zaman.ToString("yyyyMMdd"); // Burada gelen zamanı string olarak kullanıyorum.
        }

        /// <summary>
        /// Fetches the next document sequence number. The series comes from TerminalSeri in the
        /// first settings row, with null becoming empty, and host and port are decrypted from
        /// settings.
        /// </summary>
        private async void EvrakNoSon()
        {
            List<Ayar> ayars = await App.Database.VerileriGetirAsync();
            terminal_serisi = ayars.First().TerminalSeri ?? "";
            EntryEvrakTip.Text = terminal_serisi;
            try
            {
                // The tip, cins and evraktip values match the fixed Tip, Cins and Evraktip sent in
                // Btn_Tamamla, so the number belongs to the same document type.
                string tip = "2";
                string cins = "6";
                string evraktip = "15";
                EntryEvrakTip.Text = terminal_serisi;
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string ipp = "http://" + Sifrele.DBTdecrypt(ayars.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayars.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNoSarf/?tip=" + tip + "&cins=" + cins + "&evrakTip=" + evraktip + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + ayars.First().login_kul_adi + "&sifre=" + ayars.First().login_sifre;
                var uri = new Uri(ipp);
                string json = await client.GetStringAsync(uri);
                // Quote characters become spaces, so a reply of "42" in quotes ends up as " 42 ".
                // Convert.ToInt32 in Btn_Tamamla still parses it because surrounding whitespace is
                // allowed.
                var evrenono = json.ToString().Replace('"', ' ');
                EntryEvrakNo.Text = evrenono;
            }
            catch (Exception ex)
            {
                // On any failure the error text is shown and EntryEvrakNo keeps its previous
                // content.
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }

        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }
        /// <summary>
        /// Renders customerDetails as a PDF table and passes the stream to the platform ISave
        /// service, which saves and opens Output.pdf.
        /// </summary>
        private void Pdfyazdir()
        {
            //Create a new PDF document
            PdfDocument document = new PdfDocument();

            //Add a page to the document
            PdfPage page = document.Pages.Add();

            //Create a light PDF table
            PdfLightTable lightTable = new PdfLightTable();

            //Enable header and disable header by row, as by default enabled.
            lightTable.Style.ShowHeader = true;

            //Set data source
            lightTable.DataSource = customerDetails;

            //Set cell padding as 2.
            lightTable.Style.CellPadding = 2f;

            //Set header style
            PdfCellStyle headerStyle = new PdfCellStyle();
            headerStyle.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 10, PdfFontStyle.Bold);
            headerStyle.StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            lightTable.Style.HeaderStyle = headerStyle;

            //Set default cell style
            PdfCellStyle defaultStyle = new PdfCellStyle();
            defaultStyle.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 10);
            defaultStyle.StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            lightTable.Style.DefaultStyle = defaultStyle;

            //Draw the data grid
            lightTable.Draw(page, PointF.Empty);

            //Create the memory stream.
            MemoryStream stream = new MemoryStream();
            //Save the PDF document to the stream.
            document.Save(stream);
            //Close the document.
            document.Close(true);
            //Seek the memory stream to the start position.
            stream.Position = 0;
            //Save the stream as pdf file using dependency service and show the saved file using invoker.
            DependencyService.Get<ISave>().SaveAndView("Output.pdf", "application / pdf", stream);
        }

        /// <summary>
        /// Session check, run only when a connection exists. It fetches the user record and
        /// compares its OnlineKod with the one stored locally.
        /// </summary>
        private async void Kontrol()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string ipp = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var uri = new Uri(ipp);
                string json = await client.GetStringAsync(uri);
                var kullaniciListesi = JsonConvert.DeserializeObject<KullaniciModel>(json);

                // The comparison is skipped when the decrypted host equals this literal address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A different OnlineKod means another device has logged in with this account,
                    // so the user is warned and the process is killed.
                    if (kullaniciListesi.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("UYARI", ex.Message, "TAMAM");
                }
            }
            else
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
        }
        /// <summary>
        /// This runs again every time a chooser page is popped. Kontrol and EvrakNoSon are async
        /// void, so they are not awaited and finish in no fixed order.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Kontrol();
            Entry_kodu.Focus();
            Tarih();
            EvrakNoSon();
            // The unit picker is emptied so that Gelen_Veriler starts from an empty unit list.
            this.PckrBirim.Items.Clear();
            Gelen_Veriler();
        }

        /// <summary>
        /// Uploads every pending line. It needs at least one line and a non-empty source warehouse
        /// field, and it disables the button for the duration to block a second submit.
        /// </summary>
        private async void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                var bos = eklenenler;
                if (bos == null || bos.Count == 0)
                {
                    await DisplayAlert("UYARI", "Lütfen Stok Seçiniz.", "TAMAM");
                    return;
                }
                if (EntryKaynak.Text == null || EntryKaynak.Text == "")
                {
                    await DisplayAlert("UYARI", "Lütfen Depo Seçiniz.", "TAMAM");
                    return;
                }
                Btn_Tamamla.IsEnabled = false;
                var webservicecek = liste.First().WebService;
                // The loop walks a copy because items are removed from eklenenler inside it;
                // removing from the list being enumerated would throw.
                foreach (var item in eklenenler.ToList())
                {
                    // depoID is sent as the exit (Cikis) warehouse and depoID2 as the entry
                    // (Giris) warehouse.
                    string giden_depo_no = liste.First().depoID.ToString();
                    string gelen_depo_no = liste.First().depoID2.ToString();
                    UserDialogs.Instance.ShowLoading("Sevk İşlemi Yapılıyor...", MaskType.Black);
                    // A document number that is not an integer throws here, before any request
                    // goes out, and lands in the catch block.
                    string evrakno = Convert.ToInt32(EntryEvrakNo.Text).ToString();
                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // An empty LotNo is sent as "0", and only BelgeNo is URL-escaped. Every other
                    // value is inserted as it stands.
                    var ips = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketEkle/?&PartiKodu=" + item.PartiKodu + "&LotNo="+(!string.IsNullOrEmpty(item.LotNo)?item.LotNo:"0")+"&StokKod=" + item.StokKodu + "&Miktar=" + item.Miktar + "&Birim=" + item.BirimAdi + "&EvrakNoSeri=" + EntryEvrakTip.Text + "&EvrakNoSira=" + EntryEvrakNo.Text + "&GirisDepoNo=" + gelen_depo_no + "&CikisDepoNo=" + giden_depo_no + "&Tarih=" + tarihh + "&BelgeNo=" + Uri.EscapeDataString(EntryBelge.Text ?? "")+ "&Evraktip=15&Tip=2&Cins=6&OdemeOP=0&NormalIade=0&PlasiyerKodu=&ProjeKodu=&SrmMerkezi=&CariKodu=&user="+liste.First().login_kul_adi+"&sifre="+liste.First().login_sifre;
                    var uri = new Uri(ips);
                    // GetStringAsync throws on a non-success status, so the line below runs only
                    // after the server has accepted this line.
                    await client.GetStringAsync(uri);
                    // Each line leaves memory and storage only after it has been sent. If a later
                    // line fails, the lines already sent are gone and the rest stay for a retry.
                    eklenenler.Remove(item);
                    await App.Database.IslemStokSil(item);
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
                Btn_Tamamla.IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                yenile();
                await DisplayAlert("Uyarı", "Kayıt İşlemi Başarısız!", "TAMAM");
            }
        }

        /// <summary>
        /// Adds one line. It requires a quantity, a selected unit and a StokDetay, plus a batch
        /// code in settings when the stock tracks batches.
        /// </summary>
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            List<Ayar> ayar = await App.Database.VerileriGetirAsync();
            if (Entry_Miktar.Text == "")
            {
                await DisplayAlert("UYARI", "Lütfen Miktar Giriniz", "TAMAM");
                return;
            }
            else if (PckrBirim.SelectedIndex == -1)
            {
                await DisplayAlert("UYARI", "Birim Seçiniz", "TAMAM");
                return;
            }
            if(StokDetay == null)
            {
                await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
                return;
            }
            if (StokDetay.PartiDetayTakibiVar)
            {
                if(ayar.First().PartiKodu == null || ayar.First().PartiKodu == "")
                {
                    await DisplayAlert("UYARI", "Lütfen Parti Seçiniz.", "TAMAM");
                    return;
                }
            }

            // Stock code, name, batch and lot are taken from the first settings row, not from the
            // entry fields. A null batch or lot becomes "". The quantity stays as text and is sent
            // unchanged.
            Siparis_Model S = new Siparis_Model();
            S.PartiKodu = ayar.First().PartiKodu != null && ayar.First().PartiKodu != ""?ayar.First().PartiKodu:"";
            S.LotNo = ayar.First().LotNo != null && ayar.First().LotNo != ""?ayar.First().LotNo:"";
            S.StokAdi = ayar.First().StokAdi;
            S.StokKodu = ayar.First().StokKodu;
            S.Miktar = Entry_Miktar.Text;
            S.BirimAdi = brim_adi;
            S.EkleyenSayfa = EkleyenSayfa.SatisFisi;
            // The line is written to the local database before it is added to the list, so it
            // survives leaving the page.
            await App.Database.IslemStokEkle(S);

            eklenenler.Add(S);
            // The grid is refreshed and the inputs are cleared, ready for the next scan.
            yenile();
            Temizle();
            Entry_kodu.Focus();
            var sonuc = await App.Database.IslemStoklariniGetir();
        }



        /// <summary>
        /// Switches to stock mode and opens the stock list with the typed code.
        /// </summary>
        private void Btn_Stok_Sec_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Ortak.Stoklar(Entry_kodu.Text,""));
        }

        /// <summary>
        /// Deletes a tapped line after confirmation. The global index in TemplatedItems matches the
        /// index in eklenenler because that list is the ItemsSource.
        /// </summary>
        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var secilenyazi = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");
            if (secilenyazi == "Sil")
            {
                int position = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                var stok = e.Item as Siparis_Model;
                eklenenler.RemoveAt(position);
                await App.Database.IslemStokSil(stok);
                // The remaining lines are written back one by one through IslemStoklariniDuzenle
                // after the deletion.
                foreach (var item in eklenenler)
                {
                    await App.Database.IslemStoklariniDuzenle(item);
                }
                // customerDetails may be shorter than eklenenler; an out-of-range index is ignored
                // here.
                try
                {
                    customerDetails.RemoveAt(position);
                }
                catch
                {
                }
                yenile();
                Temizle();
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Scans a QR code into Entry_kodu and looks it up in barcode mode. The unit picker is
        /// emptied first. A null result leaves the field unchanged, and any exception is reported
        /// as an unread code.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                this.PckrBirim.Items.Clear();
                var liste = await App.Database.VerileriGetirAsync();
                var sonuc = await DependencyService.Get<IQrScanningService>().ScanAsync();
                if (sonuc != null)
                {
                    Entry_kodu.Text = sonuc;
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
        /// Offers to create a new stock and opens StokEkle1 with the current code.
        /// </summary>
        public async Task StokEklemeKisim()
        {
            var cevap = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");
            if (cevap)
            {
                await Navigation.PushAsync(new DranoTor.StokEkleme.StokEkle1(Entry_kodu.Text));
            }
        }

        /// <summary>
        /// The chosen unit text goes into both fields. brim_adi becomes BirimAdi in Btn_Ekle. When
        /// the index is -1, for example after the picker is cleared, the previous values are kept.
        /// </summary>
        private async void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            int secilen = PckrBirim.SelectedIndex;
            if (secilen > -1)
            {
                gelen_birim_degeri = PckrBirim.Items[secilen];
                brim_adi = PckrBirim.Items[secilen];
            }
        }

        /// <summary>
        /// Pressing enter in the code field starts the same barcode lookup as a scan.
        /// </summary>
        private async void Entry_kodu_Completed(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Barkod;
            Gelen_Veriler();
        }

        /// <summary>
        /// Setting ItemsSource to null first makes the ListView re-read the list, since a
        /// List&lt;T&gt; raises no change notifications.
        /// </summary>
        private void yenile()
        {
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = eklenenler;
        }

        private void Tarih()
        {
            var n1 = DateTime.Now.ToShortDateString().Split(' ')[0];
            string n2 = "";
            if (n1.Contains("/"))
            {
                n2 = n1.ToString().Replace("/", "-");
                n2.Split('-');
                trh = "19-07-2019";
            }
            else
            {
                // A dotted short date "a.b.c" becomes "a-b-c" and is then reversed into "c-b-a"
                // for trh.
                n2 = n1.ToString().Replace(".", "-");
                var nm = n2.Split('-');
                trh = nm[2] + "-" + nm[1] + "-" + nm[0];
            }

        }
    }
}
