/*
 * Holds one party record: code, name, phone, per-currency balances, payment plan, location, price
 * code, date, representative, region and personnel name.
 */
using SQLite;

namespace DranoTor.Modull
{
    /// <summary>
    /// Unlike CarilerKayit2, this class declares no key or other sqlite-net attribute. Its balances
    /// are strings, so they need parsing before arithmetic.
    /// </summary>
    public class CarilerKayit
    {
        public string CARIKODU { get; set; }
        public string CARIADI { get; set; }
        public string CARITELEFON { get; set; }
        public string BAKIYE { get; set; }

        public string TL_Bakiye { get; set; }
        public string USD_Bakiye { get; set; }
        public string EUR_Bakiye { get; set; }

        public string OdemePlaniAdi { get; set; }
        public string OdemePlaniKodu { get; set; }
        public string OdemePlaniOrtGun { get; set; }
        public string CARIIL { get; set; }
        public string CARIILCE { get; set; }
        /// <summary>
        /// CARISATISFIYATKODU is a plain int and reads 0 when unset.
        /// </summary>
        public int CARISATISFIYATKODU { get; set; }
        public string Tarih { get; set; }
        public string TemsilciKodu { get; set; }

        public string BolgeKodu { get; set; }
        public string BolgeAdi { get; set; }

        public string PersonelAdi { get; set; }
        public string PersonelSoyadi { get; set; }
    }
}
