/*
 * Shows a list of invoice report rows in a Syncfusion data grid, bound from the list passed to the
 * constructor, and closes the loading overlay whenever the page appears.
 */
using DranoTor.Modull;
using Acr.UserDialogs;
using Syncfusion.SfDataGrid.XForms;
using System.Collections.Generic;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaturaDetayCekSenetDiger : ContentPage
    {
        public List<VeriModel> veriler;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Dismisses the shared loading indicator each time the page appears, including when
            // the user returns to it from another page.
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// These fields are static, so every instance of this page shares their values and they
        /// persist between navigations.
        /// </summary>
        public static string cari_bakiye = "";
        public static string cari_kodu = "";
        public static string cari_adi = "";
        public static string cari_telefon = "";
        public static string sayfa_adi = "FaturaDetay";
        public static string gelen_sayfa_adi = "";
        public static string gelen_arama_degeri = "";
        public static System.Collections.ArrayList gelen_veriler = new System.Collections.ArrayList();

        public FaturaDetayCekSenetDiger(List<RaporFatura> RaporFaturaListesi)
        {
            InitializeComponent();
            // Clearing the source first makes the grid drop any previous binding before the passed
            // list is set.
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = RaporFaturaListesi;


        }
    }
}
