/*
 * Two-valued enum in which CariBazli is 0 and so the default value.
 */
namespace DranoTor.Enums
{
    public enum CariBazliEvrakBazli
    {
        CariBazli,
        EvrakBazli
    }
}
