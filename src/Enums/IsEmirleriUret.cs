/*
 * Three-valued enum numbered 0 to 2, with Normal, as 0, the default.
 */
namespace DranoTor.Enums
{
    public enum IsEmirleriUret
    {
        Normal,
        A2,
        Hurda
    }
}
