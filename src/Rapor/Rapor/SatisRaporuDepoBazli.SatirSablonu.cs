/*
 * Builds the row template for the SatisRaporuDepoBazli list: a ViewCell holding a 13-column grid
 * of small gray labels, each bound to one property of the row's binding context.
 */
using Xamarin.Forms;

namespace DranoTor.Rapor.Rapor {
    
    public partial class SatisRaporuDepoBazli : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class SatirSablonu {
            /// <summary>
            /// LoadDataTemplate reads this when it wires up Appearing, so it must be assigned
            /// before the template is loaded.
            /// </summary>
            internal SatisRaporuDepoBazli root;

            
            internal object LoadDataTemplate() {
                Grid grid = new Grid();
                // The two text columns take 4 stars each, and the loop adds columns 2 to 12 at 2
                // stars. That makes 30 stars, so a wide column gets 4/30 of the row width and a
                // narrow one 2/30.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                for (int column = 2; column < 13; column++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                }

                // Binds Text to the given path, formatted with stringFormat unless it is null, and
                // places the label in the captured grid. It returns the label so a caller can
                // adjust it further.
                Label AddLabel(string path, string stringFormat, TextAlignment horizontal, int column)
                {
                    Label label = new Label
                    {
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = horizontal,
                        FontSize = 10,
                        TextColor = Color.Gray
                    };
                    label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
                    Grid.SetColumn(label, column);
                    grid.Children.Add(label);
                    return label;
                }

                // Column indexes 0 to 12 must stay within the 13 columns defined above. Only this
                // first label gets a HeightRequest.
                AddLabel("StokKodu", null, TextAlignment.Start, 0).HeightRequest = 10;
                AddLabel("StokAdı", null, TextAlignment.Start, 1);
                AddLabel("AnaGrupKodu", "{0:C2}", TextAlignment.End, 2);
                AddLabel("AnaGrupAdı", "{0:C2}", TextAlignment.End, 3);
                AddLabel("AltGrupKodu", "{0:C2}", TextAlignment.End, 4);
                AddLabel("AltGrupAdı", "{0:C2}", TextAlignment.End, 5);
                AddLabel("SatışFiyatı", "{0:C2}", TextAlignment.End, 6);
                AddLabel("ParaBirimi", null, TextAlignment.End, 7);
                AddLabel("ToplamSatışMiktarı", "{0:C2}", TextAlignment.End, 8);
                AddLabel("ToplamSatışTutarı", "{0:C2}", TextAlignment.End, 9);
                AddLabel("Birim", null, TextAlignment.End, 10);
                AddLabel("Depo1SatışMiktarı", "{0:C2}", TextAlignment.End, 11);
                AddLabel("Depo1SatışTutarı", "{0:C2}", TextAlignment.End, 12);

                // Each call builds a fresh cell and grid and routes the cell's Appearing event to
                // the page's Cell_OnAppearing.
                ViewCell cell = new ViewCell();
                cell.Appearing += root.Cell_OnAppearing;
                cell.View = grid;
                return cell;
            }
        }
    }
}
