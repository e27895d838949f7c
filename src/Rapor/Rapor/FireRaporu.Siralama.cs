/*
 * Declares one static boolean flag per named field of the FireRaporu page, such as Tarih, Miktar
 * or ParaBirimi, and each flag starts as true. Because the flags are static, every instance of the
 * page shares them, and they keep their values for the life of the process rather than resetting
 * when a new page is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class FireRaporu : ContentPage
    {
        /// <summary>
        /// Shared by all FireRaporu instances. A value changed on one page is still in place when
        /// another page is opened later.
        /// </summary>
        private static bool isAscendingTarih = true;
        private static bool isAscendingYıl = true;
        private static bool isAscendingAy = true;
        private static bool isAscendingAyYıl = true;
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
        /// <summary>
        /// Like every flag above, this one is true only until code changes it. Nothing here sets it
        /// back to true.
        /// </summary>
        private static bool isAscendingParaBirimi = true;
    }
}
