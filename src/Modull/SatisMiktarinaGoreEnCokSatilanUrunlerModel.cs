/*
 * Holds one stock row with price, total quantity sold and total sales value; the class does no
 * ranking or sorting.
 */
namespace DranoTor.Modull
{
    public class SatisMiktarinaGoreEnCokSatilanUrunlerModel
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public double? SatışFiyatı { get; set; }
        public double? ToplamSatışMiktarı { get; set; }
        public double? ToplamSatışDeğeri { get; set; }
    }
}
