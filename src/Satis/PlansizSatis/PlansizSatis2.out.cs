/*
 * Declares static fields shared by every PlansizSatis2 instance: a stock info list, a line amount,
 * nullable tax values and the chosen stock, lot and barcode codes.
 */
using System.Collections;
using Xamarin.Forms;

namespace DranoTor.Satis.PlansizSatis
{
    public partial class PlansizSatis2 : ContentPage
    {
        public static ArrayList stok_bilgileri;
        public static double liste_adet_tutar;
        public static decimal? toplamvergi;
        public static decimal? liste_satir_vergi;
        public static string StokKodu;
        public static string PartiKodu;
        public static string Barkod;
    }
}
