/*
 * Backs a XAML page with four pickers wired to selection handlers; each handler only casts its
 * sender to Picker and keeps no state.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.CariEkle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cariekle1 : ContentPage
    {
        public Cariekle1()
        {
            // Builds the page from its XAML, so it must run before any named control on the page
            // is used.
            InitializeComponent();
        }
        private void PckrPlasiyer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A sender that is not a Picker makes this cast throw InvalidCastException.
            Picker picker = (Picker)sender;
        }

        private void PckrBolge_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = (Picker)sender;
        }

        private void PckrGrup_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
        }

        private void PckrCariTip_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
        }
    }
}
