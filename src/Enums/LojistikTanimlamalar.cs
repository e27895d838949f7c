/*
 * Twelve-valued enum numbered 0 to 11 in declaration order, with Plaka, as 0, the default.
 */
namespace DranoTor.Enums
{
    public enum LojistikTanimlamalar
    {
        Plaka,
        YaptigiIs,
        AldigiYer,
        YuklemeYeri,
        TeslimYeri,
        Konteyner,
        KonteynerTipi,
        YuklemeTipi,
        Nakliye,
        TasimaTuru,
        Sofor,
        Masraf
    }
}
