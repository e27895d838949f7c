/*
 * Two-valued enum in which Evrak is 0, and so the default, and Kart is 1.
 */
namespace DranoTor.Enums
{
    public enum AktarimTipi
    {
        Evrak,
        Kart
    }
}
