/*
 * Holds one stock row of a sales report: shared product fields followed by quantity and amount
 * pairs for ten fixed warehouse slots. Every figure is a nullable double, so an absent value stays
 * null rather than 0. The class holds no mapping from slot numbers to warehouse codes.
 */
namespace DranoTor.Modull
{
    public class DepoBazliSatisRaporuModel
    {
        //Ortak alanlar
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public string AnaGrupKodu { get; set; }
        public string AnaGrupAdı { get; set; }
        public string AltGrupKodu { get; set; }
        public string AltGrupAdı { get; set; }
        public double? SatışFiyatı { get; set; }
        public string ParaBirimi { get; set; }
        /// <summary>
        /// The overall totals are stored values; they are not summed from the ten slots, and
        /// nothing here keeps them in step.
        /// </summary>
        public double? ToplamSatışMiktarı { get; set; }
        public double? ToplamSatışTutarı { get; set; }
        public string Birim { get; set; }

        //Depolara göre toplanmış miktar ve tutarlar
        public double? Depo1SatışMiktarı { get; set; }
        public double? Depo1SatışTutarı { get; set; }
        public double? Depo2SatışMiktarı { get; set; }
        public double? Depo2SatışTutarı { get; set; }
        public double? Depo3SatışMiktarı { get; set; }
        public double? Depo3SatışTutarı { get; set; }
        public double? Depo4SatışMiktarı { get; set; }
        public double? Depo4SatışTutarı { get; set; }
        public double? Depo5SatışMiktarı { get; set; }
        public double? Depo5SatışTutarı { get; set; }
        public double? Depo6SatışMiktarı { get; set; }
        public double? Depo6SatışTutarı { get; set; }
        public double? Depo7SatışMiktarı { get; set; }
        public double? Depo7SatışTutarı { get; set; }
        public double? Depo8SatışMiktarı { get; set; }
        public double? Depo8SatışTutarı { get; set; }
        public double? Depo9SatışMiktarı { get; set; }
        public double? Depo9SatışTutarı { get; set; }
        public double? Depo10SatışMiktarı { get; set; }
        public double? Depo10SatışTutarı { get; set; }
    }
}
