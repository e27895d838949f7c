/*
 * Declares, as part of the GunlukUretim page class, a set of static boolean flags, one per report
 * column name, each starting as true. None of the flags belongs to a single instance, so they are
 * state shared by every GunlukUretim page in the process.
 */
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class GunlukUretim : ContentPage
    {
        /// <summary>
        /// Because each flag is static, a value set while one GunlukUretim page is open stays in
        /// place after that page is closed and a new one is created, for as long as the process
        /// runs.
        /// </summary>
        private static bool isAscendingVardiya = true;
        private static bool isAscendingTarih = true;
        private static bool isAscendingYıl = true;
        private static bool isAscendingAy = true;
        private static bool isAscendingGün = true;
        private static bool isAscendingSaat = true;
        private static bool isAscendingÜretimTüketim = true;
        private static bool isAscendingNormalİade = true;
        private static bool isAscendingİşEmri = true;
        private static bool isAscendingEvrakSeri = true;
        private static bool isAscendingEvrakSıra = true;
        private static bool isAscendingEvrakTarih = true;
        private static bool isAscendingKullanıcı = true;
        private static bool isAscendingGirişDepoKodu = true;
        private static bool isAscendingGirişDepoAdı = true;
        private static bool isAscendingÇıkışDepoKodu = true;
        private static bool isAscendingÇıkışDepoAdı = true;
        private static bool isAscendingSorumlulukMerkeziKodu = true;
        private static bool isAscendingSorumlulukMerkeziAdı = true;
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingGerçekleşenMiktar = true;
        private static bool isAscendingPlanlananMiktar = true;
        private static bool isAscendingFark = true;
        /// <summary>
        /// Each flag is separate, so changing one leaves the others as they were, and each stays
        /// true until some code assigns it.
        /// </summary>
        private static bool isAscendingBirim = true;
    }
}
