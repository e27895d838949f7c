/*
 * Drives a Xamarin.Forms report page whose list view shows rows of
 * PlasiyerSatisveTahsilatRaporuModel. The constructor builds the XAML controls, swaps in a
 * code-built row template, wires the fetch button and calls SetHizliErisim. Each column-header tap
 * handler sorts the shared PlasiyerSatisveTahsilatRaporuModelListesi by one property into a new
 * list assigned as ItemsSource, then flips that column's own direction flag so the next tap on the
 * same header reverses the order. The flags are independent per column, so switching columns
 * resumes that column's last direction rather than restarting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DranoTor.Enums;
using DranoTor.Modull;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EnumsSAYFALAR = DranoTor.Enums.SAYFALAR;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerSatisveTahsilat : ContentPage
    {
        private bool isRowEven;
        SearchBar searchBar;

        /// <summary>
        /// Source for every sort handler; handlers never reorder it but assign a sorted copy to
        /// ItemsSource, so it keeps the order it was filled in and each sort starts from that
        /// order.
        /// </summary>
        public List<PlasiyerSatisveTahsilatRaporuModel> PlasiyerSatisveTahsilatRaporuModelListesi = new List<PlasiyerSatisveTahsilatRaporuModel>();

        public PlasiyerSatisveTahsilat()
        {
            // Must run first: it creates listView and BtnGetir from the XAML, so touching them
            // before this call would hit null references.
            InitializeComponent();
            // The XAML row template binds names the model lacks (_PlasiyerKodu...); SalesRowTemplate binds the model's.
            listView.ItemTemplate = new DataTemplate(new SalesRowTemplate { root = this }.LoadDataTemplate);

            BtnGetir.Clicked += BtnGetir_Clicked;
            // Called with an empty string at construction, whereas the tap handler at the end
            // passes this page's SAYFALAR member name.
            SetHizliErisim("");
        }

        /// <summary>
        /// With the flag true it orders by PlasiyerKodu ascending and sets the flag false, so a
        /// second tap orders descending and a third ascending again.
        /// </summary>
        async void PlasiyerKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerKodu)
            {
                // ToList materialises the sort, so ItemsSource gets a fixed list rather than a
                // deferred query that would re-sort on every enumeration.
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerKodu).ToList();
            }

            isAscendingPlasiyerKodu = !isAscendingPlasiyerKodu;
        }

        /// <summary>
        /// OrderBy and OrderByDescending are stable, so rows with equal PlasiyerAdı keep their
        /// relative order from the source list.
        /// </summary>
        async void PlasiyerAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerAdı)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerAdı).ToList();
            }

            isAscendingPlasiyerAdı = !isAscendingPlasiyerAdı;
        }

        /// <summary>
        /// Example: for SatışMiktarı values 5, 2, 9, a tap with the flag true shows 2, 5, 9 and the
        /// next tap shows 9, 5, 2.
        /// </summary>
        async void SatışMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışMiktarı)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışMiktarı).ToList();
            }

            isAscendingSatışMiktarı = !isAscendingSatışMiktarı;
        }

        /// <summary>
        /// Each column owns its flag: after sorting by SatışTutarı, tapping another header uses
        /// that header's flag as left by its own last tap.
        /// </summary>
        async void SatışTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarı)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışTutarı).ToList();
            }

            isAscendingSatışTutarı = !isAscendingSatışTutarı;
        }

        /// <summary>
        /// Same toggle pattern, keyed on SatışTutarıVergili.
        /// </summary>
        async void SatışTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarıVergili)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışTutarıVergili).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışTutarıVergili).ToList();
            }

            isAscendingSatışTutarıVergili = !isAscendingSatışTutarıVergili;
        }

        /// <summary>
        /// Same toggle pattern, keyed on SatışIadeMiktarı; only ItemsSource changes, the list field
        /// is untouched.
        /// </summary>
        async void SatışIadeMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeMiktarı)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeMiktarı).ToList();
            }

            isAscendingSatışIadeMiktarı = !isAscendingSatışIadeMiktarı;
        }

        /// <summary>
        /// Same toggle pattern, keyed on SatışIadeTutarı.
        /// </summary>
        async void SatışIadeTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeTutarı)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeTutarı).ToList();
            }

            isAscendingSatışIadeTutarı = !isAscendingSatışIadeTutarı;
        }

        /// <summary>
        /// Same toggle pattern, keyed on SatışIadeTutarıVergili.
        /// </summary>
        async void SatışIadeTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışIadeTutarıVergili)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışIadeTutarıVergili).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışIadeTutarıVergili).ToList();
            }

            isAscendingSatışIadeTutarıVergili = !isAscendingSatışIadeTutarıVergili;
        }

        /// <summary>
        /// Same toggle pattern, keyed on SatışNetMiktarı; the value is read as stored, nothing is
        /// recomputed here.
        /// </summary>
        async void SatışNetMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetMiktarı)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetMiktarı).ToList();
            }

            isAscendingSatışNetMiktarı = !isAscendingSatışNetMiktarı;
        }

        /// <summary>
        /// Same toggle pattern, keyed on SatışNetTutarı.
        /// </summary>
        async void SatışNetTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetTutarı)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetTutarı).ToList();
            }

            isAscendingSatışNetTutarı = !isAscendingSatışNetTutarı;
        }

        /// <summary>
        /// Same toggle pattern, keyed on SatışNetTutarıVergili.
        /// </summary>
        async void SatışNetTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışNetTutarıVergili)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetTutarıVergili).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetTutarıVergili).ToList();
            }            

            isAscendingSatışNetTutarıVergili = !isAscendingSatışNetTutarıVergili;
        }

        /// <summary>
        /// Same toggle pattern, keyed on TahsilatTutar.
        /// </summary>
        async void TahsilatTutarTapped(object sender, EventArgs e)
        {
            if (isAscendingTahsilatTutar)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.TahsilatTutar).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.TahsilatTutar).ToList();
            }

            isAscendingTahsilatTutar = !isAscendingTahsilatTutar;
        }

        /// <summary>
        /// Same toggle pattern, keyed on DevredenAlacak; the flag is flipped only after ItemsSource
        /// is set, so the direction used is the one held before the tap.
        /// </summary>
        async void DevredenAlacakTapped(object sender, EventArgs e)
        {
            if (isAscendingDevredenAlacak)
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderBy(x => x.DevredenAlacak).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.OrderByDescending(x => x.DevredenAlacak).ToList();
            }

            isAscendingDevredenAlacak = !isAscendingDevredenAlacak;
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // ToString on the enum yields the member name
            // MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu, which is what SetHizliErisim receives
            // here.
            SetHizliErisim(EnumsSAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu.ToString());            
        }
    }
}
