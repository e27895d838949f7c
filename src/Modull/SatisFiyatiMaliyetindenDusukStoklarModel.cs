/*
 * Holds one stock row with sales price, cost and last purchase price as nullable doubles.
 */
namespace DranoTor.Modull
{
    public class SatisFiyatiMaliyetindenDusukStoklarModel
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public double? SatışFiyatı { get; set; }
        public double? Maliyet { get; set; }
        public double? SonAlışFiyatı { get; set; }
    }
}
