/*
 * Holds one line with planned, completed and remaining quantities as separate doubles. kalanmiktar
 * is stored rather than computed as planlananmiktar minus tamamlananmiktar. Miktar is a string
 * alongside those doubles, and Guid is a string rather than System.Guid.
 */
using System;

namespace DranoTor.Modull
{
    public class Stoklar
    {
        public string kod { get; set; }
        public string ad { get; set; }
        public double birimfiyat { get; set; }
        public double planlananmiktar { get; set; }
        public double tamamlananmiktar { get; set; }
        public double kalanmiktar { get; set; }
        public double Tutar { get; set; }
        public string Guid { get; set; }
        public string Miktar { get; set; }
        public string Renk { get; set; }
        public string Beden { get; set; }
        public string Barkod { get; set; }
        public string BedenNumarasi { get; set; }
        public string PartiKodu { get; set; }
        public string LotNo { get; set; }

    }
}
