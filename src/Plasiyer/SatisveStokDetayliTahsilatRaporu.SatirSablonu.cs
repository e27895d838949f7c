/*
 * Builds the row template for the report list: each row is a grid of thirteen small gray labels,
 * one per column, each bound by property path to a field of the row's item. CreateRowTemplate lays
 * out the columns and calls AddRowLabel once per column, then wraps the grid in a ViewCell whose
 * Appearing event goes to Cell_OnAppearing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DranoTor.Plasiyer {
    public partial class SatisveStokDetayliTahsilatRaporu : global::Xamarin.Forms.ContentPage {
        private DataTemplate CreateRowTemplate() {
            // The factory runs for each cell the list creates, so every row gets its own grid,
            // labels and Appearing subscription.
            return new DataTemplate(() => {
                Grid grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                // Columns 2 through 12 get weight 2, so the total is 2 + 4 + 11 × 2 = 28 stars and
                // the name column takes 4/28 = 1/7 of the width.
                for (int column = 2; column < 13; column++) {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                }

                AddRowLabel(grid, 0, "PlasiyerKodu", null, TextAlignment.Start, true);
                AddRowLabel(grid, 1, "PlasiyerAdı", null, TextAlignment.Start, false);
                AddRowLabel(grid, 2, "StokKodu", null, TextAlignment.Start, true);
                AddRowLabel(grid, 3, "StokAdı", null, TextAlignment.Start, false);
                // Columns 4 to 12 use the C2 format: currency with two decimals in the current
                // culture.
                AddRowLabel(grid, 4, "SatışMiktarı", "{0:C2}", TextAlignment.End, false);
                AddRowLabel(grid, 5, "SatışTutarı", "{0:C2}", TextAlignment.End, false);
                AddRowLabel(grid, 6, "SatışTutarıVergili", "{0:C2}", TextAlignment.End, false);
                AddRowLabel(grid, 7, "SatışIadeMiktarı", "{0:C2}", TextAlignment.End, false);
                AddRowLabel(grid, 8, "SatışIadeTutarı", "{0:C2}", TextAlignment.End, false);
                AddRowLabel(grid, 9, "SatışIadeTutarıVergili", "{0:C2}", TextAlignment.End, false);
                AddRowLabel(grid, 10, "SatışNetMiktarı", "{0:C2}", TextAlignment.End, false);
                AddRowLabel(grid, 11, "SatışNetTutarı", "{0:C2}", TextAlignment.End, false);
                AddRowLabel(grid, 12, "SatışNetTutarıVergili", "{0:C2}", TextAlignment.End, false);

                ViewCell cell = new ViewCell();
                cell.Appearing += Cell_OnAppearing;
                cell.View = grid;
                return cell;
            });
        }

        private static void AddRowLabel(Grid grid, int column, string path, string format, TextAlignment horizontalAlignment, bool fixedHeight) {
            Label label = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = horizontalAlignment,
                FontSize = 10,
                TextColor = Color.Gray
            };
            // Only the two code columns pass true here, giving them a height request of 10.
            if (fixedHeight) {
                label.HeightRequest = 10;
            }
            // The path must match a property name on the bound item exactly, including the Turkish
            // letters.
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            Grid.SetColumn(label, column);
            grid.Children.Add(label);
        }
    }
}
