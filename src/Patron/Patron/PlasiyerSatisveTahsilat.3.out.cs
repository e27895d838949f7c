/*
 * Loads the PlasiyerSatisveTahsilat layout, then runs SetSatisTotalayPanel once during
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerSatisveTahsilat : ContentPage
    {
        public PlasiyerSatisveTahsilat()
        {
            InitializeComponent();
            SetSatisTotalayPanel();
        }
    }
}
