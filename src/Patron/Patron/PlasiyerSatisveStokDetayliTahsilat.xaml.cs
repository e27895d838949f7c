/*
 * Shows report rows from an in-memory list in a list view and lets the user re-sort them by
 * tapping column headers. Each tap handler builds a sorted copy of
 * PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi with LINQ, assigns it to
 * listView.ItemsSource, then flips that column's own direction flag. The flags are static, so a
 * direction chosen on one instance of the page carries over to later instances. The list must be
 * filled before a tap for the sort to show any rows; an empty list just yields an empty view.
 */
using DranoTor.Modull;
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerSatisveStokDetayliTahsilat : ContentPage
    {
        bool isRowEven = false;
        #region listeler
        /// <summary>
        /// Source rows for every sort. The handlers only read this list and never reorder it, so
        /// each sort starts from this list's own order and not from whatever is currently
        /// displayed.
        /// </summary>
        public List<PlasiyerSatisveStokDetayliTahsilatRaporuModel> PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi = new List<PlasiyerSatisveStokDetayliTahsilatRaporuModel>();
        #endregion
        #region searchbar
        SearchBar searchBar;
        #endregion

        /// <summary>
        /// Creates the page, builds its XAML-defined controls, then subscribes the button and calls
        /// SetHizliErisim with an empty string.
        /// </summary>
        public PlasiyerSatisveStokDetayliTahsilat()
        {
            InitializeComponent();
            // InitializeComponent has to run first because it assigns BtnGetir from the XAML;
            // subscribing before it would dereference a null field.
            BtnGetir.Clicked += BtnGetir_Clicked;
            SetHizliErisim("");
        }
        /// <summary>
        /// One flag per sortable column, each false at start, so the first tap on any column sorts
        /// descending and the next ascending. Because they are static, they are shared by every
        /// instance of the page and keep their values after the page closes.
        /// </summary>
        private static bool isAscendingPlasiyerKodu;
        private static bool isAscendingPlasiyerAdı;
        private static bool isAscendingStokKodu;
        private static bool isAscendingStokAdı;
        private static bool isAscendingSatışMiktarı;
        private static bool isAscendingSatışTutarı;
        private static bool isAscendingSatışTutarıVergili;
        private static bool isAscendingSatışIadeMiktarı;
        private static bool isAscendingSatışIadeTutarı;
        private static bool isAscendingSatışIadeTutarıVergili;
        private static bool isAscendingSatışNetMiktarı;
        private static bool isAscendingSatışNetTutarı;
        private static bool isAscendingSatışNetTutarıVergili;


        /// <summary>
        /// Sorts the rows by PlasiyerKodu in the direction held by its flag; the other handlers
        /// below follow the same steps for their own column.
        /// </summary>
        private async void PlasiyerKoduTapped(object sender, EventArgs e)
        {
            // The flag gives the direction for this tap, not the current display. For example,
            // with the flag false, the first tap sorts descending and sets the flag to true, so
            // the second tap sorts ascending.
            if (isAscendingPlasiyerKodu)
            {
                // ToList turns the sort into a new list, and assigning it replaces the whole
                // ItemsSource, so the view shows the new order without changing the source list.
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerKodu).ToList();
            }
            // The toggle runs after the assignment whatever the list holds, so an empty list still
            // flips direction. Tapping another column does not reset this flag: after
            // PlasiyerKodu, StokKodu, then PlasiyerKodu again, the third tap sorts ascending.
            isAscendingPlasiyerKodu = !isAscendingPlasiyerKodu;
        }
        private async void PlasiyerAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerAdı)
            {
                // OrderBy and OrderByDescending are stable sorts, so rows with equal PlasiyerAdı
                // keep their relative order from the source list, not from the previous on-screen
                // sort.
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerAdı).ToList();
            }
            isAscendingPlasiyerAdı = !isAscendingPlasiyerAdı;
        }
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                // Sorting by StokKodu uses its own flag, so its direction does not depend on any
                // other column's last sort.
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            isAscendingStokKodu = !isAscendingStokKodu;
        }
        private async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = !isAscendingStokAdı;
        }
        private async void SatışMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışMiktarı)
            {
                // Sorting by SatışMiktarı uses the property type's default comparer. Each tap
                // sorts the full source list again.
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışMiktarı).ToList();
            }
            isAscendingSatışMiktarı = !isAscendingSatışMiktarı;
        }
        private async void SatışTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarı)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışTutarı).ToList();
            }
            isAscendingSatışTutarı = !isAscendingSatışTutarı;
        }
        private async void SatışTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarıVergili)
            {
                // The taxed sales amount has a flag separate from SatışTutarı, so the two columns
                // alternate direction independently.
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışTutarıVergili).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışTutarıVergili).ToList();
            }
            isAscendingSatışTutarıVergili = !isAscendingSatışTutarıVergili;
        }
        private async void SatışIadeMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeMiktarı)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeMiktarı).ToList();
            }
            isAscendingSatışIadeMiktarı = !isAscendingSatışIadeMiktarı;
        }
        private async void SatışIadeTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeTutarı)
            {
                // The return amount column follows the same pattern: descending on the first tap,
                // then alternating on each later tap.
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeTutarı).ToList();
            }
            isAscendingSatışIadeTutarı = !isAscendingSatışIadeTutarı;
        }
        private async void SatışIadeTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeTutarıVergili)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeTutarıVergili).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeTutarıVergili).ToList();
            }
            isAscendingSatışIadeTutarıVergili = !isAscendingSatışIadeTutarıVergili;
        }
        private async void SatışNetMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetMiktarı)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetMiktarı).ToList();
            }
            isAscendingSatışNetMiktarı = !isAscendingSatışNetMiktarı;
        }
        private async void SatışNetTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetTutarı)
            {
                // Sorting by net amount is the last handler shown. Like the others, it replaces
                // ItemsSource and then flips its own static flag.
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetTutarı).ToList();
            }
            isAscendingSatışNetTutarı = !isAscendingSatışNetTutarı;
        }
    }
}
