/*
 * Builds the row template for the sales and detailed collection report: each row is a ViewCell
 * holding an eleven-column Grid of small gray labels, each bound to one property of the row's
 * item. LoadDataTemplate subscribes root's Cell_OnAppearing to every cell it creates, so root must
 * be set first.
 */
using Newtonsoft.Json.Linq;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DranoTor.Plasiyer
{
    public partial class SatisveDetaylıTahsilatRaporu : ContentPage
    {
        private sealed partial class SatirSablonu
        {
            /// <summary>
            /// Owning page; if it is still null when LoadDataTemplate runs, the Appearing
            /// subscription throws.
            /// </summary>
            internal SatisveDetaylıTahsilatRaporu root;

            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                cell.Appearing += root.Cell_OnAppearing;

                var grid = new Grid();
                // Widths are relative: the name column gets 4 star and the other ten get 2 star
                // each, so of 24 units the name gets a sixth.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                // Nine more columns give eleven in all, matching column indexes 0 to 10 used
                // below.
                for (int column = 0; column < 9; column++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                }

                var kodLabel = AddLabel(grid, "PlasiyerKodu", null, TextAlignment.Start, 0);
                kodLabel.HeightRequest = 10;
                AddLabel(grid, "PlasiyerAdı", null, TextAlignment.Start, 1);
                // C2 shows the value as currency with two decimals in the current culture.
                AddLabel(grid, "SatışMiktarı", "{0:C2}", TextAlignment.End, 2);
                AddLabel(grid, "SatışTutarı", "{0:C2}", TextAlignment.End, 3);
                AddLabel(grid, "SatışTutarıVergili", "{0:C2}", TextAlignment.End, 4);
                AddLabel(grid, "SatışIadeMiktarı", "{0:C2}", TextAlignment.End, 5);
                AddLabel(grid, "SatışIadeTutarı", "{0:C2}", TextAlignment.End, 6);
                AddLabel(grid, "SatışIadeTutarıVergili", "{0:C2}", TextAlignment.End, 7);
                AddLabel(grid, "SatışNetMiktarı", "{0:C2}", TextAlignment.End, 8);
                AddLabel(grid, "SatışNetTutarı", "{0:C2}", TextAlignment.End, 9);
                AddLabel(grid, "SatışNetTutarıVergili", "{0:C2}", TextAlignment.End, 10);

                cell.View = grid;
                return cell;
            }

            private static Label AddLabel(Grid grid, string path, string stringFormat, TextAlignment horizontalAlignment, int column)
            {
                var label = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = horizontalAlignment,
                    FontSize = 10,
                    TextColor = Color.Gray
                };
                // The path is resolved against the cell's BindingContext (the row item); a null
                // stringFormat shows the raw value text.
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
                Grid.SetColumn(label, column);
                grid.Children.Add(label);
                return label;
            }
        }
    }
}
