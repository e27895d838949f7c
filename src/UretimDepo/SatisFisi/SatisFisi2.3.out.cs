/*
 * Holds four static strings shared by all SatisFisi2 code; each starts as null.
 */
namespace DranoTor.UretimDepo.SatisFisi
{
    public partial class SatisFisi2
    {
        public static string tarihh;
        public static string gelen_sayfa_adi;
        public static string giden;
        public static string terminal_serisi;
    }
}
