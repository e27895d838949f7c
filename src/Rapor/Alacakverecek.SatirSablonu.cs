/*
 * Builds the row cell for a three-column list of line, debt and credit text. Each column holds a
 * grey label bound by property name to the row item.
 */
using Xamarin.Forms;

namespace DranoTor.Rapor
{
    public partial class Alacakverecek : ContentPage
    {
        /// <summary>
        /// Static, so one value is shared by every instance of the page. It starts at -1.
        /// </summary>
        public static int depoNo = -1;

        /// <summary>
        /// Each call builds a new grid and labels, so no two cells share views.
        /// </summary>
        private static ViewCell SatirHucresiOlustur()
        {
            var izgara = new Grid();
            // Star widths 4:2:2 split the row by proportion: at 400 px wide the columns get 200,
            // 100 and 100.
            izgara.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            izgara.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            izgara.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var satirIzgara = new Grid();
            // Without the column index, every wrapper grid would stack in column 0.
            Grid.SetColumn(satirIzgara, 0);
            var satirEtiket = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, 0, 0, 0),
                TextColor = Color.Gray
            };
            // Binding paths resolve against the cell's BindingContext, which is the row item.
            satirEtiket.SetBinding(Label.TextProperty, "Satır");
            satirIzgara.Children.Add(satirEtiket);
            izgara.Children.Add(satirIzgara);

            var borcIzgara = new Grid();
            Grid.SetColumn(borcIzgara, 1);
            var borcEtiket = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, 0, 0, 0),
                TextColor = Color.Gray
            };
            borcEtiket.SetBinding(Label.TextProperty, "Borç_STR");
            borcIzgara.Children.Add(borcEtiket);
            izgara.Children.Add(borcIzgara);

            var alacakIzgara = new Grid();
            Grid.SetColumn(alacakIzgara, 2);
            // Unlike the other two labels, this one has no left margin.
            var alacakEtiket = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            alacakEtiket.SetBinding(Label.TextProperty, "Alacak_STR");
            alacakIzgara.Children.Add(alacakEtiket);
            izgara.Children.Add(alacakIzgara);

            return new ViewCell { View = izgara };
        }

    }
}
