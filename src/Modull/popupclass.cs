/*
 * Holds one popup row shared by several lists, mixing stock, customer, amount, date, type and
 * document fields; values like Tutar, BirimFiyati and KalanMiktar are strings, while Miktar, Tip
 * and EvrakTip are ints.
 */
namespace DranoTor.Modull
{
    public class popupclass
    {
        //ortak alan
        public string StokKodu { get; set; }
        //fatura
        public string CariAdi { get; set; }
        public string CariKodu { get; set; }
        public string Tutar { get; set; }
        public string ToplamTutar { get; set; }
        //ortakalan
        public int Miktar { get; set; }
        //fatura
        public string Tarih { get; set; }
        public int Tip { get; set; }
        //ortak alan
        public string StokAdi { get; set; }

        public int EvrakTip { get; set; }

        /// <summary>
        /// EvrakSira alone among the numbers is nullable, so a missing value stays null while the
        /// int fields default to 0.
        /// </summary>
        public int? EvrakSira { get; set; }

        public string EvrakSeri { get; set; }

        public string BirimFiyati { get; set; }

        public string KalanMiktar { get; set; }

        public string TamamlananMiktar { get; set; }

        public string GuidDegeri { get; set; }
    }
}
