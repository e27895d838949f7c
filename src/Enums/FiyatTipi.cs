/*
 * Three-valued enum numbered 0 to 2, with LIFO, as 0, the default.
 */
namespace DranoTor.Enums
{
    public enum FiyatTipi
    {
        LIFO,
        FIFO,
        AO
    }
}
