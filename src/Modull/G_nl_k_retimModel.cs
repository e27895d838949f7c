/*
 * Holds one daily production row: shift, date with separate year, month and day parts, time as
 * text, movement kind texts, work order, document series, number and date, user, entry and exit
 * warehouses, responsibility centre, stock, actual and planned quantities, difference and unit.
 * Yıl, Ay and Gün are stored values and are not derived from Tarih inside the class.
 */
using System;

namespace DranoTor.Modull
{
    public class GünlükÜretimModel
    {
        public string Vardiya { get; set; }
        public DateTime? Tarih { get; set; }
        public int? Yıl { get; set; }
        public int? Ay { get; set; }
        public int? Gün { get; set; }
        public string Saat { get; set; }
        public string ÜretimTüketim { get; set; }
        public string Normalİade { get; set; }
        public string İşEmri { get; set; }
        public string EvrakSeri { get; set; }
        public int? EvrakSıra { get; set; }
        public DateTime? EvrakTarih { get; set; }
        public string Kullanıcı { get; set; }
        public int? GirişDepoKodu { get; set; }
        public string GirişDepoAdı { get; set; }
        /// <summary>
        /// Unlike GirişDepoKodu, this code is a plain int, so it defaults to 0 and cannot hold
        /// null.
        /// </summary>
        public int ÇıkışDepoKodu { get; set; }
        public string ÇıkışDepoAdı { get; set; }
        public string SorumlulukMerkeziKodu { get; set; }
        public string SorumlulukMerkeziAdı { get; set; }
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public double? GerçekleşenMiktar { get; set; }
        public double? PlanlananMiktar { get; set; }
        /// <summary>
        /// Fark is stored as given; nothing here computes it from GerçekleşenMiktar and
        /// PlanlananMiktar.
        /// </summary>
        public double? Fark { get; set; }
        public string Birim { get; set; }
    }
}
