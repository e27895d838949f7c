/*
 * Holds one label's stock code, name, barcode, price and unit, all as strings, price included.
 */
namespace DranoTor.Modull
{
    public class Etiket
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public string Barkodu { get; set; }
        public string Fiyat { get; set; }
        public string Birim { get; set; }
    }
}
