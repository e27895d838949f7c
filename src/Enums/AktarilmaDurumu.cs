/*
 * Three-valued enum whose members are numbered 0 to 2 by declaration order.
 */
namespace DranoTor.Enums
{
    public enum AktarilmaDurumu
    {
        Var,
        Yok,
        Hepsi
    }
}
