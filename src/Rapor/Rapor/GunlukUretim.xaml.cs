/*
 * Code-behind for a page that shows daily production rows in a list view and re-sorts them when a
 * column header is tapped. The constructor builds the XAML tree, hooks the fetch button and calls
 * SetHizliErisim with an empty string. Each header handler orders the same in-memory list by one
 * property, hands the ordered copy to listView, then flips that column's own isAscending flag. The
 * next tap on the same header therefore reverses the order. Each column keeps its own direction,
 * independent of the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using DranoTor.Modull;
using Acr.UserDialogs;
using System.Net.Http;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GunlukUretim : ContentPage
    {
        bool isRowEven;
        SearchBar searchBar;

        #region list  
        /// <summary>
        /// Source for every sort. Sorting never reorders this list; each handler assigns a new
        /// ordered copy to listView.ItemsSource. So if this list is refilled or changed later, the
        /// view keeps showing the old copy until a header is tapped again or ItemsSource is set
        /// elsewhere. If the list is empty, a tap just shows an empty list.
        /// </summary>
        public List<GünlükÜretimModel> GünlükÜretimModelListesi = new List<GünlükÜretimModel>();
        #endregion

        /// <summary>
        /// Named XAML elements such as BtnGetir and listView only exist once InitializeComponent
        /// has run, so every line that follows depends on that call coming first.
        /// </summary>
        public GunlukUretim()
        {
            
            InitializeComponent();

            // Subscribing before InitializeComponent would fail with a null reference, because the
            // button field is assigned inside that call.
            this.BtnGetir.Clicked += BtnGetir_Clicked;

            SetHizliErisim("");
        }

        #region Sıralama Yap
        /// <summary>
        /// Sorts on Vardiya. Example: with values 3, 1, 2 and the flag true, the view shows 1, 2, 3
        /// and the flag becomes false. The next tap shows 3, 2, 1 and sets the flag back to true.
        /// </summary>
        async void VardiyaTapped(object sender, EventArgs e)
        {

            // OrderBy is stable, so rows with equal keys keep their order from
            // GünlükÜretimModelListesi, not the order of any earlier sort. Sorting by one column
            // never acts as a secondary sort on another.
            if (isAscendingVardiya)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.Vardiya).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.Vardiya).ToList();

            // The flag is flipped only after the sort, so the current value decides this tap's
            // direction and the new value decides the next tap's.
            isAscendingVardiya = !isAscendingVardiya;
        }
        /// <summary>
        /// Same pattern as the other handlers, keyed on Tarih. The comparison follows the default
        /// comparer for whatever type Tarih is declared with.
        /// </summary>
        async void TarihTapped(object sender, EventArgs e)
        {

            if (isAscendingTarih)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.Tarih).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.Tarih).ToList();

            isAscendingTarih = !isAscendingTarih;
        }
        async void YılTapped(object sender, EventArgs e)
        {

            if (isAscendingYıl)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.Yıl).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.Yıl).ToList();

            isAscendingYıl = !isAscendingYıl;
        }
        async void AyTapped(object sender, EventArgs e)
        {

            if (isAscendingAy)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.Ay).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.Ay).ToList();

            isAscendingAy = !isAscendingAy;
        }
        async void GünTapped(object sender, EventArgs e)
        {

            if (isAscendingGün)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.Gün).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.Gün).ToList();

            isAscendingGün = !isAscendingGün;
        }
        async void SaatTapped(object sender, EventArgs e)
        {

            if (isAscendingSaat)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.Saat).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.Saat).ToList();

            isAscendingSaat = !isAscendingSaat;
        }
        /// <summary>
        /// For string keys, the default comparer is culture-sensitive. Letters such as İ, Ş or Ç
        /// are ordered by the current culture's rules rather than by code point, and null keys sort
        /// first when ascending.
        /// </summary>
        async void ÜretimTüketimTapped(object sender, EventArgs e)
        {

            if (isAscendingÜretimTüketim)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.ÜretimTüketim).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.ÜretimTüketim).ToList();

            isAscendingÜretimTüketim = !isAscendingÜretimTüketim;
        }
        async void NormalİadeTapped(object sender, EventArgs e)
        {

            if (isAscendingNormalİade)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.Normalİade).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.Normalİade).ToList();

            isAscendingNormalİade = !isAscendingNormalİade;
        }
        /// <summary>
        /// The blank line before the body does not matter. The handler behaves exactly like the
        /// others, keyed on İşEmri.
        /// </summary>
        async void İşEmriTapped(object sender, EventArgs e)

        {

            if (isAscendingİşEmri)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.İşEmri).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.İşEmri).ToList();

            isAscendingİşEmri = !isAscendingİşEmri;
        }
        async void EvrakSeriTapped(object sender, EventArgs e)
        {

            if (isAscendingEvrakSeri)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.EvrakSeri).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.EvrakSeri).ToList();

            isAscendingEvrakSeri = !isAscendingEvrakSeri;
        }
        async void EvrakSıraTapped(object sender, EventArgs e)
        {

            if (isAscendingEvrakSıra)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.EvrakSıra).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.EvrakSıra).ToList();

            isAscendingEvrakSıra = !isAscendingEvrakSıra;
        }
        /// <summary>
        /// EvrakTarih is ordered by its declared type's comparer. If it is text rather than a date,
        /// values sort character by character rather than chronologically.
        /// </summary>
        async void EvrakTarihTapped(object sender, EventArgs e)
        {

            if (isAscendingEvrakTarih)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.EvrakTarih).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.EvrakTarih).ToList();

            isAscendingEvrakTarih = !isAscendingEvrakTarih;
        }
        async void KullanıcıTapped(object sender, EventArgs e)
        {

            if (isAscendingKullanıcı)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.Kullanıcı).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.Kullanıcı).ToList();

            isAscendingKullanıcı = !isAscendingKullanıcı;
        }
        async void GirişDepoKoduTapped(object sender, EventArgs e)
        {

            if (isAscendingGirişDepoKodu)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.GirişDepoKodu).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.GirişDepoKodu).ToList();

            isAscendingGirişDepoKodu = !isAscendingGirişDepoKodu;
        }
        async void GirişDepoAdıTapped(object sender, EventArgs e)
        {

            if (isAscendingGirişDepoAdı)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.GirişDepoAdı).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.GirişDepoAdı).ToList();

            isAscendingGirişDepoAdı = !isAscendingGirişDepoAdı;
        }
        /// <summary>
        /// This is the last column handler. To add another sortable column, copy this pattern with
        /// its own isAscending flag; sharing a flag would make two headers toggle each other's
        /// direction.
        /// </summary>
        async void ÇıkışDepoKoduTapped(object sender, EventArgs e)
        {

            if (isAscendingÇıkışDepoKodu)
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.ÇıkışDepoKodu).ToList();
            else
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.ÇıkışDepoKodu).ToList();

            isAscendingÇıkışDepoKodu = !isAscendingÇıkışDepoKodu;
        }


        #endregion 



    }

}
