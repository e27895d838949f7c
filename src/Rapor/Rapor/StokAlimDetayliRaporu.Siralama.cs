/*
 * Declares, within the StokAlimDetayliRaporu page, eleven static boolean flags, one named after
 * each report column, and each starts as true.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class StokAlimDetayliRaporu : ContentPage
    {
        /// <summary>
        /// Because these flags are static, every instance of the page shares one value per flag. A
        /// value survives the creation of new page instances for the life of the process, so
        /// opening a fresh page does not reset it to true.
        /// </summary>
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingCinsi = true;
        private static bool isAscendingAnaGrupKodu = true;
        private static bool isAscendingAnaGrupAdı = true;
        private static bool isAscendingAltGrupKodu = true;
        private static bool isAscendingAltGrupAdı = true;
        private static bool isAscendingTümDepolar = true;
        private static bool isAscendingBirim = true;
        private static bool isAscendingSatışFiyatı = true;
        private static bool isAscendingParaBirimi = true;
    }
}
