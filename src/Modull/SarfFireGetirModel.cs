/*
 * Holds one consumption row: date with year, month and a combined month-year text, stock, entry
 * and exit warehouses, project, responsibility centre, expense code, description, quantity, unit,
 * amount and currency. Yıl, Ay and AyYıl are stored values, not derived from Tarih here, and every
 * numeric and date field is nullable.
 */
using System;

namespace DranoTor.Modull
{
    public class SarfFireGetirModel
    {
        public DateTime? Tarih { get; set; }
        public int? Yıl { get; set; }
        public int? Ay { get; set; }
        public string AyYıl { get; set; }
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public int? GirişDepoKodu { get; set; }
        public string GirişDepoAdı { get; set; }
        public int? ÇıkışDepoKodu { get; set; }
        public string ÇıkışDepoAdı { get; set; }
        public string ProjeKodu { get; set; }
        public string ProjeAdı { get; set; }
        public string SrmMerkeziKodu { get; set; }
        public string SrmMerkeziAdı { get; set; }
        public string GiderKodu { get; set; }
        public string GiderAdı { get; set; }
        public string Açıklama { get; set; }
        public double? Miktar { get; set; }
        public string Birim { get; set; }
        public double? Tutar { get; set; }
        public string ParaBirimi { get; set; }





    }
}
