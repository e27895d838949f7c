/*
 * Shows the stock purchase report detail rows handed in by the caller: the constructor stores the
 * list, and each time the page appears the list is bound to the list view and any loading dialog
 * is hidden.
 */
using System;
using System.Collections.Generic;
using DranoTor.Modull;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StokAlimDetayliRaporuDetay : ContentPage
    {
        private List<StokAlimRaporuDetay> StokAlimRaporuDetayListesi;

        public StokAlimDetayliRaporuDetay(List<StokAlimRaporuDetay> _StokAlimRaporuDetayListesi)
        {
            StokAlimRaporuDetayListesi = _StokAlimRaporuDetayListesi;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Veriler_Toplu();
        }

        private async void Veriler_Toplu()
        {
            try
            {
                liste_donem_hareket.ItemsSource = StokAlimRaporuDetayListesi;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                // The loading indicator is hidden here too, so it closes even when binding throws;
                // the exception itself is discarded.
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
