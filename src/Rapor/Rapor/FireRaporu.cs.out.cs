/*
 * Builds the page by loading its declared components and does nothing else.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class FireRaporu : ContentPage
    {
        public FireRaporu()
        {
            InitializeComponent();
        }

    }
}
