/*
 * Builds the row template for a sales and collection report list. Each row is a ViewCell holding a
 * one-row, thirteen-column Grid of small gray Labels. Every Label binds its Text to a named
 * property of the object the list sets as the cell's binding context, so the template holds no
 * data of its own. The first two columns show left-aligned text, and the other eleven show
 * right-aligned numbers formatted as quantities or as currency amounts. Each created cell also
 * subscribes the page's Cell_OnAppearing handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;

namespace DranoTor.Plasiyer
{
	public partial class SatisveTahsilatRaporu : ContentPage
	{

        /// <summary>
        /// Returns a template rather than a cell, so the factory lambda runs each time a cell's
        /// content is created. Each run builds a fresh Grid and fresh Labels, so no view is shared
        /// between rows.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid grid = new Grid();
                // Star widths share the row in proportion. The weights total 2 + 4 + 11 × 2 = 28,
                // so column 1 (the name) gets 4/28, one seventh of the width, and every other
                // column gets 2/28. On a 700-unit row that is 100 units for the name and 50 for
                // each other column. Adding a column changes every share, and the column indexes
                // used in Children.Add below must stay within 0 to 12.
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
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                // Only this first label sets HeightRequest = 10, matching its FontSize of 10. The
                // other labels size themselves from their text.
                var cellPlasiyerKodu = new Label { HeightRequest = 10, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start, FontSize = 10, TextColor = Color.Gray };
                // Binding paths are plain strings that are resolved only at run time. A path that
                // matches no property on the row object leaves the label without text instead of
                // throwing.
                cellPlasiyerKodu.SetBinding(Label.TextProperty, new Binding("PlasiyerKodu"));
                // Children.Add(view, column, row) places each label. Every label goes in row 0, so
                // the Grid needs no RowDefinitions.
                grid.Children.Add(cellPlasiyerKodu, 0, 0);
                var cellPlasiyerAdı = new Label { VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray, HorizontalTextAlignment = TextAlignment.Start };
                cellPlasiyerAdı.SetBinding(Label.TextProperty, new Binding("PlasiyerAdı"));
                grid.Children.Add(cellPlasiyerAdı, 1, 0);
                var cellSatımMiktarı = new Label { VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray, HorizontalTextAlignment = TextAlignment.End };
                // This quantity binding uses the number format "{0:N2}", so the number is
                // printed with two decimals of the current culture and no currency symbol.
                cellSatımMiktarı.SetBinding(Label.TextProperty, new Binding("SatışMiktarı", stringFormat: "{0:N2}"));
                grid.Children.Add(cellSatımMiktarı, 2, 0);
                var cellSatışTutarı = new Label{ HorizontalTextAlignment = TextAlignment.End,VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray };
                // With "{0:C2}", amounts show two decimals, group separators and the currency
                // symbol of the current culture. The result therefore changes with the device's
                // culture setting.
                cellSatışTutarı.SetBinding(Label.TextProperty, new Binding("SatışTutarı", stringFormat: "{0:C2}"));
                grid.Children.Add(cellSatışTutarı, 3, 0);
                var cellSatışTutarıVergili = new Label { HorizontalTextAlignment = TextAlignment.End,VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray };
                // The amounts whose property names end in Vergili sit next to their plain
                // counterparts, in column pairs 3–4, 6–7 and 9–10.
                cellSatışTutarıVergili.SetBinding(Label.TextProperty, new Binding("SatışTutarıVergili", stringFormat: "{0:C2}"));
                grid.Children.Add(cellSatışTutarıVergili, 4, 0);
                var cellSatışIadeMiktarı = new Label{ HorizontalTextAlignment = TextAlignment.End,VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray };
                // The return quantity also goes through "{0:N2}", as does the net quantity below,
                // so quantities stand apart from amounts in the row.
                cellSatışIadeMiktarı.SetBinding(Label.TextProperty, new Binding("SatışIadeMiktarı", stringFormat: "{0:N2}"));
                grid.Children.Add(cellSatışIadeMiktarı, 5, 0);
                var cellSatışIadeTutarı = new Label{ HorizontalTextAlignment = TextAlignment.End,VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray };
                cellSatışIadeTutarı.SetBinding(Label.TextProperty, new Binding("SatışIadeTutarı", stringFormat: "{0:C2}"));
                grid.Children.Add(cellSatışIadeTutarı, 6, 0);
                var cellSatışIadeTutarıVergili = new Label { HorizontalTextAlignment = TextAlignment.End,VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray };
                cellSatışIadeTutarıVergili.SetBinding(Label.TextProperty, new Binding("SatışIadeTutarıVergili", stringFormat: "{0:C2}"));
                grid.Children.Add(cellSatışIadeTutarıVergili, 7, 0);
                var cellSatışNetMiktarı = new Label { HorizontalTextAlignment = TextAlignment.End,VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray };
                cellSatışNetMiktarı.SetBinding(Label.TextProperty, new Binding("SatışNetMiktarı", stringFormat: "{0:N2}"));
                grid.Children.Add(cellSatışNetMiktarı, 8, 0);
                var cellSatışNetTutarı = new Label { HorizontalTextAlignment = TextAlignment.End,VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray };
                cellSatışNetTutarı.SetBinding(Label.TextProperty, new Binding("SatışNetTutarı", stringFormat: "{0:C2}"));
                grid.Children.Add(cellSatışNetTutarı, 9, 0);
                var cellSatışNetTutarıVergili = new Label { HorizontalTextAlignment = TextAlignment.End,VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray };
                cellSatışNetTutarıVergili.SetBinding(Label.TextProperty, new Binding("SatışNetTutarıVergili", stringFormat: "{0:C2}"));
                grid.Children.Add(cellSatışNetTutarıVergili, 10, 0);
                // TahsilatTutar and DevredenAlacak fill the last two columns, 11 and 12. They use
                // the same currency format as the sales amounts.
                var cellTahsilatTutar = new Label{ HorizontalTextAlignment = TextAlignment.End,VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray };
                cellTahsilatTutar.SetBinding(Label.TextProperty, new Binding("TahsilatTutar", stringFormat: "{0:C2}"));
                grid.Children.Add(cellTahsilatTutar, 11, 0);
                var cellDevredenAlacak = new Label { HorizontalTextAlignment = TextAlignment.End,VerticalTextAlignment = TextAlignment.Center, FontSize = 10, TextColor = Color.Gray };
                cellDevredenAlacak.SetBinding(Label.TextProperty, new Binding("DevredenAlacak", stringFormat: "{0:C2}"));
                grid.Children.Add(cellDevredenAlacak, 12, 0);
              
                // Appearing is subscribed on each newly built cell, so Cell_OnAppearing runs with
                // that cell as sender whenever the cell is shown. The Grid becomes the cell's
                // content only after the handler is attached.
                ViewCell viewCell = new ViewCell();
                viewCell.Appearing += Cell_OnAppearing;
                viewCell.View = grid;
                return viewCell;
            });
        }
    }
}
