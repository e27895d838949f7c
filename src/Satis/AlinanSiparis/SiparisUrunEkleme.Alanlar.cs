/*
 * Holds static state for the SiparisUrunEkleme page: an untyped list and numeric totals that every
 * instance of the page shares.
 */
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Syncfusion.Data;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using System.Collections;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.AlinanSiparis
{
    public  partial class SiparisUrunEkleme : ContentPage
    {
        /// <summary>
        /// The ArrayList is untyped, so readers get items back as object and must cast them.
        /// </summary>
        public static System.Collections.ArrayList stok_bilgileri = new System.Collections.ArrayList();
        public static double liste_adet_tutar = 0.0;

        /// <summary>
        /// These are nullable decimals starting at zero; any arithmetic with a null operand gives
        /// null.
        /// </summary>
        public static decimal? toplamvergi = 0;
        public static decimal? liste_satir_vergi = 0;
    }
}
