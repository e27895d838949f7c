using DranoTor.Patron.Model;
using DranoTor.Patron.Services;
using DranoTor.Patron.Services.CalculationStyleConverter.cs;
using DranoTor.Patron.Util;
using DranoTor.Patron.View;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerSatisveTahsilat : ContentPage
    {
        /// <summary>
        /// These flags are static, so each column's last sort direction is shared by every instance
        /// of this page and survives closing and reopening it for the rest of the app session.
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
        private static bool isAscendingTahsilatTutar = true;
        private static bool isAscendingDevredenAlacak = true;

        /// <summary>
        /// Controls must exist before SetSatisTotalayPanel runs, so InitializeComponent has to come
        /// first.
        /// </summary>
        public PlasiyerSatisveTahsilat()
        {
            InitializeComponent();
            SetSatisTotalayPanel();
        }
    }
}
