/*
 * Holds one payment plan as number, name and code, all kept as strings.
 */
namespace DranoTor.Modull
{
    public class OdemePlani
    {
        public string odp_no { get; set; }
        public string odp_adi { get; set; }
        public string odp_kodu { get; set; }
    }
}
