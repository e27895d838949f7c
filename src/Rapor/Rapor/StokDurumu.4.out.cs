/*
 * Page whose constructor only builds its layout from XAML.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class StokDurumu : ContentPage
    {
        public StokDurumu()
        {
            InitializeComponent();
        }
    }
}
