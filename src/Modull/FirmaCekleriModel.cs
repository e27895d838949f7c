/*
 * Holds one row with a nullable due date, bank code and name, location code and name, a nullable
 * amount and a currency text.
 */
using System;

namespace DranoTor.Modull
{
    public class FirmaCekleriModel
    {
        public DateTime? Vade_Tarihi { get; set; }
        public string BankaKodu { get; set; }
        public string Bankası { get; set; }
        public string NeredeKodu { get; set; }
        public string Nerede { get; set; }
        public double? Tutar { get; set; }
        public string Döviz_Cinsi { get; set; }
    }
}
