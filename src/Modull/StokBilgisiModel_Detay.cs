/*
 * Holds four untyped string columns, Col1 to Col4, reused by every list in StokBilgisiModel.
 */
namespace DranoTor.Modull
{
    public class StokBilgisiModel_Detay
    {
        public string Col1 { get; set; }
        public string Col2 { get; set; }
        public string Col3 { get; set; }
        public string Col4 { get; set; }
    }
}
