/*
 * Declares eleven static boolean flags on the report page class, each named for a report column
 * and each starting as true.
 */
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    public partial class SatisveDetaylıTahsilatRaporu : ContentPage
    {
        /// <summary>
        /// Being static, these flags are shared by every instance of the page and keep their values
        /// for the life of the process, not per page.
        /// </summary>
        static bool isAscendingPlasiyerKodu = true;
        static bool isAscendingPlasiyerAdı = true;
        static bool isAscendingSatışMiktarı = true;
        static bool isAscendingSatışTutarı = true;
        static bool isAscendingSatışTutarıVergili = true;
        static bool isAscendingSatışIadeMiktarı = true;
        static bool isAscendingSatışIadeTutarı = true;
        static bool isAscendingSatışIadeTutarıVergili = true;
        static bool isAscendingSatışNetMiktarı = true;
        static bool isAscendingSatışNetTutarı = true;
        static bool isAscendingSatışNetTutarıVergili = true;
    }
}
