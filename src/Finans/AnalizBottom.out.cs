/*
 * Builds a tabbed page with three child pages, shown as tabs in the order they are added.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Finans
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AnalizBottom : TabbedPage
	{
		public AnalizBottom ()
		{
			InitializeComponent ();
            // The first tab's page is constructed with the argument "Eko".
            Children.Add(new CariAnaliz("Eko"));
            Children.Add(new CariAnalizDetay());
            Children.Add(new CariAnalizDetay2());
        }
	}
}
