using DranoTor.Enums;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.PlansizMalKabul
{
    public partial class PlansizMalKabul2
    {
        public static ArrayList stok_bilgileri;
        public static double liste_adet_tutar;
        public static decimal? toplamvergi;
        public static decimal? liste_satir_vergi;
        /// <summary>
        /// stok kodu girildiğinde doldurulur ve bu stok koduna göre istek atılarak barkod bilgisi getiriliri
        /// </summary>
        public static string StokKodu;
        public static string PartiKodu;
        public static string Barkod;
    }
}
