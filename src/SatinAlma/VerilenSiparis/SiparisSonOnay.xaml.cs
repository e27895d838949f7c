/*
 * Shows an order's final confirmation screen, posts its lines to a web service, and can export a
 * customer table as a PDF. The constructor stores the passed order lines and customer rows, wires
 * up the buttons and fills the subtotal, tax and total boxes from the shared product list in
 * SiparisUrunEkleme. Confirming first fetches the last document number, then sends one request per
 * line using the next number. It then resets the shared static lists and totals, blanks the stored
 * customer and stock selections and returns to the root page.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.DataSource.Extensions;
using Syncfusion.Pdf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Security.Cryptography.X509Certificates;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Tables;
using Syncfusion.Drawing;
using System.Threading.Tasks;
using Syncfusion.Compression.Zlib;

namespace DranoTor.SatinAlma.VerilenSiparis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiparisSonOnay : ContentPage
    {
		List<CustomerPdf> customerDetails = new List<CustomerPdf>();
		public SiparisSonOnay(ArrayList array, List<CustomerPdf> customers)
        {
            // InitializeComponent has to run first, because the handlers and Hesaplama below use
            // the named XAML controls.
            InitializeComponent();
            _veriler = array;
			this.customerDetails = customers;
			BtnIptal.Clicked += BtnIptal_Clicked;
			BtnCikiss.Clicked += BtnCikiss_Clicked;
			BtnOnay.Clicked += BtnOnay_Clicked;
			BtnYaz.Clicked += BtnYaz_Clicked;
			// Hesaplama fills the total boxes and sets gnlToplam, which the discount handler later
			// uses.
			Hesaplama();
        }

		public List<Siparis_Model> veriler;
		public string donen_guid_degeri = "";
		public static List<UrunEklemeClass> urunListesi = new List<UrunEklemeClass>();
		public static string sayfa_adii = "";
		public static string gelen_sayfa_adi = "";
		public static string yenisiparis;
		public static string Iskontor;
		public static string yeniurun;

		public double top_tutar;
		/// <summary>
		/// Holds the unrounded grand total (subtotal plus tax), so that a discount is always worked
		/// out from it and not from the formatted text.
		/// </summary>
		public decimal? gnlToplam = 0;
		public static string Tip = "";

		public ArrayList _veriler = new ArrayList();
		public ArrayList stoklar = new ArrayList();

		private void BtnYaz_Clicked(object sender, EventArgs e) {
			Pdfyazdir();
		}
		private async void BtnOnay_Clicked(object sender, EventArgs e)
		{
			UserDialogs.Instance.ShowLoading("Siparişiniz Ekleniyor...", MaskType.Black);
			List<Ayar> ayar = await App.Database.VerileriGetirAsync();
			string webService = ayar.First().WebService;
			// If no depot is set in the settings row, depot 1 is used.
			int depono = ayar.First().depoID ?? 1;
			string odemeplani = ayar.First().OdemePlaniKodu ?? "";
			// An empty payment plan code is sent as "0", and any other code gets a leading "G"
			// unless it already contains one; for example "5" becomes "G5".
			if (odemeplani=="")
            {
				odemeplani = "0";
            }
            else
            {
				if (!odemeplani.Contains("G"))
                {
					odemeplani = "G" + odemeplani;
				}
            }
			// Iskontor holds the discount percent as text and is "0" when the box is blank.
			Iskontor = !string.IsNullOrWhiteSpace(Entry_Iskonto.Text) ? Entry_Iskonto.Text.Trim() : "0";
			var evraksirano = 0;
			var siparis_tipi = "a";
			if (siparis_tipi == "a")
			{
				Tip = "0";
			}
			else
			{
				Tip = "1";
			}
			try
			{
				HttpClient client = new HttpClient();
				client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
				var responseHesapBilgileri = await client.GetStringAsync("http://"+Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) +":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/sonEvrakNo/?evrakNo=&siparisTipi=" + siparis_tipi + "&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre);
				var EvrakSira = JsonConvert.DeserializeObject(responseHesapBilgileri);
				// Quote and backslash characters become spaces, and int.Parse ignores the spaces
				// around the number; for example a reply of "41" gives evraksirano 42.
				var yeniDeger = EvrakSira.ToString().Replace('\"', ' ').Replace(@"\", " ");
				evraksirano = int.Parse(yeniDeger.ToString()) + 1;
				var ad = "";
				string plasiyer_kod = ayar.First().Personel_Kodu;
				if (plasiyer_kod == "")
				{
					plasiyer_kod = "1";
				}
				// satir numbers the posted lines from 0 and is sent as SatirNo.
				int satir = 0;
				foreach (Siparis_Model item in _veriler)
				{
					var aciklama = this.EntryAciklama1.Text ?? "";
					HttpClient client2 = new HttpClient();
					client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
					// ad is empty for the first line; after that, each reply is sent as the
					// SiparisGuid of the next line. VergiOrani is the line's rate scaled by the
					// discount; for example 18 with Iskonto 10 gives 18 × 0.9 = 16.2.
					ad = await client2.GetStringAsync("http://"+Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) +":" + Sifrele.DBTdecrypt (ayar.First().Port) + "/api/EkoYeni/UrunListEkle/?SiparisGuid=" + ad + "&BirimFiyat=" + item.BirimFiyati + "&KullaniciAdi=" + item.KullaniciAdi + "&Tutar=" + item.listedeki_satir_sayisi_toplam_tutar + "&MusteriKod=" + item.MusteriKod + "&StokKodu=" + item.StokKodu + "&KayitTarihi=" + item.KayitTarihi + "&Tarih=" + item.Tarih + "&Birim=" + item.Birim + "&UrunAdi=" + Uri.EscapeDataString(item.StokAdi ?? "") + "&Miktar=" + item.Miktar + "&Fiyat=23&BirimAdi=" + item.BirimAdi + "&VergiOrani=" + decimal.Parse(item.VergiOrani.ToString()) * ((100 - decimal.Parse(Iskontor.ToString())) / 100) + "&EvrakSeri=&Iskonto=" + Iskontor + "&EvrakSira=" + evraksirano.ToString() + "&BelgeNo=25&SatirNo=" + satir.ToString() + "&PlasiyerKodu=" + plasiyer_kod + "&SiparisTutar=35&DepoNumarasi=" + depono + "&SiparisTipi=" + siparis_tipi + "&Barkod=23&Odemeplani=" + odemeplani + "&SorumlulukMerkezi=" + ayar.First().SorM_Kodu + "&ID=35&aciklama2=" + Uri.EscapeDataString(aciklama) + "&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre + "");

					satir++;

				}

				// Resets the static lists and tax totals shared with SiparisUrunEkleme, so the
				// next order starts empty.
				urunListesi.Clear();

				SiparisUrunEkleme.stok_bilgileri.Clear();
				SiparisUrunEkleme.toplamvergi = 0;
				SiparisUrunEkleme.liste_satir_vergi = 0;
				await DisplayAlert("UYARI", "Siparişiniz Eklendi", "OK");
				
				// These static flags are set to "1" so that other pages can tell an order was just
				// finished.
				SiparisSonOnay.yenisiparis = "1";
				SiparisSonOnay.yeniurun = "1";
				_veriler.Clear();
				UserDialogs.Instance.HideLoading();
				if (siparis_tipi == "a")
				{
					VeritabaniTemizle();
					await Navigation.PopToRootAsync();
				}
				else if (siparis_tipi == "v")
				{
					VeritabaniTemizle();
					await Navigation.PopToRootAsync();
				}
			}
			catch (Exception bt)
			{
				// Lines posted before the failure are not rolled back; the loading overlay is
				// hidden and the error text is shown.
				await DisplayAlert("UYARI", bt.Message, "OK");
				UserDialogs.Instance.HideLoading();
			}
		}
		private async void BtnCikiss_Clicked(object sender, EventArgs e)
		{
			await BackButtonPressed();

		}

		private void Entry_Iskonto_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// The discount is a percent of subtotal plus tax; for example with 100 and 18 and
				// a discount of 10, 11.8 is taken off and the total shows 106.2. Text that cannot
				// be parsed is caught and ignored, so the total box keeps its last value.
				if (Entry_Iskonto.Text != "0" && Entry_Iskonto.Text != "")
				{
					decimal a = Convert.ToDecimal(Entry_Iskonto.Text) / 100;
					var dusulutar= (decimal.Parse(Entry_Ara_Toplam.Text) + decimal.Parse(Entry_KDV.Text)) * a;
					Entry_Genel_Toplam.Text = string.Format("{0:N}", (gnlToplam - dusulutar));
				}
				else
				{
					Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam.ToString());
				}
			}
			catch
			{
			}
		}

		private async void BtnIptal_Clicked(object sender, EventArgs e)
		{
			await Navigation.PopAsync();
		}

		public async Task BackButtonPressed()
		{
			// Only a "EVET" answer clears the lines and the stored selections; "HAYIR" keeps the
			// user on this page.
			if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
			{
				_veriler.Clear();
				VeritabaniTemizle();
				await this.Navigation.PopToRootAsync();
			}
		}
		
		/// <summary>
		/// Adds up each line total in SiparisUrunEkleme.stok_bilgileri, not in _veriler; an empty
		/// list shows 0 in all three boxes.
		/// </summary>
		private void Hesaplama()
		{
			decimal? toplamtutar = 0;
			foreach (Siparis_Model item in SiparisUrunEkleme.stok_bilgileri)
			{
				var urun_adi = item.StokAdi;
				var stokFiyat = new decimal?(decimal.Parse(item.listedeki_satir_sayisi_toplam_tutar));
				var toplam = toplamtutar + stokFiyat;
				toplamtutar = toplam;
			}
				
			Entry_Ara_Toplam.Text = string.Format("{0:N}", toplamtutar);
			Entry_KDV.Text = string.Format("{0:N}", SiparisUrunEkleme.toplamvergi);
			Entry_Genel_Toplam.Text = string.Format("{0:N}", toplamtutar + SiparisUrunEkleme.toplamvergi);
			this.gnlToplam = toplamtutar + SiparisUrunEkleme.toplamvergi;
		}

		private async void VeritabaniTemizle()
		{
			// Loads the first settings row again by its ID, so the save below overwrites that same
			// record.
			List<Ayar> liste = await App.Database.VerileriGetirAsync();
			Ayar SatisBilgileri = await App.Database.IDileGetirAsync(liste.First().ID);
			SatisBilgileri.CariAdi = "";
			SatisBilgileri.CariKodu = "";
			SatisBilgileri.CariBakiye = "";
			SatisBilgileri.CariTelefon = "";
			SatisBilgileri.StokAdi = "";
			SatisBilgileri.StokKodu = "";
			SatisBilgileri.Birim = "";
			SatisBilgileri.BirimFiyati = "";
			SatisBilgileri.SorM_Adi = "";
			SatisBilgileri.SorM_Kodu = "";
			SatisBilgileri.Personel_Adi = "";
			// Because the staff code is blanked here, the next order falls back to plasiyer code
			// "1".
			SatisBilgileri.Personel_Kodu = "";
			SatisBilgileri.Barkodu = "";
			SatisBilgileri.Vergi = 0;
			await App.Database.KaydetAsync(SatisBilgileri);

		}

		private void Pdfyazdir()
		{
			//Create a new PDF document
			PdfDocument document = new PdfDocument();

			//Add a page
			PdfPage page = document.Pages.Add();

			//Create a PDF grid
			PdfLightTable pdfGrid = new PdfLightTable();

			pdfGrid.Style.ShowHeader = true;

			// Builds one row per entry in customerDetails, the list passed to the constructor.
			pdfGrid.DataSource = customerDetails;

			pdfGrid.Style.CellPadding = 2;

			PdfCellStyle headerStyle = new PdfCellStyle();

			headerStyle.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 10, PdfFontStyle.Bold);

			headerStyle.StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

			pdfGrid.Style.HeaderStyle = headerStyle;

			PdfCellStyle defaultStyle = new PdfCellStyle();

			defaultStyle.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 10, PdfFontStyle.Regular);

			defaultStyle.StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

			pdfGrid.Style.DefaultStyle = defaultStyle;
			//Draw the grid
			pdfGrid.Draw(page, PointF.Empty);

			MemoryStream stream = new MemoryStream();
			//Save and close the PDF document
			document.Save(stream);
			// The bytes were already written to the stream by Save, so closing the document does
			// not lose them.
			document.Close(true);

			//Set the position as '0'.
			stream.Position = 0;

			// The platform ISave service writes the stream under the name Output.pdf and opens it.
			// The stream position was reset to 0 above so the service reads from the first byte.
			var docService = DependencyService.Get<ISave>();
			//Save the stream.
			docService.SaveAndView("Output.pdf", "application/pdf", stream);

		}
	}
}
