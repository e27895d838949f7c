/*
 * Describes one purchase-invoice line with party, document, quantity, price, tax, total, currency,
 * rate and date fields.
 */
using System;

namespace DranoTor.Modull
{
    public class AlisFaturalariGetirModel
    {

        public string CariKodu { get; set; }
        public string CariAdi { get; set; }
        public string Aciklama { get; set; }
        public string Seri { get; set; }
        /// <summary>
        /// The numeric and date fields are nullable, so an absent value stays null instead of
        /// reading as zero or DateTime.MinValue.
        /// </summary>
        public int? Sira { get; set; }
        public string BelgeNo { get; set; }
        public double? Miktar { get; set; }
        public double? BirimFiyat { get; set; }
        public double? AraToplam { get; set; }
        public double? Iskonto { get; set; }
        public double? Vergi { get; set; }
        public double? Toplam { get; set; }
        /// <summary>
        /// EvrakToplam sits beside the line's own Toplam, and this type derives neither from the
        /// other.
        /// </summary>
        public double? EvrakToplam { get; set; }
        public string ParaBirimi { get; set; }
        public double? Kur { get; set; }
        public DateTime? Tarih { get; set; }
        public DateTime? VadeTarihi { get; set; }

    }
}
