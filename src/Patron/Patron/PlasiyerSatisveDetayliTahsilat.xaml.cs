/*
 * Code-behind for a Xamarin.Forms report page that shows PlasiyerSatisveDetayliTahsilatRaporuModel
 * rows in listView. The Getir button forwards to Getir. Each column-header tap handler re-sorts
 * the shared PlasiyerSatisveDetayliTahsilatRaporuModelListesi by one property and flips its own
 * direction flag, so repeated taps alternate between ascending and descending. A quick-access icon
 * is refreshed through the MasterDetail page at the bottom of the modal stack, both on
 * construction and on tap. Rows get alternating background colours as their cells appear.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerSatisveDetayliTahsilat : ContentPage
    {
        #region Property
        /// <summary>
        /// Parity flag flipped on every Cell_OnAppearing call. It starts false, so the first cell
        /// to appear is painted Azure.
        /// </summary>
        bool isRowEven;
        SearchBar searchBar;

        /// <summary>
        /// Source rows for every sort handler. Each handler binds a new list built by OrderBy and
        /// ToList, so this list itself keeps its original order.
        /// </summary>
        public List<PlasiyerSatisveDetayliTahsilatRaporuModel> PlasiyerSatisveDetayliTahsilatRaporuModelListesi = new List<PlasiyerSatisveDetayliTahsilatRaporuModel>();
        #endregion Property

        #region Constructor
        public PlasiyerSatisveDetayliTahsilat()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            // SetHizliErisim is async void, so the constructor returns before the icon has been
            // set.
            SetHizliErisim("");
        }
        #endregion Constructor

        #region Method
        /// <summary>
        /// With the flag true the rows are bound in ascending PlasiyerKodu order, otherwise in
        /// descending order. The body has no await, so despite async void it runs synchronously.
        /// </summary>
        private async void PlasiyerKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerKodu)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerKodu).ToList();
            }
            // Flipped after binding, so the flag holds the direction the next tap will use; two
            // taps give opposite orders.
            isAscendingPlasiyerKodu = !isAscendingPlasiyerKodu;
        }
        /// <summary>
        /// Same toggle pattern, keyed on PlasiyerAdı with its own flag, so each column keeps its
        /// direction independently of the others.
        /// </summary>
        private async void PlasiyerAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerAdı)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerAdı).ToList();
            }
            isAscendingPlasiyerAdı = !isAscendingPlasiyerAdı;
        }
        private async void SatışMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışMiktarı)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışMiktarı).ToList();
            }
            isAscendingSatışMiktarı = !isAscendingSatışMiktarı;
        }
        /// <summary>
        /// Sorts on the plain sale amount; the Vergili handler below sorts on the taxed variant
        /// with a separate flag.
        /// </summary>
        private async void SatışTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarı)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışTutarı).ToList();
            }
            isAscendingSatışTutarı = !isAscendingSatışTutarı;
        }
        private async void SatışTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarıVergili)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışTutarıVergili).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışTutarıVergili).ToList();
            }
            isAscendingSatışTutarıVergili = !isAscendingSatışTutarıVergili;
        }
        private async void SatışIadeMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeMiktarı)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeMiktarı).ToList();
            }
            isAscendingSatışIadeMiktarı = !isAscendingSatışIadeMiktarı;
        }
        private async void SatışIadeTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeTutarı)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeTutarı).ToList();
            }
            isAscendingSatışIadeTutarı = !isAscendingSatışIadeTutarı;
        }
        /// <summary>
        /// Sorting here replaces the binding made by any previous column sort, so only one column's
        /// order is shown at a time.
        /// </summary>
        private async void SatışIadeTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeTutarıVergili)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeTutarıVergili).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeTutarıVergili).ToList();
            }
            isAscendingSatışIadeTutarıVergili = !isAscendingSatışIadeTutarıVergili;
        }
        private async void SatışNetMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetMiktarı)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetMiktarı).ToList();
            }
            isAscendingSatışNetMiktarı = !isAscendingSatışNetMiktarı;
        }
        private async void SatışNetTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetTutarı)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetTutarı).ToList();
            }
            isAscendingSatışNetTutarı = !isAscendingSatışNetTutarı;
        }
        /// <summary>
        /// Last column handler; follows the same flag-then-flip rule on SatışNetTutarıVergili.
        /// </summary>
        private async void SatışNetTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetTutarıVergili)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetTutarıVergili).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetTutarıVergili).ToList();
            }
            isAscendingSatışNetTutarıVergili = !isAscendingSatışNetTutarıVergili;
        }
        /// <summary>
        /// Passes this page's enum name to SetHizliErisim, which then redraws the icon from the
        /// list that comes back.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu.ToString());
        }
        /// <summary>
        /// The argument goes unchanged to HizliErisimGetir; this method only chooses the icon from
        /// the returned list. The first modal page must be a MasterDetail, because the result of
        /// the as-cast is used directly.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The page counts as a favourite when the quick-access list from the MasterDetail at
            // the bottom of the modal stack contains it exactly.
            if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId carries the same DOLU or BOS state as the image name.
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }
        /// <summary>
        /// Only forwards to Getir.
        /// </summary>
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }
        /// <summary>
        /// Colours rows in the order their cells appear, not by item index. Starting from isRowEven
        /// false, the first three cells to appear get Azure, White and Azure.
        /// </summary>
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            var c = (ViewCell)sender;
            if (c.View != null)
            {
                // Only a view still at the default colour is painted, so a cell that appears again
                // keeps the colour it was first given.
                if (c.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                    {
                        c.View.BackgroundColor = Color.White;
                    }
                    else
                    {
                        c.View.BackgroundColor = Color.Azure;
                    }
                }
            }
            // Flipped even when the view is null or was already coloured, so those appearances
            // still advance the alternation.
            isRowEven = !isRowEven;
        }
        #endregion Method
    }
}
