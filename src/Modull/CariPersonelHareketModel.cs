/*
 * Carries one movement row with group code, date, party and stock. Its quantity and amount are
 * held both as nullable numbers and as separate strings, and nothing here keeps the two in step.
 */
namespace DranoTor.Modull
{
    public class CariPersonelHareketModel
    {
        public string AnaGrupKodu { get; set; }
        public string Tarih { get; set; }
        public string Cari { get; set; }
        public string Stok { get; set; }
        public double? Miktar { get; set; }
        public double? Tutar { get; set; }
        public string Miktar2 { get; set; }
        public string Tutar2 { get; set; }
    }
}
