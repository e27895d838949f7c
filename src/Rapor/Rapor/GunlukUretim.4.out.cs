/*
 * Builds the page by loading its declared components and does nothing else.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class GunlukUretim : ContentPage
    {
        public GunlukUretim()
        {
            InitializeComponent();
        }
    }
}
