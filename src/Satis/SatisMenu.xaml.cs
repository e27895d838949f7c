/*
 * Builds a sales menu of up to four image tiles from the user's granted permissions. Each tile's
 * ClassId holds a SAYFALAR name, which SayfaAc parses to push the matching page. The constructor
 * also starts Kontrol. When online, Kontrol fetches the user record from a server whose host and
 * port are decrypted from the first stored settings row, and compares OnlineKod with the stored
 * one. Each time the page appears, OnAppearing blanks CariKodu and CariAdi in that same settings
 * row.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Satis.PlanliSatis;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Satis.PlansizSatis;
using DranoTor.Satis.AlinanSiparis;
using DranoTor.Satis.Iade;

namespace DranoTor.Satis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisMenu : ContentPage
    {
		/// <summary>
		/// Static, so other pages read the user model from the most recently constructed menu.
		/// </summary>
		public static KullaniciModel KullaniciModel;
		public static string sayfa_adi = "SatisMenu";
		public static string Fatura = "";
		public SatisMenu(KullaniciModel _KullaniciModel)
		{
			KullaniciModel = _KullaniciModel;
			InitializeComponent();
			Kontrol();
			List<string> isimler = new List<string>();
			// Only granted items matching the four sales pages are kept, in permission-list order;
			// a page granted twice is added twice.
			foreach (var item in KullaniciModel.KullaniciYetkiListesi)
			{


				if (item.YetkiVar == true)
				{
					if (item.SAYFALAR == SAYFALAR.MOBIL_SATIS_PlanliSatis.ToString())
					{
						isimler.Add(SAYFALAR.MOBIL_SATIS_PlanliSatis.ToString());
					}
					else if (item.SAYFALAR == SAYFALAR.MOBIL_SATIS_PlansizSatis.ToString())
					{
						isimler.Add(SAYFALAR.MOBIL_SATIS_PlansizSatis.ToString());
					}
					else if (item.SAYFALAR == SAYFALAR.MOBIL_SATIS_AlinanSiparis.ToString())
					{
						isimler.Add(SAYFALAR.MOBIL_SATIS_AlinanSiparis.ToString());
					}
					else if (item.SAYFALAR == SAYFALAR.MOBIL_SATIS_Iade.ToString())
					{
						isimler.Add(SAYFALAR.MOBIL_SATIS_Iade.ToString());
					}



				}
			}
			// Clearing every tile first lets the IsEmpty checks below treat all four slots as
			// free.
			Name_1.Source = "";
			Name_1.ClassId = "";
			Name_2.Source = "";
			Name_2.ClassId = "";
			Name_3.Source = "";
			Name_3.ClassId = "";
			Name_4.Source = "";
			Name_4.ClassId = "";
			// Each name fills the first empty tile, so names past the fourth are dropped; with
			// three names, Name_4 keeps an empty Source and ClassId.
			for (int i = 0; i < isimler.Count(); i++)
			{
				if (i < 9)
				{
					if (Name_1.Source.IsEmpty == true)
					{
						Name_1.Source = isimler[i] + ".png";
						Name_1.ClassId = isimler[i];
					}
					else if (Name_2.Source.IsEmpty == true)
					{
						Name_2.Source = isimler[i] + ".png";
						Name_2.ClassId = isimler[i];
					}
					else if (Name_3.Source.IsEmpty == true)
					{
						Name_3.Source = isimler[i] + ".png";
						Name_3.ClassId= isimler[i];
					}
					else if (Name_4.Source.IsEmpty == true)
					{
						Name_4.Source = isimler[i] + ".png";
						Name_4.ClassId = isimler[i];
					}
				}
			}
		}
		public void SayfaAc(string ClassId)
		{
			// An empty or unknown ClassId makes Enum.Parse throw, the exception is swallowed, and
			// this default reaches the switch's default case, so tapping an empty tile does
			// nothing.
			SAYFALAR sayfalar = SAYFALAR.MOBIL_VERIGUNCELLE;
			try
			{
				sayfalar = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
			}
			catch (Exception)
			{
			}

			switch (sayfalar)
			{
				case SAYFALAR.MOBIL_SATIS_PlanliSatis:
					// The caller's page name is passed to the opened page.
					Navigation.PushAsync(new PlanliSatis.PlanliSatis1("SatisMenu"));
					break;

				case SAYFALAR.MOBIL_SATIS_PlansizSatis:
					Navigation.PushAsync(new PlansizSatis.PlansizSatis1("SatisMenu"));
					break;
				case SAYFALAR.MOBIL_SATIS_AlinanSiparis:
				
					Navigation.PushAsync(new SiparisUrunEkleme());
					break;
				case SAYFALAR.MOBIL_SATIS_Iade:
					Navigation.PushAsync(new Iade1("SatisMenu"));
					break;
				default:
					break;
			}
		}
		protected override async void OnAppearing()
		{
			base.OnAppearing();	
			// First() throws on an empty settings table; the first row is edited and saved back.
			List<Ayar> liste = await App.Database.VerileriGetirAsync();
			liste.First().CariKodu = "";
			liste.First().CariAdi = "";
			await App.Database.KaydetAsync(liste[0]);
		}
		private void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
		{
			SayfaAc(Name_1.ClassId);
		}

		private void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e)
		{
			SayfaAc(Name_2.ClassId);
		}

		private void TapGestureRecognizer_Tapped_Name_3(object sender, EventArgs e)
		{
			SayfaAc(Name_3.ClassId);
			// Set after navigation starts, for the third tile whichever page it opens.
			Fatura = "a";
		}

		private void TapGestureRecognizer_Tapped_Name_4(object sender, EventArgs e)
		{
			SayfaAc(Name_4.ClassId);
		}

		private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
		{
			await Navigation.PopToRootAsync(true);
		}
		private async void Kontrol()
		{
			// Called without await from the constructor, so the page is built before this check
			// finishes.
			if (!CrossConnectivity.Current.IsConnected)
			{
				await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
			}
			else
			{
				try
				{
				List<DranoTor.Modull.Ayar> liste = await App.Database.VerileriGetirAsync();
				Uri kontrolurl3;
				HttpClient client3 = new HttpClient();
				client3.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
				// The user name and password are URL-escaped, with null sent as an empty string.
				kontrolurl3 = new Uri("http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Uri.EscapeDataString(liste.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(liste.First().login_sifre ?? ""));
				string Data3 = await client3.GetStringAsync(kontrolurl3); ;
				KullaniciModel kullaniciModel = JsonConvert.DeserializeObject<KullaniciModel>(Data3);
                // The OnlineKod comparison is skipped for one specific host; otherwise a mismatch
                // ends the process after the alert.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && kullaniciModel.OnlineKod != liste.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
				}
				catch (Exception)
				{
					// Reached on any failure in the request or deserialization, and on a null
					// result, which throws when OnlineKod is read.
					await DisplayAlert("İnternet", "Sunucuya bağlanılamadı.", "TAMAM");
				}
            }
		}

	}
}
