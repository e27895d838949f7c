/*
 * Runs the first page of an unplanned sale. Each time the page appears it checks the session, sets
 * the date once, and reloads the stored settings record to fill the form, fetch the last document
 * number and list the currencies. Lookup buttons push selection pages, and the fields are refilled
 * from the stored record when this page reappears. Going forward packs the form into an SprModell
 * held in the static sayfa_bilgileri list, then pushes PlansizSatis2 with the chosen currency.
 * Clearing blanks the entries and the stored selections.
 */
namespace DranoTor.Satis.PlansizSatis
{
	using System;
	using System.Collections;
	using System.Linq;
	using System.Threading.Tasks;
	using Xamarin.Forms.Xaml;
	using Xamarin.Forms;
	using DranoTor.MasterPage;
	using Plugin.Connectivity;
	using System.Net.Http;
	using Newtonsoft.Json;
	using System.Diagnostics;
	using DranoTor.Modull;
	using DranoTor.Enums;
	using System.Globalization;





	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlansizSatis1 : ContentPage
	{
		public static bool irsaliyemi;
		public static int depoNo = -1;
		/// <summary>
		/// Static list that other pages can read. The constructor replaces it, and Btnileri_Clicked
		/// clears it and then adds one SprModell.
		/// </summary>
		public static ArrayList sayfa_bilgileri = new ArrayList();
		/// <summary>
		/// Date as yyyy-MM-dd. OnAppearing fills it with today only while it is empty, so a date
		/// the user picked survives returning from lookup pages.
		/// </summary>
		public string tarihh = "";
		public string sayfa_Adi = "PlansizSatis2";
		public string gelen_sayfa_adi = "";
		public string terminal_serisi = "";
		/// <summary>
		/// Currency chosen in the picker. It is kept across appearances so Gelen_Degerler can
		/// reselect it after rebuilding the items.
		/// </summary>
		public string ParaBirimi = "";
		public PlansizSatis1(string ad)
		{
			ParaBirimi = "";
			InitializeComponent();
			PlansizSatis1.sayfa_bilgileri = new ArrayList();

			gelen_sayfa_adi = ad;
			PckrPlansizsatis.SelectedIndex = 0;
			EntryDepo.Text = "Merkez Depo";





			BtnListele.Clicked += BtnListele_Clicked;
			BtnListele2.Clicked += BtnListele_Clicked2;
			BtnTemizle.Clicked += BtnTemizle_Clicked;
			Btnileri.Clicked += Btnileri_Clicked;
			BtnDepo.Clicked += BtnDepo_Clicked;
			Btnpersonel.Clicked += Btnpersonel_Clicked;
			BtnSorM.Clicked += BtnSorM_Clicked;
			BtnCikis.Clicked += BtnCikis_Clicked;

			SetHizliErisim("");
		}
		private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
		{

			SetHizliErisim(SAYFALAR.MOBIL_SATIS_PlansizSatis.ToString());
		}
		public async void SetHizliErisim(string _SAYFALAR)
		{
			var Masterdetail_ = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;

			// Looks for this page's name in the list the master page returns. A match sets the
			// filled icon with ClassId "DOLU", otherwise the empty icon with "BOS".
			string sonuc = (await Masterdetail_.HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_SATIS_PlansizSatis.ToString())?.FirstOrDefault();

			if (sonuc != null)
			{
				this.HizliErisim.Source = "DOLU.png";
				this.HizliErisim.ClassId = "DOLU";
			}
			else
			{
				this.HizliErisim.Source = "BOS.png";
				this.HizliErisim.ClassId = "BOS";
			}
		}
		public async Task BackButtonPressed()
		{
			bool secim = await this.DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
			if (secim)
			{
				await Navigation.PopToRootAsync();
			}


		}

		private async void BtnCikis_Clicked(object sender, EventArgs e)
		{
			await BackButtonPressed();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Kontrol and Gelen_Degerler are async void and not awaited, so their network calls
			// and alerts can overlap.
			Kontrol();
			if (tarihh == "")
			{
				Tarih1();
			}
			Gelen_Degerler();

		}

		private async void Gelen_Degerler()
		{
			var liste = await App.Database.VerileriGetirAsync();

			terminal_serisi = liste.First().TerminalSeri ?? "";
			var web = liste.First().WebService;

			try
			{
				string tip = "1";
				string cins = "0";
				string evraktip = "1";

				var veriler = await App.Database.VerileriGetirAsync();
				var degisken = await App.Database.IDileGetirAsync(veriler.First().ID);


				// Index 0 stores Irsaliyemi as "true" with evraktip 1. Any other index stores
				// "false" with evraktip 4. tip and cins stay 1 and 0 either way.
				if (PckrPlansizsatis.SelectedIndex == 0)
				{
					degisken.Irsaliyemi = "true";

				}
				else
				{
					degisken.Irsaliyemi = "false";
					tip = "1";
					cins = "0";
					evraktip = "4";

				}

				await App.Database.KaydetAsync(degisken);



				EntryEvrakSeri.Text = terminal_serisi;

				var httpClient = new HttpClient();

				httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

				// The server address and port are decrypted from the stored record, and the query
				// carries the series, type and login. Quotes in the reply become spaces, so a
				// reply of "125" with quotes turns into " 125 ", which Int32.TryParse in
				// Btnileri_Clicked still accepts.
				var uri = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=" + tip + "&cins=" + cins + "&evrakTip=" + evraktip + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
				var content = await httpClient.GetStringAsync(uri);
				var son_no = content.ToString().Replace('"', ' ');
				EntryNo.Text = son_no;
				try
				{
					EntrySorM.Text = liste.First().SorM_Adi;
					EntryPersonel.Text = liste.First().Personel_Adi;
					EntryDepo.Text = liste.First().depoAdi;
					EntryCariKodu.Text = liste.First().CariKodu;
					EntryCariAdi.Text = liste.First().CariAdi;
					// The picker is rebuilt on every call. Only non-empty currency fields 1 to 3
					// are added, in that order.
					PckrParaBirimi.Items.Clear();
					if (liste.First().DOVIZCINSI1 != null && liste.First().DOVIZCINSI1 != "")
					{
						PckrParaBirimi.Items.Add(liste.First().DOVIZCINSI1);
					}
					if (liste.First().DOVIZCINSI2 != null && liste.First().DOVIZCINSI2 != "")
					{
						PckrParaBirimi.Items.Add(liste.First().DOVIZCINSI2);
					}
					if (liste.First().DOVIZCINSI3 != null && liste.First().DOVIZCINSI3 != "")
					{
						PckrParaBirimi.Items.Add(liste.First().DOVIZCINSI3);
					}
				}
				catch
				{

				}





			}
			catch (Exception ex)
			{
				await this.DisplayAlert("UYARI", ex.Message, "TAMAM");
			}
			// Restores the earlier choice by name. If it is no longer listed, IndexOf returns -1
			// and the picker shows no selection. With no earlier choice, the first item is
			// selected.
			if (ParaBirimi != "")
			{
				if (PckrParaBirimi.Items != null && PckrParaBirimi.Items.Count > 0)
				{
					PckrParaBirimi.SelectedIndex = PckrParaBirimi.Items.IndexOf(ParaBirimi);
				}
			}
			else
			{
				if (PckrParaBirimi.Items != null && PckrParaBirimi.Items.Count > 0)
				{
					PckrParaBirimi.SelectedIndex = 0;
				}
			}
		}
		async void PckrParaBirimi_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedItem is null while the picker is being cleared or has no selection, so
			// ParaBirimi keeps its last value then.
			if (PckrParaBirimi.SelectedItem != null)
			{
				ParaBirimi = PckrParaBirimi.SelectedItem.ToString();
			}
		}
		private async void Kontrol()
		{
			if (!CrossConnectivity.Current.IsConnected)
			{
				await this.DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
			}
			else
			{
				try
				{
					var liste = await App.Database.VerileriGetirAsync();

					var httpClient = new HttpClient();

					httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

					var uri = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
					var content = await httpClient.GetStringAsync(uri);
					KullaniciModel toplananKullanici = JsonConvert.DeserializeObject<KullaniciModel>(content);
					// Unless the decrypted host equals the fixed address, a server OnlineKod that
					// differs from the stored one is treated as a login from another device. After
					// the alert the process is killed.
					if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
					{
						if (toplananKullanici.OnlineKod != liste.First().OnlineKod)
						{
							await this.DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
							Process.GetCurrentProcess().Kill();
						}
					}
				}
				catch (Exception ex)
				{
					await this.DisplayAlert("UYARI", ex.Message, "TAMAM");
				}
			}
		}


		void Tarih1()
		{

			DateTime maxDate = DateTime.Now.AddDays(20);
			// The picker allows dates from 2017-01-01 up to 20 days ahead.
			PckrTarih.MinimumDate = Convert.ToDateTime("2017-01-01");
			PckrTarih.MaximumDate = Convert.ToDateTime(maxDate);
			PckrTarih.Date = DateTime.Now;
			PckrTarih.Format = "dd/MM/yyyy";
			// Either separator is turned into '-', and the three parts are reversed, so dd.MM.yyyy
			// becomes yyyy-MM-dd in tarihh.
			string gun = DateTime.Now.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);

			string yeni = "";

			if (gun.Contains("/"))
			{
				yeni = gun.ToString().Replace('/', '-');
				string[] dizi = yeni.Split('-');

				tarihh = dizi[2] + "-" + dizi[1] + "-" + dizi[0];
			}
			else
			{
				yeni = gun.ToString().Replace('.', '-');
				string[] dizi = yeni.Split('-');

				tarihh = dizi[2] + "-" + dizi[1] + "-" + dizi[0];
			}
		}

		void BtnSorM_Clicked(object sender, EventArgs e)
		{
			gelen_sayfa_adi = "";
			// Seeded with the current text. The chosen value comes back through the stored record
			// that Gelen_Degerler reads on reappearance.
			this.Navigation.PushAsync(new DranoTor.Depolar.SorM(EntrySorM.Text));
		}



		void Btnpersonel_Clicked(object sender, EventArgs e)
		{
			gelen_sayfa_adi = "";
			this.Navigation.PushAsync(new DranoTor.Depolar.Personeller());
		}



		void BtnDepo_Clicked(object sender, EventArgs e)
		{
			gelen_sayfa_adi = "";
			this.Navigation.PushAsync(new DranoTor.Depolar.Depos());
		}

		async void Btnileri_Clicked(object sender, EventArgs e)
		{
			// An empty payment plan is sent as "0".
			if (EntryOP.Text == "" || EntryOP.Text == null)
			{
				EntryOP.Text = "0";
			}

			var liste = await App.Database.VerileriGetirAsync();
			SprModell sprModell = new SprModell();
			// The cari code comes from the stored record, not from EntryCariKodu.
			sprModell.CariKod = liste.First().CariKodu;
			sprModell.EvrakSeri = terminal_serisi;
			int evrakSira;
			if (!Int32.TryParse(EntryNo.Text, out evrakSira))
			{
				await this.DisplayAlert("UYARI", "Evrak No Alınamadı!", "TAMAM");
				return;
			}
			sprModell.EvrakSira = evrakSira;
			sprModell.OdemePlani = EntryOP.Text;
			sprModell.BelgeNo = EntryBelge.Text;
			sprModell.Tarih = tarihh;
			sprModell.SorumluMerkezi = liste.First().SorM_Kodu;
			// The model is stored before the cari and depot checks, so a failed check still leaves
			// it in sayfa_bilgileri.
			PlansizSatis1.sayfa_bilgileri.Clear();
			PlansizSatis1.sayfa_bilgileri.Add(sprModell);

			if (EntryCariKodu.Text == "")
			{
				await this.DisplayAlert("UYARI", "Cari Bilgisi Boş Geçilemez!", "TAMAM");
				return;
			}
			if (this.EntryDepo.Text == "" || EntryDepo.Text == null)
			{
				await this.DisplayAlert("UYARI", "Depo Seçiniz", "TAMAM");
				return;
			}

			// ParaBirimi is passed along as it stands, even if the picker has no selection.
			await this.Navigation.PushAsync(new PlansizSatis2(sayfa_Adi, ParaBirimi));



		}



		private void BtnTemizle_Clicked(object sender, EventArgs e)
		{
			PckrPlansizsatis.SelectedIndex = 0;
			EntryBelge.Text = "";
			EntryDepo.Text = "";
			EntrySorM.Text = "";
			EntryPersonel.Text = "";
			EntryCariAdi.Text = "";
			EntryOP.Text = "";
			EntryCariKodu.Text = "";

			// Also clears the stored selections, so the next Gelen_Degerler call does not refill
			// the fields.
			VeritabaniTemizle();
		}



		private void BtnListele_Clicked(object sender, EventArgs e)
		{
			gelen_sayfa_adi = "";
			// Opens the cari list seeded with the code. BtnListele_Clicked2 seeds it with the name
			// instead.
			this.Navigation.PushAsync(new DranoTor.Ortak.Cariler(this.EntryCariKodu.Text));
		}

		private void BtnListele_Clicked2(object sender, EventArgs e)
		{
			gelen_sayfa_adi = "";
			this.Navigation.PushAsync(new DranoTor.Ortak.Cariler(this.EntryCariAdi.Text));
		}

		private void PckrTarih_DateSelected(object sender, Xamarin.Forms.DateChangedEventArgs e)
		{
			// Same conversion as in Tarih1, applied to the newly picked date.
			string gun = e.NewDate.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);

			string yeni = "";

			if (gun.Contains("/"))
			{
				yeni = gun.ToString().Replace('/', '-');
				string[] dizi = yeni.Split('-');

				tarihh = dizi[2] + "-" + dizi[1] + "-" + dizi[0];
			}
			else
			{
				yeni = gun.ToString().Replace('.', '-');
				string[] dizi = yeni.Split('-');
				tarihh = dizi[2] + "-" + dizi[1] + "-" + dizi[0];
			}
		}

		private void PckrPlansizsatis_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Switching the sale type reruns the load, which saves the new Irsaliyemi flag and
			// fetches the number for the matching evraktip.
			Gelen_Degerler();
		}
		private async void VeritabaniTemizle()
		{
			// Works on the first stored record, the same one that Gelen_Degerler reads.
			var aktifKayitlar = await App.Database.VerileriGetirAsync();
			var ayarlarKayit = await App.Database.IDileGetirAsync(aktifKayitlar.First().ID);
			ayarlarKayit.StokAdi = "";
			ayarlarKayit.StokKodu = "";
			ayarlarKayit.Birim = "";
			ayarlarKayit.BirimFiyati = "";
			ayarlarKayit.CariAdi = "";
			ayarlarKayit.CariKodu = "";


			ayarlarKayit.depoAdi = "";
			// The depot id goes back to 1 rather than to an empty value.
			ayarlarKayit.depoID = 1;

			ayarlarKayit.SorM_Adi = "";
			ayarlarKayit.SorM_Kodu = "";

			ayarlarKayit.Personel_Adi = "";
			ayarlarKayit.Personel_Kodu = "";


			await App.Database.KaydetAsync(ayarlarKayit);
		}
	}
}
