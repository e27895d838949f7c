/*
 * Declares static fields on this page class, so one stock list, line amount and pair of nullable
 * tax values is shared by every instance.
 */
using Xamarin.Forms;

namespace DranoTor.Satis.AlinanSiparis
{
    public partial class SiparisUrunEkleme : ContentPage
    {
        public static System.Collections.ArrayList stok_bilgileri;
        public static double liste_adet_tutar;
        public static decimal? toplamvergi;
        public static decimal? liste_satir_vergi;
    }
}
