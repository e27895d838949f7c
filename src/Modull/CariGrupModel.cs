/*
 * Pairs a party group's name with its code, both as text.
 */
namespace DranoTor.Modull
{
    public class CariGrupModel
    {
        public string GrupAdi { get; set; }
        public string GrupKodu { get; set; }
    }
}
