/*
 * Describes a party with its group and a numeric balance, unlike the text balances in
 * CarilerKayit.
 */
namespace DranoTor.Modull
{
    public class CarilerModel
    {
        public string CariKodu { get; set; }
        public string CariAdı { get; set; }
        public string GrupKodu { get; set; }
        public string GrupAdı { get; set; }
        public double Bakiye { get; set; }
  
    }
}
