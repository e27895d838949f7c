/*
 * Declares static fields on the page class, so every instance shares one copy whose values persist
 * across page openings until reset.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.VerilenSiparis
{
    public partial class SiparisUrunEkleme : ContentPage
    {
        /// <summary>
        /// Untyped list; items read back as object and need casts.
        /// </summary>
        public static ArrayList stok_bilgileri = new ArrayList();
        public static string StokKodu = "";
        public static string PartiKodu = "";
        public static string Barkod = "";
        public static double liste_adet_tutar = 0;
        public static decimal? toplamvergi = 0;           
        public static decimal? liste_satir_vergi = 0;
    }
}
