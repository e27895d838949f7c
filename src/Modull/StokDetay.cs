/*
 * Holds one item's description together with three numbered unit blocks and selection, depot and
 * tracking fields. Each unit block has a name plus nullable coefficient, FIFO, LIFO, AO and price
 * values. Nothing here computes anything: ToplamTutar and SecilenBirimFiyati are stored values and
 * are not derived from SecilenMiktar or SecilenBirim.
 */
namespace DranoTor.Modull
{
    public class StokDetay
    {
        public string Kodu { get; set; }
        public string Adi { get; set; }
        /// <summary>
        /// The byte type limits these to whole numbers from 0 to 255, so a fractional rate cannot
        /// be stored here.
        /// </summary>
        public byte PerakendeVergi { get; set; }
        public byte ToptanVergi { get; set; }
        public string BIRIM_1_AD { get; set; }
        public double? BIRIM_1_KATSAYI { get; set; }
        public double? BIRIM_1_FIFO { get; set; }
        public double? BIRIM_1_LIFO { get; set; }
        public double? BIRIM_1_AO { get; set; }
        public double? BIRIM_1_FIYAT { get; set; }
        public string BIRIM_2_AD { get; set; }
        public double? BIRIM_2_KATSAYI { get; set; }
        public double? BIRIM_2_FIFO { get; set; }
        public double? BIRIM_2_LIFO { get; set; }
        public double? BIRIM_2_AO { get; set; }
        public double? BIRIM_2_FIYAT { get; set; }
        public string BIRIM_3_AD { get; set; }
        public double? BIRIM_3_KATSAYI { get; set; }
        public double? BIRIM_3_FIFO { get; set; }
        public double? BIRIM_3_LIFO { get; set; }
        public double? BIRIM_3_AO { get; set; }
        public double? BIRIM_3_FIYAT { get; set; }
        public double? KalanMiktar { get; set; }
        public double? SecilenMiktar { get; set; }
        /// <summary>
        /// SecilenBirim is a free string, while the unit blocks are numbered 1 to 3, so callers
        /// decide how a selection maps to a block.
        /// </summary>
        public string SecilenBirim { get; set; }

        public string SecilenBirimAdi { get; set; }
        public double? SecilenBirimFiyati { get; set; }
        public double? ToplamTutar { get; set; }
        public string KaynakDepo { get; set; }
        public string HedefDepo { get; set; }
        public string Depo { get; set; }
        public int KaynakDepoNo { get; set; }
        public int HedefDepoNo { get; set; }
        public int DepoNo { get; set; }
        public bool PartiDetayTakibiVar { get; set; }
        public string  Barkodu { get; set; }
        public string PartiKodu { get; set; }
        public string LotNo { get; set; }
    }
}
