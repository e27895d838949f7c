/*
 * Holds one menu entry: title, detail, icon, id, an image text and the Xamarin.Forms Page it
 * refers to.
 */
using Xamarin.Forms;

namespace DranoTor.Modull
{
    public class Menu
    {
        public string MenuTitle { get; set; }
        public string MenuDetail { get; set; }
        public Page Page { get; set; }
        public string Icon { get; set; }
        public string Id { get; set; }
        public string resimler { get; set; }
    }
}
