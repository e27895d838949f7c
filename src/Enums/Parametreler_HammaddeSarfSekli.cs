/*
 * Three-valued enum numbered 0 to 2 in the order its members are declared.
 */
namespace DranoTor.Enums
{
    public enum PARAMETRELER_HammaddeSarfSekli
    {
        Anahammaddeyeterlideğilisealternatifdenkullan,
        Anahammaddeyeterlideğiliseanahammaddevealternatifdenkullan,
        Direktanahammaddedenkullan
    }
}
