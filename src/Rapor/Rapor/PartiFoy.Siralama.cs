/*
 * Declares static boolean flags on the PartiFoy page, one for each name such as Tarih, StokKodu or
 * Miktar, and each starts as true. Because the flags are static, every PartiFoy instance shares
 * one copy of each.
 */
using Rg.Plugins.Popup.Extensions;
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Exporting;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class PartiFoy : ContentPage
    {
        /// <summary>
        /// A value set through one page instance stays in place for later instances until the
        /// process ends.
        /// </summary>
        static bool isAscendingTarih = true;
        static bool isAscendingZaman = true;
        static bool isAscendingKullanıcı = true;
        static bool isAscendingİşMerkeziKodu = true;
        static bool isAscendingİşMerkeziAdı = true;
        static bool isAscendingİşEmriKodu = true;
        static bool isAscendingİşEmriAdı = true;
        static bool isAscendingCariKodu = true;
        static bool isAscendingCariAdı = true;
        static bool isAscendingAdres = true;
        static bool isAscendingEvrakTarih = true;
        static bool isAscendingEvrakTipi = true;
        static bool isAscendingHareketCinsi = true;
        static bool isAscendingHareketTipi = true;
        static bool isAscendingNormalİade = true;
        static bool isAscendingDepo = true;
        static bool isAscendingStokKodu = true;
        static bool isAscendingStokAdı = true;
        static bool isAscendingParti = true;
        static bool isAscendingLot = true;

        /// <summary>
        /// These three flags follow the same rule as those above.
        /// </summary>
        static bool isAscendingGirenMiktar = true;
        static bool isAscendingÇıkanMiktar = true;
        static bool isAscendingMiktar = true;
    }
}
