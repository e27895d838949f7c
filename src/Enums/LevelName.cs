/*
 * Three-valued enum numbered 0 to 2, with MalzemePlanlama, as 0, the default.
 */
namespace DranoTor.Enums
{
    public enum LevelName
    {
        MalzemePlanlama,
        RotaPlanlama,
        ÜretimHareketleri
    }
}
