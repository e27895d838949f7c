/*
 * Binds a RaporFatura list to the page's data grid and uses a caller-given name as the page title.
 * The name is kept in the static sayfa_adi, which every instance shares. OnAppearing closes the
 * Acr.UserDialogs loading indicator and reapplies that shared name whenever the page is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DranoTor.Modull;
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
        /// One value shared by every instance of the page. The constructor replaces it, so the
        /// "FaturaDetay" default is seen only before any page is built.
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
           
            // The title is reread from the static field on each appearance, not fixed at
            // construction. If another instance was later built with a different name, this page
            // shows that newer name when it reappears.
            Title = sayfa_adi;

            
            
        }
        public FaturaDetayCekSenet(List<RaporFatura> RaporFaturaListesi, string _sayfa_adi)
        {
            InitializeComponent();

            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = RaporFaturaListesi;

       
            sayfa_adi = _sayfa_adi;

            Title = sayfa_adi;

            

        }
       

      
    }
}
