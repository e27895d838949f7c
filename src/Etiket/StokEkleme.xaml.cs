/*
 * Builds a queue of stock labels and prints it either through a server endpoint or as a locally
 * generated PDF. A stock is found by barcode, typed or scanned, through an HTTP lookup whose host,
 * port and credentials come from the first Ayar row in the local database; the result fills the
 * working EtiketModel. Adding copies the entered quantity into that model, appends it to the
 * static EtiketModelListesi and starts a fresh model, so the queue outlives this page instance.
 * Server printing, exiting and clearing each blank the stored selection fields of that Ayar row
 * through VeritabaniTemizle; only successful server printing and confirmed exit also empty the
 * queue.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.QRServis;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Barcode;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Tables;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Etiket
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StokEkleme : ContentPage
    {
        /// <summary>
        /// Static, so queued labels are shared by every StokEkleme instance and survive leaving the
        /// page; only successful server printing, the exit confirmation and row deletion shrink it.
        /// </summary>
        public static List<EtiketModel> EtiketModelListesi = new List<EtiketModel>();
        public StokBilgisiModel StokBilgisiModel;
        /// <summary>
        /// Label under construction; replaced with a new instance after each add or clear so the
        /// item already queued is not changed by later lookups.
        /// </summary>
        public EtiketModel EtiketModel = new EtiketModel();

        public StokEkleme()
        {
            InitializeComponent();
            BtnRafEtiket.Clicked += BtnRafEtiket_Clicked;
            Btn_BarkodYazdir.Clicked += Btn_BarkodYazdir_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Stok_Sec.Clicked += Btn_Stok_Sec_Clicked;
            Btn_temizle.Clicked += Btn_temizle_Clicked;
            Entry_kodu.Focus();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every return to the page, including back from the Stoklar picker, so the
            // first Ayar row's StokAdi and StokKodu are reloaded into the model each time.
            Gelendegerler();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            #region Barkod Okuyucu
            try
            {
                // The platform scanner returns the decoded text, or null when nothing was read; a
                // thrown exception ends in the alert below.
                var result = await DependencyService.Get<IQrScanningService>().ScanAsync();
                if (result != null)
                {
                    Entry_barkodu.Text = result;
                    // Stok_Sorgulama reads Entry_barkodu, so the text must be set before the call.
                    Stok_Sorgulama();
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
            #endregion
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_DEPO_EtiketYazdir.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Expects the first modal page to be the MasterDetail shell; HizliErisimGetir returns
            // the page keys saved as quick access.
            MasterDetail masterDetail = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            List<string> HizliErisimListesi = await masterDetail.HizliErisimGetir(_SAYFALAR);
            // Compares against the label page key rather than _SAYFALAR; a match shows the filled
            // icon and sets ClassId to DOLU, otherwise BOS.
            string SayfaCagir = HizliErisimListesi.Where(x => x == SAYFALAR.MOBIL_DEPO_EtiketYazdir.ToString()).FirstOrDefault();
            if (SayfaCagir != null)
            {
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        private async void Gelendegerler()
        {
            Liste_stoklar.ItemsSource = EtiketModelListesi;
            try
            {
                // Any failure here, including an empty Ayar table where FirstOrDefault yields
                // null, lands in the empty catch and leaves the fields as they were.
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                EtiketModel.StokAdı = liste.FirstOrDefault().StokAdi ?? "";
                EtiketModel.StokKodu = liste.FirstOrDefault().StokKodu ?? "";
                Entry_kodu.Text = EtiketModel.StokAdı;

                #region Barkodu
                try
                {
                    // An empty stored stock name stops here; otherwise the list binding is
                    // refreshed below.
                    if (Entry_kodu.Text == "" || Entry_kodu.Text == null)
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("UYARI!", "Bu ürüne ait barkod bulunmamaktadır.", "TAMAM");
                }
                #endregion

                // Setting null first forces the ListView to re-read the plain List, which raises
                // no change notifications.
                Liste_stoklar.ItemsSource = null;
                Liste_stoklar.ItemsSource = EtiketModelListesi;
            }
            catch (Exception)
            {
            }
        }

        public async void Stok_Sorgulama()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            EtiketModel.StokAdı = liste.FirstOrDefault().StokAdi ?? "";
            EtiketModel.StokKodu = liste.FirstOrDefault().StokKodu ?? "";
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Stok Bilgisi Getiriliyor...", Acr.UserDialogs.MaskType.Gradient);
            try
            {
                HttpClient httpClientStok = new HttpClient();
                httpClientStok.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted and decrypted per request; only the barcode
                // is URL-escaped, StokPartiBarkod is sent as 2, and the StokKodu, PartiKodu and
                // LotNo filters stay empty.
                var url3 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu=&PartiKodu=&LotNo=&Barkod=" + Uri.EscapeDataString(Entry_barkodu.Text ?? "") + "&StokPartiBarkod=" + (2).ToString() +
                    "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var uri3 = new Uri(url3);
                var response_stok = await httpClientStok.GetStringAsync(uri3);
                var deserializeObject = JsonConvert.DeserializeObject<StokDetay>(response_stok);
                // A null result, such as a JSON body of null, leaves the model with the values
                // read from the Ayar row.
                if (deserializeObject != null)
                {
                    EtiketModel.StokKodu = deserializeObject.Kodu;
                    EtiketModel.StokAdı = deserializeObject.Adi;
                    // Taken before Entry_barkodu is cleared at the end of the method, so the model
                    // keeps the looked-up code.
                    EtiketModel.Barkodu = Entry_barkodu.Text;
                    // The N format gives two decimals with the current culture's separators, e.g.
                    // 1234.5 becomes 1,234.50 under en-US.
                    EtiketModel.Fiyat = string.Format("{0:N}", deserializeObject.BIRIM_1_FIYAT);
                    EtiketModel.Birim = deserializeObject.BIRIM_1_AD;
                    Entry_kodu.Text = deserializeObject.Adi;
                    EtiketModel.StokAdı = EtiketModel.StokAdı ?? "";
                    EtiketModel.StokKodu = EtiketModel.StokKodu ?? "";
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            // Runs after success and failure alike, leaving the field empty for the next scan.
            Entry_barkodu.Text = "";
        }

        #region BUTONLAR
        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Entry_kodu.Text = "";
            Entry_Miktar.Text = "";
            // Only the working model and the stored selection are reset; queued labels stay in
            // EtiketModelListesi.
            EtiketModel = new EtiketModel();
            VeritabaniTemizle();
        }

        private void Btn_Stok_Sec_Clicked(object sender, EventArgs e)
        {
            // The current name is passed to the picker as its search text.
            Navigation.PushAsync(new Ortak.Stoklar(Entry_kodu.Text, ""));
        }

        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            // Barkodu is set only by a lookup that returned a stock in Stok_Sorgulama.
            if (EtiketModel.Barkodu == "" || Entry_kodu.Text == "")
            {
                await DisplayAlert("UYARI!", "Bu ürüne ait barkod bulunamadı!", "TAMAM");
                return;
            }
            else
            {
                if (string.IsNullOrEmpty(Entry_Miktar.Text))
                {
                    await DisplayAlert("UYARI!", "Lütfen basılacak barkod adetini giriniz!", "TAMAM");
                    return;
                }
                else
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text and
                    // OverflowException outside the int range.
                    EtiketModel.Miktar = Convert.ToInt32(Entry_Miktar.Text);
                    EtiketModelListesi.Add(EtiketModel);
                    Liste_stoklar.ItemsSource = null;
                    Liste_stoklar.ItemsSource = EtiketModelListesi;
                    Entry_Miktar.Text = "";
                    Entry_kodu.Text = "";
                    // A fresh model means the queued entry is not overwritten by the next lookup.
                    EtiketModel = new EtiketModel();
                }
            }
        }

        public async Task BackButtonPressed()
        {
            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
            {
                // Empties the shared queue before popping to root so a later visit starts with no
                // labels.
                EtiketModelListesi.Clear();
                Liste_stoklar.ItemsSource = null;
                VeritabaniTemizle();
                await Navigation.PopToRootAsync();
            }
        }

        private async void Btn_Cikis_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }

        private async void Btn_BarkodYazdir_Clicked(object sender, EventArgs e)
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Barkodlar Yazdırılıyor...", Acr.UserDialogs.MaskType.Gradient);
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            try
            {
                // The first request sends Sira=-1 and every later one Sira=1; with three queued
                // items the values are -1, 1, 1.
                int Sira = -1;
                foreach (var item in EtiketModelListesi)
                {
                    HttpClient httpClientStok = new HttpClient();
                    httpClientStok.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Host and port are decrypted here, while veriTabaniYolu is sent as the stored
                    // value; the database name comes from MainPage.veritabaniAdi.
                    var url3 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/EtiketYazdir?StokKodu=" + item.StokKodu + "&Barkod=" + Uri.EscapeDataString(item.Barkodu ?? "") + "" +
                         "&Adet=" + item.Miktar.ToString() + "&Sira=" + Sira.ToString() + "&veriTabaniYolu=" + liste.First().VeriTabaniYolu + "&databaseAdi=" + MainPage.veritabaniAdi + "" +
                         "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";

                    var uri3 = new Uri(url3);
                    // Requests go one at a time and the response body is not inspected, so only an
                    // HTTP or network exception counts as failure.
                    var response_stok = await httpClientStok.GetStringAsync(uri3);
                    Sira = 1;
                }

                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                // The queue is emptied only after every item was sent without an exception.
                EtiketModelListesi.Clear();
                Liste_stoklar.ItemsSource = null;
                Liste_stoklar.ItemsSource = EtiketModelListesi;
                VeritabaniTemizle();
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                // On failure the queue is kept whole, including items already sent before the
                // exception.
                await DisplayAlert("UYARI!", "Hata oluştu Yazıcı İp yazıldığından emin olun!", "TAMAM");

            }
        }

        private async void Pdfyazdir_1(List<EtiketModel> _EtiketModelListesi)
        {
            try
            {
                PdfDocument document = new PdfDocument();
                int y5 = 0;
                int sayac = 0;
                PdfPage _page = document.Pages.Add();
                // Each queued label is drawn Miktar times, one per 110-point row; a Miktar of zero
                // draws nothing for that item.
                for (int i = 0; i < _EtiketModelListesi.Count; i++)
                {
                    for (int j = 0; j < _EtiketModelListesi[i].Miktar; j++)
                    {
                        // Opens a new page when the next row would pass the client height; with a
                        // client height of 770, rows start at 0 to 660 (7 × 110 = 770 is not
                        // greater) and the eighth label goes to a new page.
                        if ((sayac + 1) * 110 > _page.GetClientSize().Height)
                        {
                            _page = document.Pages.Add();
                            sayac = 0;
                        }
                        y5 = (sayac) * 110;
                        sayac++;
                        #region StokAdi
                        PdfTextElement element = new PdfTextElement();
                        element.Text = _EtiketModelListesi[i].StokAdı ?? "";
                        element.StringFormat = new PdfStringFormat();
                        element.StringFormat.Alignment = PdfTextAlignment.Left;
                        element.Brush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
                        element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Bold);
                        // The name fills a 250 by 50 box at the row top; the price sits 30 below,
                        // the unit at x 90 and 70 below, and the barcode at x 120 and 30 below.
                        element.Draw(_page, new Syncfusion.Drawing.RectangleF(0, y5, 250, 50));
                        #endregion
                        #region Fiyat
                        PdfTextElement element6 = new PdfTextElement();
                        element6.Text = _EtiketModelListesi[i].Fiyat ?? "";
                        element6.StringFormat = new PdfStringFormat();
                        element6.StringFormat.Alignment = PdfTextAlignment.Left;
                        element6.Brush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
                        element6.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 30, PdfFontStyle.Bold);
                        element6.Draw(_page, new Syncfusion.Drawing.PointF(0, 30 + y5));
                        #endregion
                        #region BirimFiyat
                        PdfTextElement element7 = new PdfTextElement();
                        element7.Text = _EtiketModelListesi[i].Birim ?? "";
                        element7.StringFormat = new PdfStringFormat();
                        element7.StringFormat.Alignment = PdfTextAlignment.Left;
                        element7.Brush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
                        element7.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 9, PdfFontStyle.Bold);
                        element7.Draw(_page, new Syncfusion.Drawing.PointF(90, 70 + y5));
                        #endregion
                        #region Barkod
                        // Drawn 45 points tall from the item's Barkodu, with an empty string when
                        // it is null.
                        PdfEan13Barcode barcode = new PdfEan13Barcode();
                        barcode.BarHeight = 45f;
                        barcode.Text = _EtiketModelListesi[i].Barkodu ?? "";
                        _page.Graphics.DrawString("", new PdfStandardFont(PdfFontFamily.Helvetica, 10, PdfFontStyle.Regular), PdfBrushes.Black, new Syncfusion.Drawing.PointF(20, 30));
                        barcode.Draw(_page, new Syncfusion.Drawing.PointF(120, 30 + y5));
                        #endregion
                    }
                }

                #region Fill to page
                PdfCellStyle headerStyle = new PdfCellStyle();
                headerStyle.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 10f, PdfFontStyle.Bold);
                headerStyle.StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                PdfCellStyle dataStyle = new PdfCellStyle();
                dataStyle.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 10f, PdfFontStyle.Regular);
                dataStyle.StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                #endregion

                #region Convert Stream to Local File
                MemoryStream stream = new MemoryStream();
                // The stream is rewound after saving so SaveAndView reads the PDF from its start.
                document.Save(stream);
                document.Close(true);
                stream.Position = 0;
                #endregion

                #region Save and view pdf
                // The platform service writes the bytes to Etiket.pdf and opens it; the queue is
                // not cleared afterwards.
                await DependencyService.Get<ISave>().SaveAndView("Etiket.pdf", "application / pdf", stream);
                #endregion
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }

        private void BtnRafEtiket_Clicked(object sender, EventArgs e)
        {
            // Only a non-empty queue produces a PDF.
            if (EtiketModelListesi != null)
            {
                if (EtiketModelListesi.Count > 0)
                {
                    Pdfyazdir_1(EtiketModelListesi);
                }
            }
        }

        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            string Sonuc = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");
            switch (Sonuc)
            {
                case "Sil":
                    // The global index is applied to EtiketModelListesi, which holds only while
                    // the ListView is ungrouped and bound to that list in the same order.
                    int index = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                    EtiketModelListesi.RemoveAt(index);
                    Liste_stoklar.ItemsSource = null;
                    Liste_stoklar.ItemsSource = EtiketModelListesi;
                    break;
            }
        }

        private async void Entry_kodu_Completed(object sender, EventArgs e)
        {
            try
            {
                // Stok_Sorgulama is async void, so this catch sees only what it throws before its
                // first await; later failures stay inside that method.
                Stok_Sorgulama();
            }
            catch (Exception ex)
            {

                await DisplayAlert("UYARI", "Ürün Bulunamadı", "TAMAM");
            }
        }

        /// <summary>
        /// Clears the screen and working model, then blanks the selection fields of the first Ayar
        /// row and saves it, so the next OnAppearing has no stock to load; liste.First() throws
        /// when the table is empty.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            Entry_kodu.Text = "";
            Entry_Miktar.Text = "";
            EtiketModel = new EtiketModel();
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            Ayar ayar = await App.Database.IDileGetirAsync(liste.First().ID);
            ayar.CariAdi = "";
            ayar.CariKodu = "";
            ayar.CariBakiye = "";
            ayar.CariTelefon = "";
            ayar.StokAdi = "";
            ayar.StokKodu = "";
            ayar.Birim = "";
            ayar.BirimFiyati = "";
            ayar.SorM_Adi = "";
            ayar.SorM_Kodu = "";
            ayar.Personel_Adi = "";
            ayar.Personel_Kodu = "";
            ayar.Barkodu = "";
            ayar.sayfa_adi = "";
            ayar.Vergi = 0;
            await App.Database.KaydetAsync(ayar);
        }
        #endregion
    }
}
