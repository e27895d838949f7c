/*
 * Holds one stock row with entry date and quantity, last exit date and quantity, and remaining
 * quantity, all nullable, so an item with no exit can leave those fields null.
 */
using System;

namespace DranoTor.Modull
{
    public class FifoDuraganMallarModel
    {
        public string StokKodu { get; set; }
        public string StokAdı { get; set; }
        public DateTime? GirişTarihi { get; set; }
        public double? GirenMiktar { get; set; }
        public DateTime? SonÇıkışTarihi { get; set; }
        public double? SonÇıkışMiktarı { get; set; }
        public double? KalanMiktar { get; set; }

    }
}
