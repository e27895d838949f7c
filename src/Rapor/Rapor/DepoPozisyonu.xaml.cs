/*
 * A report page that downloads per-stock warehouse position rows from a server, shows them in a
 * list, and lets the user sort by any column header, filter by stock code or name, and mark the
 * page as a quick-access favourite. On appearing, Kontrol checks connectivity and the account's
 * online code. Pressing the fetch button runs Getir, which replaces the shared row list. The tap
 * handlers and the filter all build new ItemsSource lists from that row list, so they show nothing
 * until a fetch has succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DepoPozisyonu : ContentPage
	{
		/// <summary>
		/// These direction flags are static, so each column's next sort direction carries over to
		/// later instances of this page; each starts ascending.
		/// </summary>
		private static bool isAscendingDepoKodu = true;
		private static bool isAscendingDepoAdı = true;
		private static bool isAscendingStokKodu = true;
		private static bool isAscendingStokAdı = true;
		private static bool isAscendingDepoKapasite = true;
		private static bool isAscendingDepodakiMiktar = true;
		private static bool isAscendingDolulukYüzdesi = true;
		private static bool isAscendingKalanKapasite = true;


		/// <summary>
		/// Holds the last full download; sorting and filtering derive new lists from it and never
		/// modify it.
		/// </summary>
		public List<GunlukDepoPozisyonuModel> GunlukDepoPozisyonuModelListesi = new List<GunlukDepoPozisyonuModel>();

		public DepoPozisyonu()
		{
			InitializeComponent ();
			BtnGetir.Clicked += BtnGetir_Clicked;
			// An empty key is passed here and the result only sets the initial icon state.
			SetHizliErisim("");
		}

		private async void DepoKoduTapped(object sender, EventArgs e)
		{
			// Sorting always starts from the full row list, so a search filter shown in the list
			// is replaced by the sorted full list. For example, the first tap sorts ascending, the
			// second descending, the third ascending again.
			if (isAscendingDepoKodu)
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderBy(x => x.DepoKodu).ToList();
			}
			else
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderByDescending(x => x.DepoKodu).ToList();
			}

			// The flag flips after sorting so the next tap on the same header reverses the order;
			// each column has its own flag.
			isAscendingDepoKodu = !isAscendingDepoKodu;
		}

		private async void DepoAdıTapped(object sender, EventArgs e)
		{
			if (isAscendingDepoAdı)
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderBy(x => x.DepoAdı).ToList();
			}
			else
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderByDescending(x => x.DepoAdı).ToList();
			}

			isAscendingDepoAdı = !isAscendingDepoAdı;
		}

		private async void StokKoduTapped(object sender, EventArgs e)
		{
			if (isAscendingStokKodu)
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderBy(x => x.StokKodu).ToList();
			}
			else
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderByDescending(x => x.StokKodu).ToList();
			}

			isAscendingStokKodu = !isAscendingStokKodu;
		}

		private async void StokAdıTapped(object sender, EventArgs e)
		{
			if (isAscendingStokAdı)
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderBy(x => x.StokAdı).ToList();
			}
			else
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderByDescending(x => x.StokAdı).ToList();
			}

			isAscendingStokAdı = !isAscendingStokAdı;
		}

		private async void DepoKapasiteTapped(object sender, EventArgs e)
		{
			if (isAscendingDepoKapasite)
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderBy(x => x.DepoKapasite).ToList();
			}
			else
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderByDescending(x => x.DepoKapasite).ToList();
			}

			isAscendingDepoKapasite = !isAscendingDepoKapasite;
		}

		private async void DepodakiMiktarTapped(object sender, EventArgs e)
		{
			if (isAscendingDepodakiMiktar)
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderBy(x => x.DepodakiMiktar).ToList();
			}
			else
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderByDescending(x => x.DepodakiMiktar).ToList();
			}

			isAscendingDepodakiMiktar = !isAscendingDepodakiMiktar;
		}

		private async void DolulukYüzdesiTapped(object sender, EventArgs e)
		{
			if (isAscendingDolulukYüzdesi)
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderBy(x => x.DolulukYüzdesi).ToList();
			}
			else
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderByDescending(x => x.DolulukYüzdesi).ToList();
			}

			isAscendingDolulukYüzdesi = !isAscendingDolulukYüzdesi;
		}

		private async void KalanKapasiteTapped(object sender, EventArgs e)
		{
			if (isAscendingKalanKapasite)
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderBy(x => x.KalanKapasite).ToList();
			}
			else
			{
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi.OrderByDescending(x => x.KalanKapasite).ToList();
			}

			isAscendingKalanKapasite = !isAscendingKalanKapasite;
		}

		private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
		{
			// Passing this page's key lets the master page act on it; the returned list then
			// decides the icon.
			SetHizliErisim(SAYFALAR.MOBIL_RAPOR_DepoPozisyonu.ToString());
		}

		public async void SetHizliErisim(string _SAYFALAR)
		{
			// The first modal page is cast to MasterDetail; the icon shows as filled when the
			// returned list contains this page's key.
			if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_RAPOR_DepoPozisyonu.ToString()).FirstOrDefault() != null)
			{
				HizliErisim.Source = "DOLU.png";

				// ClassId mirrors the icon state as a plain string alongside the image source.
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
		/// <summary>
		/// Shading follows the order cells appear, not their item index, and the flag persists
		/// across scrolling and reloads.
		/// </summary>
		private bool isRowEven;
		private SearchBar searchBar;
		private void Cell_OnAppearing(object sender, EventArgs e)
		{

			var cell = (ViewCell)sender;
			if (cell.View != null)
			{
				// Only views still at the default colour are shaded, so a recycled or already
				// shaded view keeps its colour. For example, the first cell to appear gets Azure
				// and the second gets White.
				if (cell.View.BackgroundColor == default(Color))
				{
					if (isRowEven)
					{
						cell.View.BackgroundColor = Color.White;
					}
					else
					{
						cell.View.BackgroundColor = Color.Azure;
					}
				}
			}
			isRowEven = !isRowEven;
		}
		private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
		{
			// The search bar is kept in a field, but the matching below uses only the current
			// event's sender.
			searchBar = sender as SearchBar;
			if (listView.ItemsSource != null)
			{
				if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
				{
					// Matching is case-insensitive and checks whether the text occurs anywhere in
					// the stock code or stock name.
					listView.ItemsSource = GunlukDepoPozisyonuModelListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower())
					|| x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList(); ;
				}
				else
				{
					listView.ItemsSource = GunlukDepoPozisyonuModelListesi;
				}
			}
			else
			{
				// With no list shown yet, the full row list is bound, which may be empty before
				// any fetch.
				listView.ItemsSource = GunlukDepoPozisyonuModelListesi;
			}
		}

		protected override async void OnAppearing()
		{
			// Kontrol is not awaited, so the base appearing logic runs while the check is still in
			// progress.
			Kontrol();
			base.OnAppearing();
		}
		async void Kontrol()
		{
			// Without a connection the user is only alerted; no server check is made.
			if (CrossConnectivity.Current.IsConnected == false)
			{
				await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
			}
			else
			{
				try
				{
					List<Ayar> l = await App.Database.VerileriGetirAsync();
					System.Net.Http.HttpClient httpClient;
					httpClient = new System.Net.Http.HttpClient();
					httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
					string url;
					// Host and port are decrypted from the first stored settings row, and the
					// stored login name and password are sent as query parameters.
					url = "http://" + Sifrele.DBTdecrypt(l.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(l.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + l.First().login_kul_adi + "&sifre=" + l.First().login_sifre;

					string content;
					content = await httpClient.GetStringAsync(url);

					KullaniciModel _KullaniciModel;
					_KullaniciModel = Newtonsoft.Json.JsonConvert.DeserializeObject<KullaniciModel>(content);

					// The online code comparison is skipped when the decrypted host equals one
					// specific address.
					if (Sifrele.DBTdecrypt(l.First().VeriTabaniYolu) != "203.0.113.10")
					{
						if (_KullaniciModel.OnlineKod != l.First().OnlineKod)
						{
							await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
							// A differing online code means another device has logged into the
							// account, so the process is ended after the alert.
							System.Diagnostics.Process.GetCurrentProcess().Kill();
							return;
						}

					}
				}
				catch (Exception)
				{
				}
			}
		}
		private async void Getir()
		{
			try
			{


				List<Ayar> l = await App.Database.VerileriGetirAsync();
				System.Net.Http.HttpClient httpClient;
				httpClient = new System.Net.Http.HttpClient();
				httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
				string url;


				// Both the stock code and depot code lists are sent empty.
				url = "http://" + Sifrele.DBTdecrypt(l.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(l.First().Port)
					+ "/api/EkoYeni/RAPORDepoPozisyonu/?&StokKoduListesi=&DepoKoduListesi="
					+ "&user=" + l.First().login_kul_adi
					+ "&sifre=" + l.First().login_sifre;

				string content;
				content = await httpClient.GetStringAsync(url);

				// The row list is replaced only when the request and deserialization succeed.
				GunlukDepoPozisyonuModelListesi = JsonConvert.DeserializeObject<List<GunlukDepoPozisyonuModel>>(content);
			}
			catch (Exception)
			{
				await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");

			}

			// This runs after success or failure, so after an error the previous rows are shown
			// again and any filter or sort is cleared.
			listView.ItemsSource = GunlukDepoPozisyonuModelListesi;
		}
	}
}
