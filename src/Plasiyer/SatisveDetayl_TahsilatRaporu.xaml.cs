/*
 * Runs a report page that lists salesperson sales and detailed collection rows. The Getir button
 * triggers loading, and the rows in PlasiyerSatisveDetayliTahsilatRaporuModelListesi feed the list
 * view. Tapping a column header sorts by that column, and each column keeps its own direction flag
 * that flips after every sort. A bookmark icon shows whether this page's enum name is in the
 * quick-access list returned by the MasterDetail page at the front of the modal stack; the icon is
 * refreshed at construction and when tapped. Rows are striped white and azure as their cells
 * appear.
 */
using System;
using System.Collections.Generic;
using DranoTor.MasterPage;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using DranoTor.Modull;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisveDetaylıTahsilatRaporu : ContentPage
    {
        /// <summary>
        /// One flag is shared by every cell and flips on each appearance, so a cell's stripe
        /// depends on the order in which cells appear, not on its row index.
        /// </summary>
        private bool isRowEven;
        SearchBar searchBar;

        /// <summary>
        /// Every sort handler reads from this list and none writes back to it, so each sort starts
        /// from the loaded order and gives ItemsSource a new sorted copy.
        /// </summary>
        public List<PlasiyerSatisveDetayliTahsilatRaporuModel> PlasiyerSatisveDetayliTahsilatRaporuModelListesi = new List<PlasiyerSatisveDetayliTahsilatRaporuModel>();

        public SatisveDetaylıTahsilatRaporu()
        {
            InitializeComponent();

            // The handler is attached after InitializeComponent because BtnGetir is only created
            // by that call.
            BtnGetir.Clicked += BtnGetir_Clicked;
            // SetHizliErisim is async void, so the constructor returns before the icon state has
            // been set.
            SetHizliErisim("");
        }



        #region Sorting
        /// <summary>
        /// The sort handlers all follow one pattern: when the column's flag is true they sort
        /// ascending, otherwise descending, and the flag then flips so the next tap reverses the
        /// order. For example, with the flag starting true, the first tap sorts A to Z and the
        /// second sorts Z to A. The flags are separate, so tapping another column leaves this
        /// column's direction unchanged.
        /// </summary>
        async void PlasiyerKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingPlasiyerKodu)
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderBy(x => x.PlasiyerKodu).ToList();

            }

            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.PlasiyerKodu).ToList();

            }

            // The flag flips only after ItemsSource is assigned, so the direction just shown is
            // the one the next tap reverses.
            isAscendingPlasiyerKodu = !isAscendingPlasiyerKodu;
        }

        async void PlasiyerAdıTapped(object sender, EventArgs e)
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

        async void SatışMiktarıTapped(object sender, EventArgs e)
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

        async void SatışTutarıTapped(object sender, EventArgs e)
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

        async void SatışTutarıVergiliTapped(object sender, EventArgs e)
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

        async void SatışIadeMiktarıTapped(object sender, EventArgs e)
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

        async void SatışIadeTutarıTapped(object sender, EventArgs e)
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

        async void SatışIadeTutarıVergiliTapped(object sender, EventArgs e)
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

        async void SatışNetMiktarıTapped(object sender, EventArgs e)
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

        async void SatışNetTutarıTapped(object sender, EventArgs e)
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

        async void SatışNetTutarıVergiliTapped(object sender, EventArgs e)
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
        #endregion

        /// <summary>
        /// Passes this page's enum name, and the list returned for it then sets the bookmark icon.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(Enums.SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The cast takes the first modal page and treats it as the MasterDetail shell that
            // owns the quick-access data.
            var MasterDetailPage = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;

            // The constructor passes an empty string and the bookmark tap passes this page's enum
            // name. In both cases the icon then reflects whether this page's enum name is in the
            // returned list.
            List<string> hizliErisim = await MasterDetailPage.HizliErisimGetir(_SAYFALAR);

            // This is a membership test: the result is non-null only when some entry is exactly
            // equal to this page's enum name, using ordinal string equality.
            if (hizliErisim.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId holds the same filled or empty state as a plain string alongside the
                // image.
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                // ClassId is set together with the image source so the two never disagree.
                HizliErisim.ClassId = "BOS";
            }
        }
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            // The Clicked handler only forwards to Getir, so loading logic stays in one place.
            Getir();
        }

        void Cell_OnAppearing(object sender, EventArgs e)
        {
            // The sender is cast directly to ViewCell, so the handler must only be attached to
            // ViewCell appearing events.
            var c = (ViewCell)sender;
            if (c.View != null)
            {
                // Only a view whose background still equals default(Color) is coloured, so a view
                // that appears again keeps the colour it first received.
                if (c.View.BackgroundColor == default(Color))
                {
                    // Tracing with isRowEven starting false: cells appearing A, B, C get azure,
                    // white, azure.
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
            // The toggle runs even when no colour was applied or View is null, so the alternation
            // counts every appearance, including re-appearances while scrolling.
            isRowEven = !isRowEven;
        }
    }
}
