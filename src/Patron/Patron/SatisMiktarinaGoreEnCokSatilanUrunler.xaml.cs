/*
 * Fetches product sales rows for a chosen date range from an HTTP API and shows them in a list
 * view, which can be sorted by column, filtered by text, striped by row and marked for quick
 * access. Each time the page appears, it checks connectivity and compares the server's online code
 * with the stored one, then resets the date pickers to the last month. The fetch button fills the
 * list field. The sort and filter handlers read from that field and replace the view's items. The
 * sort direction flags are static, so every instance of this page shares them.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Acr.UserDialogs;
using DranoTor.Modull;
using DranoTor.Enums;
using DranoTor.MasterPage;
using Xamarin.Essentials;


namespace DranoTor.Patron.Patron
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SatisMiktarinaGoreEnCokSatilanUrunler : ContentPage
	{
		/// <summary>
		/// Static, so the direction flags outlive the page: true means the next tap sorts
		/// ascending, so the first tap on a column sorts ascending and the second descending.
		/// </summary>
		static bool isAscendingStokKodu = true;
		static bool isAscendingStokAdı = true;
		static bool isAscendingSatışFiyatı = true;
		static bool isAscendingToplamSatışMiktarı = true;
		static bool isAscendingToplamSatışDeğeri = true;
		/// <summary>
		/// Holds the last successful fetch in server order; the sort and filter handlers always
		/// work on this full list, so sorting shows every row even while a search text is entered.
		/// </summary>
		public List<SatisMiktarinaGoreEnCokSatilanUrunlerModel> SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi = new List<SatisMiktarinaGoreEnCokSatilanUrunlerModel>();
		public SatisMiktarinaGoreEnCokSatilanUrunler()
		{
			InitializeComponent();
			BtnGetir.Clicked += BtnGetir_Clicked;
			// Called with an empty page name only to read the current quick-access list and set
			// the icon; tapping the icon passes this page's identifier instead.
			SetHizliErisim("");
		}


		/// <summary>
		/// Builds a new sorted list for the view; the stored list keeps its fetched order, so later
		/// filtering starts from the original order again.
		/// </summary>
		private async void StokKoduTapped(object sender, EventArgs e)
		{
			if (isAscendingStokKodu)
			{
				// Sort the list in ascending order
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.OrderBy(x => x.StokKodu).ToList();
			}
			else
			{
				// Sort the list in descending order
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.OrderByDescending(x => x.StokKodu).ToList();
			}
			// Toggle the sorting order for the next tap
			isAscendingStokKodu = !isAscendingStokKodu;
		}
		private async void StokAdıTapped(object sender, EventArgs e)
		{
			if (isAscendingStokAdı)
			{
				// Sort the list in ascending order
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.OrderBy(x => x.StokAdı).ToList();
			}
			else
			{
				// Sort the list in descending order
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.OrderByDescending(x => x.StokAdı).ToList();
			}
			// Toggle the sorting order for the next tap
			isAscendingStokAdı = !isAscendingStokAdı;
		}
		private async void SatışFiyatıTapped(object sender, EventArgs e)
		{
			if (isAscendingSatışFiyatı)
			{
				// Sort the list in ascending order
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.OrderBy(x => x.SatışFiyatı).ToList();
			}
			else
			{
				// Sort the list in descending order
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.OrderByDescending(x => x.SatışFiyatı).ToList();
			}
			// Toggle the sorting order for the next tap
			isAscendingSatışFiyatı = !isAscendingSatışFiyatı;
		}
		private async void ToplamSatışMiktarıTapped(object sender, EventArgs e)
		{
			if (isAscendingToplamSatışMiktarı)
			{
				// Sort the list in ascending order
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.OrderBy(x => x.ToplamSatışMiktarı).ToList();
			}
			else
			{
				// Sort the list in descending order
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.OrderByDescending(x => x.ToplamSatışMiktarı).ToList();
			}
			// Toggle the sorting order for the next tap
			isAscendingToplamSatışMiktarı = !isAscendingToplamSatışMiktarı;
		}
		private async void ToplamSatışDeğeriTapped(object sender, EventArgs e)
		{
			if (isAscendingToplamSatışDeğeri)
			{
				// Sort the list in ascending order
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.OrderBy(x => x.ToplamSatışDeğeri).ToList();
			}
			else
			{
				// Sort the list in descending order
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.OrderByDescending(x => x.ToplamSatışDeğeri).ToList();
			}
			// Toggle the sorting order for the next tap
			isAscendingToplamSatışDeğeri = !isAscendingToplamSatışDeğeri;
		}
		/// <summary>
		/// Sends this page's identifier to the master page's quick-access method and redraws the
		/// icon from the list it returns.
		/// </summary>
		private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
		{
			SetHizliErisim(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler.ToString());
		}
		public async void SetHizliErisim(string _SAYFALAR)
		{
			// Takes the first modal page as the master; the cast yields null if that page is
			// another type.
			var master = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as DranoTor.MasterPage.MasterDetail;
			List<string> HizliErisimGetir = await master.HizliErisimGetir(_SAYFALAR);
			// The icon shows as filled only when the returned list contains this page's
			// identifier, and ClassId records the same state.
			var Dolu = HizliErisimGetir.Where(x => x == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler.ToString()).FirstOrDefault();

			if (Dolu != null)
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
		private void BtnGetir_Clicked(object sender, EventArgs e)
		{
			Getir();
		}
		#region Listview Satır arkaplanı
		/// <summary>
		/// Flips on every cell appearance, including cells that are already coloured, so stripes
		/// follow the order in which cells appear, not item positions.
		/// </summary>
		private bool isRowEven;
		private void Cell_OnAppearing(object sender, EventArgs e)
		{
			var cell = (ViewCell)sender;
			if (cell.View != null)
			{
				// Only cells without an assigned colour are painted, so a cell keeps its first
				// stripe colour.
				if (cell.View.BackgroundColor == default(Xamarin.Forms.Color))
				{
					if (this.isRowEven)
					{
						cell.View.BackgroundColor = Xamarin.Forms.Color.White;
					}
					else
					{
						cell.View.BackgroundColor = Xamarin.Forms.Color.Azure;
					}
				}
			}
			this.isRowEven = !this.isRowEven;
		}
		#endregion
		#region Searchbar
		SearchBar searchBar;
		/// <summary>
		/// Matches case-insensitively on a substring of the code or the name, so "ab" matches code
		/// "XAB1"; a null or empty text restores the full list.
		/// </summary>
		private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
		{
			searchBar = sender as SearchBar;
			if (listView.ItemsSource != null)
			{
				if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
				{
					listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi.Where(x => (x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower()))).ToList();
				}
				else
				{
					listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi;
				}
			}
			else
			{
				listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi;
			}
		}
		#endregion
		/// <summary>
		/// Kontrol is not awaited, so the date defaults are set while the server check is still
		/// running.
		/// </summary>
		protected async override void OnAppearing()
		{
			Kontrol();
			base.OnAppearing();
			// AddMonths clamps to the month's end: on the 31st, after a 30-day month, the start
			// becomes the 30th.
			PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1);
			PickerBitis.Date = DateTime.Now.Date;
		}

		private async void Kontrol()
		{
			// İnternet Var mı
			var current = Plugin.Connectivity.CrossConnectivity.Current;
			if (!current.IsConnected)
			{
				await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
			}
			else
			{
				try
				{
				// Uses the first stored settings row; an empty table makes First() throw, which
				// the catch turns into the alert.
				List<Ayar> liste = await App.Database.VerileriGetirAsync();

				using (var client = new HttpClient())
				{
					client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
					// Host and port are stored encrypted and decrypted for each request; the user
					// name and password go in the query string.
					var answer = await client.GetStringAsync("http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre);
					KullaniciModel ky = JsonConvert.DeserializeObject<KullaniciModel>(answer);
					// The online-code check is skipped for one fixed server address.
					if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
					{
						// A different online code from the server ends the app after the alert,
						// because another device holds the session.
						if (ky.OnlineKod != liste.First().OnlineKod)
						{
							await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
							Process.GetCurrentProcess().Kill();
						}
					}
				}
				}
				catch (Exception)
				{
					await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
				}
			}
		}
		private async void Getir()
		{
			try
			{
				List<Ayar> liste = await App.Database.VerileriGetirAsync();

				using (var client = new HttpClient())
				{
					client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
					// Both dates are sent as eight-digit yyyyMMdd values.
					string URL = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/PATRONSatisMiktarinaGoreEnCokSatilanUrunler/?&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
					var answer = await client.GetStringAsync(URL);
					// If the request or parsing fails, the field keeps its previous list, so the
					// view shows the last good data or an empty list.
					SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi = JsonConvert.DeserializeObject<List<SatisMiktarinaGoreEnCokSatilanUrunlerModel>>(answer);
				}
			}
			catch (Exception ex)
			{
				await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
			}
			// Runs after both success and failure, so it resets any sort or filter to the stored
			// list.
			listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanUrunlerModelListesi;
		}
	}
}
