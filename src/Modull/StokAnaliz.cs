/*
 * Holds one row of non-nullable doubles, so unset figures read as 0. Orani is stored as given and
 * is not derived from the other fields.
 */
namespace DranoTor.Modull
{
    public class StokAnaliz
    {
        public string StokKodu { get; set; }
        public string StokAdi { get; set; }
        public double NetSatisMiktari { get; set; }
        public string Birimi { get; set; }
        public double NetSatisTutari { get; set; }
        public double NetSatisIskontosu { get; set; }
        public double Orani { get; set; }
    }
}
