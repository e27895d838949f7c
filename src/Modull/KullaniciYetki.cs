/*
 * Pairs a page name with a flag saying whether permission for that page is held.
 */
namespace DranoTor.Modull
{
    public class KullaniciYetki
    {
        public string SAYFALAR { get; set; }
        public bool YetkiVar { get; set; }
    }
}
