/*
 * Gathers a party's balance, pending order, unbilled dispatch, credit limit, remaining limit,
 * cheque, note and collateral totals, plus period and debit, credit and balance figures, all as
 * preformatted strings.
 */
namespace DranoTor.Modull
{
    public class CariAnalizSinif
    {
        public string BakiyeTutari { get; set; }
        public string BekleyenSiparisTutari { get; set; }
        public string FaturalanmamisIrsaliyeTutari { get; set; }
        public string KrediLimitiTutari { get; set; }
        /// <summary>
        /// KalanLimitTutari is stored, not computed from KrediLimitiTutari and BakiyeTutari, so
        /// whoever fills the object must keep them consistent.
        /// </summary>
        public string KalanLimitTutari { get; set; }
        public string CekTutari { get; set; }
        public string SenetTutari { get; set; }
        public string TeminatTutari { get; set; }
        public string Donem { get; set; }
        public string CariHesapBakiye { get; set; }
        public string IrsaliyeBakiye { get; set; }
        public string SiparisBakiye { get; set; }
        public string KonsinyeBakiye { get; set; }
        public string Toplam { get; set; }
        public string Borc { get; set; }
        public string Alacak { get; set; }
        public string Bakiye { get; set; }

    }
}
