/*
 * Builds, in code, the visual for one row of a tabular list: a ViewCell whose content is a
 * 24-column Grid holding one gray, size-10 label per column, each bound to one property of the
 * row's data object. The nested SatirSablonu class reaches its enclosing PartiFoy page through the
 * root field, which must be set before LoadDataTemplate runs, because the method attaches the
 * page's Cell_OnAppearing handler to every cell it makes. Each call returns a new cell with its
 * own grid and labels, so rows share no controls; only the handler's target page is common to all
 * of them. Column widths are proportional, so a row keeps the same ratios at any list width.
 */
using Xamarin.Forms;

namespace DranoTor.Rapor.Rapor {
    public partial class PartiFoy : global::Xamarin.Forms.ContentPage {
        private sealed partial class SatirSablonu {
            /// <summary>
            /// Enclosing page instance. It supplies the Appearing handler, so it has to be assigned
            /// before the first LoadDataTemplate call, or building the handler delegate fails.
            /// </summary>
            internal PartiFoy root;

            /// <summary>
            /// Creates one complete row cell per call. The object return type matches the
            /// Func&lt;object&gt; that a Xamarin.Forms DataTemplate takes as its factory. None of
            /// the bindings below name a source, so they resolve against the BindingContext the
            /// cell passes down to the grid and its labels.
            /// </summary>
            internal object LoadDataTemplate() {
                var grid = new global::Xamarin.Forms.Grid();
                // The cell is created before the grid is filled so the handler can be attached at
                // once; its View is assigned only at the end.
                var cell = new global::Xamarin.Forms.ViewCell();
                // Each new cell gets its own subscription to the same page handler, so the page
                // hears about every row that appears. Nothing here removes the subscription.
                cell.Appearing += root.Cell_OnAppearing;

                // Column 0, used for the date, is 2 star units wide.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                // Column 1, used for the time, is the only wider column, at 4 star units.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                // Adds columns 2 to 23 inclusive: 22 columns of 2 star units each, for 24 in all.
                // The star total is 2 + 4 + 22 × 2 = 50, so column 1 takes 4/50 = 8% of the row
                // and every other column 2/50 = 4%; on a 1000-unit-wide row that is 80 and 40
                // units. The labels below use indexes 0 to 23, one per column, so keep this bound
                // in step with the highest column index set below.
                for (var column = 2; column < 24; column++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                // Each label block follows the same steps: bind Text to a property path, set
                // height, alignment, font size and color, set the attached Grid.Column, then add
                // it to the grid. Row is never set, so every label sits in row 0 of a single
                // implicit row.
                var dateLabel = new Label();
                dateLabel.SetBinding(Label.TextProperty, new Binding("Tarih"));
                // A HeightRequest of 10 is set on this and most labels. The time, user and
                // work-center code labels leave their height to the layout.
                dateLabel.HeightRequest = 10D;
                dateLabel.VerticalTextAlignment = TextAlignment.Center;
                dateLabel.HorizontalTextAlignment = TextAlignment.Start;
                // FontSizeConverter parses the invariant string "10" into the double 10. A new
                // converter is made for every label, and each block repeats the same literal, so
                // changing the row font size means editing every block.
                dateLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                dateLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                // SetValue with Grid.ColumnProperty is the attached-property form of
                // Grid.SetColumn; this places the date in column 0.
                dateLabel.SetValue(Grid.ColumnProperty, 0);
                grid.Children.Add(dateLabel);

                var timeLabel = new Label();
                // The time goes in the wide 8% column.
                timeLabel.SetBinding(Label.TextProperty, new Binding("Zaman"));
                timeLabel.VerticalTextAlignment = TextAlignment.Center;
                timeLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                timeLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                timeLabel.HorizontalTextAlignment = TextAlignment.Start;
                timeLabel.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(timeLabel);

                var userLabel = new Label();
                // The binding applies string.Format with "{0:C2}". A numeric source value is shown
                // as currency with two decimals in the current culture. A string value is shown
                // unchanged, because strings ignore format specifiers. This label and the next are
                // end-aligned; all the others are start-aligned.
                userLabel.SetBinding(Label.TextProperty, new Binding("Kullanıcı", stringFormat: "{0:C2}"));
                userLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                userLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                userLabel.VerticalTextAlignment = TextAlignment.Center;
                userLabel.HorizontalTextAlignment = TextAlignment.End;
                userLabel.SetValue(Grid.ColumnProperty, 2);
                grid.Children.Add(userLabel);

                var workCenterCodeLabel = new Label();
                // Same currency format and end alignment as the user column, placed in column 3.
                workCenterCodeLabel.SetBinding(Label.TextProperty, new Binding("İşMerkeziKodu", stringFormat: "{0:C2}"));
                workCenterCodeLabel.HorizontalTextAlignment = TextAlignment.End;
                workCenterCodeLabel.VerticalTextAlignment = TextAlignment.Center;
                workCenterCodeLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                workCenterCodeLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                workCenterCodeLabel.SetValue(Grid.ColumnProperty, 3);
                grid.Children.Add(workCenterCodeLabel);

                // Columns 4 to 23 repeat one block with identical styling: gray, size 10, height
                // 10, start-aligned, vertically centred. They differ only in the bound path and
                // the column index.
                var workCenterNameLabel = new Label();
                workCenterNameLabel.SetBinding(Label.TextProperty, new Binding("İşMerkeziAdı"));
                workCenterNameLabel.HeightRequest = 10D;
                workCenterNameLabel.VerticalTextAlignment = TextAlignment.Center;
                workCenterNameLabel.HorizontalTextAlignment = TextAlignment.Start;
                workCenterNameLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                workCenterNameLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                workCenterNameLabel.SetValue(Grid.ColumnProperty, 4);
                grid.Children.Add(workCenterNameLabel);

                var workOrderCodeLabel = new Label();
                workOrderCodeLabel.SetBinding(Label.TextProperty, new Binding("İşEmriKodu"));
                workOrderCodeLabel.HeightRequest = 10D;
                workOrderCodeLabel.VerticalTextAlignment = TextAlignment.Center;
                workOrderCodeLabel.HorizontalTextAlignment = TextAlignment.Start;
                workOrderCodeLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                workOrderCodeLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                workOrderCodeLabel.SetValue(Grid.ColumnProperty, 5);
                grid.Children.Add(workOrderCodeLabel);

                var workOrderNameLabel = new Label();
                workOrderNameLabel.SetBinding(Label.TextProperty, new Binding("İşEmriAdı"));
                workOrderNameLabel.HeightRequest = 10D;
                workOrderNameLabel.VerticalTextAlignment = TextAlignment.Center;
                workOrderNameLabel.HorizontalTextAlignment = TextAlignment.Start;
                workOrderNameLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                workOrderNameLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                workOrderNameLabel.SetValue(Grid.ColumnProperty, 6);
                grid.Children.Add(workOrderNameLabel);

                var accountCodeLabel = new Label();
                accountCodeLabel.SetBinding(Label.TextProperty, new Binding("CariKodu"));
                accountCodeLabel.HeightRequest = 10D;
                accountCodeLabel.VerticalTextAlignment = TextAlignment.Center;
                accountCodeLabel.HorizontalTextAlignment = TextAlignment.Start;
                accountCodeLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                accountCodeLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                accountCodeLabel.SetValue(Grid.ColumnProperty, 7);
                grid.Children.Add(accountCodeLabel);

                var accountNameLabel = new Label();
                accountNameLabel.SetBinding(Label.TextProperty, new Binding("CariAdı"));
                accountNameLabel.HeightRequest = 10D;
                accountNameLabel.VerticalTextAlignment = TextAlignment.Center;
                accountNameLabel.HorizontalTextAlignment = TextAlignment.Start;
                accountNameLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                accountNameLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                accountNameLabel.SetValue(Grid.ColumnProperty, 8);
                grid.Children.Add(accountNameLabel);

                var addressLabel = new Label();
                addressLabel.SetBinding(Label.TextProperty, new Binding("Adres"));
                addressLabel.HeightRequest = 10D;
                addressLabel.VerticalTextAlignment = TextAlignment.Center;
                addressLabel.HorizontalTextAlignment = TextAlignment.Start;
                addressLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                addressLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                addressLabel.SetValue(Grid.ColumnProperty, 9);
                grid.Children.Add(addressLabel);

                var documentDateLabel = new Label();
                // No StringFormat is given here, so the source value's own conversion to text
                // decides how the document date appears. A date or number format would go in this
                // Binding, as with the columns above.
                documentDateLabel.SetBinding(Label.TextProperty, new Binding("EvrakTarih"));
                documentDateLabel.HeightRequest = 10D;
                documentDateLabel.VerticalTextAlignment = TextAlignment.Center;
                documentDateLabel.HorizontalTextAlignment = TextAlignment.Start;
                documentDateLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                documentDateLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                documentDateLabel.SetValue(Grid.ColumnProperty, 10);
                grid.Children.Add(documentDateLabel);

                var documentTypeLabel = new Label();
                documentTypeLabel.SetBinding(Label.TextProperty, new Binding("EvrakTipi"));
                documentTypeLabel.HeightRequest = 10D;
                documentTypeLabel.VerticalTextAlignment = TextAlignment.Center;
                documentTypeLabel.HorizontalTextAlignment = TextAlignment.Start;
                documentTypeLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                documentTypeLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                documentTypeLabel.SetValue(Grid.ColumnProperty, 11);
                grid.Children.Add(documentTypeLabel);

                var movementKindLabel = new Label();
                movementKindLabel.SetBinding(Label.TextProperty, new Binding("HareketCinsi"));
                movementKindLabel.HeightRequest = 10D;
                movementKindLabel.VerticalTextAlignment = TextAlignment.Center;
                movementKindLabel.HorizontalTextAlignment = TextAlignment.Start;
                movementKindLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                movementKindLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                movementKindLabel.SetValue(Grid.ColumnProperty, 12);
                grid.Children.Add(movementKindLabel);

                var movementTypeLabel = new Label();
                movementTypeLabel.SetBinding(Label.TextProperty, new Binding("HareketTipi"));
                movementTypeLabel.HeightRequest = 10D;
                movementTypeLabel.VerticalTextAlignment = TextAlignment.Center;
                movementTypeLabel.HorizontalTextAlignment = TextAlignment.Start;
                movementTypeLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                movementTypeLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                movementTypeLabel.SetValue(Grid.ColumnProperty, 13);
                grid.Children.Add(movementTypeLabel);

                var normalReturnLabel = new Label();
                // The path is taken as written, including its non-ASCII letters, so it has to
                // match the data object's property name character for character; a path that finds
                // no property leaves the label empty.
                normalReturnLabel.SetBinding(Label.TextProperty, new Binding("Normalİade"));
                normalReturnLabel.HeightRequest = 10D;
                normalReturnLabel.VerticalTextAlignment = TextAlignment.Center;
                normalReturnLabel.HorizontalTextAlignment = TextAlignment.Start;
                normalReturnLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                normalReturnLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                normalReturnLabel.SetValue(Grid.ColumnProperty, 14);
                grid.Children.Add(normalReturnLabel);

                var warehouseLabel = new Label();
                warehouseLabel.SetBinding(Label.TextProperty, new Binding("Depo"));
                warehouseLabel.HeightRequest = 10D;
                warehouseLabel.VerticalTextAlignment = TextAlignment.Center;
                warehouseLabel.HorizontalTextAlignment = TextAlignment.Start;
                warehouseLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                warehouseLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                warehouseLabel.SetValue(Grid.ColumnProperty, 15);
                grid.Children.Add(warehouseLabel);

                var stockCodeLabel = new Label();
                stockCodeLabel.SetBinding(Label.TextProperty, new Binding("StokKodu"));
                stockCodeLabel.HeightRequest = 10D;
                stockCodeLabel.VerticalTextAlignment = TextAlignment.Center;
                stockCodeLabel.HorizontalTextAlignment = TextAlignment.Start;
                stockCodeLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                stockCodeLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                stockCodeLabel.SetValue(Grid.ColumnProperty, 16);
                grid.Children.Add(stockCodeLabel);

                var stockNameLabel = new Label();
                stockNameLabel.SetBinding(Label.TextProperty, new Binding("StokAdı"));
                stockNameLabel.HeightRequest = 10D;
                stockNameLabel.VerticalTextAlignment = TextAlignment.Center;
                stockNameLabel.HorizontalTextAlignment = TextAlignment.Start;
                stockNameLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                stockNameLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                stockNameLabel.SetValue(Grid.ColumnProperty, 17);
                grid.Children.Add(stockNameLabel);

                var batchLabel = new Label();
                batchLabel.SetBinding(Label.TextProperty, new Binding("Parti"));
                batchLabel.HeightRequest = 10D;
                batchLabel.VerticalTextAlignment = TextAlignment.Center;
                batchLabel.HorizontalTextAlignment = TextAlignment.Start;
                batchLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                batchLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                batchLabel.SetValue(Grid.ColumnProperty, 18);
                grid.Children.Add(batchLabel);

                var lotLabel = new Label();
                lotLabel.SetBinding(Label.TextProperty, new Binding("Lot"));
                lotLabel.HeightRequest = 10D;
                lotLabel.VerticalTextAlignment = TextAlignment.Center;
                lotLabel.HorizontalTextAlignment = TextAlignment.Start;
                lotLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                lotLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                lotLabel.SetValue(Grid.ColumnProperty, 19);
                grid.Children.Add(lotLabel);

                var incomingQuantityLabel = new Label();
                // The three quantity columns, 20 to 22, are start-aligned like the text columns
                // and carry no numeric format, unlike the end-aligned, currency-formatted columns
                // 2 and 3.
                incomingQuantityLabel.SetBinding(Label.TextProperty, new Binding("GirenMiktar"));
                incomingQuantityLabel.HeightRequest = 10D;
                incomingQuantityLabel.VerticalTextAlignment = TextAlignment.Center;
                incomingQuantityLabel.HorizontalTextAlignment = TextAlignment.Start;
                incomingQuantityLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                incomingQuantityLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                incomingQuantityLabel.SetValue(Grid.ColumnProperty, 20);
                grid.Children.Add(incomingQuantityLabel);

                var outgoingQuantityLabel = new Label();
                outgoingQuantityLabel.SetBinding(Label.TextProperty, new Binding("ÇıkanMiktar"));
                outgoingQuantityLabel.HeightRequest = 10D;
                outgoingQuantityLabel.VerticalTextAlignment = TextAlignment.Center;
                outgoingQuantityLabel.HorizontalTextAlignment = TextAlignment.Start;
                outgoingQuantityLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                outgoingQuantityLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                outgoingQuantityLabel.SetValue(Grid.ColumnProperty, 21);
                grid.Children.Add(outgoingQuantityLabel);

                var quantityLabel = new Label();
                quantityLabel.SetBinding(Label.TextProperty, new Binding("Miktar"));
                quantityLabel.HeightRequest = 10D;
                quantityLabel.VerticalTextAlignment = TextAlignment.Center;
                quantityLabel.HorizontalTextAlignment = TextAlignment.Start;
                quantityLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                quantityLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                quantityLabel.SetValue(Grid.ColumnProperty, 22);
                grid.Children.Add(quantityLabel);

                var unitLabel = new Label();
                // Column 23 is the last index the loop above defines. A label added after this one
                // needs another column definition there.
                unitLabel.SetBinding(Label.TextProperty, new Binding("Birim"));
                unitLabel.HeightRequest = 10D;
                unitLabel.VerticalTextAlignment = TextAlignment.Center;
                unitLabel.HorizontalTextAlignment = TextAlignment.Start;
                unitLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10");
                unitLabel.TextColor = global::Xamarin.Forms.Color.Gray;
                unitLabel.SetValue(Grid.ColumnProperty, 23);
                grid.Children.Add(unitLabel);

                // The grid becomes the cell's only view. All labels were added before this, so the
                // cell is complete when it is returned.
                cell.View = grid;
                // Returns the cell, not the grid: a ListView or TableView template has to produce
                // a Cell, and the Appearing subscription sits on this cell.
                return cell;
            }
        }
    }
}
