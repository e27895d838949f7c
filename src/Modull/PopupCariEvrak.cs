/*
 * Pairs a string ID with a document type name, both text.
 */
namespace DranoTor.Modull
{
    public class PopupCariEvrak
    {
        public string ID { get; set; }
        public string EvrakTipiAdi { get; set; }
    }
}
