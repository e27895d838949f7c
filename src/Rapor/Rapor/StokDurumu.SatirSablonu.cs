/*
 * Builds the row view for the StokDurumu page in code: a ViewCell holding one Grid, with one small
 * gray label in each column. LoadDataTemplate defines the columns and places the labels, and
 * CreateRowLabel builds each label with its binding, alignment and column index.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Plugin.Connectivity;
using Syncfusion.SfDataGrid.XForms.Renderers;

namespace DranoTor.Rapor.Rapor
{
    public partial class StokDurumu : ContentPage
    {
        private object LoadDataTemplate()
        {
            var rowGrid = new Grid();
            // The first two columns take 4 star units and the 19 added next take 2 each, making 21
            // columns and 46 units in all, so a first column gets 4/46 of the row width.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int i = 0; i < 19; i++)
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var cell = new ViewCell();
            cell.Appearing += Cell_OnAppearing;

            // Column indexes 0 to 20 match the 21 column definitions one to one, so a new label
            // also needs its own column definition above.
            rowGrid.Children.Add(CreateRowLabel("StokKodu", 0, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("StokAdı", 1, TextAlignment.Start, false));
            rowGrid.Children.Add(CreateRowLabel("AnaGrupKodu", 2, TextAlignment.End, false));
            rowGrid.Children.Add(CreateRowLabel("AnaGrupAdı", 3, TextAlignment.End, false));
            rowGrid.Children.Add(CreateRowLabel("AltGrupKodu", 4, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("AltGrupAdı", 5, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Cinsi", 6, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Kalinlik", 7, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Ebat", 8, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Boy", 9, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Ana_Grup", 10, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Alt_Grup", 11, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Kalite", 12, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Renk", 13, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Model", 14, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Kategori", 15, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Özel", 16, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("Birim", 17, TextAlignment.Start, true));
            // C2 shows the bound value as currency with two decimals in the current culture.
            rowGrid.Children.Add(CreateRowLabel("SatışFiyatı", 18, TextAlignment.End, true, "{0:C2}"));
            rowGrid.Children.Add(CreateRowLabel("ParaBirimi", 19, TextAlignment.Start, true));
            rowGrid.Children.Add(CreateRowLabel("TümDepolar", 20, TextAlignment.End, true, "{0:C2}"));

            cell.View = rowGrid;
            return cell;
        }

        private static Label CreateRowLabel(string path, int column, TextAlignment horizontalAlignment, bool fixedHeight, string format = null)
        {
            var label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = horizontalAlignment,
                FontSize = 10,
                TextColor = Color.Gray
            };
            // Only labels with fixedHeight get a 10-unit height request; StokAdı, AnaGrupKodu and
            // AnaGrupAdı size to their text.
            if (fixedHeight)
                label.HeightRequest = 10;
            // The path resolves against the cell's BindingContext; with a null format the value
            // shows as its default string.
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            Grid.SetColumn(label, column);
            return label;
        }
    }
}
