/*
 * Shows a list of RaporFatura records in a Syncfusion data grid and titles the page with a name
 * passed to the constructor. The constructor binds the grid and stores that name in a static
 * field. OnAppearing reapplies the name as the title, then dismisses any open loading dialog.
 */
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Modull;
using Acr.UserDialogs;
using System.Security.Cryptography;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.Compression.Zip;
using DranoTor.GridRengi;
using Color = Xamarin.Forms.Color;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaturaDetayKonsinye : ContentPage
    {
        public static string cari_bakiye = "";
        public static string cari_kodu = "";
        public static string cari_adi = "";
        public static string cari_telefon = "";
        public static string sayfa_adi = "FaturaDetayIrsaliyeSiparisKonsinye";
        public static string gelen_sayfa_adi = "";
        public static string gelen_arama_degeri = "";

        public static System.Collections.ArrayList gelen_veriler =
                new System.Collections.ArrayList();
        public List<VeriModel> veriler;

        protected override void OnAppearing()
        {
            this.Title = sayfa_adi;
            base.OnAppearing();
            // Closes any Acr.UserDialogs loading indicator still showing once this page becomes
            // visible.
            UserDialogs.Instance.HideLoading();
        }

        public FaturaDetayKonsinye(List<RaporFatura> RaporFaturaListesi, string _sayfa_adi)
        {
            InitializeComponent();
          
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = RaporFaturaListesi;

            // The field is static, so each new page overwrites it, and an older instance takes the
            // newer name as its title when it reappears.
            sayfa_adi = _sayfa_adi;
            this.Title = sayfa_adi;
        }
    }
}
