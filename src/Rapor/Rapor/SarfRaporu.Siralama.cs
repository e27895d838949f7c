/*
 * Keeps one static true/false flag for each field of this report page, named for ascending order
 * and set to true at start. Because the flags are static, every SarfRaporu page shares them, and
 * their values last beyond any one page.
 */
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Essentials;
using System.Net.Http;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.ComboBox;
using Syncfusion.ListView;

namespace DranoTor.Rapor.Rapor
{
	public partial class SarfRaporu : ContentPage
	{
        /// <summary>
        /// These four date-related flags and the item fields below are only declared here. Nothing
        /// shown reads or changes them.
        /// </summary>
        private static bool isAscendingTarih = true;
        private static bool isAscendingYıl = true;
        private static bool isAscendingAy = true;
        private static bool isAscendingAyYıl = true;

        /// <summary>
        /// Each flag starts true and stays separate from the others.
        /// </summary>
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingGirişDepoKodu = true;
        private static bool isAscendingGirişDepoAdı = true;
        private static bool isAscendingÇıkışDepoKodu = true;
        private static bool isAscendingÇıkışDepoAdı = true;
        private static bool isAscendingProjeKodu = true;
        private static bool isAscendingProjeAdı = true;
        private static bool isAscendingSrmMerkeziKodu = true;
        private static bool isAscendingSrmMerkeziAdı = true;
        private static bool isAscendingGiderKodu = true;
        private static bool isAscendingGiderAdı = true;
        private static bool isAscendingAçıklama = true;
        private static bool isAscendingMiktar = true;
        private static bool isAscendingBirim = true;
        private static bool isAscendingTutar = true;
        private static bool isAscendingParaBirimi = true;
    }
}
