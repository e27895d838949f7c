/*
 * Thirteen-valued enum numbered 0 to 12 by declaration order. Inserting or reordering members
 * shifts the number of every later member, which changes any integer use of them.
 */
namespace DranoTor.Enums
{
    public enum LojistikBulunduguSayfa
    {
        NakliyeTalebiEkle,
        TalepListe,
        OnayBekleyen,
        AktarilmayiBekleyen,
        AlisFaturalariDuzenle,
        AlisFaturasiAktar,
        AktarilanAlisFaturalari,
        AktarilanAlacakDekontlari,
        AktarilmayanSeferler,
        AktarilanSeferler,
        IsimsizAktarilanCarilereAitSeferler,
        FaturayaAktarilmayanSeferler,
        Mikro
    }
}
