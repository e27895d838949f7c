/*
 * Holds one report row of text fields plus nullable doubles for a price, a total and ten numbered
 * Depo columns, with no logic. Because the numbers are nullable, a row can tell an absent figure
 * apart from zero. StokAlimRaporu declares many of the same names as non-nullable doubles, so
 * copying from this type into that one needs a rule for null, such as ?? 0.
 */
namespace DranoTor.Modull
{
    public class StokAlimDetayliRaporuModel
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public string AnaGrupKodu { get; set; }
        public string AnaGrupAdı { get; set; }
        public string AltGrupKodu { get; set; }
        public string AltGrupAdı { get; set; }
        public string Cinsi { get; set; }
        public string Kalinlik { get; set; }
        public string Ebat { get; set; }
        public string Boy { get; set; }
        public string Ana_Grup { get; set; }
        public string Alt_Grup { get; set; }
        public string Kalite { get; set; }
        public string Renk { get; set; }
        public string Model { get; set; }
        public string Kategori { get; set; }
        /// <summary>
        /// Names with non-ASCII letters such as Ö, ı and ş are valid C# identifiers, and anything
        /// that matches by name needs them spelled exactly.
        /// </summary>
        public string Özel { get; set; }
        public string Birim { get; set; }
        public double? SatışFiyatı { get; set; }
        public string ParaBirimi { get; set; }
        public double? TümDepolar { get; set; }
        public double? Depo1 { get; set; }
        public double? Depo2 { get; set; }
        public double? Depo3 { get; set; }
        public double? Depo4 { get; set; }
        public double? Depo5 { get; set; }
        public double? Depo6 { get; set; }
        public double? Depo7 { get; set; }
        public double? Depo8 { get; set; }
        public double? Depo9 { get; set; }
        public double? Depo10 { get; set; }
        public string Birim1 { get; set; }

    }
}
