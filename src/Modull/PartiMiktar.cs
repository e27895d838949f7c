/*
 * Holds a lot code, lot number, quantity and unit, all as strings, so the quantity is not numeric
 * here.
 */
namespace DranoTor.Modull
{
    public class PartiMiktar
    {
        public string PartiKodu { get; set; }
        public string LotNo { get; set; }
        public string Miktar { get; set; }
        public string Birim { get; set; }
    }
}
