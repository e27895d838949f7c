/*
 * Holds report rows in two levels: RaporFatura is one flat class with document fields, a block of
 * sck_ fields and invoice-line fields, and it can carry a list of RaporFaturaDetay rows with
 * stock, lot, quantity, unit and amount. Every value is a string, so any number or date formatting
 * happens before assignment. DisplayName attributes supply labels to consumers that read component
 * metadata.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace DranoTor.Modull
{
    public class RaporFatura
    {
        public string cha_Guid { get; set; }
        [DisplayName("BelgeNo")]
        public string BelgeNo { get; set; }
        [DisplayName("Seri")]
        public string SeriSira { get; set; }
        [DisplayName("Vade")]
        public string Vade { get; set; }
        [DisplayName("Meblağ")]
        public string Meblag { get; set; }
        [DisplayName("Kalan")]
        public string Kalan { get; set; }
        [DisplayName("P.B.")]
        public string PB { get; set; }
        /// <summary>
        /// Risk is labelled Detay, not Risk, wherever DisplayName is read, and Risk_UPB has no
        /// label at all.
        /// </summary>
        [DisplayName("Detay")]
        public string Risk { get; set; }
        public string Risk_UPB { get; set; }
        /// <summary>
        /// The sck_ fields carry no DisplayName, so metadata-driven views show their raw names.
        /// </summary>
        public string sck_odenen { get; set; }
        public string sck_refno { get; set; }
        public string sck_no { get; set; }
        public string sck_tutar { get; set; }
        public string sck_vade { get; set; }
        public string sck_tip { get; set; }
        public string sck_imza { get; set; }

        //Burası Fatura
        public string Tarih { get; set; }
        public string StokAdi { get; set; }
        public string BirimFiyat { get; set; }
        public string Miktar { get; set; }
        public string Birim { get; set; }
        public string Tutar { get; set; }
        public string İskonto { get; set; }
        public string SiparisMiktar { get; set; }
        public string TeslimMiktar { get; set; }
        public string KalanMiktar { get; set; }
        /// <summary>
        /// The list is not created here, so it is null until assigned.
        /// </summary>
        public List<RaporFaturaDetay> RaporFaturaDetayListesi { get; set; }
    }

    /// <summary>
    /// One detail line under a RaporFatura; it holds no reference back to its parent row.
    /// </summary>
    public class RaporFaturaDetay
    {
        [DisplayName("Stok Kodu")]
        public string StokKodu { get; set; }
        [DisplayName("Stok Adı")]
        public string StokAdi { get; set; }
        [DisplayName("Parti Kodu")]
        public string PartiKodu { get; set; }
        [DisplayName("Miktar")]
        public string Miktar { get; set; }
        [DisplayName("Birim")]
        public string Birim { get; set; }
        [DisplayName("Tutar")]
        public string Tutar { get; set; }
    }
}
