/*
 * Three-valued enum in which DevamEt is 0 and the default, followed by 1 and 2.
 */
namespace DranoTor.Enums
{
    public enum PARAMETRELER_Uyar
    {
        DevamEt,
        UyarveDevamEt,
        UyarveIslemiDurdur
    }
}
