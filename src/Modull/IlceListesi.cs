/*
 * Holds one district with its province code and name beside its own code and name.
 */
namespace DranoTor.Modull
{
    public class IlceListesi
    {
        public string IlKodu { get; set; }
        public string IlAdi { get; set; }
        public string Kodu { get; set; }
        public string Adi { get; set; }
       
    }
}
