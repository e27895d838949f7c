/*
 * Declares part of a content page class that holds thirteen static boolean flags, one for each
 * report column name, and every flag starts as true.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    public partial class SatisveStokDetayliTahsilatRaporu : ContentPage
    {
        /// <summary>
        /// These fields are static, so all instances of the page share the same values for the life
        /// of the process, and creating a new page does not by itself set them back to true.
        /// </summary>
        private static bool isAscendingPlasiyerKodu = true;
        private static bool isAscendingPlasiyerAdı = true;
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingSatışMiktarı = true;
        private static bool isAscendingSatışTutarı = true;
        private static bool isAscendingSatışTutarıVergili = true;
        private static bool isAscendingSatışIadeMiktarı = true;
        private static bool isAscendingSatışIadeTutarı = true;
        private static bool isAscendingSatışIadeTutarıVergili = true;
        private static bool isAscendingSatışNetMiktarı = true;
        private static bool isAscendingSatışNetTutarı = true;
        private static bool isAscendingSatışNetTutarıVergili = true;
    }
}
