/*
 * Declares ascending-order flags on the page class, one per sale, return and net quantity or
 * amount field, plus the code and name fields. Being static, they belong to the type rather than
 * to one page.
 */
using Rg.Plugins.Popup.Extensions;
using System.Net.Http;
using System.Net.Mail;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DranoTor.Patron.Patron
{
    public partial class PlasiyerSatisveDetayliTahsilat : ContentPage
    {
        /// <summary>
        /// All eleven flags start true. A value changed through one page instance is seen by every
        /// other instance for the life of the process.
        /// </summary>
        private static bool isAscendingPlasiyerKodu = true;
        private static bool isAscendingPlasiyerAdı = true;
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
