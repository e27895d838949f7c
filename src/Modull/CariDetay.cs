/*
 * Holds a party's code and name, its representative's code and names, and its payment plan name
 * and code.
 */
namespace DranoTor.Modull
{
    public class CariDetay
    {
        public string Kodu { get; set; }
        public string Adi { get; set; }
        public string TemsilciKodu { get; set; }
        public string TemsilciAdi { get; set; }
        public string TemsilciSoyadi { get; set; }
        public string OdemePlanAdi { get; set; }
        public string OdemePlanKodu { get; set; }


    }
}
