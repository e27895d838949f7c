/*
 * Holds the same label data as Etiket plus an integer Miktar; the price stays a string, so any
 * number formatting happens outside this class.
 */
namespace DranoTor.Modull
{
    public class EtiketModel
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public int Miktar { get; set; }
        public string Fiyat { get; set; }
        public string Birim { get; set; }
        public string Barkodu { get; set; }
    }
}
