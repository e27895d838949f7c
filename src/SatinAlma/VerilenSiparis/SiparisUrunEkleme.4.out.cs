    /*
     * Handles taps on a list on the order item page, where a tapped row with a null item only has
     * its list selection cleared.
     */
    using DranoTor.Klas;
using DranoTor.Services;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.VerilenSiparis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiparisUrunEkleme : Xamarin.Forms.ContentPage
    {
        private void Grid_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A null item casts to null without error, but an item of any other type throws
            // InvalidCastException here.
            DranoTor.Jsons.VritualData.FatSipNewArtikel fatSipArtikel = (Jsons.VritualData.FatSipNewArtikel)e.Item;
            if (fatSipArtikel == null)
            {
                ((ListView)sender).SelectedItem = null;
                return;
            }
        }
    }
}
