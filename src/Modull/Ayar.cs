/*
 * Defines the settings row that sqlite-net stores in a local table, with connection details, login
 * credentials, and the selected party, stock, warehouse, cash, bank, printer and report choices in
 * one wide record. Most values, including prices, rates, balances and feature entries, are
 * strings, so any numeric or yes/no meaning depends on how callers format and compare the text.
 * Value-type members such as Vergi, Defaultdepoid, CARISATISFIYATKODU and the two DateTime fields
 * always hold a value. depoID, depoID2 and Aktif are nullable and can stay unset.
 */
using SQLite;
using System;

namespace DranoTor.Modull
{
    public class Ayar
    {
        /// <summary>
        /// ID is the sqlite-net primary key. With AutoIncrement, SQLite assigns it on insert and
        /// sqlite-net writes the new value back into the object, so a fresh Ayar need not set it.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string WebService { get; set; }

        public string VeriTabaniYolu { get; set; }
        public string Port { get; set; }
        public string login_kul_adi { get; set; }
        public string login_sifre { get; set; }
        /// <summary>
        /// The Login_ prefixed group repeats the database path, port, user name and password
        /// fields, so two separate sets of connection values can be held side by side. Nothing in
        /// this type copies one set into the other.
        /// </summary>
        public string Login_VeriTabaniYolu { get; set; }
        public string Login_Port { get; set; }
        public string Login_login_kul_adi { get; set; }
        public string Login_login_sifre { get; set; }
        public string KullanicAdi { get; set; }
        public string Sifre { get; set; }
        /// <summary>
        /// AutoLogin and Demo are plain bool, so a row that never set them reads false.
        /// </summary>
        public bool AutoLogin { get; set; }
        public bool Demo { get; set; }
        public string CariAdi { get; set; }
        public string CariKodu { get; set; }
        public string CariTelefon { get; set; }
        public string CariBakiye { get; set; }
        public string SorM_Adi { get; set; }
        public string SorM_Kodu { get; set; }
        public string Satır { get; set; }
        public string ParaBirimi { get; set; }
        public string Personel_Adi { get; set; }
        public string Personel_Soyadi { get; set; }
        public string Personel_Kodu { get; set; }
        public string BirimFiyati { get; set; }
        public string Barkodu { get; set; }
        public string PartiKodu { get; set; }
        public string LotNo { get; set; }
        public string Miktar { get; set; }
        public string StokAdi { get; set; }
        public string StokKodu { get; set; }
        public string Birim { get; set; }
        /// <summary>
        /// Vergi is an int, unlike the text stock fields beside it, so it holds only whole values
        /// and defaults to 0.
        /// </summary>
        public int Vergi { get; set; }
        /// <summary>
        /// depoID is nullable, so an unselected warehouse reads null, while Defaultdepoid is a
        /// plain int and reads 0 when unset.
        /// </summary>
        public int? depoID { get; set; }
        public string depoAdi { get; set; }
        public string MasrafAdi { get; set; }
        public string MasrafKodu { get; set; }

        public string AnaGrupAdi { get; set; }
        public string AnaGrupKodu { get; set; }
        public string CariGrupAdi { get; set; }
        public string CariGrupKodu { get; set; }
        public string AltGrupAdi { get; set; }
        public string AltGrupKodu { get; set; }
        public int Defaultdepoid { get; set; }
        public string Kasa_Adi { get; set; }
        public string Kasa_Kodu { get; set; }
        /// <summary>
        /// DovizKur and Banka_DovizKur are text, so a rate must be parsed before use, and the
        /// result depends on the decimal separator in the string.
        /// </summary>
        public string DovizKur { get; set; }
        public string Paketler { get; set; }
        public string Banka_Adi { get; set; }
        public string Banka_Kodu { get; set; }
        public string Banka_DovizKur { get; set; }
        public string sayfa_adi { get; set; }
        public string Irsaliyemi { get; set; }
        public string YaziciAdi { get; set; }
        public string YaziciIP { get; set; }
        public string DepoNo { get; set; }
        public string SorumlulukMerkezi { get; set; }
        public string ProjeKodu { get; set; }
        public string Plasiyer { get; set; }
        public string TerminalSeri { get; set; }
        public string Online { get; set; }
        public string OnlineKod { get; set; }
        /// <summary>
        /// Feature entries such as Sayim, Satis, SatinAlma, Etiket, Tekstil, Finans, UretimDepo and
        /// StokBilgisi are strings rather than bool, and this type does not fix their allowed
        /// values.
        /// </summary>
        public string Sayim { get; set; }
        public string Satis { get; set; }
        public string SatinAlma { get; set; }
        public string Etiket { get; set; }
        public string Tekstil { get; set; }
        public string Finans { get; set; }
        public string UretimDepo { get; set; }
        public string StokBilgisi { get; set; }

        public string TemsilciAdi { get; set; }
        public string TemsilciSoyadi { get; set; }
        public string TemsilciKodu { get; set; }

        /// <summary>
        /// The per-currency balances are stored as separate strings beside CariBakiye, with no
        /// computed link between them.
        /// </summary>
        public string TL_Bakiye { get; set; }
        public string USD_Bakiye { get; set; }
        public string EUR_Bakiye { get; set; }
        public string OdemePlaniAdi { get; set; }
        public string OdemePlaniKodu { get; set; }
        public string OdemePlaniNo { get; set; }
        public string OdemePlaniOrtGun { get; set; }
        public string CARIIL { get; set; }
        public string CARIILCE { get; set; }
        /// <summary>
        /// CARISATISFIYATKODU is a plain int and reads 0 when not assigned.
        /// </summary>
        public int CARISATISFIYATKODU { get; set; }
        /// <summary>
        /// Tarih is text, while BaslamaTarihi and BitisTarihi are DateTime values that default to
        /// DateTime.MinValue when unset. Nothing here makes the end date follow the start.
        /// </summary>
        public string Tarih { get; set; }

        public string BolgeKodu { get; set; }
        public string BolgeAdi { get; set; }

        public DateTime BaslamaTarihi { get; set; }
        public DateTime BitisTarihi { get; set; }

        public string BirimFiyatiAlis { get; set; }

        /// <summary>
        /// The three DOVIZCINSI entries are independent strings, with no ordering or uniqueness
        /// enforced among them.
        /// </summary>
        public string DOVIZCINSI1 { get; set; }
        public string DOVIZCINSI2 { get; set; }
        public string DOVIZCINSI3 { get; set; }
        public string musteriAdi { get; set; }
        public string SiparisDurumu { get; set; }
        public string Raporlar { get; set; }
        public string StokEkle { get; set; }
        public string Fiyatlar { get; set; }
        public string Ziyaret { get; set; }
        public string CariEkle { get; set; }
        /// <summary>
        /// Aktif is a nullable Boolean, giving three states: true, false and not yet set.
        /// </summary>
        public Boolean? Aktif { get; set; }
        public string KullaniciMail { get; set; }
        public string DepocuMail { get; set; }
        public string YoneticiMail { get; set; }

        /// <summary>
        /// Each selection is stored as an ID and a name, both strings, and nothing ties the two
        /// together if only one is updated.
        /// </summary>
        public string EvraSecimiID { get; set; }
        public string EvraSecimiAdi { get; set; }
        public string HareketSecimiID { get; set; }
        public string HareketSecimiAdi { get; set; }
        public string DepoSecimiID { get; set; }
        public string DepoSecimiAdi { get; set; }
        /// <summary>
        /// depoID2 and depoAdi2 hold a second warehouse choice next to depoID and depoAdi, using
        /// the same nullable-ID convention.
        /// </summary>
        public int? depoID2 { get; set; }
        public string depoAdi2 { get; set; }

        public string OdemePlani { get; set; }
        /// <summary>
        /// District, province, country and tax office each follow the same code-plus-name pattern
        /// as text.
        /// </summary>
        public string Ilce_Kodu { get; set; }
        public string Ilce_Adi { get; set; }
        public string Il_Kodu { get; set; }
        public string Il_Adi { get; set; }
        public string Ulke_Kodu { get; set; }
        public string Ulke_Adi { get; set; }
        public string VergiDairesi_Kodu { get; set; }
        public string VergiDairesi_Adi { get; set; }
    }
}
