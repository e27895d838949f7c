/*
 * Holds one product line as three strings, name, amount and quantity, with no numeric parsing.
 */
namespace DranoTor.Modull
{
    public class CustomerPdf
    {
        public string StokAdi { get; set; }
        public string Tutar { get; set; }
        public string Miktar { get; set; }
    }
}
