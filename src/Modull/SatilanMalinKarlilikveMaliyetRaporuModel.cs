/*
 * Holds one stock row with purchase and sales prices, quantity, amount, total profit and profit
 * ratio; profit and ratio are stored values, not computed here, and every figure is nullable.
 */
namespace DranoTor.Modull
{
    public class SatilanMalinKarlilikveMaliyetRaporuModel
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public double? AlışFiyatı { get; set; }
        public double? SatışFiyatı { get; set; }
        public double? SatışBirimFiyatı { get; set; }
        public double? SatışMiktarı { get; set; }
        public double? SatışTutarı { get; set; }
        public double? ToplamKar { get; set; }
        public double? KarOranı { get; set; }

    }
}
