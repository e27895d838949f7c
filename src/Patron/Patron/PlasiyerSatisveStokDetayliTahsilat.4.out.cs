/*
 * Declares a Xamarin.Forms page whose XAML is compiled at build time, with thirteen static boolean
 * flags that start as true and a constructor that loads the XAML and binds the page to itself.
 */
using DataRow.Application;
using DranoTor.BILLING;
using DranoTor.DORARAPOR;
using DranoTor.DORARAPORONLINE;
using DranoTor.ONLINE;
using DranoTor.Patron.ONLINE;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.Buttons;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerSatisveStokDetayliTahsilat : ContentPage
    {
        /// <summary>
        /// Being static, each flag's value is shared by every instance of this page and persists
        /// after one page instance is gone.
        /// </summary>
        private static bool isAscendingPlasiyerKodu = true;
        private static bool isAscendingPlasiyerAdı = true;
        private static bool isAscendingStokKodu = true;
        private static bool isAscendingStokAdı = true;
        private static bool isAscendingSatışMiktarı = true;
        private static bool isAscendingSatışTutarı = true;
        private static bool isAscendingSatışTutarıVergili = true;
        private static bool isAscendingSatışIadeMiktarı = true;
        private static bool isAscendingSatışIadeTutarı = true;
        private static bool isAscendingSatışIadeTutarıVergili = true;
        private static bool isAscendingSatışNetMiktarı = true;
        private static bool isAscendingSatışNetTutarı = true;
        private static bool isAscendingSatışNetTutarıVergili = true;

        public PlasiyerSatisveStokDetayliTahsilat()
        {
            // Builds the elements declared in the companion XAML.
            InitializeComponent();
            // Binding paths in the XAML then resolve against this page's own members, and child
            // elements inherit this context.
            BindingContext = this;
        }
    }
}
