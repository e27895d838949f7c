/*
 * Holds one stock-in-warehouse row; the warehouse code and on-hand quantity are nullable, so
 * missing values stay null.
 */
namespace DranoTor.Modull
{
    public class EksiSeviyeyeDusenStoklar
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public int? DepoKodu { get; set; }
        public string DepoAdı { get; set; }
        public double? EldekiMiktar { get; set; }
    }
}
