/*
 * Declares part of the StokDurumu page: twenty-one static boolean flags, each starting as true,
 * alongside the rest of the partial class. Because they are static, every instance of the page
 * shares the same values, and those values last for the life of the process.
 */
using Acr.UserDialogs;
using DranoTor.Rapor.Rapor;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class StokDurumu : ContentPage
    {
        /// <summary>
        /// These flags are static, so creating a new StokDurumu page does not reset them; only
        /// their initializers set them to true, once.
        /// </summary>
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingAnaGrupKodu = true;
        private static bool isAscendingAnaGrupAdı = true;
        private static bool isAscendingAltGrupKodu = true;
        private static bool isAscendingAltGrupAdı = true;
        private static bool isAscendingCinsi = true;
        private static bool isAscendingKalinlik = true;
        private static bool isAscendingEbat = true;
        private static bool isAscendingBoy = true;
        private static bool isAscendingAna_Grup = true;
        private static bool isAscendingAlt_Grup = true;
        private static bool isAscendingKalite = true;
        private static bool isAscendingRenk = true;
        private static bool isAscendingModel = true;
        private static bool isAscendingKategori = true;
        private static bool isAscendingÖzel = true;
        private static bool isAscendingBirim = true;
        private static bool isAscendingSatışFiyatı = true;
        private static bool isAscendingParaBirimi = true;
        private static bool isAscendingTümDepolar = true;
    }
}
