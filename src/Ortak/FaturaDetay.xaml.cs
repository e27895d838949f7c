/*
 * Shows RaporFatura rows in a data grid, optionally keeping only overdue ones. The constructor
 * fills the grid and stores the title in static sayfa_adi, which OnAppearing reapplies before
 * hiding the loading dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using DranoTor.Modull;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaturaDetay : ContentPage
    {
        public static string cari_bakiye = "", cari_kodu = "", cari_adi = "", cari_telefon = "";
        /// <summary>
        /// Static, so every FaturaDetay instance shares it and the last constructor's value wins.
        /// </summary>
        public static string sayfa_adi = "FaturaDetay";
        public static string gelen_sayfa_adi = "", gelen_arama_degeri = "";
        public static ArrayList gelen_veriler = new ArrayList();
        public List<VeriModel> veriler;
        protected override void OnAppearing()
        {
            Title = sayfa_adi;
            base.OnAppearing();
            UserDialogs.Instance.HideLoading();
        }
        public FaturaDetay(List<RaporFatura> RaporFaturaListesi, string _sayfa_adi, bool Geciken)
        {
            InitializeComponent();
            dataGrid.ItemsSource = null;

            if (Geciken)
            {
                if (RaporFaturaListesi == null) RaporFaturaListesi = new List<RaporFatura>();
                // Vade is read day first in any of three separators; a value matching none throws.
                // Due today is not overdue, since it isn't before today's midnight.
                dataGrid.ItemsSource = RaporFaturaListesi.Where(x => DateTime.ParseExact(x.Vade, new string[] { "dd.MM.yyyy", "dd-MM-yyyy", "dd/MM/yyyy" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None) < DateTime.Now.Date).ToList();
            }
            else
            {
                // Here a null list is bound unchanged.
                dataGrid.ItemsSource = RaporFaturaListesi;
            }
            sayfa_adi = _sayfa_adi;
            Title = sayfa_adi;
        }
    }
}
