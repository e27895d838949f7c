/*
 * Holds one count document summary, date, warehouse name, series, document number and warehouse
 * number, all as strings.
 */
namespace DranoTor.Modull
{
    public class SayimaDevam
    {
        public string Tarih { get; set; }
        public string DepoAdi { get; set; }
        public string Seri { get; set; }
        public string EvrakNo { get; set; }
        public string DepoNo { get; set; }
    }
}
