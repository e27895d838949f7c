/*
 * Defines a party row for a sqlite-net table, keyed by an auto-increment ID that SQLite assigns on
 * insert.
 */
using SQLite;

namespace DranoTor.Modull
{
    public class CarilerKayit2
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string CARIKODU { get; set; }
        public string CARIADI { get; set; }
        public string CARITELEFON { get; set; }
        public string CARIIL { get; set; }
        /// <summary>
        /// BAKIYEDOLAR, BAKIYETL and BAKIYE are separate strings, and none is derived from the
        /// others here.
        /// </summary>
        public string BAKIYEDOLAR { get; set; }
        public string BAKIYETL { get; set; }
        public string BAKIYE { get; set; }
        public int CARISATISFIYATKODU { get; set; }
        /// <summary>
        /// sk_kullanilanlar is an int and defaults to 0 when not set.
        /// </summary>
        public int sk_kullanilanlar { get; set; }
        public string Tarih { get; set; }
        public string DOVIZCINSI1 { get; set; }
        public string DOVIZCINSI2 { get; set; }
        public string DOVIZCINSI3 { get; set; }
        public string TemsilciKodu { get; set; }

        public string BolgeKodu { get; set; }
        public string BolgeAdi { get; set; }

        public string PersonelAdi { get; set; }
        public string PersonelSoyadi { get; set; }
    }
}
