/*
 * Holds a file name plus current-account code, name, phone, balance and two more text fields; the
 * balance is a string, not a number.
 */
namespace DranoTor.Modull
{
    public class GenelClass
    {
        public string FileName { get; set; }
        public string CARIKODU { get; set; }
        public string CARIADI { get; set; }
        public string CARITELEFON { get; set; }
        public string BAKIYE { get; set; }
        public string SORM { get; set; }
        public string PLASIYER { get; set; }
    }
}
