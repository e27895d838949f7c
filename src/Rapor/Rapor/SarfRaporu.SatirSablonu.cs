/*
 * Builds the row template for a report list. Each row is a 21-column star-sized grid of small gray
 * labels, each bound by property name to the row's data item. The grid is wrapped in a ViewCell
 * whose Appearing event goes to Cell_OnAppearing, and CreateRowLabel builds and places every
 * label.
 */
using Syncfusion.SfDataGrid.XForms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;

using DranoTor.Stok;
namespace DranoTor.Rapor.Rapor
{
    public partial class SarfRaporu : ContentPage
    {
        private DataTemplate CreateSarfItemTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid grid = new Grid();
                // These are star weights with one entry per column (indexes 0–20). Columns 4 and 5
                // get weight 4 and the rest get 2, for a total of 46, so column 4 takes 4/46 of
                // the row width.
                double[] widths = { 2, 2, 2, 2, 4, 4, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 };
                foreach (double width in widths)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                }

                grid.Children.Add(CreateRowLabel("Tarih", 0, TextAlignment.Start, true, "{0:dd MM, yyyy}"));
                // Passing false for fixedHeight leaves these four date-part labels without the
                // 10-unit HeightRequest, so their height follows the text.
                grid.Children.Add(CreateRowLabel("Yıl", 1, TextAlignment.Start, false));
                grid.Children.Add(CreateRowLabel("Ay", 2, TextAlignment.End, false));
                grid.Children.Add(CreateRowLabel("AyYıl", 3, TextAlignment.End, false));
                grid.Children.Add(CreateRowLabel("StokKodu", 4));
                grid.Children.Add(CreateRowLabel("StokAdı", 5));
                grid.Children.Add(CreateRowLabel("GirişDepoKodu", 6));
                grid.Children.Add(CreateRowLabel("GirişDepoAdı", 7));
                grid.Children.Add(CreateRowLabel("ÇıkışDepoKodu", 8));
                grid.Children.Add(CreateRowLabel("ÇıkışDepoAdı", 9));
                grid.Children.Add(CreateRowLabel("ProjeKodu", 10));
                grid.Children.Add(CreateRowLabel("ProjeAdı", 11));
                grid.Children.Add(CreateRowLabel("SrmMerkeziKodu", 12));
                grid.Children.Add(CreateRowLabel("SrmMerkeziAdı", 13));
                grid.Children.Add(CreateRowLabel("GiderKodu", 14));
                grid.Children.Add(CreateRowLabel("GiderAdı", 15));
                grid.Children.Add(CreateRowLabel("Açıklama", 16));
                // The C2 format renders the bound number as currency with two decimals, using the
                // current culture's symbol and separators.
                grid.Children.Add(CreateRowLabel("Miktar", 17, TextAlignment.Start, true, "{0:C2}"));
                grid.Children.Add(CreateRowLabel("Birim", 18));
                grid.Children.Add(CreateRowLabel("Tutar", 19, TextAlignment.Start, true, "{0:C2}"));
                grid.Children.Add(CreateRowLabel("ParaBirimi", 20));

                ViewCell cell = new ViewCell();
                cell.Appearing += Cell_OnAppearing;
                cell.View = grid;
                return cell;
            });
        }

        /// <summary>
        /// With only path and column given, the label is start-aligned, fixed at 10 units high and
        /// shows the bound value unformatted.
        /// </summary>
        private static Label CreateRowLabel(string path, int column, TextAlignment horizontal = TextAlignment.Start, bool fixedHeight = true, string stringFormat = null)
        {
            Label label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = horizontal,
                FontSize = 10,
                TextColor = Color.Gray
            };
            if (fixedHeight)
            {
                label.HeightRequest = 10;
            }
            // The path resolves against the cell's binding context, so each label shows the
            // matching property of its row item.
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            Grid.SetColumn(label, column);
            return label;
        }
    }
}
