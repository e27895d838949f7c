/*
 * Holds one collection line as four strings, so the date and amount have no date or numeric type.
 */
namespace DranoTor.Modull
{
    public class CustomerPdfTahsilat
    {
        public string CariAdi { get; set; }
        public string Tarih { get; set; }
        public string BankaAdi { get; set; }
        public string Tutar { get; set; }
    }
}
