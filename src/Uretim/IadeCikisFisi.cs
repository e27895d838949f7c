/*
 * Collects a customer visit record (customer code and name, description, contact person, topic,
 * contact method, start and end times) and sends it to a server as a GET query. When the page
 * appears, it fills the customer fields from the first stored settings row, loads that customer's
 * addresses into the address picker and reads the last known device location. The picker handlers
 * copy the chosen topic and contact method into static fields, which the save handler reads when
 * building the query. The server host and port come from stored settings passed through
 * Modull.Sifrele.DBTdecrypt.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Uretim
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IadeCikisFisi : ContentPage
	{
		/// <summary>
		/// These are static, so their values are shared by every instance of the page and outlive
		/// it.
		/// </summary>
		public static string secilen_cari = "";
		public static string secilen_cari_kod = "";
		public static string depoo = "";
		public static string evrakSeri = "";
		public static string evrakNo = "";
		public static string GorusmeKonusu = "";
		public static string IletisimSekli = "";
		public static string Enlem = "";
		public static string Boylam = "";

		/// <summary>
		/// Filled from the CariAdresleriGetir response in OnAppearing and null until then.
		/// </summary>
		List<Modull.ZiyaretAdres> ZiyaretAdresListesi;
		public string sayfa_adi = "IsBaslat", gelen_sayfa_adi = "";//Sayfanın Hızlı Erişim'deki sayfa adı.
        TimePicker time_Picker = new TimePicker
        {
            Time = new TimeSpan(4, 15, 26)
        };
        public IadeCikisFisi()
		{
			// Handlers are attached after InitializeComponent because the XAML-defined buttons
			// exist only once it has run.
			InitializeComponent();
			BtnTemizle.Clicked += BtnTemizle_Clicked;
			Btn_Cikis.Clicked += Btn_Cikis_Clicked;
			BtnCari.Clicked += BtnCari_Clicked;
			BtnKaydet.Clicked += BtnKaydet_Clicked;

			Temizle();
			// An empty name is passed here, while the tap handler passes this page's enum name; in
			// both cases the icon shows filled only if the returned list holds this page's name.
			SetHizliErisim("");
		}
		private async void TapGestureRecognizer_Tapped_HizliErisim(System.Object sender, System.EventArgs e)
		{
			SetHizliErisim(Enums.SAYFALAR.MOBIL_URETIM_IadeCikisFisi.ToString());
		}
		/// <summary>
		/// Requires the first page on the modal stack to be a MasterPage.MasterDetail, since its
		/// HizliErisimGetir supplies the list.
		/// </summary>
		public async void SetHizliErisim(string _SAYFALAR)
		{
			//Hızlı Erişim sayfaları Listesi
			var HizliErisimListesi = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);

			// Secilen is null when this page's name is not in the list, which selects the empty
			// icon.
			string Secilen = HizliErisimListesi.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_IadeCikisFisi.ToString()).FirstOrDefault();

			if (Secilen != null)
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
		void Temizle()
		{
			EntryCari_Kodu.Text = "";
			EntryCari_Adi.Text = "";
			EntryAciklama.Text = "";
			EntryYetkili.Text = "";
			PckrGorusmeKonusu.SelectedIndex = 0;
			PckrIletisimSekli.SelectedIndex = 0;
			// Both times start at the current time of day, so a new record defaults to zero
			// length.
			TimePickerBaslama.Time = DateTime.Now.TimeOfDay;
			TimePickerBitis.Time = DateTime.Now.TimeOfDay;
		}
		async void GetLocation()
		{
			try
			{
				// Uses the cached last fix rather than a fresh reading; a null result leaves
				// Enlem, Boylam and the entries unchanged.
				var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
				if (location != null)
				{
					// ToString uses the current culture, so the decimal separator follows the
					// device settings.
					Enlem = location.Latitude.ToString();
					Boylam = location.Longitude.ToString();
					EntryPlasiyer_Enlem.Text = Enlem;
					EntryPlasiyer_Boylam.Text = Boylam;
				}
			}
			catch (Xamarin.Essentials.FeatureNotSupportedException fnsEx)
			{
				// Handle not supported on device exception
			}
			catch (Xamarin.Essentials.FeatureNotEnabledException fneEx)
			{
				// Handle not enabled on device exception
			}
			catch (Xamarin.Essentials.PermissionException pEx)
			{
				// Handle permission exception
			}
			catch (Exception ex)
			{
				// Unable to get location
			}
		}
		private void BtnCari_Clicked(object sender, EventArgs e)
		{
			// The current entry text is handed to the customer list page.
			Navigation.PushAsync(new Ortak.Cariler(EntryCari_Kodu.Text));
		}
		private void Btn_Cikis_Clicked(object sender, EventArgs e)
		{
			Navigation.PopAsync();
		}
		private void BtnTemizle_Clicked(object sender, EventArgs e)
		{
			Temizle();
		}
		private void Handle_TimePickerTapped_Baslama(object sender, EventArgs e)
		{
			// Unfocusing first and then focusing makes each tap reopen the picker, and the format
			// switches the display to 12-hour time with AM/PM.
			Device.BeginInvokeOnMainThread(() =>
			  {
				  if (TimePickerBaslama.IsFocused)
				  {
					  TimePickerBaslama.Unfocus();
				  }
				  if (!TimePickerBaslama.IsFocused)
				  {
					  TimePickerBaslama.Focus();
				  }
				  TimePickerBaslama.Format = "hh:mm tt";
			  });
		}
		private async void BtnKaydet_Clicked(object sender, EventArgs e)
		{
			// The button stays disabled while the request is awaited and is re-enabled on both the
			// normal and the error path.
			BtnKaydet.IsEnabled = false;
			try
			{
				string yetkili = EntryYetkili.Text ?? "";
                // Only null and empty text are rejected; text made only of spaces passes.
                if (EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text != null && EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null && EntryAciklama.Text != "" && EntryAciklama.Text != null && EntryYetkili.Text != "" && EntryYetkili.Text != null)
				{
					var AyarCek = await App.Database.VerileriGetirAsync();
					var httpClient = new HttpClient();
					httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
					// Only Hours and Minutes are added to today's date, so a picker time of
					// 14:30:45 is sent as today's date followed by 143000. Customer code,
					// description and contact are escaped; the other values are appended as they
					// are.
					var Uri = "http://"+ Modull.Sifrele.DBTdecrypt(AyarCek.First().VeriTabaniYolu) + ":"+ Modull.Sifrele.DBTdecrypt(AyarCek.First().Port) + "/api/EkoYeni/ZiyaretEkleme" + "/?carikodu=" + System.Uri.EscapeDataString(EntryCari_Kodu.Text) + "&baslamaTarihi=" + DateTime.Today.Date.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes).ToString("yyyyMMddHHmmss") + "&bitisTarihi=" + DateTime.Today.Date.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes).ToString("yyyyMMddHHmmss") + "&EntryAciklama=" + System.Uri.EscapeDataString(EntryAciklama.Text) + "&GorusmeKonusu=" + GorusmeKonusu + "&IletisimSekli=" + IletisimSekli + "&Yetkili=" + System.Uri.EscapeDataString(yetkili) + "&user=" + AyarCek.First().login_kul_adi + "&sifre=" + AyarCek.First().login_sifre;
					// The response body is discarded; a non-success status makes GetStringAsync
					// throw, and the catch shows the message.
					await httpClient.GetStringAsync(Uri);
					await DisplayAlert("UYARI", "Kaydedildi", "OK");
					Temizle();
				}
				else
				{
					await DisplayAlert("UYARI", "Tüm Alanları Giriniz!", "OK");
				}
				BtnKaydet.IsEnabled = true;
			}
			catch (Exception ex)
			{
				BtnKaydet.IsEnabled = true;
				await DisplayAlert("UYARI", ex.Message, "OK");
			}
		}
		private void Handle_TimePickerTapped_Bitis(object sender, EventArgs e)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				if (TimePickerBitis.IsFocused)
				{
					TimePickerBitis.Unfocus();
				}
				if (!TimePickerBitis.IsFocused)
				{
					TimePickerBitis.Focus();
				}
				TimePickerBitis.Format = "hh:mm tt";
			});
		}
        protected override async void OnAppearing()
        {
			base.OnAppearing();
			try
			{
			var AyarCek = await App.Database.VerileriGetirAsync();
			// If no settings row exists, FirstOrDefault returns null and the property access
			// throws into the catch below.
			EntryCari_Kodu.Text = AyarCek.FirstOrDefault().CariKodu ?? "";
			EntryCari_Adi.Text = AyarCek.FirstOrDefault().CariAdi ?? "";
			var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // The address query uses the stored CariKodu, not the entry text.
            var Uri = "http://" + Modull.Sifrele.DBTdecrypt(AyarCek.First().VeriTabaniYolu) + ":"+ Modull.Sifrele.DBTdecrypt(AyarCek.First().Port) + "/api/EkoYeni/CariAdresleriGetir/?carikod=" + AyarCek.First().CariKodu + "&user=" + AyarCek.First().login_kul_adi + "&sifre=" + AyarCek.First().login_sifre;
            var content = await httpClient.GetStringAsync(Uri);
			ZiyaretAdresListesi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Modull.ZiyaretAdres>>(content);
			PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();
			// The first address is selected only when nothing is selected yet and the list is not
			// empty.
			if (PckrAdres.SelectedIndex == -1 && ZiyaretAdresListesi.Count > 0)
				PckrAdres.SelectedIndex = 0;
			// This is reached only when the address request succeeds, because any earlier
			// exception jumps to the catch.
			GetLocation();
			}
			catch (Exception ex)
			{
				await DisplayAlert("UYARI", ex.Message, "OK");
			}
		}
		private void SilBtnClick(object sender, EventArgs e)
		{
		}
		private void PckrGorusmeKonusu_SelectedIndexChanged(object sender, EventArgs e)
		{
			var re = PckrGorusmeKonusu.SelectedIndex;
			if (re > -1)
			{
				// The chosen item text is stored in the static field that BtnKaydet_Clicked adds
				// to the query.
				GorusmeKonusu = PckrGorusmeKonusu.Items[re];
			}
		}
		private void PckrAdres_SelectedIndexChanged(object sender, EventArgs e)
		{
			var re = PckrAdres.SelectedIndex;
		}
		private void PckrIletisimSekli_SelectedIndexChanged(object sender, EventArgs e)
		{
			var re = PckrIletisimSekli.SelectedIndex;
			if (re > -1)
			{
				IletisimSekli = PckrIletisimSekli.Items[re];
			}
		}
	}
}
