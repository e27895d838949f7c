/*
 * Holds one province entry as a code and name pair, both strings.
 */
namespace DranoTor.Modull
{
    public class IlListesi
    { 
        public string Kodu { get; set; }
        public string Adi { get; set; }
    }
}
