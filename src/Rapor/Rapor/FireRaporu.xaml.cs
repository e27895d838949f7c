/*
 * Displays the rows held in SarfFireGetirModelListesi in listView and reorders them whenever one
 * of sixteen tap handlers fires, each tied to one property of SarfFireGetirModel. Each handler
 * builds a fresh sorted copy of the list, ascending or descending according to its own isAscending
 * flag, assigns that copy to listView.ItemsSource and then flips the flag so the next tap on the
 * same handler reverses the order. The flags are kept per property and never reset one another, so
 * switching to another column and back resumes that column's alternation where it left off. The
 * shared list itself is never reordered, so every sort starts from the order in which it was
 * filled. The constructor builds the XAML controls first, then attaches the button handler and
 * calls SetHizliErisim.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FireRaporu : ContentPage
    {
        bool isRowEven;
        SearchBar searchBar;

        /// <summary>
        /// Source for every sort below. The handlers only read it and never reorder or replace it,
        /// so ties always fall back to its fill order. An empty list simply yields an empty
        /// ItemsSource.
        /// </summary>
        public List<SarfFireGetirModel> SarfFireGetirModelListesi = new List<SarfFireGetirModel>();

        public FireRaporu()
        {
            InitializeComponent();
            // InitializeComponent is what assigns the x:Name field BtnGetir, so this subscription
            // must stay after it or it would dereference a null field.
            BtnGetir.Clicked += BtnGetir_Clicked;
            // Called last, once the page's controls exist and the button is already wired.
            SetHizliErisim("");
        }

        /// <summary>
        /// Example: with Tarih values 3, 1, 2 and the flag true, the view shows 1, 2, 3 and the
        /// flag becomes false; the next tap shows 3, 2, 1 and sets it back to true.
        /// </summary>
        private async void TarihTapped(object sender, EventArgs e)
        {
            if (isAscendingTarih)
            {
                // ToList runs the sort once, so the view gets a fixed list rather than a query.
                // Later changes to SarfFireGetirModelListesi do not show until another sort or
                // reassignment.
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.Tarih).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.Tarih).ToList();
            }

            // Flipped after the assignment, so the flag always names the direction of the next
            // tap, not the one just shown.
            isAscendingTarih = !isAscendingTarih;
        }

        /// <summary>
        /// Rows with equal Yıl keep their relative order from the source list, because OrderBy and
        /// OrderByDescending are both stable sorts.
        /// </summary>
        private async void YılTapped(object sender, EventArgs e)
        {
            if (isAscendingYıl)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.Yıl).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.Yıl).ToList();
            }

            isAscendingYıl = !isAscendingYıl;
        }

        /// <summary>
        /// Only Ay is the key here, with no secondary key, so rows sharing an Ay value stay in
        /// source order regardless of their Yıl.
        /// </summary>
        private async void AyTapped(object sender, EventArgs e)
        {
            if (isAscendingAy)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.Ay).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.Ay).ToList();
            }

            isAscendingAy = !isAscendingAy;
        }

        /// <summary>
        /// AyYıl is compared with its type's default comparer, exactly like the single-property
        /// sorts above.
        /// </summary>
        private async void AyYılTapped(object sender, EventArgs e)
        {
            if (isAscendingAyYıl)
            {
                listView.ItemsSource =
                      SarfFireGetirModelListesi.OrderBy(x => x.AyYıl).ToList();
            }
            else
            {
                listView.ItemsSource =
                  SarfFireGetirModelListesi.OrderByDescending(x => x.AyYıl).ToList();
            }

            isAscendingAyYıl = !isAscendingAyYıl;
        }

        /// <summary>
        /// This flag is independent of the one used by StokAdıTapped, so alternating between the
        /// two columns never resets either direction.
        /// </summary>
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }

            isAscendingStokKodu = !isAscendingStokKodu;
        }

        private async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }

            isAscendingStokAdı = !isAscendingStokAdı;
        }

        /// <summary>
        /// If this property can hold null, the default comparer puts null keys first when ascending
        /// and last when descending.
        /// </summary>
        private async void GirişDepoKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingGirişDepoKodu)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.GirişDepoKodu).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.GirişDepoKodu).ToList();
            }

            isAscendingGirişDepoKodu = !isAscendingGirişDepoKodu;
        }

        private async void GirişDepoAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingGirişDepoAdı)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.GirişDepoAdı).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.GirişDepoAdı).ToList();
            }

            isAscendingGirişDepoAdı = !isAscendingGirişDepoAdı;
        }

        /// <summary>
        /// The Çıkış handlers mirror the Giriş ones but read the ÇıkışDepo properties, each with
        /// its own flag.
        /// </summary>
        private async void ÇıkışDepoKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingÇıkışDepoKodu)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.ÇıkışDepoKodu).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.ÇıkışDepoKodu).ToList();
            }

            isAscendingÇıkışDepoKodu = !isAscendingÇıkışDepoKodu;
        }

        private async void ÇıkışDepoAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingÇıkışDepoAdı)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.ÇıkışDepoAdı).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.ÇıkışDepoAdı).ToList();
            }

            isAscendingÇıkışDepoAdı = !isAscendingÇıkışDepoAdı;
        }

        /// <summary>
        /// A tap only replaces ItemsSource with a new list. No row object is changed, so the sort
        /// cannot alter any property values.
        /// </summary>
        private async void ProjeKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingProjeKodu)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.ProjeKodu).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.ProjeKodu).ToList();
            }

            isAscendingProjeKodu = !isAscendingProjeKodu;
        }

        private async void ProjeAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingProjeAdı)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.ProjeAdı).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.ProjeAdı).ToList();
            }

            isAscendingProjeAdı = !isAscendingProjeAdı;
        }

        /// <summary>
        /// Same pattern keyed on SrmMerkeziKodu; each sort copies the whole list, so cost grows
        /// with its length on every tap.
        /// </summary>
        private async void SrmMerkeziKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingSrmMerkeziKodu)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.SrmMerkeziKodu).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.SrmMerkeziKodu).ToList();
            }

            isAscendingSrmMerkeziKodu = !isAscendingSrmMerkeziKodu;
        }

        private async void SrmMerkeziAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingSrmMerkeziAdı)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.SrmMerkeziAdı).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.SrmMerkeziAdı).ToList();
            }

            isAscendingSrmMerkeziAdı = !isAscendingSrmMerkeziAdı;
        }

        /// <summary>
        /// The sender and event arguments are not read, so any control wired to this handler sorts
        /// by GiderKodu in the same way.
        /// </summary>
        private async void GiderKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingGiderKodu)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.GiderKodu).ToList();
            }
            else
            {
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.GiderKodu).ToList();
            }

            isAscendingGiderKodu = !isAscendingGiderKodu;
        }

        private async void GiderAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingGiderAdı)
            {
                listView.ItemsSource =
                    SarfFireGetirModelListesi.OrderBy(x => x.GiderAdı).ToList();
            }
            else
            {
                // Descending order keeps equal GiderAdı rows in source order rather than reversing
                // them, so it is not a plain reverse of the ascending result when there are ties.
                listView.ItemsSource =
                     SarfFireGetirModelListesi.OrderByDescending(x => x.GiderAdı).ToList();
            }

            isAscendingGiderAdı = !isAscendingGiderAdı;
        }
    }

}
