/*
 * Builds a tabbed page with three tabs: a CariAnaliz page given "Eko", then two detail pages.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Cari
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalizBottom : TabbedPage
    {
        public AnalizBottom()
        {
            InitializeComponent();
            // Tabs appear in the order they are added, after any declared in the XAML.
            Children.Add(new CariAnaliz("Eko"));
            Children.Add(new CariAnalizDetay());
            Children.Add(new CariAnalizDetay2());
        }
    }
}
