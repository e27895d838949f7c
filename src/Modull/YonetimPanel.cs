/*
 * Holds a set of values, mostly as strings, with PaketSecim an int and Aktif a nullable bool.
 * Because Aktif is bool?, reading code has to handle null separately from false, for example with
 * Aktif == true or Aktif ?? false.
 */
namespace DranoTor.Modull
{
    public class YonetimPanel
    {
        public string DepoNo { get; set; }
        public string SorumlulukMerkezi { get; set; }
        public string ProjeKodu { get; set; }
        public string Plasiyer { get; set; }
        public string TerminalSeri { get; set; }
        public string OnlineKod { get; set; }
        public string Online { get; set; }
        public int PaketSecim { get; set; }
        public string MobilSecim { get; set; }
        public string Sayim { get; set; }
        public string Satis { get; set; }
        public bool? Aktif { get; set; }
        public string SatinAlma { get; set; }
        public string Etiket { get; set; }
        public string Tekstil { get; set; }
        public string Finans { get; set; }
        public string UretimDepo { get; set; }
        public string StokBilgisi { get; set; }
    }
}
