/*
 * Holds a code and a name, both strings, with no validation.
 */
namespace DranoTor.Modull
{
    public class UlkeListesi
    {
        public string Kodu { get; set; }
        public string Adi { get; set; }
    }
}
