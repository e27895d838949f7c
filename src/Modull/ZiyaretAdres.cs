/*
 * Pairs an address string with two non-nullable doubles, Enlem and Boylam, which default to 0.
 */
namespace DranoTor.Modull
{
    public class ZiyaretAdres
    {
        public string Adres { get; set; }
        public double Enlem { get; set; }
        public double Boylam { get; set; }
    }
}
