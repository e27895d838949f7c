/*
 * Shows a per-salesperson sales and collection report in a list and lets the user reorder it by
 * tapping column headers. Each header handler builds a sorted copy of the shared
 * PlasiyerSatisveTahsilatRaporuModelListesi and assigns it to listView.ItemsSource, so the stored
 * list keeps its own order. Each column has its own direction flag, which flips after every sort
 * of that column. The constructor wires the fetch button and calls SetHizliErisim with an empty
 * string; the quick-access tap calls it again with this page's enum name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DranoTor.Enums;
using DranoTor.Modull;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SortOrder = Syncfusion.SfDataGrid.XForms.SortOrder;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisveTahsilatRaporu : ContentPage
    {
        bool isRowEven;
        SearchBar searchBar;
        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because it creates the XAML-named BtnGetir and
        /// listView that the next lines and the tap handlers use.
        /// </summary>
        public SatisveTahsilatRaporu ()
        {
            this.InitializeComponent ();
			BtnGetir.Clicked += BtnGetir_Clicked;
			// Called with an empty string at construction, unlike the quick-access tap, which
			// passes this page's identifier.
			SetHizliErisim("");
		}

		#endregion

		#region Properties
		/// <summary>
		/// Starts as an empty list, so tapping a header before any rows are present sets an empty
		/// source instead of failing on null; every sort handler reads from this one list.
		/// </summary>
		public List<PlasiyerSatisveTahsilatRaporuModel> PlasiyerSatisveTahsilatRaporuModelListesi = new List<PlasiyerSatisveTahsilatRaporuModel>();
        #endregion

        #region Events
        /// <summary>
        /// Sorts by PlasiyerKodu in the direction its flag holds, then flips the flag so the next
        /// tap on the same header reverses the order. Example: codes 5, 2, 9 with the flag true
        /// give 2, 5, 9 and set it false; the next tap gives 9, 5, 2 and sets it true again.
        /// </summary>
        private async void PlasiyerKoduTapped(object sender, EventArgs e)
        {
            // ToList takes a snapshot, so later changes to the base list do not show until a
            // header is tapped again or the source is reset.
            if (isAscendingPlasiyerKodu)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerKodu).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerKodu).ToList();
            // The flag flips only after the sort, so its current value always decides the
            // direction of the next tap on this column.
            isAscendingPlasiyerKodu = !isAscendingPlasiyerKodu;
        }

        /// <summary>
        /// Same toggle pattern as the code column, keyed on PlasiyerAdı; its flag is separate, so
        /// sorting another column leaves this direction unchanged.
        /// </summary>
        private async void PlasiyerAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerAdı)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerAdı).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerAdı).ToList();
            isAscendingPlasiyerAdı = !isAscendingPlasiyerAdı;
        }

        /// <summary>
        /// Sorts on quantity; OrderBy is stable, so rows with equal values keep their relative
        /// order from the base list.
        /// </summary>
        private async void SatışMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışMiktarı)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışMiktarı).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışMiktarı).ToList();
            isAscendingSatışMiktarı = !isAscendingSatışMiktarı;
        }

        private async void SatışTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarı)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışTutarı).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışTutarı).ToList();
            isAscendingSatışTutarı = !isAscendingSatışTutarı;
        }

        /// <summary>
        /// Sorts on the taxed sales amount, separate from the untaxed SatışTutarı column with its
        /// own flag.
        /// </summary>
        private async void SatışTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarıVergili)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışTutarıVergili).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışTutarıVergili).ToList();
            isAscendingSatışTutarıVergili = !isAscendingSatışTutarıVergili;
        }

        private async void SatışIadeMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeMiktarı)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeMiktarı).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeMiktarı).ToList();
            isAscendingSatışIadeMiktarı = !isAscendingSatışIadeMiktarı;
        }

        private async void SatışIadeTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeTutarı)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeTutarı).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeTutarı).ToList();
            isAscendingSatışIadeTutarı = !isAscendingSatışIadeTutarı;
        }

        private async void SatışIadeTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeTutarıVergili)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeTutarıVergili).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeTutarıVergili).ToList();
            isAscendingSatışIadeTutarıVergili = !isAscendingSatışIadeTutarıVergili;
        }

        /// <summary>
        /// Sorts on the net quantity field as stored in each row; nothing is recomputed here.
        /// </summary>
        private async void SatışNetMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetMiktarı)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetMiktarı).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetMiktarı).ToList();
            isAscendingSatışNetMiktarı = !isAscendingSatışNetMiktarı;
        }

        private async void SatışNetTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetTutarı)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetTutarı).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetTutarı).ToList();
            isAscendingSatışNetTutarı = !isAscendingSatışNetTutarı;
        }

        private async void SatışNetTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetTutarıVergili)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetTutarıVergili).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetTutarıVergili).ToList();
            isAscendingSatışNetTutarıVergili = !isAscendingSatışNetTutarıVergili;
        }

        /// <summary>
        /// Sorts on TahsilatTutar with its own direction flag, like the sales columns.
        /// </summary>
        private async void TahsilatTutarTapped(object sender, EventArgs e)
        {
            if (isAscendingTahsilatTutar)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.TahsilatTutar).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.TahsilatTutar).ToList();
            isAscendingTahsilatTutar = !isAscendingTahsilatTutar;
        }

        /// <summary>
        /// Last header handler; sorts on DevredenAlacak with the same build-copy-then-flip-flag
        /// steps.
        /// </summary>
        private async void DevredenAlacakTapped(object sender, EventArgs e)
        {
            if (isAscendingDevredenAlacak)
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.DevredenAlacak).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.DevredenAlacak).ToList();
            isAscendingDevredenAlacak = !isAscendingDevredenAlacak;
        }


        #endregion


        /// <summary>
        /// Handles the quick-access tap by passing this page's identifier instead of the empty
        /// string used in the constructor.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Enum ToString on a named member yields the member name, so the argument is the text
            // "MOBIL_PLASIYER_SatisveTahsilatRaporu".
            SetHizliErisim(SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu.ToString());


        }
    }
}
