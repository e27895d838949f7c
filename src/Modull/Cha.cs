/*
 * Holds a document with party, amount, used and remaining amount, currency, dates, rate and a list
 * of ChaDetay entries.
 */
using System;
using System.Collections.Generic;

namespace DranoTor.Modull
{
    public class Cha
    {
        public string BelgeNo { get; set; }
        public string Seri { get; set; }
        public int Sira { get; set; }
        public string CariKodu { get; set; }
        public string CariAdi { get; set; }
        /// <summary>
        /// KalanMeblag is stored, not computed from Meblag and KullanilanMeblag.
        /// </summary>
        public double Meblag { get; set; }
        public double KullanilanMeblag { get; set; }
        public double KalanMeblag { get; set; }
        public string ParaBirimi { get; set; }
        public DateTime Tarih { get; set; }
        public DateTime VadeTarihi { get; set; }
        public double Kur { get; set; }

        /// <summary>
        /// The list starts null unless assigned.
        /// </summary>
        public List <ChaDetay> ChaDetayListesi { get; set; }
    }
}
