/*
 * Shows stock records from StokAlimDetayliRaporuModelListesi in a list view and lets the user
 * re-sort the view by tapping column headers. Each tap handler builds a sorted copy of the shared
 * list on one field and hands it to listView.ItemsSource, so the shared list keeps its own order.
 * Every field has its own direction flag, flipped after each sort, so repeated taps on one header
 * alternate between ascending and descending. The constructor wires the fetch button and calls
 * SetHizliErisim before any data is fetched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Modull;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TextInputLayout;
using DranoTor.Rapor.Rapor;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StokDurumu : ContentPage
    {

        bool isRowEven;
        SearchBar searchBar;


        /// <summary>
        /// Shared source for every sort handler; each sort reads whatever this list holds at tap
        /// time, so an empty list gives an empty view and still flips that column's flag.
        /// </summary>
        public List<StokAlimDetayliRaporuModel> StokAlimDetayliRaporuModelListesi = new List<StokAlimDetayliRaporuModel>();
        public StokDurumu()
        {
            InitializeComponent();
         
            // The subscription must follow InitializeComponent, because BtnGetir exists only once
            // the XAML has been loaded.
            BtnGetir.Clicked += BtnGetir_Clicked;
            SetHizliErisim(""); //Get Yapmadan Önce Set Edelim
        }


        /// <summary>
        /// The sorted result is a fresh List from ToList, so ItemsSource is replaced rather than
        /// the existing collection being reordered in place.
        /// </summary>
        async void StokKoduTapped(object sender, EventArgs e)
        {
            // When the flag is true the view sorts ascending; for example, codes B, A, C show as
            // A, B, C, and the flag then becomes false, so the next tap shows C, B, A.
            if (isAscendingStokKodu)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.StokKodu).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.StokKodu).ToList();

            // Flipping only after the sort means the flag always holds the direction the next tap
            // will use.
            isAscendingStokKodu = !isAscendingStokKodu;

        }




        /// <summary>
        /// Same pattern as the stock code handler, keyed on StokAdı with its own flag; tapping this
        /// header does not reset the direction of any other column.
        /// </summary>
        async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.StokAdı).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.StokAdı).ToList();

            isAscendingStokAdı = !isAscendingStokAdı;

        }



        /// <summary>
        /// OrderBy and OrderByDescending are stable, so rows with equal AnaGrupKodu keep their
        /// relative order from the shared list, not the order of the last sort shown.
        /// </summary>
        async void AnaGrupKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingAnaGrupKodu)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.AnaGrupKodu).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.AnaGrupKodu).ToList();

            isAscendingAnaGrupKodu = !isAscendingAnaGrupKodu;

        }



        async void AnaGrupAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingAnaGrupAdı)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.AnaGrupAdı).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.AnaGrupAdı).ToList();

            isAscendingAnaGrupAdı = !isAscendingAnaGrupAdı;

        }



        /// <summary>
        /// Sorts on AltGrupKodu; since every sort starts from the unsorted shared list, sorts do
        /// not combine, and tapping a second header discards the order set by the first.
        /// </summary>
        async void AltGrupKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingAltGrupKodu)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.AltGrupKodu).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.AltGrupKodu).ToList();

            isAscendingAltGrupKodu = !isAscendingAltGrupKodu;

        }



        async void AltGrupAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingAltGrupAdı)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.AltGrupAdı).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.AltGrupAdı).ToList();

            isAscendingAltGrupAdı = !isAscendingAltGrupAdı;

        }




        async void CinsiTapped(object sender, EventArgs e)
        {
            if (isAscendingCinsi)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Cinsi).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Cinsi).ToList();

            isAscendingCinsi = !isAscendingCinsi;

        }




        /// <summary>
        /// Kalinlik is compared with the default comparer for its type, so the order depends on how
        /// that property is declared in the model.
        /// </summary>
        async void KalinlikTapped(object sender, EventArgs e)
        {
            if (isAscendingKalinlik)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Kalinlik).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Kalinlik).ToList();

            isAscendingKalinlik = !isAscendingKalinlik;

        }

        /// <summary>
        /// Ebat and Boy each get their own handler and flag, so sizing columns can be sorted in
        /// opposite directions across taps.
        /// </summary>
        async void EbatTapped(object sender, EventArgs e)
        {
            if (isAscendingEbat)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Ebat).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Ebat).ToList();

            isAscendingEbat = !isAscendingEbat;

        }




        async void BoyTapped(object sender, EventArgs e)
        {
            if (isAscendingBoy)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Boy).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Boy).ToList();

            isAscendingBoy = !isAscendingBoy;

        }




        /// <summary>
        /// Ana_Grup and Alt_Grup are separate properties from AnaGrupAdı and AltGrupAdı, with
        /// independent flags and handlers.
        /// </summary>
        async void Ana_GrupTapped(object sender, EventArgs e)
        {
            if (isAscendingAna_Grup)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Ana_Grup).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Ana_Grup).ToList();

            isAscendingAna_Grup = !isAscendingAna_Grup;

        }



        async void Alt_GrupTapped(object sender, EventArgs e)
        {
            if (isAscendingAlt_Grup)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Alt_Grup).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Alt_Grup).ToList();

            isAscendingAlt_Grup = !isAscendingAlt_Grup;

        }



        /// <summary>
        /// Sorts on Kalite with the same toggle; the two directions alternate only while this
        /// header is tapped repeatedly.
        /// </summary>
        async void KaliteTapped(object sender, EventArgs e)
        {
            if (isAscendingKalite)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Kalite).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Kalite).ToList();

            isAscendingKalite = !isAscendingKalite;
        }



        async void RenkTapped(object sender, EventArgs e)
        {
            if (isAscendingRenk)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Renk).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Renk).ToList();

            isAscendingRenk = !isAscendingRenk;
        }



        /// <summary>
        /// The last header handler, keyed on Model; like the others it writes only ItemsSource and
        /// its own flag.
        /// </summary>
        async void ModelTapped(object sender, EventArgs e)
        {
            if (isAscendingModel)
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Model).ToList();

            else
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Model).ToList();

            // After this flip, the next tap on the Model header sorts in the other direction.
            isAscendingModel = !isAscendingModel;
        }





    }
}
