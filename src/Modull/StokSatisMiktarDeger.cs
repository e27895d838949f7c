/*
 * Holds one row of group codes and three nullable doubles. ToplamSatışDeğeri is stored as given
 * and is not computed from the price and quantity.
 */
namespace DranoTor.Modull
{
    public class StokSatisMiktarDeger
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public string AnaGrupKodu { get; set; }
        public string AnaGrupAdı { get; set; }
        public string AltGrupKodu { get; set; }
        public string AltGrupAdı { get; set; }
        public double? SatışFiyatı { get; set; }
        public double? ToplamSatışMiktarı { get; set; }
        public double? ToplamSatışDeğeri { get; set; }
    }
}
