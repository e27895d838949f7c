/*
 * Three-valued enum in which Admin is 0 and the default, followed by Teknik and Musteri.
 */
namespace DranoTor.Enums
{
    public enum Roller
    {
        Admin,
        Teknik,
        Musteri
    }
}
