/*
 * Defines a local SQLite table row through sqlite-net, with ID filled by the database on insert.
 * Price, barcode and stock values are strings, while Vergi, sk_kullanilanlar and Miktar are
 * integers.
 */
using SQLite;

namespace DranoTor.Modull
{
    public class StokVT
    {

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string StokAdi { get; set; }
        public string StokKodu { get; set; }
        public string Birim { get; set; }
        public string BirimFiyati { get; set; }
        public string Barkodu { get; set; }
        public string KalanStok { get; set; }
        public int Vergi { get; set; }
        public int sk_kullanilanlar { get; set; }
        public int Miktar { get; set; }
    }
}
