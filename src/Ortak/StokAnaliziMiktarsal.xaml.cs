/*
 * Shows a list of StokAnaliz items, passed to the constructor, in a grid named dataGrid. The
 * constructor stores the list and builds the XAML, then binds the list to the grid. Any error
 * during binding appears in an alert, and the loading indicator is hidden afterwards either way.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using Syncfusion.Licensing;
using Xamarin.Forms;
using Syncfusion.Data.Extensions;

namespace DranoTor.Ortak
{
    public partial class StokAnaliziMiktarsal : ContentPage
    {
        List<StokAnaliz> StokAnalizListesi;
        public static string cari_bakiye = "";
        public static string cari_kodu = "";
        public static string cari_adi = "";
        public static string cari_telefon = "";
        public static string sayfa_adi = "StokAnaliziMiktarsal";
        public static string gelen_sayfa_adi = "";
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public StokAnaliziMiktarsal(List<StokAnaliz>_StokAnalizListesi)
        {

            StokAnalizListesi = _StokAnalizListesi;
            InitializeComponent();
            // Must follow InitializeComponent, because dataGrid only exists once the XAML is
            // built.
            GetVeriler();
        }

        async void GetVeriler()
        {
            try
            {
              
                dataGrid.ItemsSource = StokAnalizListesi;
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
            // Runs after the try/catch, so on failure the loading indicator is hidden only once
            // the alert is dismissed.
            UserDialogs.Instance.HideLoading();
        }

    }
}
