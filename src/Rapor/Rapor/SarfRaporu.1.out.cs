/*
 * Holds one sort-direction flag for each report column, and every flag starts as false.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class SarfRaporu : ContentPage
    {
        /// <summary>
        /// These flags are static, so every instance of SarfRaporu shares them. A flag keeps its
        /// value after the page is closed and opened again in the same process.
        /// </summary>
        static bool isAscendingTarih = false;
        static bool isAscendingYıl = false;
        static bool isAscendingAy = false;
        static bool isAscendingAyYıl = false;
        static bool isAscendingStokKodu = false;
        static bool isAscendingStokAdı = false;
        static bool isAscendingGirişDepoKodu = false;
        static bool isAscendingGirişDepoAdı = false;
        static bool isAscendingÇıkışDepoKodu = false;
        static bool isAscendingÇıkışDepoAdı = false;
        static bool isAscendingProjeKodu = false;
        static bool isAscendingProjeAdı = false;
        static bool isAscendingSrmMerkeziKodu = false;
        static bool isAscendingSrmMerkeziAdı = false;
        static bool isAscendingGiderKodu = false;
        static bool isAscendingGiderAdı = false;
    }
}
