/*
 * Pairs a size label with the stock quantity held for it.
 */
namespace DranoTor.Modull
{
    public class BedenKirilimModel
    {
        public string Bedeni { get; set; }
        public double DepoMiktari { get; set; }
    }
}
