/*
 * Shows stock records from the local database in a grid and lets the user narrow them by a search
 * text matched against stock name or code. The constructor saves the incoming search text, loads
 * the grid and hooks the search bar events, and each later text change re-runs the filter on
 * freshly fetched records. Tapping a row copies that stock's fields into the first stored record,
 * turns its tax code into a rate held in the static vergii, and then closes the page.
 */
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using System.Resources;
using Xamarin.Forms.Xaml;
using DranoTor.Modull;
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Stoklar : ContentPage
    {
        /// <summary>
        /// These static fields are shared by every Stoklar instance and keep their values after the
        /// page is closed.
        /// </summary>
        public static object barkod_kodu = 0;
        public static string stok_adi = "StokSecme";
        public static string stok_kodu = "";
        public static string birim = "";
        public static string gelen_sayfa_adi = "";
        public static string sayfa_ad = "";
        public static string gelen_arama_degeri = "";
        public static string birim_fiyat = "";
        public static int vergii = 0;

        public static System.Collections.ArrayList gelen_veriler = new System.Collections.ArrayList();

        public List<VeriModel> veriler;
        List<StokVT> skkulanilanlar_list = new List<StokVT>();
        List<StokVT> skkulanilanlar_liste2 = new List<StokVT>();

        public Stoklar(string _search, string _ParaBirimi)
        {
            // Set before GetVeriler runs because GetVeriler reads this field back into the search
            // bar.
            gelen_arama_degeri = _search;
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
            // Taps outside a data row carry no row data and are ignored.
            if (e.RowData == null)
            {
                return;
            }
            var verimodel = e.RowData as StokVT;

            // Only the first record returned is updated, reloaded by its ID; First throws if the
            // table is empty.
            var asd = await App.Database.VerileriGetirAsync();
            var veri = await App.Database.IDileGetirAsync(asd.First().ID);
            veri.BirimFiyati = verimodel.BirimFiyati;
            veri.StokAdi = verimodel.StokAdi;
            veri.StokKodu = verimodel.StokKodu;
            veri.Birim = verimodel.Birim.ToString();
            veri.Vergi = verimodel.Vergi;
            await App.Database.KaydetAsync(veri);
            // Tax code to rate, for example Vergi 3 gives 8, and any code outside 1 to 4 gives 26.
            if (verimodel.Vergi == 1)
                vergii = 0;
            else if (verimodel.Vergi == 2)
                vergii = 1;
            else if (verimodel.Vergi == 3)
                vergii = 8;
            else if (verimodel.Vergi == 4)
                vergii = 18;
            else
                vergii = 26;
            gelen_sayfa_adi = "";
            await Navigation.PopAsync();
        }


        private void InitSearch()
        {
            // Both events re-run the filter, and each run queries the database again rather than
            // filtering the current grid rows.
            filterText.TextChanged += (s, e) => FilterItem(filterText.Text);

            filterText.SearchButtonPressed += (s, e) => FilterItem(filterText.Text);
        }

        private async void FilterItem(string filter)
        {
            var asd = await App.Database.VerileriGetirStoklarAsync();
            dataGrid.View.Refresh();
            // A blank or whitespace-only filter shows every record, sorted by name.
            if (string.IsNullOrWhiteSpace(filter))
                dataGrid.ItemsSource = asd.OrderBy(x => x.StokAdi);
            else
            {
                // The match is a case-insensitive substring test on name or code, so "ab" matches
                // a code "XAB1"; results are sorted by name.
                dataGrid.ItemsSource = asd.Where(x => x.StokAdi.ToLower().Contains(filter.ToLower()) || x.StokKodu.ToLower().Contains(filter.ToLower())).OrderBy(x => x.StokAdi);
                dataGrid.View.RefreshFilter();
            }
            dataGrid.View.RefreshFilter();
        }

        private async void GetVeriler()
        {
            try
            {
                var asd = await App.Database.VerileriGetirStoklarAsync();
                dataGrid.ItemsSource = asd;
                // Setting the text raises TextChanged, so once InitSearch has attached its handler
                // this applies the incoming search value as a filter.
                filterText.Text = Stoklar.gelen_arama_degeri;
            }
            catch (Exception ez)
            {
                // Load errors are shown as an alert with the exception message, so they do not
                // escape this async void method.
                await DisplayAlert("UYARI", ez.Message, "TAMAM");
            }
        }
    }
}
