/*
 * Carries many loosely related values in one mutable class, with public get/set properties and no
 * logic or validation. Several names appear more than once in different casings, such as
 * EvrakSeri/EVRAKSERI, EvrakSira/EVRAKSIRA, DovizCinsi/DOVIZCINSI and DepoAdi/DEPOADI/depoAdi. C#
 * treats each of these as a separate member, so setting one leaves the others at their defaults.
 * Numeric-looking types are mixed: EvrakSira and EVRAKSIRA are int, BIRIM1 to BIRIM4 are double
 * and MIKTAR is a nullable long, while amounts such as SiparisToplami, SIPARISNETTUTARI and TUTAR
 * are strings.
 */
namespace DranoTor.Modull
{
    public class SprModell
    {
        public string EvrakSeri { get; set; }
        public int EvrakSira { get; set; }
        public string CariKod { get; set; }
        public string CariUnvan { get; set; }
        public string DepoId { get; set; }
        public string DepoAdi { get; set; }
        public string CariID { get; set; }
        public string DovizCinsi { get; set; }
        /// <summary>
        /// Kept as a string, like DOVIZKURU, so any rate arithmetic needs parsing with a culture
        /// that matches how the text was written.
        /// </summary>
        public string DovizKuru { get;  set; }
        public string Tarih { get; set; }
        public string Personel { get; set; }
        public string SorumluMerkezi { get; set; }
        public string BelgeNo { get; set; }
        public string OdemePlani { get; set; }
        public string FirmaAdi { get; set; }
        public string FirmaNo { get; set; }
        public string SiparisToplami { get; set; }
        public int EklemeID { get; set; }
        public int depoID { get; set; }
        public string depoAdi { get; set; }
        public string MasrafKodu { get; set; }
        public string MasrafAdi { get; set; }
        public string AnaGrupAdi { get; set; }
        public string AnaGrupKodu { get; set; }
        public string CariGrupAdi { get; set; }
        public string CariGrupKodu { get; set; }
        public string AltGrupAdi { get; set; }
        public string AltGrupKodu { get; set; }
        public string  ISIM { get; set; }
        public string KOD { get; set; }
        public string BARKOD { get; set; }
        /// <summary>
        /// BIRIM1 through BIRIM4 are plain doubles, so an unset value reads as 0 rather than null.
        /// </summary>
        public double BIRIM1 { get; set; }
        public double BIRIM2 { get; set; }
        public double BIRIM3 { get; set; }
        public double BIRIM4 { get; set; }
        public string BIRIMAD { get; set; }
        public string som_isim { get; set; }
        public string som_kod { get; set; }
        public string cari_per_adi { get; set; }
        public string cari_per_soyadi { get; set; }

        public string SIPARISTARIHI { get; set; }
        public string EVRAKSERI { get; set; }
        public int EVRAKSIRA { get; set; }
        public string FIRMAADI { get; set; }
        public string SIPARISNETTUTARI { get; set; }
        public string MUSTERIKODU { get; set; }
        public string CARIADI { get; set; }
        public string DOVIZCINSI { get; set; }
        public string DOVIZKURU { get; set; }
        public int ODEMEPLAN { get; set; }
        public string DEPOADI { get; set; }
        public string DEPONO { get; set; }
        public string FIRMANO { get; set; }
        /// <summary>
        /// Nullable, so a missing value stays null rather than 0; being a long, it cannot hold
        /// fractional quantities.
        /// </summary>
        public long? MIKTAR { get; set; }
        public string TUTAR { get; set; }
        public string STOKADI { get; set; }
        public string BIRIMFIYAT { get; set; }
        public string  STOKKOD { get; set; }
        public string SIPARISGUID { get; set; }

        public string EvrakTip { get; set; }
        public string cari_per_kod { get; set; }

        public string Adi { get; set; }
        public string Renk { get; set; }
        public string Beden { get; set; }
        public string Barkod { get; set; }
        public string BedenNumarasi { get; set; }
        public string BedenBarkod { get; set; }

    }
}
