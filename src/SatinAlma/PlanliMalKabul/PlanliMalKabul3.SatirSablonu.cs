/*
 * Builds a Xamarin.Forms row template for a list view, where each row is a five-column grid of
 * small gray labels bound to fields of that row's item. CreatePlanRowTemplate lays out the columns
 * and calls CreateRowColumn once per field to make each bound, positioned cell.
 */
using Syncfusion.XForms.Buttons;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.PlanliMalKabul
{
    public partial class PlanliMalKabul3 : ContentPage
    {
        private static DataTemplate CreatePlanRowTemplate()
        {
            // The factory lambda runs for each cell the list creates, so every row gets its own
            // grid and labels instead of sharing views.
            return new DataTemplate(() =>
            {
                var rowGrid = new Grid();
                // Star widths 1:2:1:1:1 split the row into sixths; on a 300-unit row the name
                // column gets 100 and each other column 50.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                rowGrid.Children.Add(CreateRowColumn(0, "kod", new Thickness(5, 0, 0, 0), LayoutOptions.Start));
                rowGrid.Children.Add(CreateRowColumn(1, "ad", new Thickness(0), LayoutOptions.Start));
                // This column alone uses Fill, so its label stretches across the whole column
                // width.
                rowGrid.Children.Add(CreateRowColumn(2, "planlananmiktar", new Thickness(0), LayoutOptions.Fill));
                rowGrid.Children.Add(CreateRowColumn(3, "tamamlananmiktar", new Thickness(0, 0, 5, 0), LayoutOptions.Start));
                rowGrid.Children.Add(CreateRowColumn(4, "kalanmiktar", new Thickness(0, 0, 5, 0), LayoutOptions.Start));

                return new ViewCell { View = rowGrid };
            });
        }

        private static Grid CreateRowColumn(int column, string bindingPath, Thickness margin, LayoutOptions horizontalOptions)
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = horizontalOptions,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 10,
                TextColor = Color.Gray,
                Margin = margin
            };
            label.SetBinding(Label.TextProperty, bindingPath);

            var columnGrid = new Grid();
            // The column is set on the wrapper grid, not the label, because the wrapper is what
            // sits directly in the row grid.
            Grid.SetColumn(columnGrid, column);
            columnGrid.Children.Add(label);
            return columnGrid;
        }
    }
}
