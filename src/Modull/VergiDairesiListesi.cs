namespace DranoTor.Modull
{
    /// <summary>
    /// Tax office code and name pair.
    /// </summary>
    public class VergiDairesiListesi
    {
        public string Kodu { get; set; }
        public string Adi { get; set; }
    }
}
