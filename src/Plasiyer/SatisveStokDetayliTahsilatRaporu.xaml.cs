/*
 * Builds a report page whose rows come from a shared list field, and lets the user reorder them by
 * tapping column headers. The constructor creates the XAML-defined controls, attaches the fetch
 * button's click handler and calls SetHizliErisim. Each header handler sorts the whole
 * PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi by one property and assigns the new list to
 * listView.ItemsSource. It then flips that column's own direction flag, so repeated taps on one
 * header alternate between ascending and descending, while other columns keep their own direction.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SatisveStokDetayliTahsilatRaporu : ContentPage
	{
		bool isRowEven = false;

		SearchBar searchBar;
		/// <summary>
		/// Every sort handler reads from this list rather than from the grid's current items, so
		/// each sort starts from the stored order and discards any earlier column's ordering; if
		/// the list is empty, the grid gets an empty list.
		/// </summary>
		public List<Modull.PlasiyerSatisveStokDetayliTahsilatRaporuModel> PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi = new List<Modull.PlasiyerSatisveStokDetayliTahsilatRaporuModel>();

		public SatisveStokDetayliTahsilatRaporu()
		{
			// Must run before the next line, because BtnGetir only exists once the XAML controls
			// have been created.
			InitializeComponent();
			BtnGetir.Clicked += BtnGetir_Clicked;
			SetHizliErisim("");
		}


		#region SIRALAMA BUTONLARI

		/// <summary>
		/// Sorts by PlasiyerKodu in the direction the flag selects, then inverts the flag: with the
		/// flag true, a tap shows ascending order and sets it false, so the next tap on this header
		/// shows descending order.
		/// </summary>
		private async void PlasiyerKoduTapped(object sender, EventArgs e)
		{
			if (isAscendingPlasiyerKodu)
			{
				// ToList builds a separate list, so the stored report list keeps its own order and
				// later sorts start from it.
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerKodu).ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerKodu).ToList();
			}
			// The flag is flipped only after the sort, so the direction just shown is the one the
			// flag held on entry.
			isAscendingPlasiyerKodu = !isAscendingPlasiyerKodu;
		}

		/// <summary>
		/// Same toggle pattern keyed on PlasiyerAdı; its flag is independent of PlasiyerKodu's, so
		/// switching columns does not reset either direction.
		/// </summary>
		private async void PlasiyerAdıTapped(object sender, EventArgs e)
		{
			if (isAscendingPlasiyerAdı)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerAdı).ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerAdı).ToList();
			}
			isAscendingPlasiyerAdı = !isAscendingPlasiyerAdı;
		}

		/// <summary>
		/// Sorts on StokKodu; OrderBy is stable, so rows with equal codes keep their order from the
		/// stored list.
		/// </summary>
		private async void StokKoduTapped(object sender, EventArgs e)
		{
			if (isAscendingStokKodu)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderBy(x => x.StokKodu)
										.ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderByDescending(x => x.StokKodu)
										.ToList();
			}
			isAscendingStokKodu = !isAscendingStokKodu;
		}

		private async void StokAdıTapped(object sender, EventArgs e)
		{
			if (isAscendingStokAdı)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderBy(x => x.StokAdı)
										.ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderByDescending(x => x.StokAdı)
										.ToList();
			}
			isAscendingStokAdı = !isAscendingStokAdı;
		}

		/// <summary>
		/// Sorts on SatışMiktarı with its own direction flag, following the same
		/// ascending-then-flip sequence.
		/// </summary>
		private async void SatışMiktarıTapped(object sender, EventArgs e)
		{
			if (isAscendingSatışMiktarı)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderBy(x => x.SatışMiktarı)
										.ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderByDescending(x => x.SatışMiktarı)
										.ToList();
			}
			isAscendingSatışMiktarı = !isAscendingSatışMiktarı;
		}

		private async void SatışTutarıTapped(object sender, EventArgs e)
		{
			if (isAscendingSatışTutarı)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderBy(x => x.SatışTutarı)
										.ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderByDescending(x => x.SatışTutarı)
										.ToList();
			}
			isAscendingSatışTutarı = !isAscendingSatışTutarı;
		}

		/// <summary>
		/// The taxed sale amount has a separate flag from SatışTutarı, so the two amount columns
		/// toggle independently.
		/// </summary>
		private async void SatışTutarıVergiliTapped(object sender, EventArgs e)
		{
			if (isAscendingSatışTutarıVergili)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderBy(x => x.SatışTutarıVergili)
										.ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderByDescending(x => x.SatışTutarıVergili)
										.ToList();
			}
			isAscendingSatışTutarıVergili = !isAscendingSatışTutarıVergili;
		}

		/// <summary>
		/// Return quantity column; like every handler here, it replaces ItemsSource with a fresh
		/// sorted list rather than reordering in place.
		/// </summary>
		private async void SatışIadeMiktarıTapped(object sender, EventArgs e)
		{
			if (isAscendingSatışIadeMiktarı)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderBy(x => x.SatışIadeMiktarı)
										.ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderByDescending(x => x.SatışIadeMiktarı)
										.ToList();
			}
			isAscendingSatışIadeMiktarı = !isAscendingSatışIadeMiktarı;
		}

		private async void SatışIadeTutarıTapped(object sender, EventArgs e)
		{
			if (isAscendingSatışIadeTutarı)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderBy(x => x.SatışIadeTutarı)
										.ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderByDescending(x => x.SatışIadeTutarı)
										.ToList();
			}
			isAscendingSatışIadeTutarı = !isAscendingSatışIadeTutarı;
		}

		/// <summary>
		/// Sorts by the taxed return amount, independent of the untaxed SatışIadeTutarı column's
		/// direction.
		/// </summary>
		private async void SatışIadeTutarıVergiliTapped(object sender, EventArgs e)
		{
			if (isAscendingSatışIadeTutarıVergili)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderBy(x => x.SatışIadeTutarıVergili)
										.ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderByDescending(x => x.SatışIadeTutarıVergili)
										.ToList();
			}
			isAscendingSatışIadeTutarıVergili = !isAscendingSatışIadeTutarıVergili;
		}

		/// <summary>
		/// Net quantity column, toggled with its own flag in the same way.
		/// </summary>
		private async void SatışNetMiktarıTapped(object sender, EventArgs e)
		{
			if (isAscendingSatışNetMiktarı)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderBy(x => x.SatışNetMiktarı)
										.ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderByDescending(x => x.SatışNetMiktarı)
										.ToList();
			}
			isAscendingSatışNetMiktarı = !isAscendingSatışNetMiktarı;
		}

		/// <summary>
		/// Last column handler: sorts by SatışNetTutarı, then flips isAscendingSatışNetTutarı so
		/// the next tap on this header reverses the order.
		/// </summary>
		private async void SatışNetTutarıTapped(object sender, EventArgs e)
		{
			if (isAscendingSatışNetTutarı)
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderBy(x => x.SatışNetTutarı)
										.ToList();
			}
			else
			{
				listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi
										.OrderByDescending(x => x.SatışNetTutarı)
										.ToList();
			}
			isAscendingSatışNetTutarı = !isAscendingSatışNetTutarı;
		}
		#endregion
	}
}
