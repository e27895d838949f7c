/*
 * Holds two exchange rates as doubles, each 0 until assigned.
 */
namespace DranoTor.Modull
{
    public class Kurlar
    {
        public double Dolar { get; set; }
        public double Euro { get; set; }
    }
}
