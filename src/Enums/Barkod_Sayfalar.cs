/*
 * Four-valued enum numbered 0 to 3, with IsEmirleri as the default value.
 */
namespace DranoTor.Enums
{
    public enum Barkod_Sayfalar
    {
        IsEmirleri,
        Dilimleme,
        Hammadde,
        Diger
    }
}
