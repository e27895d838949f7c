/*
 * Declares, in one part of the partial page class, nine static boolean flags named after report
 * columns, each starting as true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron1
{
    public partial class SatisFiyatinaGoreEnCokSatilan : ContentPage
    {
        #region Global-Variables
        /// <summary>
        /// Being static, each flag is shared by every instance of this page and keeps its value for
        /// the life of the process.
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
        #endregion
    }
}
