/*
 * Confirms a finished order: it totals the lines kept in SiparisUrunEkleme.stok_bilgileri, then on
 * approval sends each row held in _veriler to a web API, one request per row. The first request
 * starts without an order id, and the id string each reply returns is passed to the next request.
 * After every row is sent, the shared static lists and totals are reset and the saved customer and
 * stock selection is blanked before returning to the root page. The print button renders
 * customerDetails as a table in a PDF handed to the platform's ISave service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Tables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.AlinanSiparis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiparisSonOnay : ContentPage
    {
        public static List<UrunEklemeClass> urunListesi = new List<UrunEklemeClass>();
        public static string sayfa_adii = "";
        public static string gelen_sayfa_adi = "";
        /// <summary>
        /// Rows bound to the PDF table; each public property becomes a column.
        /// </summary>
        private List<CustomerPdf> customerDetails = new List<CustomerPdf>();
        public List<Siparis_Model> veriler;
        /// <summary>
        /// Order rows to submit; BtnOnay casts every element to Siparis_Model, so any other type
        /// throws inside its try block.
        /// </summary>
        public ArrayList _veriler = new ArrayList();
        public ArrayList stoklar = new ArrayList();
        public string donen_guid_degeri = "";
        public static string yenisiparis, Iskontor, yeniurun;
        public static string Tip = "";

        public double top_tutar = 0;
        /// <summary>
        /// Grand total set by Hesaplama; it is sent as SiparisTutar with every row and is the base
        /// for the discount recalculation.
        /// </summary>
        public decimal? gnlToplam = 0;

        public SiparisSonOnay(ArrayList array, List<CustomerPdf> customers)
        {
            InitializeComponent();
            _veriler = array;
            customerDetails = customers;
            BtnIptal.Clicked += BtnIptal_Clicked;
            BtnCikiss.Clicked += BtnCikiss_Clicked;
            BtnOnay.Clicked += BtnOnay_Clicked;
            BtnYaz.Clicked += BtnYaz_Clicked;
            // Runs after InitializeComponent because it writes into the page's entries.
            Hesaplama();
        }

        private void BtnYaz_Clicked(object sender, EventArgs e)
        {
            Pdfyazdir();
        }

        private async void BtnOnay_Clicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Siparişiniz Ekleniyor...", MaskType.Clear);
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            var ws = liste.First().WebService;
            // A null warehouse id falls back to warehouse 1.
            var depono = liste.First().depoID ?? 1;
            string odemeplani = liste.First().OdemePlaniKodu ?? "";

            // An empty plan becomes "0", a plan without G gets the prefix ("5" becomes "G5"), and
            // one already containing G is kept as is.
            if (odemeplani == "")
            {
                odemeplani = "0";
            }
            else
            {
                if (!(odemeplani.Contains("G")))
                {
                    odemeplani = "G" + odemeplani;
                }
            }

            int evraksirano = 0;
            string siparis_tipi = SatisCariBilgi.fatura_tip;

            if (siparis_tipi == "a") //Alış
            {
                Tip = "0";
            }
            else //Satış
            {
                Tip = "1";
            }

            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Asks the server for the last document number of this order type; evrakNo is sent
                // empty.
                var httpGetThing = $"http://{(Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu))}:{Sifrele.DBTdecrypt(liste.First().Port)}/api/EkoYeni/sonEvrakNo/?evrakNo={""}&siparisTipi={siparis_tipi}&user={liste.First().login_kul_adi}&sifre={liste.First().login_sifre}";
                var content = await httpClient.GetStringAsync(httpGetThing);
                var deserializedClassModelType = JsonConvert.DeserializeObject(content);

                object stuff2 = deserializedClassModelType;
                // Quotes and backslashes become spaces, which int.Parse accepts around digits; a
                // reply of 41 gives evraksirano 42, and a non-numeric reply throws into the catch
                // below.
                var donendeger10 = stuff2.ToString().Replace('"', ' ').Replace("\\", " ");

                evraksirano = int.Parse(donendeger10) + 1;

                string guid = "";
                string plasiyer_kod = liste.First().Personel_Kodu;

                // Only an empty code is replaced; a null code is sent as an empty value.
                if (plasiyer_kod == "")
                {
                    plasiyer_kod = "1";
                }

                // Zero-based row number sent as SatirNo.
                int satir = 0;

                foreach (Siparis_Model item in _veriler)
                {
                    var aciklama = EntryAciklama1.Text ?? "";

                    HttpClient httpClient2 = new HttpClient();
                    httpClient2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Decimal commas are turned into dots for the prices, and only Barkod is
                    // URL-escaped. The tax rate sent is reduced by the row discount: a rate of 18
                    // with discount 10 gives 18 × 90 / 100 = 16.2.
                    var httpGetThing2 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu)+ ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/UrunListEkle/?SiparisGuid=" + guid + "&BirimFiyat=" + item.BirimFiyati.Replace(",", ".") + "&KullaniciAdi=" + item.KullaniciAdi + "&Tutar=" + item.listedeki_satir_sayisi_toplam_tutar.Replace(",", ".") + "&MusteriKod=" + item.MusteriKod + "&StokKodu=" + item.StokKodu + "&KayitTarihi=" + item.KayitTarihi + "&Tarih=" + item.Tarih + "&Birim=" + item.Birim + "&UrunAdi=" + item.StokAdi + "&Miktar=" + item.Miktar + "&Fiyat=" + item.BirimFiyati.Replace(",", ".") + "&BirimAdi=" + item.BirimAdi + "&VergiOrani=" + (decimal.Parse(item.VergiOrani.ToString()) * ((100 - decimal.Parse(item.Iskonto.ToString())) / 100)) + "&EvrakSeri=" + "&Iskonto=" + item.Iskonto + "&EvrakSira=" + evraksirano + "&BelgeNo=" + "&SatirNo=" + satir + "&PlasiyerKodu=" + plasiyer_kod + "&SiparisTutar=" + gnlToplam.ToString().Replace(",", ".") + "&DepoNumarasi=" + depono + "&SiparisTipi=" + siparis_tipi + "&Barkod=" + Uri.EscapeDataString(item.Barkod ?? "") + "&Odemeplani=" + odemeplani + "&SorumlulukMerkezi=" + liste.First().SorM_Kodu + "&ID=" + item.ID + "&aciklama2=" + aciklama + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";

                    // The trimmed reply becomes the order id for the next row, so later rows join
                    // the order created by the first.
                    guid = (await httpClient.GetStringAsync(httpGetThing2)).Replace('"', ' ').Trim();
                    satir++;
                }

                // Shared static state is cleared so the next order starts from zero lines and zero
                // tax.
                urunListesi.Clear();
                SiparisUrunEkleme.stok_bilgileri.Clear();
                SiparisUrunEkleme.toplamvergi = 0;
                SiparisUrunEkleme.liste_satir_vergi = 0;
                await DisplayAlert("UYARI", "Siparişiniz Eklendi", "OK");
                yenisiparis = "1";
                yeniurun = "1";
                _veriler.Clear();
                UserDialogs.Instance.HideLoading();
                // Both branches act alike; an order type other than "a" or "v" leaves the page
                // open after the alert.
                if (siparis_tipi == "a") //Alış
                {
                  // VeritabaniTemizle is async void and not awaited, so its save runs alongside
                  // the navigation.
                  VeritabaniTemizle();
                    await Navigation.PopToRootAsync();
                }
                else if (siparis_tipi == "v") //Satış
                {
                    VeritabaniTemizle();
                    await Navigation.PopToRootAsync();
                }
            }
            catch (Exception ex)
            {
                // Any network, parse or cast failure lands here; _veriler is kept and the page
                // stays open.
                await DisplayAlert("UYARI", ex.Message, "OK");
                UserDialogs.Instance.HideLoading();
            }
        }

        private async void BtnCikiss_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }

        /// <summary>
        /// Reads the entry as a percentage of subtotal plus VAT: subtotal 100, VAT 18 and gnlToplam
        /// 118 with "10" gives 11.8 off, shown as 106.20. Entries that fail to parse are ignored,
        /// leaving the previous total.
        /// </summary>
        private void Entry_Iskonto_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (Entry_Iskonto.Text != "0" && Entry_Iskonto.Text != "")
                {
                    decimal dec = Convert.ToDecimal(Entry_Iskonto.Text) / 100;
                    decimal iskonto = (decimal.Parse(Entry_Ara_Toplam.Text) + decimal.Parse(Entry_KDV.Text)) * dec;

                    Entry_Genel_Toplam.Text = String.Format("{0:N}", gnlToplam - iskonto);
                }
                else
                {
                    // With "0" or empty text the undiscounted total is shown again.
                    Entry_Genel_Toplam.Text = String.Format("{0:N}", gnlToplam.ToString());
                }
            }
            catch { }
        }

        private async void BtnIptal_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        public async Task BackButtonPressed()
        {
            // Only a "yes" answer discards the rows and the saved selection; "no" keeps the page
            // as it is.
            bool cevap = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
            if (cevap == true)
            {
                _veriler.Clear();
                VeritabaniTemizle();
                await Navigation.PopToRootAsync();
            }
        }

        /// <summary>
        /// For each line, the discount is its amount × Iskonto / 100, and VAT is (amount −
        /// discount) × VergiOrani / 100. An amount of 200 with discount 10 and rate 18 gives
        /// discount 20, taxable 180 and VAT 32.4. Sums: a is gross, r is discount, i is VAT, and
        /// the grand total is a − r + i = 212.4. Values are parsed with the current culture.
        /// </summary>
        private void Hesaplama()
        {
            int oran = 100;
            decimal? a = 0;
            decimal? i = 0;
            decimal? r = 0;

            foreach (Siparis_Model qq in SiparisUrunEkleme.stok_bilgileri)
            {
                var stokadi = qq.StokAdi;
                var stoktutar = decimal.Parse(qq.listedeki_satir_sayisi_toplam_tutar);
                var ara = r;
                var iskonto = decimal.Parse(qq.Iskonto);
                var iskontotutar = iskonto * stoktutar;
                var iskontooran = iskontotutar / oran;

                r = ara + iskontooran;
                a = a + stoktutar; // kdv siz tutar
                var dd = i;
                var stokiskontolu_tutar = stoktutar - iskontooran; // satırın iskontolu tutarı
                var stokvergi = Convert.ToInt32(qq.VergiOrani);
                var stokvergitutar = stokiskontolu_tutar * stokvergi;
                var stokvergioarn = stokvergitutar / oran; // stok kdv

                i = dd + stokvergioarn;
                System.Diagnostics.Debug.WriteLine(stokadi + "" + " Kdv si " + stokvergioarn);
            }
            System.Diagnostics.Debug.WriteLine("son  " + a);

            Entry_Ara_Toplam.Text = String.Format("{0:N}", a);
            Entry_KDV.Text = String.Format("{0:N}", i);
            // Shows the discount amount, not a percentage, and the entries are then locked against
            // editing.
            Entry_Iskonto.Text = String.Format("{0:N}", r);
            Entry_Iskonto.IsEnabled = false;
            Entry_KDV.IsEnabled = false;
            Entry_Genel_Toplam.IsEnabled = false;
            Entry_Ara_Toplam.IsEnabled = false;
            gnlToplam = (a - r + i);
            Entry_Genel_Toplam.Text = String.Format("{0:N}", gnlToplam);
        }

        /// <summary>
        /// Blanks the customer, stock, responsibility-centre and staff fields of the settings
        /// record whose ID matches the first stored setting, then saves it. Because Personel_Kodu
        /// is cleared here, the next order falls back to plasiyer code "1" unless it is set again.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            var alinanveriler = await App.Database.IDileGetirAsync(liste.First().ID);

            alinanveriler.CariAdi = "";
            alinanveriler.CariKodu = "";
            alinanveriler.CariBakiye = "";
            alinanveriler.CariTelefon = "";
            alinanveriler.StokAdi = "";
            alinanveriler.StokKodu = "";
            alinanveriler.Birim = "";
            alinanveriler.BirimFiyati = "";
            alinanveriler.SorM_Adi = "";
            alinanveriler.SorM_Kodu = "";
            alinanveriler.Personel_Adi = "";
            alinanveriler.Personel_Kodu = "";
            alinanveriler.Barkodu = "";
            alinanveriler.Vergi = 0;
            await App.Database.KaydetAsync(alinanveriler);
        }

        /// <summary>
        /// Builds a one-page PDF with a header row and centred Helvetica 10 cells (bold in the
        /// header), drawn from the page origin.
        /// </summary>
        private void Pdfyazdir()
        {
            // Create a new PDF document
            PdfDocument doc = new PdfDocument();

            //Add a page
            PdfPage page = doc.Pages.Add();

            //Create a PdfLightTable instance
            PdfLightTable pdfGrid = new PdfLightTable();

            //Enable the header
            pdfGrid.Style.ShowHeader = true;

            //Bind the customer list to the table
            pdfGrid.DataSource = customerDetails;

            pdfGrid.Style.CellPadding = 2;

            //Create light table header style
            PdfCellStyle headerStyle = new PdfCellStyle();
            headerStyle.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 10, PdfFontStyle.Bold);
            headerStyle.StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

            pdfGrid.Style.HeaderStyle = headerStyle;

            //Create cell style
            PdfCellStyle defaultStyle = new PdfCellStyle();
            defaultStyle.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 10);
            defaultStyle.StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

            pdfGrid.Style.DefaultStyle = defaultStyle;

            //Draw the table into the PDF page
            pdfGrid.Draw(page, new Syncfusion.Drawing.PointF());

            //Saving the PDF to the MemoryStream
            MemoryStream stream = new MemoryStream();

            // Saved into memory before Close(true) releases the document.
            doc.Save(stream);

            //Close the PDF document
            doc.Close(true);

            // Rewound so the saving service reads from the start of the PDF bytes.
            stream.Position = 0;

            // The platform implementation of ISave writes the stream as Output.pdf and opens it.
            DependencyService.Get<ISave>().SaveAndView("Output.pdf", "application/pdf", stream);
        }
    }
}
