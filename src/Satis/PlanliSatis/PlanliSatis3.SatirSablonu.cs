/*
 * Builds the row template for a list of planned-sales lines: each row is a five-column grid of
 * small gray labels bound to the item's kod, ad, planlananmiktar, tamamlananmiktar and kalanmiktar
 * properties. CreateItemTemplate defines the row factory and calls AddCell once per label, which
 * wraps that label in its own grid and places the wrapper in the given column of the row grid.
 */
using System.Dynamic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.PlanliSatis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliSatis3 : ContentPage
    {
        private DataTemplate CreateItemTemplate()
        {
            // The factory lambda runs for each row the list creates, so every row gets its own
            // grid and labels, and the bindings resolve against that row's item.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Star widths share the row proportionally: weights 1, 2, 1, 1, 1 sum to 6, so on
                // a 360-unit row the name column gets 120 and each other column 60.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var kodLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(5, 0, 0, 0),
                    TextColor = Color.Gray
                };
                // Binding paths are case-sensitive property names on the item; if the item lacks
                // one, that label stays empty and no exception is thrown.
                kodLabel.SetBinding(Label.TextProperty, "kod");
                AddCell(grid, 0, kodLabel);

                var adLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    TextColor = Color.Gray,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start
                };
                adLabel.SetBinding(Label.TextProperty, "ad");
                AddCell(grid, 1, adLabel);

                var planlananLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Gray
                };
                // No converter or string format is set, so the quantity shows exactly as the bound
                // value's ToString produces it.
                planlananLabel.SetBinding(Label.TextProperty, "planlananmiktar");
                AddCell(grid, 2, planlananLabel);

                var tamamlananLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 5, 0),
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 10,
                    TextColor = Color.Gray
                };
                tamamlananLabel.SetBinding(Label.TextProperty, "tamamlananmiktar");
                AddCell(grid, 3, tamamlananLabel);

                var kalanLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 10,
                    TextColor = Color.Gray
                };
                kalanLabel.SetBinding(Label.TextProperty, "kalanmiktar");
                AddCell(grid, 4, kalanLabel);

                // The grid is returned inside a ViewCell, the cell type a ListView item template
                // expects.
                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// The column is set on the wrapper grid, not on the label, because only direct children of
        /// the row grid are placed by Grid.Column.
        /// </summary>
        private static void AddCell(Grid grid, int column, Label label)
        {
            var cell = new Grid();
            Grid.SetColumn(cell, column);
            cell.Children.Add(label);
            grid.Children.Add(cell);
        }
    }
}
