/*
 * Declares thirteen private static boolean flags on the page class, each starting as true. Because
 * they are static, every instance of the page shares one value of each, and that value lasts as
 * long as the type stays loaded.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    public partial class PlasiyerSatisveTahsilat : ContentPage
    {
        /// <summary>
        /// Only code inside this page class can reach these flags. None is readonly, so any of them
        /// can be reassigned after start-up.
        /// </summary>
        private static bool isAscendingPlasiyerKodu = true;
        private static bool isAscendingPlasiyerAdı = true;
        private static bool isAscendingSatışMiktarı = true;
        private static bool isAscendingSatışTutarı = true;
        private static bool isAscendingSatışTutarıVergili = true;
        private static bool isAscendingSatışIadeMiktarı = true;
        private static bool isAscendingSatışIadeTutarı = true;
        private static bool isAscendingSatışIadeTutarıVergili = true;
        private static bool isAscendingSatışNetMiktarı = true;
        private static bool isAscendingSatışNetTutarı = true;
        private static bool isAscendingSatışNetTutarıVergili = true;
        private static bool isAscendingTahsilatTutar = true;
        private static bool isAscendingDevredenAlacak = true;
    }
}
