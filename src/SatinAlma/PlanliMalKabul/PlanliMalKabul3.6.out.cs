/*
 * Static fields hold the running quantity total, the tax values, the stock line list and the last
 * entered stock code, batch code and barcode. All instances of the page share them.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using DranoTor.Enums;
using Acr.UserDialogs;

namespace DranoTor.SatinAlma.PlanliMalKabul
{
    public partial class PlanliMalKabul3
    {
        public static double liste_adet_tutar;
        public static decimal? toplamvergi;
        public static decimal? liste_satir_vergi;
        /// <summary>
        /// A typed list of Stoklar that is shared across page instances.
        /// </summary>
        public static List<Stoklar> stokList;
        public static string StokKodu;
        public static string PartiKodu;
        public static string Barkod;
    }
}
