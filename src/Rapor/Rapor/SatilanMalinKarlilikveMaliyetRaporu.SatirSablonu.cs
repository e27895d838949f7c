/*
 * Builds in code the row template for a report list: a ViewCell whose nine-column grid holds small
 * gray labels, each bound to one property of the row's item. The page that creates the cell passes
 * itself in, and the cell's Appearing event is routed to that page's Cell_OnAppearing handler, so
 * the page learns each time a row comes into view. The first two columns hold left-aligned text
 * and the other seven hold right-aligned numbers. Most of the numbers are shown with two-decimal
 * currency formatting.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Syncfusion.SfDataGrid.XForms;

namespace DranoTor.Rapor.Rapor
{
    public partial class SatilanMalinKarlilikveMaliyetRaporu : ContentPage
    {
        /// <summary>
        /// Row cell built entirely in code. Each instance owns its own grid and labels, and its
        /// bindings resolve against whatever BindingContext the list gives the cell.
        /// </summary>
        public class DetaySablon : ViewCell
        {
            /// <summary>
            /// Needs the owning page only to hook its Appearing handler; nothing else from the page
            /// is stored.
            /// </summary>
            public DetaySablon(SatilanMalinKarlilikveMaliyetRaporu sayfa)
            {
                // Hooked before the view is built, so the page's handler receives every Appearing
                // raised by this cell, with the cell as sender.
                this.Appearing += sayfa.Cell_OnAppearing;

                // The star widths add up to 20, so the name column gets 4/20 of the row and each
                // other column gets 2/20. On a 400-unit-wide row that is 80 units for the name and
                // 40 for each of the rest.
                Grid grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(4, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)}
                    }
                };

                Label LabelStokKodu = new Label();
                // The path is a plain string resolved against the row's BindingContext. If the
                // item has no property with this exact name, including the Turkish letters, the
                // label simply stays empty.
                LabelStokKodu.SetBinding(Label.TextProperty, "StokKodu");
                LabelStokKodu.HeightRequest = 10;
                LabelStokKodu.VerticalTextAlignment = TextAlignment.Center;
                LabelStokKodu.HorizontalTextAlignment = TextAlignment.Start;
                LabelStokKodu.FontSize = 10;
                LabelStokKodu.TextColor = Xamarin.Forms.Color.Gray;
                // Sets the attached Grid.Column value, the same as Grid.SetColumn. The index must
                // match the order of the ColumnDefinitions above.
                LabelStokKodu.SetValue(Grid.ColumnProperty, 0);
                grid.Children.Add(LabelStokKodu);

                Label LabelStokAdı = new Label();
                LabelStokAdı.SetBinding(Label.TextProperty, "StokAdı");
                LabelStokAdı.VerticalTextAlignment = TextAlignment.Center;
                LabelStokAdı.FontSize = 10;
                LabelStokAdı.TextColor = Xamarin.Forms.Color.Gray;
                LabelStokAdı.HorizontalTextAlignment = TextAlignment.Start;
                LabelStokAdı.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(LabelStokAdı);

                Label LabelAlışFiyatı = new Label();
                // C2 uses the current culture's currency symbol and separators with two decimals,
                // so a value of 1234.5 shows 1234.50 with grouping and a symbol chosen by the
                // device culture.
                LabelAlışFiyatı.SetBinding(Label.TextProperty, "AlışFiyatı", stringFormat: "{0:C2}");
                LabelAlışFiyatı.FontSize = 10;
                LabelAlışFiyatı.TextColor = Xamarin.Forms.Color.Gray;
                LabelAlışFiyatı.VerticalTextAlignment = TextAlignment.Center;
                // Numeric columns align to the end, so values of different lengths line up on
                // their last digit.
                LabelAlışFiyatı.HorizontalTextAlignment = TextAlignment.End;
                LabelAlışFiyatı.SetValue(Grid.ColumnProperty, 2);
                grid.Children.Add(LabelAlışFiyatı);

                Label LabelSatisFiyatı = new Label();
                LabelSatisFiyatı.SetBinding(Label.TextProperty, "SatışFiyatı", stringFormat: "{0:C2}");
                LabelSatisFiyatı.HorizontalTextAlignment = TextAlignment.End;
                LabelSatisFiyatı.VerticalTextAlignment = TextAlignment.Center;
                LabelSatisFiyatı.FontSize = 10;
                LabelSatisFiyatı.TextColor = Xamarin.Forms.Color.Gray;
                LabelSatisFiyatı.SetValue(Grid.ColumnProperty, 3);
                grid.Children.Add(LabelSatisFiyatı);

                Label LabelSatisBFiyatı = new Label();
                // Bound to the unit sale price, kept separate from the SatışFiyatı column before
                // it.
                LabelSatisBFiyatı.SetBinding(Label.TextProperty, "SatışBirimFiyatı", stringFormat: "{0:C2}");
                LabelSatisBFiyatı.HorizontalTextAlignment = TextAlignment.End;
                LabelSatisBFiyatı.VerticalTextAlignment = TextAlignment.Center;
                LabelSatisBFiyatı.FontSize = 10;
                LabelSatisBFiyatı.TextColor = Xamarin.Forms.Color.Gray;
                LabelSatisBFiyatı.SetValue(Grid.ColumnProperty, 4);
                grid.Children.Add(LabelSatisBFiyatı);

                Label LabelSatişMiktarı = new Label();
                // This column uses a plain number format with two decimals and no currency symbol.
                LabelSatişMiktarı.SetBinding(Label.TextProperty, "SatışMiktarı", stringFormat: "{0:N2}");
                LabelSatişMiktarı.HorizontalTextAlignment = TextAlignment.End;
                LabelSatişMiktarı.VerticalTextAlignment = TextAlignment.Center;
                LabelSatişMiktarı.FontSize = 10;
                LabelSatişMiktarı.TextColor = Xamarin.Forms.Color.Gray;
                LabelSatişMiktarı.SetValue(Grid.ColumnProperty, 5);
                grid.Children.Add(LabelSatişMiktarı);

                Label LabelSatişTutarı = new Label();
                LabelSatişTutarı.SetBinding(Label.TextProperty, "SatışTutarı", stringFormat: "{0:C2}");
                LabelSatişTutarı.HorizontalTextAlignment = TextAlignment.End;
                LabelSatişTutarı.VerticalTextAlignment = TextAlignment.Center;
                LabelSatişTutarı.FontSize = 10;
                LabelSatişTutarı.TextColor = Xamarin.Forms.Color.Gray;
                LabelSatişTutarı.SetValue(Grid.ColumnProperty, 6);
                grid.Children.Add(LabelSatişTutarı);

                // Column seven shows the item's ToplamKar value, formatted as currency like the
                // price columns.
                Label LabelToplamKar = new Label();
                LabelToplamKar.SetBinding(Label.TextProperty, "ToplamKar", stringFormat: "{0:C2}");
                LabelToplamKar.HorizontalTextAlignment = TextAlignment.End;
                LabelToplamKar.VerticalTextAlignment = TextAlignment.Center;
                LabelToplamKar.FontSize = 10;
                LabelToplamKar.TextColor = Xamarin.Forms.Color.Gray;
                LabelToplamKar.SetValue(Grid.ColumnProperty, 7);
                grid.Children.Add(LabelToplamKar);

                Label LabelKarOranı = new Label();
                LabelKarOranı.SetBinding(Label.TextProperty, "KarOranı", stringFormat: "{0:C2}");
                LabelKarOranı.HorizontalTextAlignment = TextAlignment.End;
                LabelKarOranı.VerticalTextAlignment = TextAlignment.Center;
                LabelKarOranı.FontSize = 10;
                LabelKarOranı.TextColor = Xamarin.Forms.Color.Gray;
                LabelKarOranı.SetValue(Grid.ColumnProperty, 8);
                grid.Children.Add(LabelKarOranı);

                // Set only after every label has been added, so the cell's view is the finished
                // grid.
                this.View = grid;
            }
        }
    }
}
