/*
 * Gives the report page a parameterless constructor that only loads its XAML layout and fetches no
 * data.
 */
using DranoTor.Siniflar;
using Syncfusion.XForms.ComboBox;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisveStokDetayliTahsilatRaporu : ContentPage
    {

        /// <summary>
        /// Builds the page from its compiled XAML.
        /// </summary>
        public SatisveStokDetayliTahsilatRaporu()
        {
            // No dates or zero flag are set here, and no download starts, so the list stays empty.
            InitializeComponent();
        }
    }
}
