/*
 * Holds one turnover row per warehouse; the code and amount are nullable, so missing values stay
 * null.
 */
namespace DranoTor.Modull
{
    public class CiroRaporuDepoBazlı
    {
        public int? DepoKodu { get; set; }
        public string DepoAdı { get; set; }
        public double? SatışTutarı { get; set; }
    }
}
