/*
 * Defines a second sqlite-net settings row with a narrower set of the same property names as Ayar,
 * covering service address, user, selected party, stock, warehouse, cash, bank, printer and
 * feature entries. It lacks Ayar's Port, the Login_ prefixed fields, AutoLogin, Demo and the
 * location and tax-office fields, so copying between the two types by name carries only the shared
 * members. As in Ayar, most values are strings. Only ID, Vergi, Defaultdepoid, the two nullable
 * warehouse IDs and Aktif are typed.
 */
using SQLite;
using System;

namespace DranoTor.Modull
{
    public class Ayar2
    {
        /// <summary>
        /// The key is an auto-increment integer assigned by SQLite on insert, so rows are not
        /// identified by any of the text fields.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string WebService { get; set; }
        public string VeriTabaniYolu { get; set; }
        public string KullanicAdi { get; set; }
        public string Sifre { get; set; }
        public string CariAdi { get; set; }
        public string CariKodu { get; set; }
        public string CariTelefon { get; set; }
        public string CariBakiye { get; set; }
        public string SorM_Adi { get; set; }
        public string SorM_Kodu { get; set; }
        public string Personel_Adi { get; set; }
        public string Personel_Kodu { get; set; }
        public string BirimFiyati { get; set; }
        /// <summary>
        /// BirimFiyati and BirimFiyatiAlis are separate price strings, and neither is derived from
        /// the other.
        /// </summary>
        public string BirimFiyatiAlis { get; set; }
        public string Barkodu { get; set; }
        public string StokAdi { get; set; }
        public string StokKodu { get; set; }
        public string Birim { get; set; }
        public int Vergi { get; set; }
        /// <summary>
        /// The nullable warehouse IDs record "no warehouse chosen" as null, while Defaultdepoid
        /// falls back to 0.
        /// </summary>
        public int? depoID { get; set; }
        public string depoAdi { get; set; }
        public int? depoID2 { get; set; }
        public string depoAdi2 { get; set; }
        public int Defaultdepoid { get; set; }
        public string OdemePlani { get; set; }
        public string Kasa_Adi { get; set; }
        public string Kasa_Kodu { get; set; }
        public string DovizKur { get; set; }
        public string DOVIZCINSI1 { get; set; }
        public string DOVIZCINSI2 { get; set; }
        public string DOVIZCINSI3 { get; set; }
        public string Paketler { get; set; }
        public string Banka_Adi { get; set; }
        public string Banka_Kodu { get; set; }
        public string Banka_DovizKur { get; set; }
        public string musteriAdi { get; set; }
        public string sayfa_adi { get; set; }
        public string Irsaliyemi { get; set; }
        public string login_kul_adi { get; set; }
        public string login_sifre { get; set; }
        public string YaziciAdi { get; set; }
        public string YaziciIP { get; set; }
        public string DepoNo { get; set; }
        public string SorumlulukMerkezi { get; set; }
        public string ProjeKodu { get; set; }
        public string Plasiyer { get; set; }
        public string TerminalSeri { get; set; }
        public string Online { get; set; }
        public string OnlineKod { get; set; }
        public string Sayim { get; set; }
        public string Satis { get; set; }
        public string SatinAlma { get; set; }
        public string Etiket { get; set; }
        public string Tekstil { get; set; }
        public string Finans { get; set; }
        public string UretimDepo { get; set; }
        public string StokBilgisi { get; set; }
        public string SiparisDurumu { get; set; }
        public string Raporlar { get; set; }
        public string StokEkle { get; set; }
        public string Fiyatlar { get; set; }
        public string Ziyaret { get; set; }
        public string CariEkle { get; set; }
        /// <summary>
        /// Aktif can be null, so a reader must handle the unset case apart from false.
        /// </summary>
        public Boolean? Aktif { get; set; }
        public string KullaniciMail { get; set; }
        public string DepocuMail { get; set; }
        public string YoneticiMail { get; set; }

        /// <summary>
        /// The selection pairs keep ID and name as text under the same names as in Ayar, so values
        /// can be copied field by field.
        /// </summary>
        public string EvraSecimiID { get; set; }
        public string EvraSecimiAdi { get; set; }
        public string HareketSecimiID { get; set; }
        public string HareketSecimiAdi { get; set; }
        public string DepoSecimiID { get; set; }
        public string DepoSecimiAdi { get; set; }
    }
}
