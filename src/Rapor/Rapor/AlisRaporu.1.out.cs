/*
 * Declares static boolean flags named isAscending plus a field name. Because they are static, they
 * start false and keep their values across every instance of the page for the life of the process.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class AlisRaporu : ContentPage
    {
        private static bool isAscendingCariKodu;
        private static bool isAscendingCariAdi;
        private static bool isAscendingMeblag;
        private static bool isAscendingSeri;
        private static bool isAscendingSira;
        private static bool isAscendingBelgeNo;
        private static bool isAscendingParaBirimi;
        private static bool isAscendingKur;
        private static bool isAscendingTarih;
        private static bool isAscendingVadeTarihi;
    }
}
