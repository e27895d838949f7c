/*
 * Defines a flat row type that sqlite-net maps to a local SQLite table, with one auto-numbered
 * integer key and public get/set properties but no logic. Apart from Tutar (double), ID and depoID
 * (int) and EkleyenSayfa (enum), every property is a string, including prices, quantities,
 * discounts and dates. Callers therefore have to parse those values before doing arithmetic, and
 * sorting them as text does not give numeric or chronological order.
 */
using SQLite;

namespace DranoTor.Modull
{
    public class Siparis_Model
    {
        public string PartiKodu { get; set; }
        public string LotNo { get; set; }
        public string StokAdi { get; set; }
        public string StokKodu { get; set; }
        public string BarkodNo { get; set; }
        public string BirimFiyati { get; set; }
        public string VergiOrani { get; set; }
        public string SiparisGuid { get; set; }
        public string KullaniciAdi { get; set; }
        public double Tutar { get; set; }
        public string MusteriKod { get; set; }
        public string CariKod { get; set; }
        public string UrunAdi { get; set; }
        public string Fiyat { get; set; }
        public string BirimAdi { get; set; }
        public string KayitTarihi { get; set; }
        public string EvrakSeri { get; set; }
        public string Iskonto { get; set; }
        public string EvrakSira { get; set; }
        public string SatirNo { get; set; }
        public string SiparisTutar { get; set; }
        public string DepoNumarasi { get; set; }
        public string SiparisTipi { get; set; }
        public string Barkod { get; set; }
        /// <summary>
        /// sqlite-net fills ID from the row id SQLite generates on insert, so an instance built in
        /// memory keeps 0 until it is saved.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int depoID { get; set; }
        public string depoAdi { get; set; }
        public string veriTabaniYolu { get; set; }
        public string databaseAdi { get; set; }
        public string user { get; set; }
        public string sifre { get; set; }
        public string listedeki_satir_sayisi_toplam_tutar { get; set; }
        public string BirimFiyatiAlis { get; set; }
        public string CariAdi { get; set; }
        public string PlasiyerAdi { get; set; }
        public string OdemeTipi { get; set; }
        public string Miktar { get; set; }
        public string Tarih { get; set; }
        public string Birim { get; set; }
        /// <summary>
        /// Enum-typed, so sqlite-net stores it as the enum's underlying integer value unless the
        /// enum is marked to be stored as text.
        /// </summary>
        public Enums.EkleyenSayfa EkleyenSayfa { get; set; }
    }
}
