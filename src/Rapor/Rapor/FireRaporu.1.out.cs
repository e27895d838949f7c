/*
 * Declares static boolean flags, each named isAscending plus a field name. Being static, all start
 * false and are shared by every FireRaporu instance, so a value set on one page is still there
 * when another instance opens.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class FireRaporu : ContentPage
    {
        static bool isAscendingTarih;
        static bool isAscendingYıl;
        static bool isAscendingAy;
        static bool isAscendingAyYıl;
        static bool isAscendingStokKodu;
        static bool isAscendingStokAdı;
        static bool isAscendingGirişDepoKodu;
        static bool isAscendingGirişDepoAdı;
        static bool isAscendingÇıkışDepoKodu;
        static bool isAscendingÇıkışDepoAdı;
        static bool isAscendingProjeKodu;
        static bool isAscendingProjeAdı;
        static bool isAscendingSrmMerkeziKodu;
        static bool isAscendingSrmMerkeziAdı;
        static bool isAscendingGiderKodu;
        static bool isAscendingGiderAdı;
    }
}
