/*
 * Pairs a code and name with a nullable price and cost, so missing values stay null rather than 0.
 */
namespace DranoTor.Modull
{
    public class StokMaliyetModel
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public double? SatışFiyatı { get; set; }
        public double? Maliyet { get; set; }

    }
}
