/*
 * Holds a warehouse number and a second text value, both strings with no numeric type.
 */
namespace DranoTor.Modull
{
    public class DepoMiktarModel
    {
        public string dep_no { get; set; }
        public string dep_adi_miktar { get; set; }
    }
}
