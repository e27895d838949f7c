/*
 * Builds and checks a new cari record before passing it on to a second entry page. The constructor
 * fills the tax office, province, district and country entries from the current firm's rows, loads
 * the pickers and proposes an account code. Focus handlers on those entries resolve the typed text
 * against local tables, then open a modal list page bound to the entry, and picker changes copy a
 * code from PickerItems before opening a list modal. The forward button reads the entries and the
 * id and code fields those handlers filled, runs the tax number and duplicate checks, and only
 * when every check passes pushes CariEkle2 with about ninety positional values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using DranoTor.DAL;
using DranoTor.Entity;
using DranoTor.Localization;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Cari
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariEkle : ContentPage
    {
		

		#region private değişkenler 
			
		/// <summary>
		/// Guard for the quick-access tap handler: the first tap sets it to true and pushes the
		/// menu, and while it stays true any further tap returns without pushing another.
		/// </summary>
		bool tiklamakontrol = false;


		string cari_kodu_otomatik = "";
		/// <summary>
		/// Holds the CARIKODU of the first row returned by the duplicate code query in the forward
		/// button; it is overwritten on each click that reaches that query.
		/// </summary>
		string strCariKodu = "";
		/// <summary>
		/// Tax office id, filled by VergiDairesiIdBul at construction and replaced when the tax
		/// number entry's focus handler finds a matching VergiTable row; it is sent to CariEkle2 as
		/// carivergiid.
		/// </summary>
		public string vergi_dairesi_id = "";
		/// <summary>
		/// Province id, set by IlIdBul and by EntryIl_Focused; the forward button sends it to
		/// CariEkle2 as caridigerozel1.
		/// </summary>
		public string cari_il_id = "";
		/// <summary>
		/// District id, set by EntryIlce_Focused and sent twice to CariEkle2, as caridigerozel3 and
		/// as cariilcekodu.
		/// </summary>
		public string cari_ilce_id = "";
		/// <summary>
		/// Country id, set by UlkeIdBul and EntryUlke_Focused, and sent to CariEkle2 as
		/// caridigerozel2.
		/// </summary>
		public string cari_ulke_id = "";

		/// <summary>
		/// Codes copied from PickerItems.BolgeKod, GrupKod and PlasiyerKod each time the matching
		/// picker's selection changes.
		/// </summary>
		public string cari_bolge = "";
		public string cari_grup = "";
		public string cari_plasiyer = "";

		/// <summary>
		/// Bolge, Grup and Plasiyer ids that the forward button passes unchanged to CariEkle2 next
		/// to the codes above.
		/// </summary>
		public string cari_bolge_id = "";
		public string cari_grup_id = "";
		public string cari_plasiyer_id = "";

		/// <summary>
		/// Numeric part of the proposed code as written by CariKoduAl, without padding or prefix.
		/// </summary>
		public string CariKoduOto = "";
		/// <summary>
		/// Prefix put in front of the zero-padded number in CariKoduAl; while it is empty the
		/// proposed code is digits only.
		/// </summary>
		public string CariNumaralandirma = "";


		/// <summary>
		/// Passed as the last argument to every CariEkle2 construction in the forward button.
		/// </summary>
		public string strCariKod = "";



		int sqlKontrol = 0;
		#endregion
		#region Entry_Focused

		#endregion
		#region Donemler
		/// <summary>
		/// Field initializers run before the constructor body, so this DONEMLER query runs on every
		/// construction of the page, ahead of InitializeComponent.
		/// </summary>
		public List<StkTable> Donemler = Helper.DonemTablesGetir("DONEMLER", "");
		#endregion
		#region Constructor
		/// <summary>
		/// Sets up the page in a fixed order: controls first, then the code-entry rule, the
		/// firm-based lookups, the pickers and finally the proposed account code.
		/// </summary>
		public CariEkle ()
		{
            // Sits outside the try block, so an exception thrown here is not handed to Ciktiver
            // and ends the construction.
            Localize();
			// Any failure below stops the rest of the setup, so the page can appear with some
			// entries and pickers filled and others empty.
			try
			{
				// Must run first because every following call reads or writes named controls such
				// as Entry_kodu and the pickers.
				InitializeComponent ();
				// May disable Entry_kodu, depending on onayayraci and the highest stored account
				// number.
				CariStokSayisiListeleme();
				// The four lookups each start from the same firm id and fill one entry plus its id
				// field; their ids are read later by the forward button.
				VergiDairesiIdBul(Degiskenler.firma_id);
				IlIdBul(Degiskenler.firma_id);
				IlceIdBul(Degiskenler.firma_id);
				UlkeIdBul(Degiskenler.firma_id);
	// Fills the account type picker; its SelectedIndex later decides whether the tax number must
	// reach 11 or 10.
	PickerItems.CariTip(PckrCariTip,false);
				DatabaseLoader.BolgeComboFill(PckrBolge, false);
				DatabaseLoader.GrupComboFill(PckrGrup, false);
				DatabaseLoader.PlasiyerComboFill(PckrPlasiyer, false);
				// Writes the proposed code into Entry_kodu.Text; the arithmetic numbering branch
				// just below may overwrite it.
				CariKoduAl();

				// With value 1 the text from CariKoduAl is replaced by the next value of a
				// CodeGenerator built from a fixed pattern, and the entry is shown.
				if(Degiskenler.aritnumaralandir == 1) //aritmetik
				{
					Entry_kodu.IsVisible = true;
					var generator = new CodeGenerator("BA/98");
					Entry_kodu.Text = generator.Next();
				}
				else if(Degiskenler.aritnumaralandir == 0)
				{
// With value 0 the entry is hidden, but the text CariKoduAl wrote stays and the forward button
// still reads it as carikodu.
Entry_kodu.IsVisible = false;
				}
				// Province and district pickers are loaded only when UlkeGetir equals "TÜRKİYE"
				// exactly; for any other value they stay empty.
				if(Degiskenler.UlkeGetir == "TÜRKİYE")
				{
					DatabaseLoader.IlListesi(PckrIl);
					DatabaseLoader.IlceListesi(PckrIlce);
				}
			}
			catch (Exception hata)
			{
				// The exception message goes to Ciktiver and construction still finishes, so the
				// page is shown even after a failed lookup.
				Ciktiver(hata.Message);
			}
        }
		#endregion
		#region Toolbar
		#region Cari Id Bulma
		/// <summary>
		/// Cari Tablosunda Otomatik Cari kodu buluyor
		/// </summary>
		public async void CariKoduAl()
		{
			// Fallback number when no stored account number exists and no period start number is
			// set.
			int cari_id = 1;
			// Takes the highest CARIKODUNOTO in StkTable; the null-conditional yields null when
			// the table has no rows or the top value is null.
			var sor = Degiskenler.Firma02DB.Table<StkTable>().OrderByDescending(w => w.CARIKODUNOTO).FirstOrDefault()?.CARIKODUNOTO; // id ye göre azalan olarak sıralasın en son 1 tane alsın.
			if (sor != null)
			{
				// Next number after the highest stored one; for example a stored "41" with
				// DestekDigit 5 gives 42, formatted with "D5" as "00042", and Entry_kodu shows the
				// prefix followed by "00042".
				cari_id = Convert.ToInt32(sor) + 1;
				Entry_kodu.Text = CariNumaralandirma + cari_id.ToString("D" + Degiskenler.DestekDigit.ToString());
				CariKoduOto = cari_id.ToString();
			}
			else
			{
				// With no stored account, the latest period is chosen by the highest donemkodu;
				// this step expects DonemlerTable to hold at least one row.
				var donemsor = Degiskenler.Firma02DB.Table<DonemlerTable>().OrderByDescending(w => w.donemkodu).FirstOrDefault().donemkodu;
				// Start number for account codes held on that period row; null when no row matches
				// or the column is empty.
				var avanssorgu = Degiskenler.Firma02DB.Table<DonemlerTable>().Where(w => w.donemkodu == donemsor).FirstOrDefault()?.avansbaslangiccarikoduno;
				if(avanssorgu != null && avanssorgu != "")
				{
					// Convert.ToInt32 throws on a value that is not an integer.
					var sayi = Convert.ToInt32(avanssorgu);
					// cari_id is still 1 here, so this branch is chosen only when the start number
					// is 0 or negative; a start number of 500 takes the else branch and proposes
					// 500 padded to DestekDigit places.
					if(cari_id > Convert.ToInt32(sayi))
					{
						Entry_kodu.Text = CariNumaralandirma + cari_id.ToString("D" + Degiskenler.DestekDigit);
						CariKoduOto = cari_id.ToString();
					}
					else
					{
						Entry_kodu.Text = CariNumaralandirma + sayi.ToString("D" + Degiskenler.DestekDigit).ToString();
						CariKoduOto = sayi.ToString();
					}
				}
				else
				{
					// Neither source gave a number, so the code starts at 1; with DestekDigit 3
					// the entry shows the prefix followed by "001".
					Entry_kodu.Text = CariNumaralandirma + cari_id.ToString("D" + Degiskenler.DestekDigit).ToString();
					CariKoduOto = cari_id.ToString();
				}
			}
		}
		#endregion
		#endregion
		#region TapGestureRecognizer
		/// <summary>
		/// Opens the quick-access menu as a modal page at most once while tiklamakontrol remains
		/// true.
		/// </summary>
		private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
		{
			if (tiklamakontrol == false)
			{
				tiklamakontrol = true;
				// The flag is set before the await, so a second tap arriving while the push is
				// still running already returns.
				await Navigation.PushModalAsync(new IslemHizliErisimMenu()); //Cari işlemler

			}
			else
			{
				return;
			}
		}
		#endregion
		#region Picker
		#region Cari Tip Picker
		/// <summary>
		/// PickerItems reads the selected account type from the picker; the forward button
		/// separately reads PckrCariTip.SelectedIndex.
		/// </summary>
		private void PckrCariTip_SelectedIndexChanged(object sender, EventArgs e)
		{
			PickerItems.CariTipId(PckrCariTip);
		}
		#endregion
		#region Bölge Picker
		/// <summary>
		/// Order matters: BolgeKodu must run before its static BolgeKod result is copied, and
		/// BolgeAl then opens the region list modal.
		/// </summary>
		private void PckrBolge_SelectedIndexChanged(object sender, EventArgs e)
		{
			PickerItems.BolgeKodu(PckrBolge);
			cari_bolge = PickerItems.BolgeKod;
			BolgeAl();
		}
		#endregion
		#region Grup Picker
		/// <summary>
		/// Same sequence as the region picker: compute GrupKod, copy it into cari_grup, then open
		/// the group list modal.
		/// </summary>
		private void PckrGrup_SelectedIndexChanged(object sender, EventArgs e)
		{
			PickerItems.GrupKodu(PckrGrup);
			cari_grup = PickerItems.GrupKod;
			GrupAl();
		}
		#endregion
		#region Plasiyer Picker
		/// <summary>
		/// Same sequence for Plasiyer: compute PlasiyerKod, copy it into cari_plasiyer, then open
		/// its list modal.
		/// </summary>
		private void PckrPlasiyer_SelectedIndexChanged(object sender, EventArgs e)
		{
			PickerItems.PlasiyerKodu(PckrPlasiyer);
			cari_plasiyer = PickerItems.PlasiyerKod;
			PlasiyerAl();
		}
		#endregion
		#endregion
		#region Butonlar
		#region Çıkış
		/// <summary>
		/// Leaves the page by popping it from the navigation stack; nothing entered here is stored.
		/// </summary>
		private async void Btn_Cikis_Clicked_3(object sender, EventArgs e)
		{
			await Navigation.PopAsync();

		}
		#endregion
		#region Temizle
		/// <summary>
		/// Clears only the visible text; the id and code fields filled by lookups and pickers keep
		/// their values, so a later forward click still sends them.
		/// </summary>
		private void BtnTemizle_Clicked(object sender, EventArgs e)
		{
			EntryVergiDairesi.Text = "";
			EntryVergiDaireNo.Text = "";
			EntryUlke.Text = "";
			EntryIl.Text = "";
			EntryIlce.Text = "";
			BolgeEntryID.Text = "";
			GrupEntryID.Text = "";
			PlasiyerEntryID.Text = "";
			// Focus is moved before the remaining entries are cleared, so the rest of the clearing
			// runs with the tax office entry already focused.
			EntryVergiDairesi.Focus();
			Entry_kodu.Text = "";
			Entry_adi.Text = "";
			Entry_telefon.Text = "";
			Entry_eposta.Text = "";
			Entry_adres.Text = "";
			Entry_postakodu.Text = "";
		}
		#endregion
		#region ileri
		/// <summary>
		/// Checks the entries in a fixed order and stops at the first failure with one alert; only
		/// a click that passes every check pushes CariEkle2.
		/// </summary>
		private async void Btn_ileri_Clicked_1(object sender, EventArgs e)
		{
			// Sayac starts at 1 for each duplicate scan, so a value above 1 means the scan counted
			// at least one row.
			int Sayac = 1, SayacVergiDaire = 1, SayacVergiDaireKontrol = 0, SayacTC = 0, SayacTCKimlik = 0, SayacTCKimlikKontrol = 0;
			long kontrolvergidnlmax = 0;
			String VergiKontrol = "", TCKodu = "", VergiNoKontrol = "";
			// Supplies FunVergiDairesiKontrol, which is awaited once for each tax office row that
			// has a number.
			Concurrent concurrent = new Concurrent();
			#region Değişkenler
			// Entry values are captured once at the start of the click, so edits made while an
			// alert is open do not affect this run.
			var cariadi = Entry_adi.Text;
			var carikodu = Entry_kodu.Text;
			var carikomutekodu = CariKoduOto;
			var carivergi = EntryVergiDairesi.Text;
			var carivergino = EntryVergiDaireNo.Text;
			var carivergiid = vergi_dairesi_id;
			// Comes from vVergiDairesiKodu, which VergiDairesiIdBul fills from the firm's company
			// row; focusing the tax number entry does not change it.
			var carivergikodu = vVergiDairesiKodu;
			// SelectedIndex is -1 when nothing is selected; in the non-tekiye path neither the
			// type 0 nor the type 1 branch then runs and the click ends with no alert.
			var caritipi = PckrCariTip.SelectedIndex;
			var carital1 = Entry_telefon.Text;
			var caribolgeid = cari_bolge_id;
			var caribolgekodu = cari_bolge;
			var carigrubuid = cari_grup_id;
			var carigrubukodu = cari_grup;
			var cariplasiyerid = cari_plasiyer_id;
			var cariplasiyerkodu = cari_plasiyer;
			// The country, province and district ids travel to CariEkle2 in the caridigerozel2,
			// caridigerozel1 and caridigerozel3 argument slots.
			var caridigerozel2 = cari_ulke_id;
			var caridigerozel1 = cari_il_id;
			var caridigerozel3 = cari_ilce_id;
			var cariulke = EntryUlke.Text;
			var cariil = EntryIl.Text;
			var cariilce = EntryIlce.Text;
			// From here on the locals are fixed defaults; CariEkle2 takes them by position, so
			// their order in the calls below must match its constructor.
			var carihs21 = 0;
			var carieposta = Entry_eposta.Text;
			var carimailkodu = "";
			var bakiyedurum = 1;
			var carif2pb = "";
			var cariozelkod1 = "";
			var cariozelkod2 = "";
			var cariozelkod3 = "";
			var cariadres = Entry_adres.Text;
			var caristokid = 0;
			var cariozelkod4 = "";
			var caridoviz = "";
			var cariozelkod5 = "";
			var cariozelkod6 = "";
			var cariozelkod7 = "";
			var cariozelkod8 = "";
			var carifiyatgrubu = 0;
			var cariozelkod9 = "";
			var cariozelkod10 = "";
			var cariozelkod11 = "";
			var cariozelkod12 = "";
			var cariilcekodu = cari_ilce_id;
			var cariccsinif = "1";
			var cariemailgonderimtercihi = 1;
			var cariblokajtarihi = "";
			var cariblokajsuresi = 0;
			var carisektorkodu = "";
			var carisubekodu = "";
			// Formats zero with the current culture, giving "0"; the credit limit and score
			// defaults below are built the same way.
			var cariskontoorani = Convert.ToDouble(0.00).ToString();
			var carimuhasebekodu = "";
			var carivade = 0;
			var cariefatura = 0;
			var carisektor = "";
			var carikrediskontoyuzdesi = Convert.ToDouble(0.00);
			var carikrsinir = Convert.ToDouble(0.00).ToString();
			var carikrtarih = "";
			var carikrgun = 0;
			var carialici = 0;
			var cariverici = 0;
			var carikrscore = Convert.ToDouble(0.00).ToString();
			var caritckimlik = "";
			var carikrek1 = "";
			var carikrek2 = "";
			var carikrek3 = "";
			var caritel2 = "";
			var cariweb = "";
			var carisirano = 0;
			var caribark1 = Convert.ToDouble(0.00);
			var carifiyatno = 0;
			var caridurumkodu = "0";
			var carigorev = "";
			var carigiriscikisturu = "";
			var carifat1a5 = 0;
			var carimersisno = "";
			var caridigerfirma = "";
			var caririsk = Convert.ToDouble(0.00);
			var caritargetgrup = 0;
			var carianlasilan = "";
			var cariopd = 0;
			var carioivergidaire = "";
			var carioivvergino = "";
			var carikredilitarihi = "";
			var carikredilisuresi = 0;
			// Starts empty and is overwritten by the tax number scan with the NUMARASI of the
			// first row it returns; the last-digit check then reads it.
			var cariozelkod13 = "";
			var cariozelkod14 = "";
			#endregion

			// Empty and null are treated alike; the checks run in the order name, code, tax
			// office, tax number, and the first empty one focuses its entry.
			if (cariadi == "" || cariadi == null)
			{
				await App.Current.MainPage.DisplayAlert("Hata", AppResource.Cari_Adi_Bos_Birakilamaz, "Tamam");
				Entry_adi.Focus();
			}
			else if (carikodu == "" || carikodu == null)
			{
				await App.Current.MainPage.DisplayAlert("Hata", AppResource.Cari_Kodu_Bos_Birakilamaz, "Tamam");
				Entry_kodu.Focus();
			}
			else if (carivergi == "" || carivergi == null)
			{
				await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Dairesi_Bos_Birakilamaz, "Tamam");
				EntryVergiDairesi.Focus();
			}
			else if (carivergino == "" || carivergino == null)
			{
				await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Dairesi_Bos_Birakilamaz, "Tamam");
				EntryVergiDaireNo.Focus();
			}
			else
			{
				// Integer division makes verginokontrol the length rounded up to half: 21
				// characters give 21 - 10 = 11 and 22 give 22 - 11 = 11, so type 0 accepts 21 or
				// 22 characters while 19 or 20 give the 10 that type 1 needs.
				int ToplamKarakter = (carivergino).Length;
				int verginokontrol = 0;
				verginokontrol = Convert.ToInt32((ToplamKarakter) - (ToplamKarakter / 2));
				// When the flag is false the length check depends on the account type; when it is
				// true the length check is skipped and the duplicate checks start at once.
				if (Degiskenler.tekiyeclindeurecekkontrol == false)
				{
					//işletme
					if (caritipi == 0)
					{
						// Account type 0 needs verginokontrol to be exactly 11, which means a tax
						// number 21 or 22 characters long.
						if (verginokontrol > 11)
						{
							await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Dairesi_No_11_Karakterden_Fazla_Olamaz, "Tamam");
						}
						else if (verginokontrol < 11)
						{
							await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Dairesi_No_11_Karakterden_Az_Olamaz, "Tamam");
						}
						else if (verginokontrol == 11)
						{
							#region Vergi Dairesi Numarası ve Kodu Sayı Kontrol (Cari Ekle)
							// The first row's KODU is stored and each row with an equal KODU is
							// counted; since the first row always equals itself, any returned row
							// lifts Sayac above 1.
							foreach (var cr in Helper.VergiListe("VERGIDAIRELERI", carivergino))
							{
								if (Sayac == 1)
								{
									VergiKontrol = cr.KODU;

								}
								if (cr.KODU.Equals(VergiKontrol))
								{
									Sayac++;
								}
							}
							// Given the counting above, this alert fires whenever VergiListe
							// returns at least one row for the entered number.
							if (Sayac > 1) // Vergi kodu sayısını 2 den fazla
							{
								await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Kodu_Mukerrer_Girilmis, "Tamam");
							}
							else
							{
								// Same counting pattern on NUMARASI, which also leaves the first
								// row's number in cariozelkod13 for the checks that follow.
								Sayac = 1;
								foreach (var cr in Helper.VergiListe("VERGIDAIRELERI", carivergino))
								{
									if (Sayac == 1) { cariozelkod13 = cr.NUMARASI; }
									if (cr.NUMARASI.Equals(cariozelkod13))
									{
										Sayac++;
									}
								}
								if (Sayac > 1) // vergi numarası sayısını 2 den fazla kontrol
								{
									await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_No_Mukerrer_Girilmis, "Tamam");
								}
								else
								{
									#region Vergi Numarası 10 Vergi Binası 11 Sene 12 3 Son Binada Farklı
									// Each row with a number is compared with cariozelkod13; a
									// Convert.ToInt64 call on a NUMARASI that is not an integer
									// throws out of the handler.
									foreach (var so in Helper.VergiListe("VERGIDAIRELERI",  carivergino))
									{
										if (so.NUMARASI != "" && so.NUMARASI != null)
										{
											ToplamKarakter = cariozelkod13.Length;
											// ToplamKarakter now holds the length of cariozelkod13
											// rather than the entered number, and the last-digit
											// check below uses that value.
											kontrolvergidnlmax = await concurrent.FunVergiDairesiKontrol(cariozelkod13, Convert.ToInt64(so.NUMARASI), ToplamKarakter);
											// Both outcomes of FunVergiDairesiKontrol lead to the
											// same test: a row whose KODU equals the company tax
											// office code but whose number differs raises an
											// alert.
											if (kontrolvergidnlmax == 0)
											{
												if (so.KODU == carivergikodu)
												{
													if (cariozelkod13 != so.NUMARASI)
													{
														await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Binasi_Numarasi_Farkli, "Tamam");
														// The alert path resets AppResource.Culture and
														// leaves the loop, but the method goes on to the
														// last-digit check afterwards.
														AppResource.Culture = Degiskenler.newCulture;
														break;
													}
												}
											}
											else
											{
												if (so.KODU == carivergikodu)
												{
													if (cariozelkod13 != so.NUMARASI)
													{
														await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Binasi_Numarasi_Farkli, "Tamam");
														AppResource.Culture = Degiskenler.newCulture;
														break;
													}
												}
											}
										}
									}
									#endregion
									#region Vergi Numarası Kodu Son Rakam (Cari Ekle)
									// Compares the character at ToplamKarakter - 1 of
									// cariozelkod13 with the last character of the tax office
									// code; "1234567890" against code "012" compares '0' with '2'
									// and alerts, and an empty code makes Substring throw.
									if (cariozelkod13.Substring(ToplamKarakter - 1, 1) != carivergikodu.Substring(carivergikodu.Length - 1, 1))
									{
										await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Kodu_Numarasi_Son_Rakami_Esit_Olmali, "Tamam");
									}
									else
									{
										Sayac = 1;
										// The code is embedded in a quoted WHERE clause via
										// SqlMetni; a row is counted only when its CARIKODU equals
										// the entered code exactly, using case-sensitive string
										// comparison.
										foreach (var cr in Helper.CariListe("CARI", " WHERE CARIKODU='" + SqlMetni(carikodu) + "'"))
										{
											if (Sayac == 1)
											{
												strCariKodu = cr.CARIKODU;
											}
											if (cr.CARIKODU == carikodu)
											{
												Sayac++;
											}
										}
										if (Sayac > 1)
										{
											await App.Current.MainPage.DisplayAlert("Hata", AppResource.Cari_Kodu_Mukerrer_Girilmis, "Tamam");
										}
										else
										{
											//Vergi
											//TC Kimlik Numarası
												if (Degiskenler.onayayraci == 0)
												{
													#region Int32_TC_Kimlik_Numarası_Kontrol
													// With onayayraci 0 the identity number check is an
													// exact-match duplicate scan; Sayac is still 1 here
													// because the code scan found no match.
													foreach (var so in Helper.CariListe("CARI", " WHERE TICNO='" + SqlMetni(carive_num) + "'"))
													{
														if (Sayac == 1)
														{
															TCKodu = so.TICNO;

														}
														if (so.TICNO == carive_num)
														{
															Sayac++;
														}
													}
													if (Sayac > 1)
													{
														await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Mukerrer_Girilmis, "Tamam");
													}
													else
													{
														// Sayac is reset before the push so the next click
														// starts from 1; the first CariEkle2 argument is an
														// empty string and the second-to-last is 0 on every
														// path.
														Sayac = 1;
														await Navigation.PushAsync(new CariEkle2("", carikodu, cariadi, carivergi, carivergino, carivergiid, caritipi,
															caritel2, caribolgeid, caribolgekodu, carigrubuid, carigrubukodu, cariplasiyerid, cariplasiyerkodu, caridigerozel2, cariulke, caridigerozel1, cariil, caridigerozel3, cariilce, carihs21, carieposta,
															carimailkodu, bakiyedurum, carif2pb, cariozelkod1, cariozelkod2, cariozelkod3, cariadres, caristokid, cariozelkod4, caridoviz, cariozelkod5, cariozelkod6, cariozelkod7, cariozelkod8, carifiyatgrubu, cariozelkod9, cariozelkod10, cariozelkod11, cariozelkod12, cariilcekodu, cariccsinif, cariemailgonderimtercihi, cariblokajtarihi, cariblokajsuresi,
															carisektorkodu, carisubekodu, cariskontoorani, carimuhasebekodu, carivade, cariefatura, carisektor, carikrediskontoyuzdesi, carikrsinir, carikrtarih, carikrgun, carialici, cariverici, carikrscore, caritckimlik, carikrek1, carikrek2, carikrek3, cariweb,
															carisirano, caribark1, carifiyatno, caridurumkodu, carigorev, carigiriscikisturu, carifat1a5, carimersisno, caridigerfirma, caririsk, caritargetgrup, carianlasilan, cariopd, carioivergidaire, carioivvergino, carikredilitarihi, carikredilisuresi, 0, strCariKod));
													}
													#endregion
												}
												else
												{
													#region Ardısık_TC_Kimlik_Numarası_Kontrol
													// Scans every CARI row with a usable TICNO and a
													// CARIKODU other than the literal "CARIKODU", taking
													// three slices: characters 0-2, 3-8 and 9-10;
													// "12345678901" gives "123", "456789" and "01", and
													// a TICNO shorter than 11 characters makes Substring
													// throw.
													foreach (var so in Helper.CariListe("CARI", ""))
													{
														if (so.TICNO != "" && so.TICNO != null && so.TICNO != "Null")
														{
															if (so.CARIKODU != "CARIKODU")
															{
																// A reference slice is captured only while its
																// counter equals 1, and each later row whose slice
																// matches raises that counter.
																if (SayacTC == 1) { TCKimlikIlkNokta = so.TICNO.Substring(0, 3); }
																if (SayacTCKimlik == 1) { TCKimlikMerkezNokta = so.TICNO.Substring(3, 6); }
																if (SayacTCKimlikSon == 1) { TCKimlikSonNokta = so.TICNO.Substring(9, 2); }

																if (so.TICNO.Substring(0, 3) == TCKimlikIlkNokta)
																{
																	SayacTC++;
																}
																if (so.TICNO.Substring(3, 6) == TCKimlikMerkezNokta)
																{
																	SayacTCKimlik++;
																}
																if (so.TICNO.Substring(9, 2) == TCKimlikSonNokta)
																{
																	SayacTCKimlikSon++;
																}
															}
														}

													}

													// More than 9 matches on the first slice, or more
													// than 2 on the middle or last slice, blocks the
													// push with the arithmetic-entry alert.
													if (SayacTC > 9)
													{
														await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
													}
													else if (SayacTCKimlik > 2)
													{
														await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
													}
													else if (SayacTCKimlikSon > 2)
													{
														await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
													}
													else
													{
														await Navigation.PushAsync(new CariEkle2("", carikodu, cariadi, carivergi, carivergino, carivergiid, caritipi,
															caritel2, caribolgeid, caribolgekodu, carigrubuid, carigrubukodu, cariplasiyerid, cariplasiyerkodu, caridigerozel2, cariulke, caridigerozel1, cariil, caridigerozel3, cariilce, carihs21, carieposta,
															carimailkodu, bakiyedurum, carif2pb, cariozelkod1, cariozelkod2, cariozelkod3, cariadres, caristokid, cariozelkod4, caridoviz, cariozelkod5, cariozelkod6, cariozelkod7, cariozelkod8, carifiyatgrubu, cariozelkod9, cariozelkod10, cariozelkod11, cariozelkod12, cariilcekodu, cariccsinif, cariemailgonderimtercihi, cariblokajtarihi, cariblokajsuresi,
															carisektorkodu, carisubekodu, cariskontoorani, carimuhasebekodu, carivade, cariefatura, carisektor, carikrediskontoyuzdesi, carikrsinir, carikrtarih, carikrgun, carialici, cariverici, carikrscore, caritckimlik, carikrek1, carikrek2, carikrek3, cariweb,
															carisirano, caribark1, carifiyatno, caridurumkodu, carigorev, carigiriscikisturu, carifat1a5, carimersisno, caridigerfirma, caririsk, caritargetgrup, carianlasilan, cariopd, carioivergidaire, carioivvergino, carikredilitarihi, carikredilisuresi, 0, strCariKod));
													}
													// Runs whether or not CariEkle2 was pushed, clearing
													// the stored reference slices before the next click.
													Aritmetik_TC_Sifirlama();
													#endregion
												}
										}
									}
									#endregion
								}
							}
							#endregion
						}
					}
					else if (caritipi == 1)
					{
						//tek kişi

						if (verginokontrol > 10)
						{
							// Account type 1 needs verginokontrol to be exactly 10, which means a
							// tax number 19 or 20 characters long.
							await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Dairesi_No_10_Karakterden_Fazla_Olamaz, "Tamam");
						}
						else if (verginokontrol < 10)
						{
							await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Dairesi_No_10_Karakterden_Az_Olamaz, "Tamam");
						}
						else if (verginokontrol == 10)
						{
							#region Vergi Dairesi Numarası ve Kodu Sayı Kontrol (Cari Ekle)
							// Same code and number duplicate scans as for type 0, against the same
							// VergiListe call and arguments.
							foreach (var cr in Helper.VergiListe("VERGIDAIRELERI", carivergino))
							{
								if (Sayac == 1)
								{
									VergiKontrol = cr.KODU;

								}
								if (cr.KODU.Equals(VergiKontrol))
								{
									Sayac++;
								}
							}
							if (Sayac > 1) // Vergi kodu sayısını 2 den fazla
							{
								await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Kodu_Mukerrer_Girilmis, "Tamam");
							}
							else
							{
								Sayac = 1;
								foreach (var cr in Helper.VergiListe("VERGIDAIRELERI", carivergino))
								{
									if (Sayac == 1) { cariozelkod13 = cr.NUMARASI; }
									if (cr.NUMARASI.Equals(cariozelkod13))
									{
										Sayac++;
									}
								}
								if (Sayac > 1) // vergi numarası sayısını 2 den fazla kontrol
								{
									await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_No_Mukerrer_Girilmis, "Tamam");
								}
								else
								{
									#region Vergi Numarası 10 Vergi Binası 11 Sene 12 3 Son Binada Farklı
									// Same building-number test as for type 0: a row with the
									// company's tax office code but a different number raises an
									// alert and leaves the loop.
									foreach (var so in Helper.VergiListe("VERGIDAIRELERI", carivergino))
									{
										if (so.NUMARASI != "" && so.NUMARASI != null)
										{
											ToplamKarakter = cariozelkod13.Length;
											kontrolvergidnlmax = await concurrent.FunVergiDairesiKontrol(cariozelkod13, Convert.ToInt64(so.NUMARASI), ToplamKarakter);
											if (kontrolvergidnlmax == 0)
											{
												if (so.KODU == carivergikodu)
												{
													if (cariozelkod13 != so.NUMARASI)
													{
														await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Binasi_Numarasi_Farkli, "Tamam");
														AppResource.Culture = Degiskenler.newCulture;
														break;
													}
												}
											}
											else
											{
												if (so.KODU == carivergikodu)
												{
													if (cariozelkod13 != so.NUMARASI)
													{
														await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Binasi_Numarasi_Farkli, "Tamam");
														AppResource.Culture = Degiskenler.newCulture;
														break;
													}
												}
											}
										}
									}
									#endregion
									#region Vergi Numarası Kodu Son Rakam (Cari Ekle)
									// Same last-digit comparison as for type 0, with
									// ToplamKarakter taken from cariozelkod13 when the loop above
									// ran.
									if (cariozelkod13.Substring(ToplamKarakter - 1, 1) != carivergikodu.Substring(carivergikodu.Length - 1, 1))
									{
										await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Kodu_Numarasi_Son_Rakami_Esit_Olmali, "Tamam");
									}
									else
									{
										Sayac = 1;
										// Exact, case-sensitive match on the entered code, quoted
										// through SqlMetni as in the type 0 branch.
										foreach (var cr in Helper.CariListe("CARI", " WHERE CARIKODU='" + SqlMetni(carikodu) + "'"))
										{
											if (Sayac == 1)
											{
												strCariKodu = cr.CARIKODU;
											}
											if (cr.CARIKODU == carikodu)
											{
												Sayac++;
											}
										}
										if (Sayac > 1)
										{
											await App.Current.MainPage.DisplayAlert("Hata", AppResource.Cari_Kodu_Mukerrer_Girilmis, "Tamam");
										}
										else
										{
											//Vergi
												if (Degiskenler.tcmaxhane == 1)
												{
													#region Tam_TC_Kimlik_Numarası_Kontrol

													// With tcmaxhane 1 and onayayraci 0, every row the
													// TICNO query returns raises TCSayac, and more than
													// one blocks the push.
													if (Degiskenler.onayayraci == 0)
													{
														foreach (var cari in Helper.CariListe("CARI", " WHERE TICNO='" + SqlMetni(carive_num) + "'"))
														{
															TCSayac++;

														}
														if (TCSayac > 1)
														{
															await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Mukerrer_Girilmis, "Tamam");
														}
														else
														{
															Sayac = 1;
															// Same CariEkle2 call as the other successful paths,
															// with the same argument order.
															await Navigation.PushAsync(new CariEkle2("", carikodu, cariadi, carivergi, carivergino, carivergiid, caritipi,
															caritel2, caribolgeid, caribolgekodu, carigrubuid, carigrubukodu, cariplasiyerid, cariplasiyerkodu, caridigerozel2, cariulke, caridigerozel1, cariil, caridigerozel3, cariilce, carihs21, carieposta,
															carimailkodu, bakiyedurum, carif2pb, cariozelkod1, cariozelkod2, cariozelkod3, cariadres, caristokid, cariozelkod4, caridoviz, cariozelkod5, cariozelkod6, cariozelkod7, cariozelkod8, carifiyatgrubu, cariozelkod9, cariozelkod10, cariozelkod11, cariozelkod12, cariilcekodu, cariccsinif, cariemailgonderimtercihi, cariblokajtarihi, cariblokajsuresi,
															carisektorkodu, carisubekodu, cariskontoorani, carimuhasebekodu, carivade, cariefatura, carisektor, carikrediskontoyuzdesi, carikrsinir, carikrtarih, carikrgun, carialici, cariverici, carikrscore, caritckimlik, carikrek1, carikrek2, carikrek3, cariweb,
															carisirano, caribark1, carifiyatno, caridurumkodu, carigorev, carigiriscikisturu, carifat1a5, carimersisno, caridigerfirma, caririsk, caritargetgrup, carianlasilan, cariopd, carioivergidaire, carioivvergino, carikredilitarihi, carikredilisuresi, 0, strCariKod));
														}
													}
													else
													{
														#region Ardısık_TC_Kimlik_Numarası_Kontrol
														// Same three-slice scan as for type 0, except that
														// the last slice uses Substring(9), taking
														// everything from index 9; for an 11-character TICNO
														// that equals the two-character slice.
														foreach (var so in Helper.CariListe("CARI", ""))
														{
															if (so.TICNO != "" && so.TICNO != null && so.TICNO != "Null")
															{
																if (so.CARIKODU != "CARIKODU")
																{
																	if (SayacTC == 1) { TCKimlikIlkNokta = so.TICNO.Substring(0, 3); }
																	if (SayacTCKimlik == 1) { TCKimlikMerkezNokta = so.TICNO.Substring(3, 6); }
																	if (SayacTCKimlikSon == 1) { TCKimlikSonNokta = so.TICNO.Substring(9); }

																	if (so.TICNO.Substring(0, 3) == TCKimlikIlkNokta)
																	{
																		SayacTC++;
																	}
																	if (so.TICNO.Substring(3, 6) == TCKimlikMerkezNokta)
																	{
																		SayacTCKimlik++;
																	}
																	if (so.TICNO.Substring(9) == TCKimlikSonNokta)
																	{
																		SayacTCKimlikSon++;
																	}
																}
															}
														}

														// Same thresholds as for type 0: more than 9 on the
														// first slice, or more than 2 on the middle or last.
														if (SayacTC > 9)
														{
															await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
														}
														else if (SayacTCKimlik > 2)
														{
															await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
														}
														else if (SayacTCKimlikSon > 2)
														{
															await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
														}
														else
														{
															await Navigation.PushAsync(new CariEkle2("", carikodu, cariadi, carivergi, carivergino, carivergiid, caritipi,
															caritel2, caribolgeid, caribolgekodu, carigrubuid, carigrubukodu, cariplasiyerid, cariplasiyerkodu, caridigerozel2, cariulke, caridigerozel1, cariil, caridigerozel3, cariilce, carihs21, carieposta,
															carimailkodu, bakiyedurum, carif2pb, cariozelkod1, cariozelkod2, cariozelkod3, cariadres, caristokid, cariozelkod4, caridoviz, cariozelkod5, cariozelkod6, cariozelkod7, cariozelkod8, carifiyatgrubu, cariozelkod9, cariozelkod10, cariozelkod11, cariozelkod12, cariilcekodu, cariccsinif, cariemailgonderimtercihi, cariblokajtarihi, cariblokajsuresi,
															carisektorkodu, carisubekodu, cariskontoorani, carimuhasebekodu, carivade, cariefatura, carisektor, carikrediskontoyuzdesi, carikrsinir, carikrtarih, carikrgun, carialici, cariverici, carikrscore, caritckimlik, carikrek1, carikrek2, carikrek3, cariweb,
															carisirano, caribark1, carifiyatno, caridurumkodu, carigorev, carigiriscikisturu, carifat1a5, carimersisno, caridigerfirma, caririsk, caritargetgrup, carianlasilan, cariopd, carioivergidaire, carioivvergino, carikredilitarihi, carikredilisuresi, 0, strCariKod));
														}
														// Clears the reference slices after this scan
														// whatever its outcome.
														Aritmetik_TC_Sifirlama();
													}
													#endregion
													#endregion
												}
												else
												{
													#region TC_Kimlik_No_11
													// With tcmaxhane other than 1, onayayraci 0 runs the
													// exact-match identity number scan counted with
													// Sayac.
													if (Degiskenler.onayayraci == 0)
													{
														foreach (var so in Helper.CariListe("CARI", " WHERE TICNO='" + SqlMetni(carive_num) + "'"))
														{
															if (Sayac == 1)
															{
																TCKodu = so.TICNO;

															}
															if (so.TICNO == carive_num)
															{
																Sayac++;
															}
														}
														if (Sayac > 1)
														{
															await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Mukerrer_Girilmis, "Tamam");
														}
														else
														{
															Sayac = 1;
															// Reached only when no CARI row carries the same
															// TICNO.
															await Navigation.PushAsync(new CariEkle2("", carikodu, cariadi, carivergi, carivergino, carivergiid, caritipi,
															caritel2, caribolgeid, caribolgekodu, carigrubuid, carigrubukodu, cariplasiyerid, cariplasiyerkodu, caridigerozel2, cariulke, caridigerozel1, cariil, caridigerozel3, cariilce, carihs21, carieposta,
															carimailkodu, bakiyedurum, carif2pb, cariozelkod1, cariozelkod2, cariozelkod3, cariadres, caristokid, cariozelkod4, caridoviz, cariozelkod5, cariozelkod6, cariozelkod7, cariozelkod8, carifiyatgrubu, cariozelkod9, cariozelkod10, cariozelkod11, cariozelkod12, cariilcekodu, cariccsinif, cariemailgonderimtercihi, cariblokajtarihi, cariblokajsuresi,
															carisektorkodu, carisubekodu, cariskontoorani, carimuhasebekodu, carivade, cariefatura, carisektor, carikrediskontoyuzdesi, carikrsinir, carikrtarih, carikrgun, carialici, cariverici, carikrscore, caritckimlik, carikrek1, carikrek2, carikrek3, cariweb,
															carisirano, caribark1, carifiyatno, caridurumkodu, carigorev, carigiriscikisturu, carifat1a5, carimersisno, caridigerfirma, caririsk, caritargetgrup, carianlasilan, cariopd, carioivergidaire, carioivvergino, carikredilitarihi, carikredilisuresi, 0, strCariKod));
														}
													}
													else
													{
														#region Ardısık_TC_Kimlik_Numarası_Kontrol
														// Three-slice scan with a fixed two-character last
														// slice, as in the type 0 branch.
														foreach (var so in Helper.CariListe("CARI", ""))
														{
															if (so.TICNO != "" && so.TICNO != null && so.TICNO != "Null")
															{
																if (so.CARIKODU != "CARIKODU")
																{
																	if (SayacTC == 1) { TCKimlikIlkNokta = so.TICNO.Substring(0, 3); }
																	if (SayacTCKimlik == 1) { TCKimlikMerkezNokta = so.TICNO.Substring(3, 6); }
																	if (SayacTCKimlikSon == 1) { TCKimlikSonNokta = so.TICNO.Substring(9, 2); }

																	if (so.TICNO.Substring(0, 3) == TCKimlikIlkNokta)
																	{
																		SayacTC++;
																	}
																	if (so.TICNO.Substring(3, 6) == TCKimlikMerkezNokta)
																	{
																		SayacTCKimlik++;
																	}
																	if (so.TICNO.Substring(9, 2) == TCKimlikSonNokta)
																	{
																		SayacTCKimlikSon++;
																	}
																}
															}
														}

														// More than 9 matches on the first slice, or more
														// than 2 on the middle or last, shows the
														// arithmetic-entry alert instead of pushing.
														if (SayacTC > 9)
														{
															await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
														}
														else if (SayacTCKimlik > 2)
														{
															await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
														}
														else if (SayacTCKimlikSon > 2)
														{
															await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
														}
														else
														{
															await Navigation.PushAsync(new CariEkle2("", carikodu, cariadi, carivergi, carivergino, carivergiid, caritipi,
															caritel2, caribolgeid, caribolgekodu, carigrubuid, carigrubukodu, cariplasiyerid, cariplasiyerkodu, caridigerozel2, cariulke, caridigerozel1, cariil, caridigerozel3, cariilce, carihs21, carieposta,
															carimailkodu, bakiyedurum, carif2pb, cariozelkod1, cariozelkod2, cariozelkod3, cariadres, caristokid, cariozelkod4, caridoviz, cariozelkod5, cariozelkod6, cariozelkod7, cariozelkod8, carifiyatgrubu, cariozelkod9, cariozelkod10, cariozelkod11, cariozelkod12, cariilcekodu, cariccsinif, cariemailgonderimtercihi, cariblokajtarihi, cariblokajsuresi,
															carisektorkodu, carisubekodu, cariskontoorani, carimuhasebekodu, carivade, cariefatura, carisektor, carikrediskontoyuzdesi, carikrsinir, carikrtarih, carikrgun, carialici, cariverici, carikrscore, caritckimlik, carikrek1, carikrek2, carikrek3, cariweb,
															carisirano, caribark1, carifiyatno, caridurumkodu, carigorev, carigiriscikisturu, carifat1a5, carimersisno, caridigerfirma, caririsk, caritargetgrup, carianlasilan, cariopd, carioivergidaire, carioivvergino, carikredilitarihi, carikredilisuresi, 0, strCariKod));
														}
														// Clears the stored slices after the scan, pushed or
														// not.
														Aritmetik_TC_Sifirlama();
													}
													#endregion
													#endregion
												}
											}
									}
									#endregion
								}
							}
							#endregion
						}
					}
				}
				else if (Degiskenler.tekiyeclindeurecekkontrol == true)
				{
					//Tekiye
					#region Vergi Dairesi Numarası ve Kodu Sayı Kontrol (Cari Ekle)
					foreach (var cr in Helper.VergiListe("VERGIDAIRELERI", carivergino))
					{
						// Tekiye path: there is no length check and no account type split, only
						// the duplicate and digit checks.
						if (Sayac == 1)
						{
							VergiKontrol = cr.KODU;

						}
						if (cr.KODU.Equals(VergiKontrol))
						{
							Sayac++;
						}
					}
					if (Sayac > 1) // Vergi kodu sayısını 2 den fazla
					{
						await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Kodu_Mukerrer_Girilmis, "Tamam");
					}
					else
					{
						Sayac = 1;
						// Unlike the other paths, VergiListe gets a WHERE NUMARASI clause with the
						// quoted number instead of the bare number.
						foreach (var cr in Helper.VergiListe("VERGIDAIRELERI", "WHERE NUMARASI='" + SqlMetni(carivergino) + "'"))
						{
							if (Sayac == 1) { cariozelkod13 = cr.NUMARASI; }
							if (cr.NUMARASI.Equals(cariozelkod13))
							{
								Sayac++;
							}
						}
						if (Sayac > 1) // vergi numarası sayısını 2 den fazla kontrol
						{
							await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_No_Mukerrer_Girilmis, "Tamam");
						}
						else
						{
							#region Vergi Numarası 10 Vergi Binası 11 Sene 12 3 Son Binada Farklı
							// Same building-number test, run against VergiListe called with the
							// bare number.
							foreach (var so in Helper.VergiListe("VERGIDAIRELERI", carivergino))
							{
								if (so.NUMARASI != "" && so.NUMARASI != null)
								{
									ToplamKarakter = cariozelkod13.Length;
									// ToplamKarakter is taken from cariozelkod13 for each row with
									// a number, as in the other paths.
									kontrolvergidnlmax = await concurrent.FunVergiDairesiKontrol(cariozelkod13, Convert.ToInt64(so.NUMARASI), ToplamKarakter);
									if (kontrolvergidnlmax == 0)
									{
										if (so.KODU == carivergikodu)
										{
											if (cariozelkod13 != so.NUMARASI)
											{
												await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Binasi_Numarasi_Farkli, "Tamam");
												AppResource.Culture = Degiskenler.newCulture;
												break;
											}
										}
									}
									else
									{
										if (so.KODU == carivergikodu)
										{
											if (cariozelkod13 != so.NUMARASI)
											{
												await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Binasi_Numarasi_Farkli, "Tamam");
												AppResource.Culture = Degiskenler.newCulture;
												break;
											}
										}
									}
								}
							}
							#endregion
							#region Vergi Numarası Kodu Son Rakam (Cari Ekle)
							// Same last-digit comparison between the stored number and the company
							// tax office code.
							if (cariozelkod13.Substring(ToplamKarakter - 1, 1) != carivergikodu.Substring(carivergikodu.Length - 1, 1))
							{
								await App.Current.MainPage.DisplayAlert("Hata", AppResource.Vergi_Kodu_Numarasi_Son_Rakami_Esit_Olmali, "Tamam");
							}
							else
							{
								Sayac = 1;
								// Exact, case-sensitive match on the entered code, as in the other
								// paths.
								foreach (var cr in Helper.CariListe("CARI", " WHERE CARIKODU='" + SqlMetni(carikodu) + "'"))
								{
									if (Sayac == 1)
									{
										strCariKodu = cr.CARIKODU;
									}
									if (cr.CARIKODU == carikodu)
									{
										Sayac++;
									}
								}
								if (Sayac > 1)
								{
									await App.Current.MainPage.DisplayAlert("Hata", AppResource.Cari_Kodu_Mukerrer_Girilmis, "Tamam");
								}
								else
								{
									#region Tekiye
									// Sayac is reset here before the identity number scan even
									// though the code scan left it at 1.
									Sayac = 1;
									if (Degiskenler.onayayraci == 0)
									{
										#region Standart_TC_Kimlik_Numarası_Kontrol
										// Exact-match identity number scan counted with Sayac; any
										// matching row blocks the push.
										foreach (var so in Helper.CariListe("CARI", " WHERE TICNO='" + SqlMetni(carive_num) + "'"))
										{
											if (Sayac == 1)
											{
												TCKodu = so.TICNO;

											}
											if (so.TICNO == carive_num)
											{
												Sayac++;
											}
										}
										if (Sayac > 1)
										{
											await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Mukerrer_Girilmis, "Tamam");
										}
										else
										{
											Sayac = 1;
											// Same CariEkle2 argument list as on the non-tekiye
											// paths.
											await Navigation.PushAsync(new CariEkle2("", carikodu, cariadi, carivergi, carivergino, carivergiid, caritipi,
											caritel2, caribolgeid, caribolgekodu, carigrubuid, carigrubukodu, cariplasiyerid, cariplasiyerkodu, caridigerozel2, cariulke, caridigerozel1, cariil, caridigerozel3, cariilce, carihs21, carieposta,
											carimailkodu, bakiyedurum, carif2pb, cariozelkod1, cariozelkod2, cariozelkod3, cariadres, caristokid, cariozelkod4, caridoviz, cariozelkod5, cariozelkod6, cariozelkod7, cariozelkod8, carifiyatgrubu, cariozelkod9, cariozelkod10, cariozelkod11, cariozelkod12, cariilcekodu, cariccsinif, cariemailgonderimtercihi, cariblokajtarihi, cariblokajsuresi,
											carisektorkodu, carisubekodu, cariskontoorani, carimuhasebekodu, carivade, cariefatura, carisektor, carikrediskontoyuzdesi, carikrsinir, carikrtarih, carikrgun, carialici, cariverici, carikrscore, caritckimlik, carikrek1, carikrek2, carikrek3, cariweb,
											carisirano, caribark1, carifiyatno, caridurumkodu, carigorev, carigiriscikisturu, carifat1a5, carimersisno, caridigerfirma, caririsk, caritargetgrup, carianlasilan, cariopd, carioivergidaire, carioivvergino, carikredilitarihi, carikredilisuresi, 0, strCariKod));
										}
										#endregion
									}
									else
									{
										#region Ardısık_TC_Kimlik_Numarası_Kontrol
										// Three-slice scan where the last slice is everything from
										// index 9 onward.
										foreach (var so in Helper.CariListe("CARI", ""))
										{
											if (so.TICNO != "" && so.TICNO != null && so.TICNO != "Null")
											{
												if (so.CARIKODU != "CARIKODU")
												{
													if (SayacTC == 1) { TCKimlikIlkNokta = so.TICNO.Substring(0, 3); }
													if (SayacTCKimlik == 1) { TCKimlikMerkezNokta = so.TICNO.Substring(3, 6); }
													if (SayacTCKimlikSon == 1) { TCKimlikSonNokta = so.TICNO.Substring(9); }

													if (so.TICNO.Substring(0, 3) == TCKimlikIlkNokta)
													{
														SayacTC++;
													}
													if (so.TICNO.Substring(3, 6) == TCKimlikMerkezNokta)
													{
														SayacTCKimlik++;
													}
													if (so.TICNO.Substring(9) == TCKimlikSonNokta)
													{
														SayacTCKimlikSon++;
													}
												}
											}
										}

										// More than 9 matches on the first slice, or more than 2
										// on the middle or last, shows the arithmetic-entry alert.
										if (SayacTC > 9)
										{
											await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
										}
										else if (SayacTCKimlik > 2)
										{
											await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
										}
										else if (SayacTCKimlikSon > 2)
										{
											await App.Current.MainPage.DisplayAlert("Hata", AppResource.TC_Kimlik_Aritmetik_Girilmis, "Tamam");
										}
										else
										{
											await Navigation.PushAsync(new CariEkle2("", carikodu, cariadi, carivergi, carivergino, carivergiid, caritipi,
											caritel2, caribolgeid, caribolgekodu, carigrubuid, carigrubukodu, cariplasiyerid, cariplasiyerkodu, caridigerozel2, cariulke, caridigerozel1, cariil, caridigerozel3, cariilce, carihs21, carieposta,
											carimailkodu, bakiyedurum, carif2pb, cariozelkod1, cariozelkod2, cariozelkod3, cariadres, caristokid, cariozelkod4, caridoviz, cariozelkod5, cariozelkod6, cariozelkod7, cariozelkod8, carifiyatgrubu, cariozelkod9, cariozelkod10, cariozelkod11, cariozelkod12, cariilcekodu, cariccsinif, cariemailgonderimtercihi, cariblokajtarihi, cariblokajsuresi,
											carisektorkodu, carisubekodu, cariskontoorani, carimuhasebekodu, carivade, cariefatura, carisektor, carikrediskontoyuzdesi, carikrsinir, carikrtarih, carikrgun, carialici, cariverici, carikrscore, caritckimlik, carikrek1, carikrek2, carikrek3, cariweb,
											carisirano, caribark1, carifiyatno, caridurumkodu, carigorev, carigiriscikisturu, carifat1a5, carimersisno, caridigerfirma, caririsk, caritargetgrup, carianlasilan, cariopd, carioivergidaire, carioivvergino, carikredilitarihi, carikredilisuresi, 0, strCariKod));
										}
										// Clears the stored reference slices after the tekiye
										// scan.
										Aritmetik_TC_Sifirlama();
									}
									#endregion
									#endregion

								}
							}
							#endregion
						}
					}
					#endregion
				}
			}
		}
        #endregion
        #endregion
        #region Vergi Dairesi
        #region Entry No
        /// <summary>
        /// Keeps only the first line of the entry and writes it back when the text has line breaks;
        /// a null Text makes Regex.Split throw.
        /// </summary>
        private void EntryVergiDaireNo_Focused(object sender, FocusEventArgs e)
        {
	string vergino = "";
	string[] tckimlikliste = System.Text.RegularExpressions.Regex.Split(EntryVergiDaireNo.Text, "\r\n|\r|\n");
	if (tckimlikliste.Length > 1)
	{
		vergino = tckimlikliste[0];
		EntryVergiDaireNo.Text = tckimlikliste[0];
	}
	else
	{
		vergino = tckimlikliste[0];
	}
	// With an empty number the outcome depends on magaza_kodu: 1 does nothing, 2 returns, 3 opens
	// the tax office list, and any other value does nothing.
	if(vergino == "" || vergino == null)
            {
				if (Degiskenler.magaza_kodu == 1) //Sınıfsız magaza vergi dairesi
				{

				}
				else if(Degiskenler.magaza_kodu == 2) //şaradan magazalar
				{

					return;
				}
				else if (Degiskenler.magaza_kodu == 3) //Standart ---->Magaza
				{
					VergiDaireleri vergidairesi = new VergiDaireleri("CariEkle", Degiskenler.veritabaniadi, Degiskenler.sirket_kodu_gecici, Degiskenler.sirket_donemi_gecici, EntryVergiDaireNo);
					// The push is not awaited, so the handler returns before the modal page is
					// shown.
					Navigation.PushModalAsync(vergidairesi);
				}
            }
            else
            {
				// With a number, the tekiye flag true returns without a lookup; false looks the
				// number up in VergiTable.
				if (Degiskenler.tekiyeclindeurecekkontrol == true) //tekiye
				{
					return;
				}
				else if(Degiskenler.tekiyeclindeurecekkontrol == false) //Standart
				{
					var query = from t in Degiskenler.CrmDataFirma01DB.Table<VergiTable>()
								where t.NUMARASI == vergino
								select new { t.KODU, t.ADI, t.ID };
					// When several rows share the number, the last row read wins, because each one
					// overwrites the id and the office name.
					foreach (var clear in query)
					{
						vergi_dairesi_id = clear.ID.ToString();
						EntryVergiDairesi.Text = clear.ADI;
						EntryVergiDaireNo.Text = vergino;
					}
					// The list modal opens even when no row matched; in that case vergi_dairesi_id
					// keeps its earlier value.
					Navigation.PushModalAsync(new VergiDaireleri("CariEkle", Degiskenler.veritabaniadi, Degiskenler.sirket_kodu_gecici, Degiskenler.sirket_donemi_gecici, EntryVergiDaireNo));
				}
            }
			
        }
        #endregion
        #region Vergi Dairesi Id ve Kodu
        /// <summary>
        /// Tax office code of the firm's company; the last-digit check in the forward button
        /// compares against it.
        /// </summary>
        public string vVergiDairesiKodu = "";

        /// <summary>
        /// Two-step lookup: the firm row's SKOD chooses a SirketTable row, which fills the tax
        /// office name, number, code and id; with no firm row the second query looks for ID "".
        /// </summary>
        private void VergiDairesiIdBul(string ID)
        {
            var query = from id in Degiskenler.vtys_firmaDB.Table<FirmaTable>()
                        where id.ID == ID
                        select new { id.SKOD };
            foreach (var clear in query)
                vergi_dairesi_id = clear.SKOD;

			var query2 = from sirket in Degiskenler.CrmDataFirma01DB.Table<SirketTable>()
						 where sirket.ID == vergi_dairesi_id
						 select new { sirket.VERGIDAIRESI_NO, sirket.VERGIDAIRESI_ADI, sirket.VERGI_DAIRE_KODU, sirket.ID };
			foreach (var clear in query2)
			{
				EntryVergiDairesi.Text = clear.VERGIDAIRESI_ADI;
				EntryVergiDaireNo.Text = clear.VERGIDAIRESI_NO;
				vVergiDairesiKodu = clear.VERGI_DAIRE_KODU;
				// Replaces the SKOD value with the company row's own ID, converted to string.
				vergi_dairesi_id = Convert.ToString(clear.ID);
			}
        }
		#endregion
		#endregion
		#region İl
		/// <summary>
		/// Same first-line trimming as the tax number entry; an empty value opens the province list
		/// with an empty id.
		/// </summary>
		private void EntryIl_Focused(object sender, FocusEventArgs e)
		{
			string EntryId = "";
			string[] ilId = System.Text.RegularExpressions.Regex.Split(EntryIl.Text, "\r\n|\r|\n");
			if (ilId.Length > 1)
			{
				EntryId = ilId[0];
				EntryIl.Text = ilId[0];
			}
			else
			{
				EntryId = ilId[0];
			}

			if (EntryId == "" || EntryId == null)
			{
				Navigation.PushModalAsync(new IlListesi("CARİ İL", EntryId, EntryIl));
			}
			else
			{
				// Matches on IL_ID and stores the row's ID, not its IL_ID; when no row matches,
				// cari_il_id keeps the value IlIdBul set.
				var query = from t in Degiskenler.CrmDataFirma01DB.Table<IlTable>()
							  where t.IL_ID == EntryId
							  select new { t.IL_ID, t.ILADI, t.ID };
				foreach (var clear in query)
				{
					cari_il_id = clear.ID.ToString();
					EntryIl.Text = clear.ILADI;
				}
				// The modal receives cari_il_id together with the entry, whether or not the lookup
				// found a row.
				Navigation.PushModalAsync(new IlListesi("CARİ İL", cari_il_id, EntryIl));
			}
		}
		#endregion
		#region ÜLKE
		#region İl Id Ve Kodu Bulma

		/// <summary>
		/// Province counterpart of VergiDairesiIdBul: the firm's SIL chooses a SirketTable row
		/// whose IL_ADI and ID fill the entry and cari_il_id.
		/// </summary>
		private void IlIdBul(string ID)
		{
			var query = from id in Degiskenler.vtys_firmaDB.Table<FirmaTable>()
						where id.ID == ID
						select new { id.SIL };
			foreach (var clear in query)
				cari_il_id = clear.SIL;

			var query2 = from sirket in Degiskenler.CrmDataFirma01DB.Table<SirketTable>()
						 where sirket.ID == cari_il_id
						 select new { sirket.IL_ID, sirket.IL_ADI, sirket.ID };
			foreach (var clear in query2)
			{
				EntryIl.Text = clear.IL_ADI;
				cari_il_id = Convert.ToString(clear.ID);
			}
		}
		#endregion
		#endregion
		#region İlçe

		/// <summary>
		/// District counterpart of the province handler; a non-empty value is matched against
		/// ILCE_ID and the row's ID is stored.
		/// </summary>
		private void EntryIlce_Focused(object sender, FocusEventArgs e)
		{
			string ilceId = "";
			string[] ilceIdliste = System.Text.RegularExpressions.Regex.Split(EntryIlce.Text, "\r\n|\r|\n");
			if (ilceIdliste.Length > 1)
			{
				ilceId = ilceIdliste[0];
				EntryIlce.Text = ilceIdliste[0];
			}
			else
			{
				ilceId = ilceIdliste[0];
			}

			if (ilceId == "" || ilceId == null)
			{
				Navigation.PushModalAsync(new IlceListesi("CARİ İLÇE", ilceId, EntryIlce));
			}
			else
			{
				var ilId = from t in Degiskenler.CrmDataFirma01DB.Table<IlceTable>()
						   where t.ILCE_ID == ilceId
						   select new { t.ILCE_ID, t.ILCEADI, t.ID };
				foreach (var clear in ilId)
				{
					cari_ilce_id = clear.ID.ToString();
					EntryIlce.Text = clear.ILCEADI;
				}
				// The district list modal opens with the current cari_ilce_id whether or not a row
				// matched.
				Navigation.PushModalAsync(new IlceListesi("CARİ İLÇE", cari_ilce_id, EntryIlce));
			}
		}
		#endregion
	#region ÜLKE
	/// <summary>
	/// The country is matched on its name ADI rather than an id code; the last matching row sets
	/// cari_ulke_id and the entry text.
	/// </summary>
	private void EntryUlke_Focused(object sender, FocusEventArgs e)
	{
		string ulkeId = "";
		string[] ulkeIdliste = System.Text.RegularExpressions.Regex.Split(EntryUlke.Text, "\r\n|\r|\n");
		if (ulkeIdliste.Length > 1)
		{
			ulkeId = ulkeIdliste[0];
			EntryUlke.Text = ulkeIdliste[0];
		}
		else
		{
			ulkeId = ulkeIdliste[0];
		}
		if (ulkeId == "" || ulkeId == null)
		{
			// An empty value opens the country list with an empty id.
			Navigation.PushModalAsync(new UlkeListesi("CARİ ÜLKE", ulkeId, EntryUlke));
		}
		else
		{

			var query = from t in Degiskenler.CrmDataFirma01DB.Table<UlkeTable>()
						where t.ADI == ulkeId select new { t.ADI, t.ID};
			foreach (var clear in query)
			{
				cari_ulke_id = clear.ID.ToString();
				EntryUlke.Text = clear.ADI;
			}
			Navigation.PushModalAsync(new UlkeListesi("CARİ ÜLKE", cari_ulke_id, EntryUlke));
		}
	}
	#endregion
		#region Ülke Id Ve Kodu Bulma
		/// <summary>
		/// The firm's SULKE chooses a SirketTable row; unlike the province and tax office lookups,
		/// the id is replaced by that row's DIGER_FIRMA value rather than its ID.
		/// </summary>
		private void UlkeIdBul(string ID)
		{
			var query = from id in Degiskenler.vtys_firmaDB.Table<FirmaTable>()
						 where id.ID == ID
						 select new { id.SULKE };
			foreach (var clear in query)
				cari_ulke_id = clear.SULKE;

			var query2 = from sirket in Degiskenler.CrmDataFirma01DB.Table<SirketTable>()
						 where sirket.ID == cari_ulke_id
						 select new { sirket.DIGER_OZEL2, sirket.ULKE_ADI, sirket.DIGER_FIRMA };
			foreach (var clear in query2)
			{
				EntryUlke.Text = clear.ULKE_ADI;
				cari_ulke_id = clear.DIGER_FIRMA;
			}
		}
		#endregion
		#region Aritmetik TC Kimlik Numarası Sayıcı Sıfırlama
		/// <summary>
		/// Clears the stored TC slices and the DahiliKodu counters so that the next arithmetic scan
		/// captures new reference slices.
		/// </summary>
		public void Aritmetik_TC_Sifirlama()
		{
			SayacDahiliKoduAritmetikKontrol = 0;
			SayacDahiliKoduAritmetik = 0;
			SayacDahiliKodu2 = 0;
			TCKimlikIlkNokta = "";
			TCKimlikMerkezNokta = "";
			TCKimlikSonNokta = "";
			TCKimlikNo = "";
		}
		#endregion
		#region Bölge
		#region Bölge Id ve Kodu Bulma
		/// <summary>
		/// Shows the Sebitler row with id 4 in BolgeEntryID when that row exists and then opens the
		/// region list modal; when the row is missing, the entry keeps its current text.
		/// </summary>
		private void BolgeAl()
		{
			Sayac = 1;
			var query = Degiskenler.CrmDataFirma01DB.Table<Sebitler>().FirstOrDefault(w => w.id == 4);
			if(query != null)
			{
				BolgeEntryID.Text = query.deger;
			}
			// Not awaited: the picker handler returns while the modal is still being pushed.
			Navigation.PushModalAsync(new BolgeListesi("CARİ BÖLGE", BolgeEntryID.Text, PckrBolge));
		}
		#endregion
		#endregion
		#region Grup
		#region Grup Id ve Kodu Bulma
		/// <summary>
		/// Group version of BolgeAl, reading Sebitler row id 5 into GrupEntryID before opening the
		/// group list.
		/// </summary>
		private void GrupAl()
		{
			Sayac = 1;
			var query = Degiskenler.CrmDataFirma01DB.Table<Sebitler>().FirstOrDefault(w => w.id == 5);
			if(query != null)
			{
				GrupEntryID.Text = query.deger;
			}
			Navigation.PushModalAsync(new GrupListesi("CARİ GRUP", GrupEntryID.Text, PckrGrup));
		}
		#endregion
		#endregion
		#region Plasiyer
		#region Plasiyer Id ve Kodu Bulma
		/// <summary>
		/// Plasiyer version of BolgeAl, reading Sebitler row id 6 into PlasiyerEntryID before
		/// opening its list.
		/// </summary>
		private void PlasiyerAl()
		{
			Sayac = 1;
			var query = Degiskenler.CrmDataFirma01DB.Table<Sebitler>().FirstOrDefault(w => w.id == 6);
			if(query != null)
			{
				PlasiyerEntryID.Text = query.deger;
			}
			Navigation.PushModalAsync(new PlasiyerListesi("CARİ PLASİYER", PlasiyerEntryID.Text, PckrPlasiyer));
		}
		#endregion
		#endregion

        #region DahiliKodu Oluştur
        /// <summary>
        /// Returns the trimmed result of Concurrent.others2 applied to the code entry's text and
        /// the character table a.
        /// </summary>
        public string DahiliHarfStrCariEkle2()
		{

			string[] a = { "C", "c", "Ç", "ç", "D", "d", "F", "f", "G", "g", "h", "Ğ", "ı", "I", "İ", "i", "K", "k", "M", "m", "N", "n", "O", "o", "Ö", "ö", "P", "p", "R", "r", "S", "s", "Ş", "ş", "T", "t", "X", "x", "Q", "q", "W", "w", "E", "e", "Ü", "ü", "V", "v", "Y", "y", "Z", "z", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "/", "\\", "*" };
			Concurrent concurrent = new Concurrent();
			string Cari_runoto = concurrent.others2(Entry_kodu.Text, a);
			return Cari_runoto.Trim();
		}
		#endregion
		#region Cari Stok Sayı kontrol
		/// <summary>
		/// Decides whether the code entry stays editable: onayayraci 1 always disables it, and
		/// onayayraci 0 compares the highest stored number with a threshold.
		/// </summary>
		public void CariStokSayisiListeleme()
		{
			try
			{
				Concurrent concurrent = new Concurrent();
				Sayac = 1;
				if (Degiskenler.onayayraci == 0)
				{
					#region Standart_Aritmetik
					// The threshold is the integer in Sebitler row id 52; when that row is missing
					// the entry is left as it is.
					var query = Degiskenler.CrmDataFirma01DB.Table<Sebitler>().FirstOrDefault(w => w.id == 52);
					if(query != null)
					{
						int cariaralik = Convert.ToInt32(query.deger);

						// An empty StkTable makes reading CARIKODUNOTO throw, and the catch below
						// hands the message to Ciktiver with the entry still enabled.
						var query2 = Degiskenler.Firma02DB.Table<StkTable>().OrderByDescending(w => w.CARIKODUNOTO).FirstOrDefault().CARIKODUNOTO;
		
						// Example: a threshold of 100 with a highest stored number of 57 disables
						// the entry, while 100 or more leaves it enabled; a null number converts
						// to 0.
						if (Convert.ToInt32(query2) >= cariaralik)
						{
							//baslangıc
						}
						else
						{
							Entry_kodu.IsEnabled = false;
						}
				

					}
					#endregion
				}
				else if (Degiskenler.onayayraci == 1)
				{
					#region Ardisik_Aritmetik
					//2 çarpı ardışık sayı
					Entry_kodu.IsEnabled = false;
					#endregion
				}
			}
			catch (Exception hata)
			{
				// Errors are reported through Ciktiver, and the constructor goes on with the
				// lookups that follow.
				Ciktiver(hata.Message);
			}
		}
		#endregion
		#region Sql Metni
		/// <summary>
		/// Doubles each apostrophe so the value can sit inside a single-quoted SQL literal, so
		/// "O'Neil" becomes "O''Neil"; null is returned unchanged.
		/// </summary>
		private static string SqlMetni(string deger)
		{
			return deger == null ? deger : deger.Replace("'", "''");
		}
		#endregion
    }
}
