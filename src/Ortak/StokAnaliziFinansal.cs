/*
 * Displays a caller-supplied list of StokAnaliz records in a data grid; the constructor stores the
 * list, builds the XAML, then binds the list and hides the loading dialog.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StokAnaliziFinansal : ContentPage
    {
        public static string cari_bakiye = "";
        public static string cari_kodu = "";
        public static string cari_adi = "";
        public static string cari_telefon = "";

        // BÜYÜK HARF DİKKAT
        public static string sayfa_adi = "StokAnaliziFinansal";
        public static string gelen_sayfa_adi = "";

        List<StokAnaliz> StokAnalizListesi;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public StokAnaliziFinansal(List<StokAnaliz> _StokAnalizListesi)
        {
            StokAnalizListesi = _StokAnalizListesi;

            InitializeComponent();

            // Must follow InitializeComponent, because GetVeriler uses dataGrid, which exists only
            // after it.
            GetVeriler();
        }

        /// <summary>
        /// Being async void, the constructor does not wait for any error alert to close.
        /// </summary>
        private async void GetVeriler()
        {
            try
            {
                dataGrid.ItemsSource = StokAnalizListesi;
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
            // Runs after both the success and the error path, so the loading dialog is hidden
            // either way.
            UserDialogs.Instance.HideLoading();
        }
    }
}
