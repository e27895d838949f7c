/*
 * Holds one counted item with a guid text, name, code, barcode, unit and a non-nullable double
 * quantity that defaults to 0.
 */
namespace DranoTor.Modull
{
    public class Sayim
    {
        public string guid { get; set; }
        public string Adi { get; set; }
        public string Kodu { get; set; }
        public string Barkodu { get; set; }
        public double Miktar { get; set; }
        public string Birim { get; set; }
    }
}
