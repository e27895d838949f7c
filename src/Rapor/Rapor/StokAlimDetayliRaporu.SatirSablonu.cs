/*
 * Builds one row of a report list: a ViewCell wrapping an 11-column grid of small gray labels,
 * each bound to one property of the row's binding context. The cell's Appearing event goes to the
 * owning page, so root must be set before LoadDataTemplate runs.
 */
namespace DranoTor.Rapor.Rapor {
    public partial class StokAlimDetayliRaporu : global::Xamarin.Forms.ContentPage {
        private sealed partial class SatirSablonu {
            internal StokAlimDetayliRaporu root;

            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Grid _Grid = new global::Xamarin.Forms.Grid();
                // Column 1 gets 4 stars and every other column 2, so the widths total 2+4+9×2 = 24
                // stars. Column 1 then takes 4/24 of the width and each other column 2/24.
                _Grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(2, global::Xamarin.Forms.GridUnitType.Star) });
                _Grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(4, global::Xamarin.Forms.GridUnitType.Star) });
                // Adds columns 2 through 10 (nine columns), which gives indices 0–10 to match the
                // AddLabel calls below.
                for (int column = 2; column < 11; column++) {
                    _Grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(2, global::Xamarin.Forms.GridUnitType.Star) });
                }

                // Captures _Grid. The binding path resolves against each row's binding context,
                // and the label is returned so callers can adjust it further.
                global::Xamarin.Forms.Label AddLabel(string path, string stringFormat, int column) {
                    global::Xamarin.Forms.Label label = new global::Xamarin.Forms.Label() {
                        VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
                        HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Start,
                        FontSize = 10,
                        TextColor = global::Xamarin.Forms.Color.Gray
                    };
                    label.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding(path, stringFormat: stringFormat));
                    global::Xamarin.Forms.Grid.SetColumn(label, column);
                    _Grid.Children.Add(label);
                    return label;
                }

                global::Xamarin.Forms.Label _Label = AddLabel("StokKodu", null, 0);
                _Label.HeightRequest = 10;
                AddLabel("StokAdı", null, 1);
                AddLabel("Cinsi", null, 2);
                AddLabel("AnaGrupKodu", null, 3);
                AddLabel("AnaGrupAdı", null, 4);
                AddLabel("AltGrupKodu", null, 5);
                AddLabel("AltGrupAdı", null, 6);
                // C2 shows the value as currency with two decimals, using the current culture.
                AddLabel("TümDepolar", "{0:C2}", 7);
                AddLabel("Birim", null, 8);
                AddLabel("SatışFiyatı", "{0:C2}", 9);
                AddLabel("ParaBirimi", null, 10);

                global::Xamarin.Forms.ViewCell _ViewCell = new global::Xamarin.Forms.ViewCell();
                // If root is null, this line throws a NullReferenceException.
                _ViewCell.Appearing += root.Cell_OnAppearing;
                _ViewCell.View = _Grid;
                return _ViewCell;
            }
        }
    }
}
