/*
 * Two-valued enum in which Hedef is 0, and so the default, and Kaynak is 1.
 */
namespace DranoTor.Enums
{
    public enum DepoTipi
    {
        Hedef,
        Kaynak
    }
}
