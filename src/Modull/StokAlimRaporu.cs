/*
 * Holds one report row: text descriptors, non-nullable doubles for TümDepolar, Depo1 to Depo10 and
 * SatışFiyatı, and a list of StokAlimRaporuDetay entries. The doubles default to 0, so an unset
 * depot column cannot be told apart from a real zero.
 */
using System.Collections.Generic;

namespace DranoTor.Modull
{
    public class StokAlimRaporu
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public string Cinsi { get; set; }
        public string AnaGrupKodu { get; set; }
        public string AnaGrupAdı { get; set; }
        public string AltGrupKodu { get; set; }
        public string AltGrupAdı { get; set; }
        public double TümDepolar { get; set; }
        public double Depo1 { get; set; }
        public double Depo2 { get; set; }
        public double Depo3 { get; set; }
        public double Depo4 { get; set; }
        public double Depo5 { get; set; }
        public double Depo6 { get; set; }
        public double Depo7 { get; set; }
        public double Depo8 { get; set; }
        public double Depo9 { get; set; }
        public double Depo10 { get; set; }
        public string Birim { get; set; }
        public double SatışFiyatı { get; set; }
        public string ParaBirimi { get; set; }
        /// <summary>
        /// Not initialised, so it is null until a caller assigns a list; check it before iterating.
        /// </summary>
        public List<StokAlimRaporuDetay> Alımlar { get; set; }
    }
}
