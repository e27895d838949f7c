/*
 * Xamarin.Forms page that shows a list of invoice report rows in its data grid and uses a
 * caller-supplied name as its title. The name is held in a static field shared by every instance.
 * The constructor sets it, and OnAppearing applies it again as the title, then hides any loading
 * dialog still showing.
 */
using System.Collections;
using System.Collections.Generic;
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaturaDetaySiparis : ContentPage
    {
        public List<DranoTor.Modull.VeriModel> veriler;
        public static string cari_bakiye = "";

        public static string cari_kodu = "";
        public static string cari_adi = "";
        public static string cari_telefon = "";

        //sayfa özellerini tüm sayfayı üzerinde ortak kullanma bölümü

        public static string sayfa_adi = "FaturaDetaySiparis";

        public static string gelen_sayfa_adi = "";
        public static string gelen_arama_degeri = "";
        public static ArrayList gelen_veriler = new ArrayList(); //Satış Faturası Listesi

        // sayfa özellerini tüm sayfayı üzerinde ortak kullanma bölümü SON!

        protected override void OnAppearing()
        {
            Title = sayfa_adi;
            base.OnAppearing();

            UserDialogs.Instance.HideLoading();
        }

        public FaturaDetaySiparis(List<DranoTor.Modull.RaporFatura> RaporFaturaListesi, string _sayfa_adi)
        {
            InitializeComponent();
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = RaporFaturaListesi;
            // Because this field is static, a later instance overwrites it, and every instance
            // then shows that name when it next appears.
            sayfa_adi = _sayfa_adi;
            this.Title = sayfa_adi;
        }
    }
}
