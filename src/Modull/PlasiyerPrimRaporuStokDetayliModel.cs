/*
 * Holds one dated salesperson-and-stock row with sales amount, bonus amount and stock quantity;
 * Tarih is non-nullable, so it reads as DateTime.MinValue when unset.
 */
using System;

namespace DranoTor.Modull
{
  public  class PlasiyerPrimRaporuStokDetayliModel
    {
        public DateTime Tarih { get; set; }
        public string PlasiyerKodu { get; set; }
        public string PlasiyerAdı { get; set; }
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public double? SatışTutarı { get; set; }
        public double? PrimTutarı { get; set; }
        public double? StokMiktar { get; set; }
    }
}
