/*
 * Four-valued enum numbered 0 to 3 in the order its members are declared.
 */
namespace DranoTor.Enums
{
    public enum KaliteSiparisDurumu
    {
        Acik,
        OnayBekleyen,
        Onaylanan,
        Tamamlanan
    }
}
