/*
 * Static fields hold the page's stock data, the running total, the tax values and the last entered
 * stock code, batch code and barcode. Because they are static, every instance shares them and
 * values remain until overwritten.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.QRServis;
using DranoTor.StokEkleme;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.Iade
{
    public partial class SatinIade2
    {
        public static ArrayList stok_bilgileri;
        public static double liste_adet_tutar;
        /// <summary>
        /// The nullable tax fields start as null, not zero, until they are assigned.
        /// </summary>
        public static decimal? toplamvergi;
        public static decimal? liste_satir_vergi;
        public static string Text_stok_degeri;
        public static string StokKodu;
        public static string PartiKodu;
        public static string Barkod;
    }
}
