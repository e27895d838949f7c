/*
 * Serves as a wide, logic-free bag of public values that different queries can fill, and any given
 * use sets only some of them. Many names differ only by case or spelling, such as ID and Id,
 * StokKodu, STOKKODU and STOKKOD, Miktar and miktar, and EvrakSira and EvrakSiraNo. C# treats each
 * as a separate member, so a value written through one is not visible through another. Most
 * amounts, balances and quantities are strings, so callers parse them before doing arithmetic.
 */
using System;

namespace DranoTor.Modull
{
    public class VeriModel
    {
        /// <summary>
        /// The first five members are public fields rather than properties, so data binding and
        /// property-only serializers ignore them.
        /// </summary>
        public string TemsilciKodu;
        public string BolgeKodu;
        public string BolgeAdi;
        public string PersonelAdi;
        public string PersonelSoyadi;
        public string name { get; set; }
        public string Surname { get; set; }
        public Nullable<System.DateTime> RegisterDate { get; set; }
        public string CARIKODU { get; set; }
        public string CARIADI { get; set; }
        public string CARITELEFON { get; set; }
        public string BAKIYE { get; set; }
        public string TL_Bakiye { get; set; }
        public string USD_Bakiye { get; set; }
        public string EUR_Bakiye { get; set; }
        public string OdemePlaniAdi { get; set; }
        public string OdemePlaniKodu { get; set; }
        public string OdemePlaniOrtGun { get; set; }
        public string CARIIL { get; set; }
        public string CARIILCE { get; set; }
        public int CARISATISFIYATKODU { get; set; }
        public string StokAdi { get; set; }
        public string StokKodu { get; set; }
        public string Birim { get; set; }
        public int Vergi { get; set; }
        public string BarkodNo { get; set; }
        public string BirimFiyati { get; set; }
        /// <summary>
        /// Id is an int, while ID further down is a string; the two exist side by side as distinct
        /// members.
        /// </summary>
        public int Id { get; set; }
        public string KalanStok { get; set; }

        public string STOKISMI { get; set; }

        public string STOKBAKIYE { get; set; }

        public string STOKBARKODBIRIMI { get; set; }

        public string FIYAT { get; set; }
        public string EvrakSeriNo { get; set; }
        public int EvrakSiraNo { get; set; }
        public int EvrakSira { get; set; }
        public string DepoAdi { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue; RegisterDate above is nullable and
        /// Tarih below is a string.
        /// </summary>
        public DateTime Tarihi { get; set; }

        public string STOKISIM { get; set; }
        public string STOKKODU { get; set; }
        public double BIRIMFIYAT { get; set; }
        public string STOKADI { get; set; }
        public string STOKKOD { get; set; }
        public string STOKBARKODNO { get; set; }
        public string STOKBIRIM1AD { get; set; }
        public string STOKPREKANDEVERGI { get; set; }
        public string BedenBarkod { get; set; }
        public string ID { get; set; }
        public string DepoAd { get; set; }
        public string depo1 { get; set; }
        public string depo2 { get; set; }
        public string depo3 { get; set; }
        public string dep_no { get; set; }
        public string dep_adi { get; set; }

        public string KAYIT { get; set; }
        public string KODU { get; set; }
        public string ADI { get; set; }
        /// <summary>
        /// The name contains the character Ý, which is legal in a C# identifier; anything that maps
        /// by name needs that exact spelling.
        /// </summary>
        public string FÝYAT { get; set; }
        public string DVZ { get; set; }
        public string CariAdi { get; set; }
        public string Miktar { get; set; }
        public string Tarih { get; set; }
        public string Tip { get; set; }
        public string EvrakTip { get; set; }
        public string Tutar { get; set; }
        public string KalanMiktar { get; set; }
        public string TamamlananMiktar { get; set; }

         public string STOKBIRIM2AD { get; set; }
        public string STOKBIRIM3AD { get; set; }
        public string STOKBIRIM4AD { get; set; }
        /// <summary>
        /// Unlike the int coefficients in StkBilgileri, these are doubles and can hold fractional
        /// unit factors. Copying from there converts implicitly, but copying back needs a cast.
        /// </summary>
        public double STOKBIRIM1KATSAYI { get; set; }
        public double STOKBIRIM4KATSAYI { get; set; }
        public double STOKBIRIM3KATSAYI { get; set; }
        public double STOKBIRIM2KATSAYI { get; set; }
        public string BAKIYEDOLAR { get; set; }
        public string BAKIYETL { get; set; }
        public string Barkodu { get; set; }
        public string BirimFiyatiAlis { get; set; }
        public string DOVIZCINSI1 { get; set; }
        public string DOVIZCINSI2 { get; set; }
        public string DOVIZCINSI3 { get; set; }
        public string EvrakSeri { get; set; }
        public string TeslimMiktar { get; set; }
        /// <summary>
        /// miktar and Miktar differ only in case and are two separate string slots.
        /// </summary>
        public string miktar { get; set; }
        public string GuidDegeri { get; set; }
        public string STOKPARAKENDESATIS { get; set; }
        public string STOKTOPTANSATIS { get; set; }
        public string STOKKURUMSALSATIS { get; set; }
        public string CariKodu { get; set; }

    }
}
