/*
 * Two-valued enum in which Alacak is 0, and so the default, and Borc is 1.
 */
namespace DranoTor.Enums
{
    public enum HareketTipi
    {
        Alacak,
        Borc
    }
}
