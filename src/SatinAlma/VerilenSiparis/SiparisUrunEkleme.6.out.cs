/*
 * Holds static stock and tax state for this order-entry page: a stock info list, the chosen stock,
 * lot and barcode codes, a line amount and nullable tax totals.
 */
using DranoTor.Depolar;
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Stoklar = DranoTor.Ortak.Stoklar;
using DranoTor.Enums;
using System.Linq;

namespace DranoTor.SatinAlma.VerilenSiparis
{
    public partial class SiparisUrunEkleme
    {
        public static System.Collections.ArrayList stok_bilgileri;
        public static String StokKodu, PartiKodu, Barkod;
        public static double liste_adet_tutar;
        public static decimal? toplamvergi, liste_satir_vergi;
    }
}
