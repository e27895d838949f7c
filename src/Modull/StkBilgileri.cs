/*
 * Holds four name/coefficient pairs as properties. The coefficients are int, so fractional factors
 * cannot be stored here, unlike the double-typed STOKBIRIMnKATSAYI properties in VeriModel.
 */
namespace DranoTor.Modull
{
    public class StkBilgileri
    {
        public int STOKBIRIM1KATSAYI { get; set; }
        public int STOKBIRIM4KATSAYI { get; set; }
        public int STOKBIRIM3KATSAYI { get; set; }
        public int STOKBIRIM2KATSAYI { get; set; }
        public string STOKBIRIM1AD { get; set; }
        public string STOKBIRIM2AD { get; set; }
        public string STOKBIRIM3AD { get; set; }
        public string STOKBIRIM4AD { get; set; }
    }
}
