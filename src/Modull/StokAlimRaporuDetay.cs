/*
 * Holds one entry of StokAlimRaporu.Alımlar; Tutar is a stored value, not computed from Miktar and
 * AlışFiyatı.
 */
using System;

namespace DranoTor.Modull
{
    public class StokAlimRaporuDetay
    {
        public string CariKodu { get; set; }
        public string CariAdı { get; set; }
        public DateTime Tarih { get; set; }
        public double Miktar { get; set; }
        public double AlışFiyatı { get; set; }
        public double Tutar { get; set; }
    }
}
