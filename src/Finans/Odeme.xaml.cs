/*
 * Records a payment movement for a current account. The account and the cash box or bank are
 * chosen on other pages, which store the choice in the first record of the local settings table;
 * OnAppearing reads that record back into the entries. Saving reads the same record, sends the
 * movement as a GET query string to a server whose host and port are decrypted from settings, and
 * keeps the returned string for the next save. After sending, it clears the selection fields in
 * the record and returns to the root page. Three date pickers fill static strings, each holding a
 * date with its parts in reverse order.
 */
using DranoTor.Enums;
using DranoTor.Finans;
using DranoTor.Kasalar;
using DranoTor.Modull;
using DranoTor.Ortak;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Finans
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Odeme : ContentPage
    {
		/// <summary>
		/// Static, so these date strings stay shared across instances of the page and outlive any
		/// one visit.
		/// </summary>
		public static string tarih_ilk = "";
		public static string tarih_son = "";
		public static string gelen_paket_adi = "";
		public static string tarih3 = "";
		public static string sayfa_adi = "Tahsilat";
		public static string tipi = "";
		/// <summary>
		/// Empty on the first save; after that it holds the server's reply and is sent back as
		/// HareketGuid.
		/// </summary>
		string sipGuid = "";
		protected string evraktip = "64";
		protected SAYFALAR hizliErisimSayfasi = SAYFALAR.MOBIL_FINANS_Odeme;
		public Odeme(string pkt)
		{
			InitializeComponent();
			gelen_paket_adi = pkt;
			PckrDoviz.SelectedIndex = 0;
			PckrTip.SelectedIndex = 0;

			BtnCikis.Clicked += BtnCikis_Clicked;
			BtnKaydet.Clicked += BtnKaydet_Clicked;
			BtnTemizle.Clicked += BtnTemizle_Clicked;
			BtnKasa.Clicked += BtnKasa_Clicked;
			BtnCari.Clicked += BtnCari_Clicked;
			// Passing an empty name only queries the quick-access list so the icon starts in the
			// right state.
			SetHizliErisim("");

		}
		private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
		{
			// Passes this page's name so the list call can act on it; the icon is then set from
			// the list it returns.
			SetHizliErisim(hizliErisimSayfasi.ToString());
		}


		public async void SetHizliErisim(string _SAYFALAR)
		{
			// Casts the first modal page to MasterDetail and asks it for the quick-access list;
			// the filled icon shows when that list contains this page's name.
			if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == hizliErisimSayfasi.ToString()).FirstOrDefault() != null)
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


		private void BtnCari_Clicked(object sender, EventArgs e)
		{
			// Clears the stored selections before opening the account list, so the next
			// OnAppearing fills the entries with what is picked there.
			VeritabaniTemizle();
			Navigation.PushAsync(new Cariler(EntryCarikodu.Text));
		}

		private void BtnKasa_Clicked(object sender, EventArgs e)
		{
			if (PckrTip.SelectedIndex == 0)
			{
				Tahsilat.tipi = "0";
			}
			// Type index 1 opens the bank list; any other index opens the cash box list.
			Navigation.PushAsync(PckrTip.SelectedIndex == 1 ? (Page)new Bankalar() : new Kasa());
		}
		private void BtnTemizle_Clicked(object sender, EventArgs e)
		{
			Temizle();
		}


		private async void BtnKaydet_Clicked(object sender, EventArgs e)
		{
			List<Ayar> tm = await App.Database.VerileriGetirAsync();
			var kur = tm.First().DovizKur;
			// The code sent as KasaKodu follows the type picker: the bank code for index 1,
			// otherwise the cash box code.
			var kasakodu = PckrTip.SelectedIndex == 1 ? tm.First().Banka_Kodu : tm.First().Kasa_Kodu;
			var cari_adi = tm.First().CariAdi;
			var cari_kodu = tm.First().CariKodu;


			try
			{
				// Only the account name is checked; an empty amount is sent as an empty Meblag
				// value.
				if (EntryCariadi.Text == "" || EntryCariadi.Text == null)
				{
					await DisplayAlert("UYARI", "Lütfen Cari Seçin ve  Bilgileri Doldurun!", "TAMAM");
				}

				else
				{

					HttpClient httpClient = new HttpClient();

					httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");


					// Only the description is URL-escaped, with null sent as an empty string; the
					// currency picker index goes as ChaDCins and DovizKur is sent as 1.
					var url = "http://" + Sifrele.DBTdecrypt(tm.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(tm.First().Port) + "/api/EkoYeni/CariHesapHareketleriKayit/" + "?CariKod=" + cari_kodu + "&Tarih=" + tarih_ilk + "&Evraktip=" + evraktip + "&CariCinsi=0&Meblag=" + EntryTutar.Text + "&Aciklama=" + Uri.EscapeDataString(EntryAciklama.Text ?? "") + "&BelgeTarihi=" + tarih_son + "&DovizKur=" + 1 + "&EvrakNoSeri=DBTW&CariTip=0&KasaKodu=" + kasakodu + "&ChaDCins=" + PckrDoviz.SelectedIndex + "&ChaKarsiDCinsi=0&HareketGuid=" + sipGuid + "&NormalIade=0" + "&user=" + tm.First().login_kul_adi + "&sifre=" + tm.First().login_sifre;

					// Any exception from the request or the steps after it ends in the catch below
					// and shows the same warning.
					sipGuid = await httpClient.GetStringAsync(url);

					VeritabaniTemizle();
					await DisplayAlert("UYARI", "Eklendi", "TAMAM");
					Temizle();
                    VeritabaniTemizle();
                    await this.Navigation.PopToRootAsync();
				}

			}
			catch (Exception)
			{
				await DisplayAlert("UYARI", "Lütfen Cari Seçin Bilgileri Doldurun!", "TAMAM");


			}

		}


		/// <summary>
		/// Blanks the selection fields on the first settings record and saves it. Callers do not
		/// await it, so the save can finish after they have already navigated.
		/// </summary>
		private async void VeritabaniTemizle()
        {
            List<Ayar> tm = await App.Database.VerileriGetirAsync();
            var Veriler = await App.Database.IDileGetirAsync(tm.First().ID);
            Veriler.CariAdi = "";
            Veriler.CariKodu = "";
            Veriler.CariBakiye = "";
            Veriler.CariTelefon = "";
            Veriler.StokAdi = "";
            Veriler.StokKodu = "";
            Veriler.Birim = "";
            Veriler.BirimFiyati = "";
            Veriler.SorM_Adi = "";
            Veriler.SorM_Kodu = "";
            Veriler.Personel_Adi = "";
            Veriler.Personel_Kodu = "";
            Veriler.Vergi = 0;
            Veriler.Kasa_Adi = "";
            Veriler.Kasa_Kodu = "";
            Veriler.DovizKur = "";
            Veriler.sayfa_adi= "";

            await App.Database.KaydetAsync(Veriler);
        }
        private void BtnCikis_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Navigation.PopToRootAsync();
            
            
        }




		protected async override void OnAppearing()
		{
			base.OnAppearing();
			// Each appearance resets all three pickers to today and recomputes the date strings.
			Tarih1();
			Tarih2();
			Tarih3();
			List<Ayar> tm = await App.Database.VerileriGetirAsync();
			// Coming from the menu clears the entries; otherwise the entries take the values the
			// selection pages stored.
			if (tm.First().sayfa_adi == "EkoMenu")
			{
				Temizle();
			}
			else
			{
				try
				{
					
					EntryCarikodu.Text = tm.First().CariKodu;
					EntryCariadi.Text = tm.First().CariAdi;
					// Shows the bank name for type index 1, otherwise the cash box name, so it
					// matches the list BtnKasa opened.
					if (PckrTip.SelectedIndex == 1)
					{
						EntryKasa.Text = tm.First().Banka_Adi;
					}
					else
					{
						EntryKasa.Text = tm.First().Kasa_Adi;
					}
				}


				catch
				{
				}


			}
		}
		private void PckrTip_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Clears the chosen box because a cash box name does not belong to the bank type, or
			// the other way round.
			EntryKasa.Text = "";
			CekSenet();
		}
		private void Date3_DateSelected(object sender, DateChangedEventArgs e)
		{
			// NewDate.ToString() carries a time part. Dropping its last 9 characters removes the
			// space and the hh:mm:ss. For example, dd.MM.yyyy 00:00:00 becomes dd-MM-yyyy, which
			// is then reordered to yyyy-MM-dd.
			string d1 = e.NewDate.ToString().Replace(".", "-");
			string gun1 = "";
			string[] date1 = d1.Substring(0, d1.Length - 9).Split('-');
			gun1 = date1[2] + "-" + date1[1] + "-" + date1[0];
			tarih3 = gun1;
		}


		private void Tarih2()
		{
			DateTime yil = DateTime.Now.AddDays(360); // 360 gün sonrası için Tarih. 
			Date2.MinimumDate = Convert.ToDateTime("2017-01-01"); //Datepiken için Minimum Tarih
			Date2.MaximumDate = Convert.ToDateTime(yil); //Datepiken için Maksimum Tarih
			Date2.Date = DateTime.Now; // Bugünkü tarihi pickera set ettim.
			Date2.Format = "dd/MM/yyyy"; // Pickerin Tarih  Formatı
			// The short date string is split on a space and its separator is turned into '-'. The
			// three parts are then reversed, so dd.MM.yyyy or dd/MM/yyyy becomes yyyy-MM-dd.
			string namegor = DateTime.Now.ToShortDateString().Split(' ')[0];
			string namegor1 = "";
			if (namegor.Contains("/"))
			{
				namegor1 = namegor.ToString().Replace("/", "-");
			}
			else
			{
				namegor1 = namegor.ToString().Replace(".", "-");
			}
			string[] eklenecek_tarih1 = namegor1.Split('-');
			tarih_son = eklenecek_tarih1[2] + "-" + eklenecek_tarih1[1] + "-" + eklenecek_tarih1[0];


		}
		private void Tarih3()
		{
			// Allows this picker 500 days ahead, against 360 for the other two.
			DateTime yil = DateTime.Now.AddDays(500); // 500 gün sonrası için Tarih. 
			Date3.MinimumDate = Convert.ToDateTime("2017-01-01"); //Datepiken için Minimum Tarih
			Date3.MaximumDate = Convert.ToDateTime(yil); //Datepiken için Maksimum Tarih
			Date3.Date = DateTime.Now; // Bugünkü tarihi pickera set ettim.
			Date3.Format = "dd/MM/yyyy"; // Pickerin Tarih  Formatı
			string namegor = DateTime.Now.ToShortDateString().Split(' ')[0];
			string namegor1 = "";
			if (namegor.Contains("/"))
			{
				namegor1 = namegor.ToString().Replace("/", "-");
			}
			else
			{
				namegor1 = namegor.ToString().Replace(".", "-");
			}
			string[] eklenecek_tarih1 = namegor1.Split('-');
			tarih3 = eklenecek_tarih1[2] + "-" + eklenecek_tarih1[1] + "-" + eklenecek_tarih1[0];


		}

		private void Date2_DateSelected(object sender, DateChangedEventArgs e)
		{
			string d1 = e.NewDate.ToString().Replace(".", "-");
			string gun1 = "";
			string[] date1 = d1.Substring(0, d1.Length - 9).Split('-');
			gun1 = date1[2] + "-" + date1[1] + "-" + date1[0];
			tarih_son = gun1;

		}
		private void Date1_DateSelected(object sender, DateChangedEventArgs e)
		{
			string d1 = e.NewDate.ToString().Replace(".", "-");
			string gun1 = "";
			string[] date1 = d1.Substring(0, d1.Length - 9).Split('-');
			gun1 = date1[2] + "-" + date1[1] + "-" + date1[0];
			tarih_ilk = gun1;

		}

		private void EntryAciklama_TextChanged(object sender, TextChangedEventArgs e)
		{

		}

		private void EntryTutar_TextChanged(object sender, TextChangedEventArgs e)
		{

		}//entry


		private void Temizle()
		{
			EntryCarikodu.Text = "";
			EntryCariadi.Text = "";
			EntryKasa.Text = "";
			EntryTutar.Text = "";
			EntryAciklama.Text = "";
		}
		private void Tarih1()
		{
			DateTime yil = DateTime.Now.AddDays(360); // 360 gün sonrası için Tarih. 
			Date1.MinimumDate = Convert.ToDateTime("2017-01-01"); //Datepiken için Minimum Tarih
			Date1.MaximumDate = Convert.ToDateTime(yil); //Datepiken için Maksimum Tarih
			Date1.Date = DateTime.Now; // Bugünkü tarihi pickera set ettim.
			Date1.Format = "dd/MM/yyyy"; // Pickerin Tarih  Formatı
			string namegor = DateTime.Now.ToShortDateString().Split(' ')[0];
			string namegor1 = "";
			if (namegor.Contains("/"))
			{
				namegor1 = namegor.ToString().Replace("/", "-");
			}
			else
			{
				namegor1 = namegor.ToString().Replace(".", "-");
			}
			string[] eklenecek_tarih1 = namegor1.Split('-');
			tarih_ilk = eklenecek_tarih1[2] + "-" + eklenecek_tarih1[1] + "-" + eklenecek_tarih1[0];
		}

		private void PckrDoviz_SelectedIndexChanged(object sender, EventArgs e)
		{

		}


		private void CekSenet()
		{
			// The third date picker is enabled only when the type picker is not on index 0.
			if (PckrTip.SelectedIndex == 0)
			{
				Date3.IsEnabled = false;
			}
			else if (PckrTip.SelectedIndex != 0)
			{
				Date3.IsEnabled = true;
			}
		}
	}
}
