/*
 * Builds the page and, each time a list cell appears, sets that cell's view background to white.
 */
namespace DranoTor.Rapor.Rapor {
    public partial class GunlukUretim : ContentPage {
        public GunlukUretim () {
            InitializeComponent();
        }


        private void Cell_OnAppearing (object sender, EventArgs e) {
            var viewCell = (ViewCell)sender;

            // A cell that has no view is skipped, so the colour is set only on views that exist.
            if (viewCell.View != null) {

                viewCell.View.BackgroundColor = Color.FromHex("#FFFFFF");

            }
        }
    }
}
