/*
 * Holds static fields of the PlanliMalKabul3 page, so all instances share their values, which
 * persist until some code resets them.
 */
using DranoTor.Modull;
using DranoTor.SatinAlma.PlanliMalKabul;
using Syncfusion.XForms.Buttons;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.PlanliMalKabul
{
    public partial class PlanliMalKabul3 : ContentPage
    {
        public static double liste_adet_tutar = 0;
        /// <summary>
        /// Nullable decimals, unlike the double above, so they can also hold null.
        /// </summary>
        public static decimal? toplamvergi = 0;
        public static decimal? liste_satir_vergi = 0;
        /// <summary>
        /// A single list shared by every page instance.
        /// </summary>
        public static List<Stoklar> stokList = new List<Stoklar>();

        public static string StokKodu = "";
        public static string PartiKodu = "";
        public static string Barkod = "";
    }
}
