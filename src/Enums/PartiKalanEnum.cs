/*
 * Four-valued enum numbered 0 to 3, with KalanMiktar, as 0, the default.
 */
namespace DranoTor.Enums
{
    public enum PartiKalanEnum
    {
        KalanMiktar,
        TuketilenMiktar,
        UretilenMiktar,
        FireMiktar
    }
}
