/*
 * Declares static fields on the partial page class, shared by all its instances and kept across
 * page visits, for stock entries, running totals, tax amounts and the current stock, lot and
 * barcode codes.
 */
using System.Collections;
using Acr.UserDialogs;
using DranoTor.SatinAlma.PlansizMalKabul;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.PlansizMalKabul
{
    public partial class PlansizMalKabul2 : ContentPage
    {

        /// <summary>
        /// Untyped list, so items are read back as object and must be cast by callers.
        /// </summary>
        public static ArrayList stok_bilgileri = new ArrayList();
        public static double liste_adet_tutar;
        /// <summary>
        /// Nullable but starts at zero, so adding to it yields a number until null is assigned.
        /// </summary>
        public static decimal? toplamvergi = 0;
        public static decimal? liste_satir_vergi = 0;
        /// <summary>
        /// All three codes start empty rather than null.
        /// </summary>
        public static string StokKodu = "", PartiKodu = "", Barkod = "";
    }

}
