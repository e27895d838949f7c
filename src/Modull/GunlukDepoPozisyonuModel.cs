/*
 * Holds one warehouse-and-stock row with capacity, stored quantity, fill percentage and remaining
 * capacity; the last two are stored values, not computed here, and DepoKodu alone is non-nullable.
 */
namespace DranoTor.Modull
{
    public class GunlukDepoPozisyonuModel
    {
        public int DepoKodu { get; set; }
        public string DepoAdı { get; set; }
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public double? DepoKapasite { get; set; }
        public double? DepodakiMiktar { get; set; }
        public double? DolulukYüzdesi { get; set; }
        public double? KalanKapasite { get; set; }
    }
}
