/*
 * Holds one line with a nullable document number and date but non-nullable double quantities and
 * amounts, so unset doubles read as 0. Tutar is stored as given and is not computed from
 * PlanlananMiktar and BirimFiyat.
 */
using System;

namespace DranoTor.Modull
{
    public class TeklifModel
    {
        public int? EvrakSıra { get; set; }
        public string EvrakSeri { get; set; }
        public DateTime? Tarih { get; set; }
        public string CariKodu { get; set; }
        public string CariAdı { get; set; }
        public string SiparişTürü { get; set; }
        public double PlanlananMiktar { get; set; }
        public double TeslimMiktar { get; set; }
        public double BirimFiyat { get; set; }
        public double Tutar { get; set; }
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
    }
}
