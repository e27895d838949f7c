/*
 * Holds one row of text fields with a nullable double Miktar and a System.Guid value. The class
 * has no access modifier, so it is internal to its assembly.
 */
using System;

namespace DranoTor.Modull
{
    class Urunler
    {
        public string ISIM { get; set; }
        public string UrunAdi { get; set; }
        public string Barkod { get; set; }
        public Nullable<double> Miktar { get; set; }
        public string Renk { get; set; }
        public string Beden { get; set; }
        public string Koridor { get; set; }
        public string Raf { get; set; }
        public string Birim { get; set; }
        public int ID { get; set; }
        public string VtSymId { get; set; }
        public string PersonelAdi { get; set; }
        public string PersonelSoyadi { get; set; }
        public string BolgeAdi { get; set; }
        public string BolgeKodu { get; set; }
        public string TemsilciKodu { get; set; }

        public Guid sym_Guid { get; set; }

        /// <summary>
        /// GrupKodu and GrupAdi are public fields, not properties, so data binding and serializers
        /// that handle only properties will not see them.
        /// </summary>
        public string GrupKodu;
        public string GrupAdi;
    }
}
