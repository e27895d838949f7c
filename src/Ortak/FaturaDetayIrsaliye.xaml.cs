/*
 * Shows a list of invoice report rows in a data grid and titles the page with a name the caller
 * passes in. The constructor binds the list and stores that name in a static field. OnAppearing
 * applies the field as the title and hides the loading dialog.
 */
using Acr.UserDialogs;
using DranoTor.GridRengi;
using DranoTor.Modull;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.Compression;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Acr.UserDialogs.UserDialogs;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaturaDetayIrsaliye : ContentPage
    {
        public static string cari_bakiye = "";
        public static string cari_kodu = "";
        public static string cari_adi = "";
        public static string cari_telefon = "";
        /// <summary>
        /// Because this field is static, every instance shares it, so each page shows the name
        /// given to the most recently constructed one.
        /// </summary>
        public static string sayfa_adi="FaturaDetayIrsaliye";
        public static string gelen_sayfa_adi = "";
        public static string gelen_arama_degeri = "";
        public static ArrayList gelen_veriler = new ArrayList();


        public List<VeriModel> veriler;
        protected override void OnAppearing()
        {
            Title = sayfa_adi;


            base.OnAppearing();
            // Closes the shared Acr.UserDialogs loading indicator once this page is on screen.
            UserDialogs.Instance.HideLoading();

        }
        

        public FaturaDetayIrsaliye(List<RaporFatura> RaporFaturaListesi, string _sayfa_adi)
        {
            InitializeComponent();
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = RaporFaturaListesi;
            sayfa_adi = _sayfa_adi;

            Title = sayfa_adi;
        }





    }
}
