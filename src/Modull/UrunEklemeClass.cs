/*
 * Holds one entry's values, with no logic. Most numbers, including BirimFiyat, Tutar, Miktar,
 * VergiOrani and Iskonto, are strings and need parsing before arithmetic. Birim is a byte limited
 * to 0–255, and BirimAdi holds text separately from it.
 */
using System;

namespace DranoTor.Modull
{
    public class UrunEklemeClass
    {
        public string BirimFiyat { get; set; }
        public string KullaniciAdi { get; set; }
        public string Tutar { get; set; }
        public string MusteriKod { get; set; }
        public string StokKodu { get; set; }
        /// <summary>
        /// Non-nullable, so an unset KayitTarihi is DateTime.MinValue, whereas Tarih can be null.
        /// </summary>
        public DateTime KayitTarihi { get; set; }
        public DateTime? Tarih { get; set; }
        public byte Birim { get; set; }
        public string UrunAdi { get; set; }
        public string Miktar { get; set; }
        public string Fiyat { get; set; }
        public string BirimAdi { get; set; }
        public string VergiOrani { get; set; }
        public string EvrakSeri { get; set; }
        public string Iskonto { get; set; }
        public string EvrakSira { get; set; }
        public string BelgeNo { get; set; }
        public string SatirNo { get; set; }
        public string PlasiyerKodu { get; set; }
        public string SiparisTutar { get; set; }
        public string Barkod { get; set; }
        public int ID { get; set; }
        public string StokAdi { get; set; }

    }
}
