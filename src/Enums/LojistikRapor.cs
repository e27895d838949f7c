/*
 * Ten-valued enum numbered 0 to 9, with RaporEkranı, as 0, the default value.
 */
namespace DranoTor.Enums
{
    public enum LojistikRapor
    {
        RaporEkranı,
        KiralikArac,
        Ozmal,
        BaslayanSefer,
        BekleyenSefer,
        BitenSefer,
        YuklemeTipi,
        TasimaTuru,
        AldigiYer,
        TeslimYeri
    }
}
