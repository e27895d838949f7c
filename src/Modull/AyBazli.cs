/*
 * Pairs a period label with a balance, both held as text.
 */
namespace DranoTor.Modull
{
    public class AyBazli
    {
        public string Donem { get; set; }
        public string Bakiye { get; set; }
    }
}
