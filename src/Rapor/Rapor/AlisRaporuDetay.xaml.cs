/*
 * Displays a caller-supplied list of ChaDetay records in a list view, binding it each time the
 * page appears and then hiding the shared Acr.UserDialogs loading indicator, even when binding
 * throws.
 */
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlisRaporuDetay : ContentPage
    {
        List<DranoTor.Modull.ChaDetay> ChaDetayListesi;

        public AlisRaporuDetay(List<Modull.ChaDetay> _ChaDetayListesi )
        {
            ChaDetayListesi = _ChaDetayListesi;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so returning to the page binds the same list instance
            // again.
            Veriler_Toplu();
        }

        async void Veriler_Toplu()
        {
            try
            {
                liste_donem_hareket.ItemsSource = ChaDetayListesi;
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                // The indicator is hidden here too, so a failed binding does not leave it on
                // screen.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }
    }
}
