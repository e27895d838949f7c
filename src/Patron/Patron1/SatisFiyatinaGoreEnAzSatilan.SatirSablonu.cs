/*
 * Builds the Xamarin.Forms cell for one row of a price list: a seven-column grid of small gray
 * labels bound to stock code, stock name, main group, sub group, sale price, total sales quantity
 * and total sales value. Each call of LoadDataTemplate returns a new cell, and every cell receives
 * whatever handler CellAppearing holds at that moment. The bindings name no source, so they
 * resolve against the BindingContext the cell is given for its row.
 */
using Xamarin.Forms;

namespace DranoTor.Patron.Patron1
{
    public partial class SatisFiyatinaGoreEnAzSatilan : ContentPage
    {

        /// <summary>Row template of the "ilk 100" price lists (7 columns); SatisFiyatinaGoreEnCokSatilan uses it too.</summary>
        internal sealed partial class ListItemTemplate
        {
            /// <summary>
            /// This is read only while a cell is being built, so it has to be set before cells are
            /// created; assigning it later does not reach cells that already exist.
            /// </summary>
            internal System.EventHandler CellAppearing;
            internal object[] parentValues;

            /// <summary>
            /// The object return type matches the Func&lt;object&gt; that a Xamarin.Forms
            /// DataTemplate takes as its factory.
            /// </summary>
            internal object LoadDataTemplate()
            {
				    Grid grid = new Grid();
				    ColumnDefinition column = new ColumnDefinition();
				    ColumnDefinition column2 = new ColumnDefinition();
				    ColumnDefinition column3 = new ColumnDefinition();
				    ColumnDefinition column4 = new ColumnDefinition();
				    ColumnDefinition column5 = new ColumnDefinition();
				    ColumnDefinition column6 = new ColumnDefinition();
				    ColumnDefinition column7 = new ColumnDefinition();
				    Label label = new Label();
				    // Only this label sets a height request; the other labels take their height
				    // from the grid row.
				    label.HeightRequest = 10;
				    label.SetBinding(Label.TextProperty, new Binding("StokKodu"));
				    label.VerticalTextAlignment = TextAlignment.Center;
				    label.HorizontalTextAlignment = TextAlignment.Start;
				    label.FontSize = 10;
				    label.TextColor = Color.Gray;
				    grid.Children.Add(label);
				    Label label2 = new Label();
				    label2.SetBinding(Label.TextProperty, new Binding("StokAdı"));
				    label2.VerticalTextAlignment = TextAlignment.Center;
				    label2.FontSize = 10;
				    label2.TextColor = Color.Gray;
				    label2.HorizontalTextAlignment = TextAlignment.Start;
				    Label label3 = new Label();
				    label3.SetBinding(Label.TextProperty, new Binding("AnaGrupAdı"));
				    label3.FontSize = 10;
				    label3.TextColor = Color.Gray;
				    label3.VerticalTextAlignment = TextAlignment.Center;
				    label3.HorizontalTextAlignment = TextAlignment.End;
				    Label label4 = new Label();
				    label4.SetBinding(Label.TextProperty, new Binding("AltGrupAdı"));
				    label4.HorizontalTextAlignment = TextAlignment.End;
				    label4.VerticalTextAlignment = TextAlignment.Center;
				    label4.FontSize = 10;
				    label4.TextColor = Color.Gray;
				    Label label5 = new Label();
				    // For example, 1234.5 shows as 1,234.50 and 0.05 as 0.05: the integer part is
				    // grouped and has at least one digit, and the decimals are padded to two.
				    // Separators follow the current culture.
				    label5.SetBinding(Label.TextProperty, new Binding("SatışFiyatı", stringFormat: "{0:#,0.#0}"));
				    label5.HorizontalTextAlignment = TextAlignment.End;
				    label5.VerticalTextAlignment = TextAlignment.Center;
				    label5.FontSize = 10;
				    label5.TextColor = Color.Gray;
				    Label label6 = new Label();
				    label6.SetBinding(Label.TextProperty, new Binding("ToplamSatışMiktarı", stringFormat: "{0:#,0.#0}"));
				    label6.HorizontalTextAlignment = TextAlignment.End;
				    label6.VerticalTextAlignment = TextAlignment.Center;
				    label6.FontSize = 10;
				    label6.TextColor = Color.Gray;
				    Label label7 = new Label();
				    label7.SetBinding(Label.TextProperty, new Binding("ToplamSatışDeğeri", stringFormat: "{0:#,0.#0}"));
				    label7.HorizontalTextAlignment = TextAlignment.End;
				    label7.VerticalTextAlignment = TextAlignment.Center;
				    label7.FontSize = 10;
				    label7.TextColor = Color.Gray;
				    // The star weights are 2, 4, 2, 2, 2, 2 and 2, a total of 16. The name column
				    // therefore gets 4/16, or 25%, of the width, and each other column gets 12.5%.
				    column.Width = new GridLength(2, GridUnitType.Star);
				    grid.ColumnDefinitions.Add(column);
				    column2.Width = new GridLength(4, GridUnitType.Star);
				    grid.ColumnDefinitions.Add(column2);
				    column3.Width = new GridLength(2, GridUnitType.Star);
				    grid.ColumnDefinitions.Add(column3);
				    column4.Width = new GridLength(2, GridUnitType.Star);
				    grid.ColumnDefinitions.Add(column4);
				    column5.Width = new GridLength(2, GridUnitType.Star);
				    grid.ColumnDefinitions.Add(column5);
				    column6.Width = new GridLength(2, GridUnitType.Star);
				    grid.ColumnDefinitions.Add(column6);
				    column7.Width = new GridLength(2, GridUnitType.Star);
				    grid.ColumnDefinitions.Add(column7);
				    // Grid.Column is an attached property, so setting it before or after a label
				    // is added to Children places the label the same way.
				    Grid.SetColumn(label, 0);
				    grid.Children.Add(label2);
				    Grid.SetColumn(label2, 1);
				    Grid.SetColumn(label3, 2);
				    grid.Children.Add(label3);
				    Grid.SetColumn(label4, 3);
				    grid.Children.Add(label4);
				    Grid.SetColumn(label5, 4);
				    grid.Children.Add(label5);
				    Grid.SetColumn(label6, 5);
				    grid.Children.Add(label6);
				    Grid.SetColumn(label7, 6);
				    grid.Children.Add(label7);
				    ViewCell cell = new ViewCell
				    {
				        View = grid
				    };
				    // If CellAppearing is null, += adds no handler.
				    cell.Appearing += CellAppearing;
				    return cell;
            }
        }

    }
}
