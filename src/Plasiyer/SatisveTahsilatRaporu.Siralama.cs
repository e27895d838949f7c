/*
 * Declares, in this part of the report page class, static boolean flags named for sort direction,
 * one for each report column, and each one starts as true.
 */
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Environment = System.Environment;
using SQLite;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using System.Net.Http;

using static System.Net.WebRequestMethods;
using System.Net;
using Xamarin.Essentials;

namespace DranoTor.Plasiyer
{
    public partial class SatisveTahsilatRaporu : ContentPage
    {
        #region GLOBAL VARIABLES       
        /// <summary>
        /// Static, so these values belong to the class rather than to one page: every instance
        /// shares them, and they persist for as long as the app process runs.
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
        static bool isAscendingTahsilatTutar = true;
        /// <summary>
        /// Like the flags above it, this starts as true.
        /// </summary>
        static bool isAscendingDevredenAlacak = true;
        #endregion

    }
}
