/*
 * Shows a list of PartiFoyModel rows in listView and lets the user reorder it by tapping a column
 * header. Each tap handler sorts the whole PartiFoyModelListesi by one property and sets the
 * result as the list's items. It then flips a flag kept for that column, so the next tap on the
 * same column sorts the other way. The handlers only read PartiFoyModelListesi, so it must be
 * filled before a tap has anything to show. The constructor wires BtnGetir's click handler after
 * InitializeComponent has loaded the XAML.
 */
using DranoTor.Modull;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Syncfusion.XForms.Buttons.SfButton;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartiFoy : ContentPage
    {
        private static bool isAscendingBirim;
        private bool isRowEven;
        private SearchBar searchBar;
        /// <summary>
        /// This is the master copy of the rows, and sorting never reorders it. Each handler sorts
        /// into a new list with ToList, so every tap starts from this list's order, not from the
        /// order on screen. The list starts empty, and an empty list sorts to an empty ItemsSource
        /// without error.
        /// </summary>
        public List<PartiFoyModel> PartiFoyModelListesi = new List<PartiFoyModel>();

        public PartiFoy()
        {
            // This must run before the event wiring below, because it creates the named XAML
            // elements such as BtnGetir and listView, which are null until then.
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            SetHizliErisim("");
        }
        /// <summary>
        /// Every Tapped handler below follows this pattern: the flag's value before the tap picks
        /// the direction, and the flag is flipped only afterwards. For example, if the flag is
        /// true, the tap sorts ascending and sets it to false. The next tap then sorts descending
        /// and sets it back to true.
        /// </summary>
        private async void TarihTapped(object sender, EventArgs e)
        {
            if (isAscendingTarih)
            {
                // OrderBy is a stable sort, so rows with equal Tarih keep their relative order
                // from PartiFoyModelListesi.
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.Tarih).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.Tarih).ToList();
            }
            isAscendingTarih = !isAscendingTarih;
        }
        private async void ZamanTapped(object sender, EventArgs e)
        {
            if (isAscendingZaman)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.Zaman).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.Zaman).ToList();
            }
            isAscendingZaman = !isAscendingZaman;
        }
        /// <summary>
        /// If Kullanıcı is a string, OrderBy uses the default string comparer, which compares by
        /// the current culture. That culture therefore decides where letters such as İ and ı fall.
        /// </summary>
        private async void KullanıcıTapped(object sender, EventArgs e)
        {
            if (isAscendingKullanıcı)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.Kullanıcı).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.Kullanıcı).ToList();
            }
            isAscendingKullanıcı = !isAscendingKullanıcı;
        }
        /// <summary>
        /// Code columns such as İşMerkeziKodu sort by their own type's comparison. If they are
        /// strings, the comparison is textual, not numeric, so "10" sorts before "9".
        /// </summary>
        private async void İşMerkeziKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingİşMerkeziKodu)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.İşMerkeziKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.İşMerkeziKodu).ToList();
            }
            isAscendingİşMerkeziKodu = !isAscendingİşMerkeziKodu;
        }
        private async void İşMerkeziAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingİşMerkeziAdı)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.İşMerkeziAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.İşMerkeziAdı).ToList();
            }
            isAscendingİşMerkeziAdı = !isAscendingİşMerkeziAdı;
        }
        private async void İşEmriKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingİşEmriKodu)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.İşEmriKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.İşEmriKodu).ToList();
            }
            isAscendingİşEmriKodu = !isAscendingİşEmriKodu;
        }
        /// <summary>
        /// ItemsSource receives a new list each time. Changes made to PartiFoyModelListesi after a
        /// tap only appear when some handler assigns ItemsSource again.
        /// </summary>
        private async void İşEmriAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingİşEmriAdı)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.İşEmriAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.İşEmriAdı).ToList();
            }
            isAscendingİşEmriAdı = !isAscendingİşEmriAdı;
        }
        private async void CariKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingCariKodu)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.CariKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.CariKodu).ToList();
            }
            isAscendingCariKodu = !isAscendingCariKodu;
        }
        private async void CariAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingCariAdı)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.CariAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.CariAdı).ToList();
            }
            isAscendingCariAdı = !isAscendingCariAdı;
        }
        private async void AdresTapped(object sender, EventArgs e)
        {
            if (isAscendingAdres)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.Adres).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.Adres).ToList();
            }
            isAscendingAdres = !isAscendingAdres;
        }
        /// <summary>
        /// Sorting the full list here replaces any order set by another column's tap. Sorts do not
        /// combine into a multi-key ordering, so there is no tie-breaking by an earlier chosen
        /// column.
        /// </summary>
        private async void EvrakTarihTapped(object sender, EventArgs e)
        {
            if (isAscendingEvrakTarih)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.EvrakTarih).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.EvrakTarih).ToList();
            }
            isAscendingEvrakTarih = !isAscendingEvrakTarih;
        }
        /// <summary>
        /// Rows are sorted by EvrakTipi alone. Ties keep their order from the master list, not from
        /// the order currently shown.
        /// </summary>
        private async void EvrakTipiTapped(object sender, EventArgs e)
        {
            if (isAscendingEvrakTipi)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.EvrakTipi).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.EvrakTipi).ToList();
            }
            isAscendingEvrakTipi = !isAscendingEvrakTipi;
        }
        private async void HareketCinsiTapped(object sender, EventArgs e)
        {
            if (isAscendingHareketCinsi)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.HareketCinsi).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.HareketCinsi).ToList();
            }
            isAscendingHareketCinsi = !isAscendingHareketCinsi;
        }
        private async void HareketTipiTapped(object sender, EventArgs e)
        {
            if (isAscendingHareketTipi)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.HareketTipi).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.HareketTipi).ToList();
            }
            isAscendingHareketTipi = !isAscendingHareketTipi;
        }
        private async void NormalİadeTapped(object sender, EventArgs e)
        {
            if (isAscendingNormalİade)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.Normalİade).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.Normalİade).ToList();
            }
            isAscendingNormalİade = !isAscendingNormalİade;
        }
        /// <summary>
        /// A tap on one column never touches another column's flag. Returning to a column therefore
        /// continues its own alternation rather than starting fresh.
        /// </summary>
        private async void DepoTapped(object sender, EventArgs e)
        {
            if (isAscendingDepo)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.Depo).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.Depo).ToList();
            }
            isAscendingDepo = !isAscendingDepo;
        }
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            // The flip comes after the assignment, so the stored flag always names the direction
            // the next tap on StokKodu will use, the opposite of the one just applied.
            isAscendingStokKodu = !isAscendingStokKodu;
        }
    }
}
