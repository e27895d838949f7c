/*
 * Shows a list of personnel movement records, passed in by the caller, in a data grid sorted by
 * Miktar from largest to smallest, and narrows the list as the user types in the search box. The
 * constructor stores the list, builds the XAML controls, fills the grid and then wires the search
 * events. Each filter pass rebuilds the grid source from the full stored list, not from the
 * previous result.
 */
using DranoTor.Modull;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.PersonelRaporu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonelSatisRaporDetay : ContentPage
    {
        /// <summary>
        /// Full unfiltered source list; every filter starts from it, so clearing the search
        /// restores all rows.
        /// </summary>
        List<CariPersonelHareketModel> CariPersonelHareketModelListesi;


        public static System.Collections.ArrayList gelen_veriler = new System.Collections.ArrayList();

        public PersonelSatisRaporDetay(List<CariPersonelHareketModel> _CariPersonelHareketModelListesi)
        {
            CariPersonelHareketModelListesi = _CariPersonelHareketModelListesi;

            // Must run before GetVeriler and InitSearch, which use dataGrid and filterText created
            // here.
            InitializeComponent();
            GetVeriler();

            InitSearch();
        }
        private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
        }



        private void DataGrid_SelectionChanged(object sender, Syncfusion.SfDataGrid.XForms.GridSelectionChangedEventArgs e)
        {

        }

     

        private void DataGrid_QueryCellStyle(object sender, Syncfusion.SfDataGrid.XForms.QueryCellStyleEventArgs e)
        {
        }

     
        private async void DataGrid_GridTapped(object sender, Syncfusion.SfDataGrid.XForms.GridTappedEventArgs e)
        {
        }

        private void InitSearch()
        {

            filterText.TextChanged += (s, e) => FilterItem(filterText.Text);
            filterText.SearchButtonPressed += (s, e) => FilterItem(filterText.Text);
        }
        async void FilterItem(string filter)
        {

            dataGrid.View.Refresh();
            if (String.IsNullOrWhiteSpace(filter))
            {
                dataGrid.ItemsSource = CariPersonelHareketModelListesi.OrderByDescending(x => x.Miktar);

            }
            else
            {
              
                    // Matching is a case-insensitive substring test on Stok, so filter "ab" keeps
                    // Stok "XABY"; matches stay sorted by Miktar descending.
                    dataGrid.ItemsSource = CariPersonelHareketModelListesi.Where(x => x.Stok.ToLower().Contains(filter.ToLower())).OrderByDescending(x => x.Miktar);
                    dataGrid.View.RefreshFilter();

            }
            dataGrid.View.RefreshFilter();
        }


        async void GetVeriler()
        {
            try
            {

                
                dataGrid.ItemsSource = CariPersonelHareketModelListesi.OrderByDescending(x => x.Miktar);
            }
            catch (Exception hata)
            {
                // A null list makes OrderByDescending throw, and its message is shown in an alert
                // instead of crashing the page.
                await DisplayAlert("UYARI", hata.Message, "TAMAM");
            }

        }




    }
}
