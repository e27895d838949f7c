/*
 * Loads a size breakdown for one stock item in one depot from an HTTP API and shows it in a
 * Syncfusion data grid that a search bar filters by size. The constructor stores the depot and
 * stock code, then starts the async load and wires the search events. The load fills
 * BedenKirilimModelListesi, which is the list FilterItem later filters and sorts.
 */
using DranoTor.GridRengi;
using DranoTor.Modull;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;

namespace DranoTor.FiyatGor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BedenKirilim : ContentPage
	{
		public static object barkod_kodu = 0;
		public static string stok_adi = "StokSecme";
		public static string stok_kodu = "";
		public static string birim = "";
		public static string gelen_sayfa_adi = "";
		public static string sayfa_ad = "";
		public static string gelen_arama_degeri = "";
		public static string birim_fiyat = "";
		public static int DepoNo = 0;
		public static string StokKodu = "";
		public List<VeriModel> veriler;
		public static ArrayList gelen_veriler = new ArrayList();
		List<BedenKirilimModel> BedenKirilimModelListesi = new List<BedenKirilimModel>();
      
        public BedenKirilim(string _DepoNo,string _StokKodu)
		{
			StokKodu = _StokKodu;
			// int.Parse throws a FormatException if _DepoNo is not numeric, so the page is never
			// built.
			DepoNo = int.Parse(_DepoNo);
			// This must run before GetVeriler and InitSearch, because both use dataGrid and
			// filterText from the XAML.
			InitializeComponent();
			GetVeriler();
			InitSearch();
		}
		private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
		{
		}

		private void DataGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
		{
			

		}

		private void DataGrid_QueryCellStyle(object sender, QueryCellStyleEventArgs e)
		{
			

		}

		private async void DataGrid_GridTapped(object sender, GridTappedEventArgs e)
		{
		}

		private void InitSearch()
		{
			// search
			filterText.TextChanged += (s, e) => FilterItem(filterText.Text);
			filterText.SearchButtonPressed += (s, e) => FilterItem(filterText.Text);
		}
		private async void FilterItem(string filter)
		{
			dataGrid.View.Refresh();
			if (string.IsNullOrWhiteSpace(filter) == true)
			{
				dataGrid.ItemsSource = BedenKirilimModelListesi.OrderBy(x => x.Bedeni);
			}
			else
			{
				// Matching ignores case and finds the text anywhere in Bedeni. For example, filter
				// "l" keeps "XL" and drops "S" and "M".
				dataGrid.ItemsSource = BedenKirilimModelListesi.Where(x => x.Bedeni.ToLower().Contains(filter.ToLower())).OrderBy(x => x.Bedeni);
				dataGrid.View.RefreshFilter();
			}
			dataGrid.View.RefreshFilter();

		}
		async void GetVeriler()
		{
			try
			{
				List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
				// Host and port come from the first stored Ayar row, each passed through
				// Sifrele.DBTdecrypt.
				string URl = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/BedenKirilimGetir/?Depo=" + DepoNo + "&StokKodu=" + StokKodu + "" + "&user=" + ayarlar.First().login_kul_adi + "" + "&sifre=" + ayarlar.First().login_sifre;

				using (var client = new HttpClient())
				{
					client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

					var result = await client.GetStringAsync(URl);

					// This replaces the list that later filters read from.
					BedenKirilimModelListesi = JsonConvert.DeserializeObject<List<BedenKirilimModel>>(result);
					dataGrid.ItemsSource = BedenKirilimModelListesi;
					// If this changes the text, the TextChanged handler reapplies the filter.
					filterText.Text = gelen_arama_degeri;
				}

			}
			catch (Exception ex)
			{
				// Any failure in this method is shown as an alert with the exception message,
				// including empty settings, network or JSON errors.
				await DisplayAlert("UYARI", ex.Message, "TAMAM");
			}
		}
	}
}
