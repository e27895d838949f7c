/*
 * Holds one detail row of mixed text and integer fields, with no logic. Some names appear twice in
 * different forms, such as EvrakSira (int?) and EvrakSıra (string), or CariAdi and CariAdı. These
 * are separate slots that have to be set individually. Miktar, KalanMiktar and TamamlananMiktar
 * are int, so fractional quantities cannot be held.
 */
namespace DranoTor.Modull
{
    public class StokAyrintiClass
    {
        public string StokKodu { get; set; }
        public string CariAdi { get; set; }
        public string Tutar { get; set; }
        public int Miktar { get; set; }
        public int Tip { get; set; }
        public string StokAdi { get; set; }
        public string EvrakTip { get; set; }
        public int? EvrakSira { get; set; }
        public string BirimFiyati { get; set; }
        public int KalanMiktar { get; set; }
        public int TamamlananMiktar { get; set; }
        public string GuidDegeri { get; set; }
        public string EvrakNumarasi { get; set; }
        public string EvrakAdi { get; set; }
        public string EvrakSıra { get; set; }
        public string EvrakSeri { get; set; }
        public string Tarih { get; set; }
        public string CariKodu { get; set; }
        public string CariAdı { get; set; }
        public string SiparişTürü { get; set; }
    }
}
