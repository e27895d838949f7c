/*
 * Builds, in code, one list row: a ViewCell holding an eleven-column Grid that shows a code, a
 * name and nine figures, each bound by property name to the item the list assigns to the cell.
 * Each cell also subscribes to the owning page's Cell_OnAppearing through the root field. So root
 * must be set before LoadDataTemplate runs, and every call yields fresh controls that share
 * nothing but that handler.
 */
using Xamarin.Forms;

namespace DranoTor.Patron.Patron
{
    public partial class PlasiyerSatisveDetayliTahsilat : ContentPage
    {
        private sealed partial class SatirSablonu
        {
            /// <summary>
            /// The page that owns the appearing handler, read on every LoadDataTemplate call; if it
            /// is null, the subscription below throws NullReferenceException before any layout is
            /// built.
            /// </summary>
            internal PlasiyerSatisveDetayliTahsilat root;

            /// <summary>
            /// Returns object rather than ViewCell, which matches the Func&lt;object&gt; shape a
            /// DataTemplate constructor accepts; each call builds a complete new cell, grid and set
            /// of labels.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell result = new ViewCell();
                // The page handler receives this cell as sender each time it appears, so the
                // handler can tell rows apart by cell or by its BindingContext.
                result.Appearing += root.Cell_OnAppearing;
                Grid grid = new Grid();
                // Star widths split the row in proportion: 2 + 4 + nine times 2 gives 24 parts. On
                // a 480-unit-wide row the name column gets 80 units and every other column 40.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                // Only the code label sets HeightRequest, here equal to its font size of 10; the
                // others size to their text.
                Label codeLabel = new Label
                {
                    HeightRequest = 10.0,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 10.0,
                    TextColor = Color.Gray
                };
                // The path is resolved by name against the row item at runtime, so renaming the
                // item's property without changing this string leaves the column blank instead of
                // failing to compile.
                codeLabel.SetBinding(Label.TextProperty, new Binding("PlasiyerKodu"));
                Grid.SetColumn(codeLabel, 0);
                grid.Children.Add(codeLabel);

                Label nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10.0,
                    TextColor = Color.Gray,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("PlasiyerAdı"));
                Grid.SetColumn(nameLabel, 1);
                grid.Children.Add(nameLabel);

                // All figure columns align to End so that digits line up on the right, while the
                // code and name columns align to Start.
                Label salesQuantityLabel = new Label
                {
                    FontSize = 10.0,
                    TextColor = Color.Gray,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // "{0:C2}" formats numbers as currency with two decimals in the current culture,
                // so 12.5 shows as 12.50 with that culture's symbol and separators. The shown code
                // uses this format on the quantity columns as well as the amounts.
                salesQuantityLabel.SetBinding(Label.TextProperty, new Binding("SatışMiktarı", stringFormat: "{0:C2}"));
                Grid.SetColumn(salesQuantityLabel, 2);
                grid.Children.Add(salesQuantityLabel);

                Label salesAmountLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10.0,
                    TextColor = Color.Gray
                };
                salesAmountLabel.SetBinding(Label.TextProperty, new Binding("SatışTutarı", stringFormat: "{0:C2}"));
                Grid.SetColumn(salesAmountLabel, 3);
                grid.Children.Add(salesAmountLabel);

                Label salesAmountTaxedLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10.0,
                    TextColor = Color.Gray
                };
                // Columns 2 to 4 hold sales, 5 to 7 returns and 8 to 10 net, each as quantity,
                // amount and taxed amount. Keeping that order matters if headers elsewhere are
                // laid out the same way.
                salesAmountTaxedLabel.SetBinding(Label.TextProperty, new Binding("SatışTutarıVergili", stringFormat: "{0:C2}"));
                Grid.SetColumn(salesAmountTaxedLabel, 4);
                grid.Children.Add(salesAmountTaxedLabel);

                Label returnQuantityLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10.0,
                    TextColor = Color.Gray
                };
                // Return figures start at column 5, directly after the three sales columns.
                returnQuantityLabel.SetBinding(Label.TextProperty, new Binding("SatışIadeMiktarı", stringFormat: "{0:C2}"));
                Grid.SetColumn(returnQuantityLabel, 5);
                grid.Children.Add(returnQuantityLabel);

                Label returnAmountLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10.0,
                    TextColor = Color.Gray
                };
                returnAmountLabel.SetBinding(Label.TextProperty, new Binding("SatışIadeTutarı", stringFormat: "{0:C2}"));
                Grid.SetColumn(returnAmountLabel, 6);
                grid.Children.Add(returnAmountLabel);

                Label returnAmountTaxedLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10.0,
                    TextColor = Color.Gray
                };
                returnAmountTaxedLabel.SetBinding(Label.TextProperty, new Binding("SatışIadeTutarıVergili", stringFormat: "{0:C2}"));
                Grid.SetColumn(returnAmountTaxedLabel, 7);
                grid.Children.Add(returnAmountTaxedLabel);

                Label netQuantityLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10.0,
                    TextColor = Color.Gray
                };
                // Net figures start at column 8; this code only displays them and computes
                // nothing, so their values come entirely from the bound item.
                netQuantityLabel.SetBinding(Label.TextProperty, new Binding("SatışNetMiktarı", stringFormat: "{0:C2}"));
                Grid.SetColumn(netQuantityLabel, 8);
                grid.Children.Add(netQuantityLabel);

                Label netAmountLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10.0,
                    TextColor = Color.Gray
                };
                netAmountLabel.SetBinding(Label.TextProperty, new Binding("SatışNetTutarı", stringFormat: "{0:C2}"));
                Grid.SetColumn(netAmountLabel, 9);
                grid.Children.Add(netAmountLabel);

                Label netAmountTaxedLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10.0,
                    TextColor = Color.Gray
                };
                netAmountTaxedLabel.SetBinding(Label.TextProperty, new Binding("SatışNetTutarıVergili", stringFormat: "{0:C2}"));
                // Index 10 is the last of the eleven column definitions added above. Adding
                // another figure needs both a new ColumnDefinition and a new index here.
                Grid.SetColumn(netAmountTaxedLabel, 10);
                grid.Children.Add(netAmountTaxedLabel);

                // The grid becomes the cell's only view, so every label must be added to the grid
                // before the cell is returned.
                result.View = grid;
                return result;
            }
        }
    }
}
