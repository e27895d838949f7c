/*
 * Holds one ascending flag for each column named below, all starting as true, for the other parts
 * of this partial page class to read.
 */
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;

namespace DranoTor.Patron.Patron1
{
    public partial class SatisFiyatinaGoreEnAzSatilan : ContentPage
    {
        /// <summary>
        /// These flags are static, so every instance of the page shares one value per column, and
        /// that value lasts for the life of the process.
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
