/*
 * Holds planned order data in two shapes: PlanliClass is a wide order-line row with company,
 * document, customer, quantities, amount, dates, warehouse, status texts, currency and payment
 * plan, and PlanliModel is a short summary with text date and total plus an EklemeID. Nothing here
 * converts one into the other.
 */
using System;

namespace DranoTor.Modull
{
    public class PlanliClass
    {
        public string SiparisGuid { get; set; }
        public string FirmaAdi { get; set; }
        public string FirmaNo { get; set; }
        public DateTime? SiparisTarihi { get; set; }
        public string EvrakSeri { get; set; }
        public int EvrakSira { get; set; }
        public string TalepMiTeminMi { get; set; }
        public string SiparisCinsi1 { get; set; }
        public string MusteriKodu { get; set; }
        public string CariAdi { get; set; }
        /// <summary>
        /// Order and delivery quantities are ints while EvrakKalanMiktar is a string, so arithmetic
        /// on the remaining quantity must parse it first.
        /// </summary>
        public int SiparisMiktari { get; set; }
        public int TeslimMiktari { get; set; }
        public double SiparisTutari { get; set; }
        public string EvrakKalanMiktar { get; set; }
        /// <summary>
        /// SiparisTeslimTarihi is non-nullable, unlike SiparisTarihi, so an unset value reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime SiparisTeslimTarihi { get; set; }
        public int SatirNo { get; set; }
        public string CariSektorAdi { get; set; }
        public string CariGrupAdi { get; set; }
        public string CariBolgeAdi { get; set; }
        public string AcikMiKapaliMi { get; set; }
        public int DepoNumarasi { get; set; }
        public string DepoAdi { get; set; }
        public string SiparisCinsi2 { get; set; }
        public string SiparisDurumu { get; set; }
        public string CagrilabilirSiparisMi { get; set; }
        /// <summary>
        /// DovizCinsi is a byte code and OdemePlani an int; this class defines no meaning for their
        /// values.
        /// </summary>
        public byte DovizCinsi { get; set; }
        public double? DovizKuru { get; set; }
        public int OdemePlani { get; set; }
        public string BelgeNumarasi { get; set; }
    }

    /// <summary>
    /// Internal, so only code in the same assembly can use it; Tarih and SiparisToplami are text
    /// rather than date and number.
    /// </summary>
    internal class PlanliModel
    {
        public string Tarih { get; set; }
        public string EvrakSeri { get; set; }
        public int EvrakSira { get; set; }
        public string CariUnvan { get; set; }
        public string FirmaAdi { get; set; }
        public string SiparisToplami { get; set; }
        public int EklemeID { get; set; }
        public string DepoAdi { get; set; }
    }
}
