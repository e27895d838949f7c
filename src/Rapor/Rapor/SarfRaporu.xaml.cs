/*
 * Shows a report list on a Xamarin.Forms page and lets the user reorder it by tapping column
 * headers. The constructor builds the XAML view, wires the fetch button to its handler and calls
 * SetHizliErisim with an empty string. Each tap handler sorts SarfFireGetirModelListesi by one
 * property into a new list, assigns that list to listView.ItemsSource, and flips a bool kept for
 * that column, so the next tap on the same header reverses the direction. The stored list itself
 * is never reordered, so every sort starts from its original order.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SarfRaporu : ContentPage
    {
        private bool isRowEven = false;
        SearchBar searchBar;
        /// <summary>
        /// Every tap handler sorts from this list and only reads it. It starts empty, so a tap
        /// before any data arrives shows an empty list. If this public field is ever set to null,
        /// OrderBy throws ArgumentNullException.
        /// </summary>
        public List<SarfFireGetirModel> SarfFireGetirModelListesi = new List<SarfFireGetirModel>();
        public SarfRaporu()
        {
            // This must run first because it creates BtnGetir and listView from the XAML. Without
            // it, the subscription on the next line would fail on a null BtnGetir.
            InitializeComponent();
            // Subscribing in the constructor attaches the fetch handler once for each page
            // instance.
            BtnGetir.Clicked += BtnGetir_Clicked;
            SetHizliErisim("");
        }
        /// <summary>
        /// OrderBy is a stable sort, so rows with equal Tarih keep their order from
        /// SarfFireGetirModelListesi, not from the previous sort. For example, sorting by Yıl and
        /// then by Tarih does not leave Yıl as a tie-breaker.
        /// </summary>
        private async void TarihTapped(object sender, EventArgs e)
        {
            // The flag is read before it is flipped, so its current value sets this tap's
            // direction: true gives ascending and false gives descending.
            if (isAscendingTarih)
            {
                // ToList turns the sorted sequence into a fixed list before it is assigned, and
                // replacing ItemsSource makes the ListView rebuild its rows.
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.Tarih).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.Tarih).ToList();
            }
            // The flag is flipped after the assignment, so repeated taps alternate: true sorts
            // ascending, then false sorts descending, then ascending again.
            isAscendingTarih = !isAscendingTarih;
        }
        /// <summary>
        /// This handler keeps its own flag, so tapping here leaves the Tarih direction unchanged.
        /// Going back to Tarih resumes from wherever its flag was left.
        /// </summary>
        private async void YılTapped(object sender, EventArgs e)
        {
            if (isAscendingYıl)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.Yıl).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.Yıl).ToList();
            }
            isAscendingYıl = !isAscendingYıl;
        }
        private async void AyTapped(object sender, EventArgs e)
        {
            if (isAscendingAy)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.Ay).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.Ay).ToList();
            }
            isAscendingAy = !isAscendingAy;
        }
        /// <summary>
        /// Sorts on the single AyYıl value, separately from the Ay and Yıl handlers. How its values
        /// compare depends on that property's type and its default comparer.
        /// </summary>
        private async void AyYılTapped(object sender, EventArgs e)
        {
            if (isAscendingAyYıl)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.AyYıl).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.AyYıl).ToList();
            }
            isAscendingAyYıl = !isAscendingAyYıl;
        }
        /// <summary>
        /// Same sort-then-flip pattern as the handlers above. Equal StokKodu values keep the order
        /// of the stored list.
        /// </summary>
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            isAscendingStokKodu = !isAscendingStokKodu;
        }
        private async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = !isAscendingStokAdı;
        }
        /// <summary>
        /// Each depot column, entry and exit, code and name, has its own handler and flag, so the
        /// four directions change independently.
        /// </summary>
        private async void GirişDepoKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingGirişDepoKodu)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.GirişDepoKodu).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.GirişDepoKodu).ToList();
            }
            isAscendingGirişDepoKodu = !isAscendingGirişDepoKodu;
        }
        private async void GirişDepoAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingGirişDepoAdı)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.GirişDepoAdı).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.GirişDepoAdı).ToList();
            }
            isAscendingGirişDepoAdı = !isAscendingGirişDepoAdı;
        }
        private async void ÇıkışDepoKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingÇıkışDepoKodu)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.ÇıkışDepoKodu).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.ÇıkışDepoKodu).ToList();
            }
            isAscendingÇıkışDepoKodu = !isAscendingÇıkışDepoKodu;
        }
        private async void ÇıkışDepoAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingÇıkışDepoAdı)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.ÇıkışDepoAdı).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.ÇıkışDepoAdı).ToList();
            }
            isAscendingÇıkışDepoAdı = !isAscendingÇıkışDepoAdı;
        }
        /// <summary>
        /// The project columns follow the same rule: the ProjeKodu and ProjeAdı flags do not affect
        /// each other.
        /// </summary>
        private async void ProjeKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingProjeKodu)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.ProjeKodu).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.ProjeKodu).ToList();
            }
            isAscendingProjeKodu = !isAscendingProjeKodu;
        }
        private async void ProjeAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingProjeAdı)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.ProjeAdı).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.ProjeAdı).ToList();
            }
            isAscendingProjeAdı = !isAscendingProjeAdı;
        }
        /// <summary>
        /// These sorts also start from the stored list, so a previous sort on another column never
        /// carries over as a secondary order.
        /// </summary>
        private async void SrmMerkeziKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingSrmMerkeziKodu)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.SrmMerkeziKodu).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.SrmMerkeziKodu).ToList();
            }
            isAscendingSrmMerkeziKodu = !isAscendingSrmMerkeziKodu;
        }
        private async void SrmMerkeziAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingSrmMerkeziAdı)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.SrmMerkeziAdı).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.SrmMerkeziAdı).ToList();
            }
            isAscendingSrmMerkeziAdı = !isAscendingSrmMerkeziAdı;
        }
        /// <summary>
        /// On an empty list this assigns an empty list and still flips the flag.
        /// </summary>
        private async void GiderKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingGiderKodu)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.GiderKodu).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.GiderKodu).ToList();
            }
            isAscendingGiderKodu = !isAscendingGiderKodu;
        }
        private async void GiderAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingGiderAdı)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.GiderAdı).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.GiderAdı).ToList();
            }
            // Flipped even when there were no rows to sort, so the next tap on this header still
            // uses the opposite direction.
            isAscendingGiderAdı = !isAscendingGiderAdı;
        }
    }
}
