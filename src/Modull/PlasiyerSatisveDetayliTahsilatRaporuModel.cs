/*
 * Holds one salesperson's sales, returns and net figures, each as quantity, amount and taxed
 * amount. The net fields are stored as given, not computed from sales minus returns, and every
 * figure is nullable.
 */
namespace DranoTor.Modull
{
    public class PlasiyerSatisveDetayliTahsilatRaporuModel
    {
        public string PlasiyerKodu { get; set; }
        public string PlasiyerAdı { get; set; }
        public double? SatışMiktarı { get; set; }
        public double? SatışTutarı { get; set; }
        public double? SatışTutarıVergili { get; set; }
        public double? SatışIadeMiktarı { get; set; }
        public double? SatışIadeTutarı { get; set; }
        public double? SatışIadeTutarıVergili { get; set; }
        public double? SatışNetMiktarı { get; set; }
        public double? SatışNetTutarı { get; set; }
        public double? SatışNetTutarıVergili { get; set; }
    }
}
