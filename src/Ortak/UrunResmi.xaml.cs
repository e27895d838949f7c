using DranoTor.GridRengi;
using DranoTor.Modull;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.Data;
using Syncfusion.Licensing;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UrunResmi : ContentPage
    {
        /// <summary>
        /// Static fields are shared by every instance of this page and keep their values after the
        /// page is closed.
        /// </summary>
        public static string cari_bakiye = "";
        public static string cari_kodu = "";
        public static string cari_adi = "";
        public static string cari_telefon = "";
        public static string sayfa_adi = "UrunResmi";
        public static string gelen_sayfa_adi = "";
        public static string gelen_arama_degeri = "";

        protected override void OnAppearing()
        {
            base.OnAppearing();


        }

        /// <summary>
        /// Expects standard base64 text; Convert.FromBase64String throws FormatException on
        /// malformed input and ArgumentNullException on null, so the page is never built for such
        /// data.
        /// </summary>
        public UrunResmi(string data)
        {
            InitializeComponent();
            byte[] bytes = Convert.FromBase64String(data);
            // The factory hands out a fresh stream over the bytes on every load, so each read
            // starts at the beginning.
            // Replaces the placeholder picture set in the XAML with the decoded bytes.
            UrunResmiSource.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(bytes));
        }
    }
}
