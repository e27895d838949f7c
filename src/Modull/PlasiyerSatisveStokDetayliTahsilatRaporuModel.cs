/*
 * Holds the same sales, return and net triples as the per-salesperson model, but each row is keyed
 * by salesperson and stock together.
 */
namespace DranoTor.Modull
{
    public class PlasiyerSatisveStokDetayliTahsilatRaporuModel
    {
        //Plasiyer Bilgileri
        public string PlasiyerKodu { get; set; }
        public string PlasiyerAdı { get; set; }

        //Stok Bilgileri
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }

        //Satış,iade bilgileri
        public double? SatışMiktarı { get; set; }
        public double? SatışTutarı { get; set; }
        public double? SatışTutarıVergili { get; set; }
        public double? SatışIadeMiktarı { get; set; }
        public double? SatışIadeTutarı { get; set; }
        public double? SatışIadeTutarıVergili { get; set; }
        /// <summary>
        /// Net values are stored as given, not derived from the sale and return fields, and all
        /// nine figures are nullable.
        /// </summary>
        public double? SatışNetMiktarı { get; set; }
        public double? SatışNetTutarı { get; set; }
        public double? SatışNetTutarıVergili { get; set; }
    }
}
