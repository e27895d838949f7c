/*
 * Holds one row of credit and debit amounts, each kept both as a double and as text.
 */
namespace DranoTor.Modull
{
    public class AlacakVerecek
    {
        public string Satır { get; set; }
        public double Alacak { get; set; }
        public double Borç { get; set; }
        public string Alacak_STR { get; set; }
        public string Borç_STR { get; set; }
    }
}
