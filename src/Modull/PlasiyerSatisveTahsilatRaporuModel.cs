/*
 * Holds one salesperson's sales, returns and net figures, each as quantity, amount and taxed
 * amount, plus a collection amount and a carried-over receivable.
 */
namespace DranoTor.Modull
{
    public class PlasiyerSatisveTahsilatRaporuModel
    {
        //Plasiyer Bilgileri
        public string PlasiyerKodu { get; set; }
        public string PlasiyerAdı { get; set; }

        //Satış,iade bilgileri
        public double? SatışMiktarı { get; set; }
        public double? SatışTutarı { get; set; }
        public double? SatışTutarıVergili { get; set; }
        public double? SatışIadeMiktarı { get; set; }
        public double? SatışIadeTutarı { get; set; }
        public double? SatışIadeTutarıVergili { get; set; }
        public double? SatışNetMiktarı { get; set; }
        public double? SatışNetTutarı { get; set; }
        public double? SatışNetTutarıVergili { get; set; }
        #region Tahsilat Bilgileri
        /// <summary>
        /// These two fields sit apart from the sales figures; the class neither adds them up nor
        /// relates them to the net totals, and both stay null when unset.
        /// </summary>
        public double? TahsilatTutar { get; set; }
        public double? DevredenAlacak { get; set; }
        #endregion


    }
}
