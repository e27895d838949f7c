/*
 * Holds per-column sort-direction flags for the stock status page. Because they are static, every
 * instance of the page shares them, and they start as false.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class StokDurumu : ContentPage
    {
        static bool isAscendingStokKodu;
        static bool isAscendingStokAdı;
        static bool isAscendingAnaGrupKodu;
        static bool isAscendingAnaGrupAdı;
        static bool isAscendingAltGrupKodu;
        static bool isAscendingAltGrupAdı;
        static bool isAscendingCinsi;
        static bool isAscendingKalinlik;
        static bool isAscendingEbat;
        static bool isAscendingBoy;
        static bool isAscendingAna_Grup;
        static bool isAscendingAlt_Grup;
        static bool isAscendingKalite;
        static bool isAscendingRenk;
        static bool isAscendingModel;
    }
}
