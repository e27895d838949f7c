/*
 * Builds the row template for a list on this page. Each row is a grid split into three columns by
 * star widths, and each column holds a small grey label bound by name to a property of the row's
 * item. The template is rebuilt from a factory, so every row gets its own controls.
 */
using DranoTor.GridRengi;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Finans
{
    public partial class Alacakverecek : ContentPage
    {
        /// <summary>
        /// Static, so one value is shared by every instance of the page; it starts at -1.
        /// </summary>
        public static int depoNo = -1;

        /// <summary>
        /// The lambda passed to DataTemplate runs once for each cell created.
        /// </summary>
        private static DataTemplate SatirSablonu()
        {
            return new DataTemplate(() =>
            {
                var anaGrid = new Grid();
                // Star widths split the space 4:2:2, so the first column takes half. For example,
                // 400 units become 200, 100 and 100 before column spacing.
                anaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                anaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                anaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                // The label sits inside a wrapper grid; the wrapper carries the column index.
                var satirGrid = new Grid();
                Grid.SetColumn(satirGrid, 0);
                var satirLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(5, 0, 0, 0),
                    TextColor = Color.Gray
                };
                // The path is resolved against the row item's BindingContext; a missing property
                // leaves the label empty.
                satirLabel.SetBinding(Label.TextProperty, "Satır");
                satirGrid.Children.Add(satirLabel);
                anaGrid.Children.Add(satirGrid);

                var borcGrid = new Grid();
                Grid.SetColumn(borcGrid, 1);
                var borcLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(5, 0, 0, 0),
                    TextColor = Color.Gray
                };
                // Bound to string properties directly, with no converter or StringFormat here.
                borcLabel.SetBinding(Label.TextProperty, "Borç_STR");
                borcGrid.Children.Add(borcLabel);
                anaGrid.Children.Add(borcGrid);

                var alacakGrid = new Grid();
                Grid.SetColumn(alacakGrid, 2);
                // Unlike the other two labels, this one has no left margin.
                var alacakLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    TextColor = Color.Gray,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                alacakLabel.SetBinding(Label.TextProperty, "Alacak_STR");
                alacakGrid.Children.Add(alacakLabel);
                anaGrid.Children.Add(alacakGrid);

                // Wrapped in a ViewCell because list templates expect a cell, not a bare view.
                return new ViewCell { View = anaGrid };
            });
        }
    }
}
