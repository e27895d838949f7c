using Acr.UserDialogs;
using DranoTor.Modull;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Ortak
{
    /// <summary>
    /// Month-by-month balances (Dönem, Bakiye) that CariAnalizV2 opens from an "AY BAZLI" button.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Aylar : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            UserDialogs.Instance.HideLoading();
        }

        public Aylar(List<AyBazli> AyBazliListesi, string _sayfa_adi)
        {
            InitializeComponent();
            dataGrid.ItemsSource = AyBazliListesi;
            Title = _sayfa_adi;
        }
    }
}
