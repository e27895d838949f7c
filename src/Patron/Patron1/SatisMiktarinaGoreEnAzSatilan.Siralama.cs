/*
 * Declares, in one part of the partial page class, nine static boolean flags that all start as
 * true, one for each of the named stock, group, price and sales fields.
 */
using DranoTor.Patron.Patron1;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron1
{
    public partial class SatisMiktarinaGoreEnAzSatilan : ContentPage
    {
        /// <summary>
        /// Because these flags are static, every instance of the page shares them, and they keep
        /// their values for the life of the process rather than starting over when a new page is
        /// created.
        /// </summary>
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingAnaGrupKodu = true;
        private static bool isAscendingAnaGrupAdı = true;
        private static bool isAscendingAltGrupKodu = true;
        private static bool isAscendingAltGrupAdı = true;
        private static bool isAscendingSatışFiyatı = true;
        private static bool isAscendingToplamSatışMiktarı = true;
        private static bool isAscendingToplamSatışDeğeri = true;
    }
}
