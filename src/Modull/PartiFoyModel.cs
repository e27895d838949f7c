/*
 * Holds one lot movement row: date and time, user, work centre, work order, customer with address,
 * document date and type, movement kind and type, warehouse, stock, lot code and number, incoming,
 * outgoing and net quantities, and unit. Tarih and Zaman are strings while EvrakTarih is a
 * nullable DateTime, so only the document date sorts and compares as a date.
 */
using System;

namespace DranoTor.Modull
{
    public class PartiFoyModel
    {
        public string Tarih { get; set; }
        public string Zaman { get; set; }
        public string Kullanıcı { get; set; }
        public string İşMerkeziKodu { get; set; }
        public string İşMerkeziAdı { get; set; }
        public string İşEmriKodu { get; set; }
        public string İşEmriAdı { get; set; }
        public string CariKodu { get; set; }
        public string CariAdı { get; set; }
        public string Adres { get; set; }
        public DateTime? EvrakTarih { get; set; }
        public string EvrakTipi { get; set; }
        public string HareketCinsi { get; set; }
        public string HareketTipi { get; set; }
        public string Normalİade { get; set; }
        public string Depo { get; set; }
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public string Parti { get; set; }
        public int? Lot { get; set; }
        public double? GirenMiktar { get; set; }
        public double? ÇıkanMiktar { get; set; }
        /// <summary>
        /// Miktar is stored beside GirenMiktar and ÇıkanMiktar; the class does not compute it from
        /// them.
        /// </summary>
        public double? Miktar { get; set; }
        public string Birim { get; set; }
    }
}
