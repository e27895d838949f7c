/*
 * Shows a list of RaporFatura records in a Syncfusion data grid and titles the page with a name
 * passed in by the caller. The constructor binds the list and stores that name in the static
 * sayfa_adi. OnAppearing hides any Acr.UserDialogs loading indicator and sets the title from the
 * stored name again each time the page becomes visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DranoTor.Modull;
using DranoTor.Services.Weather;
using Acr.UserDialogs;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Control;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Color = Xamarin.Forms.Color;
using System.Net.Http.Headers;
using Plugin.Connectivity;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Mail;
using Point = System.Drawing.Point;
using Environment = System.Environment;
using DranoTor.ModelSayfa;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Border;
using Rg.Plugins.Popup.Extensions;
namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaturaDetayCekSenet : ContentPage
    {
        public static string cari_bakiye = "";
        public static string cari_kodu = "";
        public static string cari_adi = "";
        public static string cari_telefon = "";
        /// <summary>
        /// Static, so every instance shares one value. The default holds only until a constructor
        /// overwrites it, and a page that reappears later takes whichever name was stored last.
        /// </summary>
        public static  string sayfa_adi = "FaturaDetay";
        public static string gelen_sayfa_adi = "";
        public static string gelen_arama_degeri = "";
        public static ArrayList gelen_veriler = new ArrayList();

        public List<VeriModel> veriler;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            UserDialogs.Instance.HideLoading();
           
            Title = sayfa_adi;

            
            
        }
        public FaturaDetayCekSenet(List<RaporFatura> RaporFaturaListesi, string _sayfa_adi)
        {
            InitializeComponent();

            // Setting null first makes the bindable property change, so the grid rebinds even if
            // the same list object is assigned again.
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = RaporFaturaListesi;

       
            sayfa_adi = _sayfa_adi;

            Title = sayfa_adi;

            

        }
    }
}
