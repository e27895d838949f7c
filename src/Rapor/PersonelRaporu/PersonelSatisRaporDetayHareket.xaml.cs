/*
 * Shows the personnel movement records passed to the constructor in a Syncfusion data grid, sorted
 * by Miktar from largest to smallest. Each text change or search-button press in filterText
 * rebuilds the grid's ItemsSource from the stored list. The rebuilt source keeps only rows whose
 * Stok contains the search text, ignoring case, and keeps the same sort. InitializeComponent must
 * run before GetVeriler and InitSearch, since both use controls it creates.
 */
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.PersonelRaporu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonelSatisRaporDetayHareket : ContentPage
    {
        /// <summary>
        /// Full unfiltered list, kept so every search starts from all rows rather than from the
        /// last result.
        /// </summary>
        private List<Modull.CariPersonelHareketModel> CariPersonelHareketModelListesi;

        public PersonelSatisRaporDetayHareket(List<Modull.CariPersonelHareketModel> _CariPersonelHareketModelListesi)
        {
            CariPersonelHareketModelListesi = _CariPersonelHareketModelListesi;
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

        /// <summary>
        /// Static, so one list is shared by every instance of this page.
        /// </summary>
        public static System.Collections.ArrayList gelen_veriler = new System.Collections.ArrayList();

        private async void DataGrid_GridTapped(object sender, GridTappedEventArgs e)
        {

        }

        private void InitSearch()
        {
            // filter event for SearchText
            filterText.TextChanged += (s, e) =>
            {
                FilterItem(filterText.Text);
            };

            filterText.SearchButtonPressed += (s, e) =>
            {
                FilterItem(filterText.Text);
            };
        }

        private async void FilterItem(string filter)
        {
            dataGrid.View.Refresh();
            //Arama metninin boş olup olmadığını kontrol et
            if (string.IsNullOrWhiteSpace(filter))
            {
                // An empty or whitespace-only filter restores every row.
                dataGrid.ItemsSource = CariPersonelHareketModelListesi.OrderByDescending(x => x.Miktar);
            }
            else
            {
                // Both sides are lowercased, so the filter "ab" matches a Stok of "CABLE".
                dataGrid.ItemsSource = CariPersonelHareketModelListesi.Where(x => x.Stok.ToLower().Contains(filter.ToLower()))
                    .OrderByDescending(x => x.Miktar);

                dataGrid.View.RefreshFilter(false);
            }

            //DataGrid Sıralamayı koru
            dataGrid.View.RefreshFilter(false);
        }

        private async void GetVeriler()
        {
            try
            {
                // If the list is null, OrderByDescending throws here, and the catch shows the
                // message.
                dataGrid.ItemsSource = CariPersonelHareketModelListesi.OrderByDescending(x => x.Miktar);
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }
    }
}
