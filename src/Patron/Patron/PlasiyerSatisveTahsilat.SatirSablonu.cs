/*
 * Builds the row template for the sales and collection list in code: each row is a ViewCell
 * holding a 13-column Grid of small gray labels, each bound to one property of the row's item. The
 * page's Cell_OnAppearing handler is attached to every cell, so root must be assigned before
 * LoadDataTemplate runs.
 */
using Xamarin.Forms;

namespace DranoTor.Patron.Patron
{
    public partial class PlasiyerSatisveTahsilat : ContentPage
    {
        private sealed partial class SalesRowTemplate
        {
            internal PlasiyerSatisveTahsilat root;

            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                // Reading root.Cell_OnAppearing throws NullReferenceException if root is still
                // null.
                cell.Appearing += root.Cell_OnAppearing;

                var grid = new Grid();
                // Column 1 gets 4 stars and the other 12 columns get 2 each, so 28 stars in total;
                // the name column takes 4/28, one seventh of the width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                // Adds columns 2 to 12, giving 13 columns that match the label column indexes 0 to
                // 12.
                for (int column = 2; column < 13; column++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                }

                var codeLabel = CreateLabel("PlasiyerKodu", null, TextAlignment.Start, 0);
                codeLabel.HeightRequest = 10;
                grid.Children.Add(codeLabel);
                grid.Children.Add(CreateLabel("PlasiyerAdı", null, TextAlignment.Start, 1));
                // Columns 2 to 12 are end-aligned and use the C2 format, which shows the value in
                // the current culture's currency style with two decimals.
                grid.Children.Add(CreateLabel("SatışMiktarı", "{0:C2}", TextAlignment.End, 2));
                grid.Children.Add(CreateLabel("SatışTutarı", "{0:C2}", TextAlignment.End, 3));
                grid.Children.Add(CreateLabel("SatışTutarıVergili", "{0:C2}", TextAlignment.End, 4));
                grid.Children.Add(CreateLabel("SatışIadeMiktarı", "{0:C2}", TextAlignment.End, 5));
                grid.Children.Add(CreateLabel("SatışIadeTutarı", "{0:C2}", TextAlignment.End, 6));
                grid.Children.Add(CreateLabel("SatışIadeTutarıVergili", "{0:C2}", TextAlignment.End, 7));
                grid.Children.Add(CreateLabel("SatışNetMiktarı", "{0:C2}", TextAlignment.End, 8));
                grid.Children.Add(CreateLabel("SatışNetTutarı", "{0:C2}", TextAlignment.End, 9));
                grid.Children.Add(CreateLabel("SatışNetTutarıVergili", "{0:C2}", TextAlignment.End, 10));
                grid.Children.Add(CreateLabel("TahsilatTutar", "{0:C2}", TextAlignment.End, 11));
                grid.Children.Add(CreateLabel("DevredenAlacak", "{0:C2}", TextAlignment.End, 12));

                cell.View = grid;
                return cell;
            }

            private static Label CreateLabel(string path, string format, TextAlignment horizontal, int column)
            {
                var label = new Label
                {
                    FontSize = 10,
                    TextColor = Color.Gray,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = horizontal
                };
                // The path is resolved against the cell's BindingContext, the list item; a null
                // format shows the value unformatted.
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
                Grid.SetColumn(label, column);
                return label;
            }
        }
    }
}
