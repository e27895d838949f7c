/*
 * Holds up to three unit names, each with its own coefficient, and an unset coefficient reads 0.
 */
namespace DranoTor.Modull
{
    public class Birim
    {
        public string Birim_1 { get; set; }
        public double Birim_1_Katsayi { get; set; }
        public string Birim_2 { get; set; }
        public double Birim_2_Katsayi { get; set; }
        public string Birim_3 { get; set; }
        public double Birim_3_Katsayi { get; set; }
    }
}
