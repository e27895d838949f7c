/*
 * Holds the sort-direction state for this sales report page: one static boolean per report column,
 * each starting as true. Because the flags are static, every instance of the page shares them, and
 * a new instance sees the values left by earlier ones.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class SatisRaporuDepoBazli : ContentPage
    {
        //Sıralama (Filtreleme)
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingAnaGrupKodu = true;
        private static bool isAscendingAnaGrupAdı = true;
        private static bool isAscendingAltGrupKodu = true;
        private static bool isAscendingAltGrupAdı = true;
        private static bool isAscendingSatışFiyatı = true;
        private static bool isAscendingParaBirimi = true;
        private static bool isAscendingToplamSatışMiktarı = true;
        private static bool isAscendingToplamSatışTutarı = true;
        private static bool isAscendingBirim = true;
        /// <summary>
        /// The two Depo1 flags follow the same pattern as the others, each also starting as true.
        /// </summary>
        private static bool isAscendingDepo1SatışMiktarı = true;
        private static bool isAscendingDepo1SatışTutarı = true;
    }
}
