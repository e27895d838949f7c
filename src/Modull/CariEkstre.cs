/*
 * Defines two row shapes for a party statement. CariEkstre holds every column as text and carries
 * DisplayName captions for column headers, while CariEkstreEkran holds the amount and balance as
 * doubles.
 */
using System.ComponentModel;

namespace DranoTor.Modull
{
    public class CariEkstre
    {
        [DisplayName("Tarih")]
        public string Tarih { get; set; }
        [DisplayName("Evrak Cinsi")]
        public string EvrakCinsi { get; set; }
        [DisplayName("Vade")]
        public string Vade { get; set; }
        [DisplayName("GIB Fatur No")]
        public string GIBFaturaNo { get; set; }
        /// <summary>
        /// The caption PB labels the original currency, and the two columns after it hold the debit
        /// and credit amounts in that currency.
        /// </summary>
        [DisplayName("PB")]
        public string OrjinalDoviz { get; set; }
        [DisplayName("Borç")]
        public string OrjinalDovizBorc { get; set; }
        [DisplayName("Alacak")]
        public string OrjinalDovizAlacak { get; set; }
        [DisplayName("Bakiye")]
        public string Bakiye { get; set; }
    }
    public class CariEkstreEkran
    {
        public string Tarih { get; set; }
        public string EvrakCinsi { get; set; }
        public string Vade { get; set; }
        public string PB { get; set; }
        /// <summary>
        /// A single Tutar takes the place of the separate debit and credit columns of CariEkstre.
        /// </summary>
        public double Tutar { get; set; }
        public double Bakiye { get; set; }
    }
}
