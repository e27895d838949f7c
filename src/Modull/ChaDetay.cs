/*
 * Holds one current-account document row with quantities, unit price, subtotal, discount, tax,
 * totals, used and remaining amounts, currency, rate, dates and a document number. The class has
 * no logic, so no total is derived from the others here.
 */
namespace DranoTor.Modull
{
    using System;
    using System.ComponentModel;

    public class ChaDetay
    {
        //Burası Cari Detay Aç Çık Sipariş Teklif
        public string EvrakTip { get; set; }
        public string CariKodu { get; set; }
        public string CariAdi { get; set; }
        /// <summary>
        /// DisplayName gives a label to consumers that read System.ComponentModel metadata, such as
        /// generated grid columns. Members without it, like EvrakTip, Seri, Sira or Tarih, show
        /// their property names there.
        /// </summary>
        [DisplayName("Açıklama")]
        public string Aciklama { get; set; }
        public string Seri { get; set; }
        public int Sira { get; set; }
        [DisplayName("Miktar")]
        public double Miktar { get; set; }
        [DisplayName("Birim Fiyatı")]
        public double BirimFiyat { get; set; }
        [DisplayName("Ara Toplam")]
        public double AraToplam { get; set; }
        [DisplayName("İskonto")]
        public double Iskonto { get; set; }
        [DisplayName("Vergi")]
        public double Vergi { get; set; }
        [DisplayName("Toplam")]
        public double Toplam { get; set; }
        [DisplayName("Meblag")]
        public double Meblag { get; set; }
        [DisplayName("Kullanılan Meblag")]
        public double KullanilanMeblag { get; set; }
        [DisplayName("Kalan Meblag")]
        public double KalanMeblag { get; set; }
        public string ParaBirimi { get; set; }
        public DateTime Tarih { get; set; }
        public DateTime VadeTarihi { get; set; }
        /// <summary>
        /// Kur is a plain double with no link to ParaBirimi in this class, and nothing here
        /// converts amounts by it.
        /// </summary>
        public double Kur { get; set; }
        [DisplayName("Belge No")]
        public string BelgeNo { get; set; }
    }
}
