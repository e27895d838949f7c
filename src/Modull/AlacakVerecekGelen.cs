/*
 * Carries one incoming ledger line: document series, sequence and row number, date, amounts, tax,
 * discount, stock and counter-account details. It only stores values and computes nothing.
 */
using System;

namespace DranoTor.Modull
{
    public class AlacakVerecekGelen
    {
        public string EvrakSeri { get; set; }
        public int EvrakSıra { get; set; }
        public int SatırNo { get; set; }
        /// <summary>
        /// Tarih is a non-nullable DateTime, so a row built without a date holds DateTime.MinValue.
        /// </summary>
        public DateTime Tarih { get; set; }
        public string EvrakCinsi { get; set; }
        public string EvrakTipi { get; set; }
        /// <summary>
        /// Vade is text, unlike Tarih, so it has to be parsed before any date arithmetic.
        /// </summary>
        public string Vade { get; set; }
        public string GIBFaturaNo { get; set; }
        public string ParaBirimi { get; set; }
        /// <summary>
        /// The alternate-currency debit and credit are kept apart from Borç and Alacak, and nothing
        /// here keeps the two pairs consistent.
        /// </summary>
        public double AlternatifDövizBorç { get; set; }
        public double AlternatifDövizAlacak { get; set; }
        public double Borç { get; set; }
        public double Alacak { get; set; }
        public double Vergi { get; set; }
        public double İskonto { get; set; }
        public string Cinsi { get; set; }
        public string CariCinsi { get; set; }
        public string Cari { get; set; }
        public string CariKodu { get; set; }
        public string Açıklama { get; set; }
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public double Miktar { get; set; }
        public string KarşıHesapCinsi { get; set; }
        public string KarşıHesapKodu { get; set; }
        public string KarşıHesapAdı { get; set; }
        public string SrmMerkeziKodu { get; set; }
        public string SrmMerkeziAdi { get; set; }
    }
}
