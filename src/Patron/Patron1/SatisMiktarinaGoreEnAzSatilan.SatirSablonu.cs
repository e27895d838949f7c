/*
 * Builds, in code, the row cell for a list on the enclosing page: a seven-column grid of small
 * gray labels, each bound by property name to the row's binding context. LoadDataTemplate creates
 * a fresh cell tree on every call, and each cell's Appearing event goes to the page's
 * Cell_OnAppearing handler through the root field. That field must be set before any cell is
 * built. Cells share no other state.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron1
{
    public partial class SatisMiktarinaGoreEnAzSatilan : ContentPage
    {
        private sealed partial class SatirSablonu
        {
            /// <summary>
            /// Enclosing page whose Cell_OnAppearing handler every created cell uses; if it is
            /// null, LoadDataTemplate throws on the event hookup before any layout is built.
            /// </summary>
            internal SatisMiktarinaGoreEnAzSatilan root;

            /// <summary>
            /// Returns a new ViewCell typed as object; no control is reused between calls, so each
            /// row gets its own labels and its own Appearing subscription.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();
                // Attaching the handler here means the page hears about each row as it appears,
                // with the cell as sender.
                viewCell.Appearing += new EventHandler(root.Cell_OnAppearing);

                // Star widths total 16 (six columns of 2 plus one of 4), so column 1 gets 4/16 =
                // 25% of the row and every other column gets 2/16 = 12.5%, whatever the screen
                // width.
                Grid grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                Label label = new Label();
                // Paths are plain property names on the row's BindingContext, which the ViewCell
                // hands down to its grid and labels; an unknown name leaves the label empty rather
                // than failing.
                label.SetBinding(Label.TextProperty, new Binding("StokKodu"));
                // Of the seven labels, only this one sets a height request.
                label.HeightRequest = 10.0;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.HorizontalTextAlignment = TextAlignment.Start;
                label.FontSize = 10.0;
                label.TextColor = Color.Gray;
                Grid.SetColumn(label, 0);
                grid.Children.Add(label);

                Label label2 = new Label();
                label2.SetBinding(Label.TextProperty, new Binding("StokAdı"));
                label2.VerticalTextAlignment = TextAlignment.Center;
                label2.FontSize = 10.0;
                label2.TextColor = Color.Gray;
                label2.HorizontalTextAlignment = TextAlignment.Start;
                Grid.SetColumn(label2, 1);
                grid.Children.Add(label2);

                Label label3 = new Label();
                label3.SetBinding(Label.TextProperty, new Binding("AnaGrupAdı"));
                label3.FontSize = 10.0;
                label3.TextColor = Color.Gray;
                label3.VerticalTextAlignment = TextAlignment.Center;
                // The text columns from here on align to the end edge, unlike the first two, which
                // align to the start.
                label3.HorizontalTextAlignment = TextAlignment.End;
                Grid.SetColumn(label3, 2);
                grid.Children.Add(label3);

                Label label4 = new Label();
                label4.SetBinding(Label.TextProperty, new Binding("AltGrupAdı"));
                label4.HorizontalTextAlignment = TextAlignment.End;
                label4.VerticalTextAlignment = TextAlignment.Center;
                label4.FontSize = 10.0;
                label4.TextColor = Color.Gray;
                Grid.SetColumn(label4, 3);
                grid.Children.Add(label4);

                Label label5 = new Label();
                // The format groups thousands in the whole part, which keeps the three numeric
                // columns in the same shape.
                label5.SetBinding(Label.TextProperty, new Binding("SatışFiyatı", stringFormat: "{0:#,0.#0}"));
                label5.HorizontalTextAlignment = TextAlignment.End;
                label5.VerticalTextAlignment = TextAlignment.Center;
                label5.FontSize = 10.0;
                label5.TextColor = Color.Gray;
                Grid.SetColumn(label5, 4);
                grid.Children.Add(label5);

                Label label6 = new Label();
                label6.SetBinding(Label.TextProperty, new Binding("ToplamSatışMiktarı", stringFormat: "{0:#,0.#0}"));
                label6.HorizontalTextAlignment = TextAlignment.End;
                label6.VerticalTextAlignment = TextAlignment.Center;
                label6.FontSize = 10.0;
                label6.TextColor = Color.Gray;
                Grid.SetColumn(label6, 5);
                grid.Children.Add(label6);

                Label label7 = new Label();
                label7.SetBinding(Label.TextProperty, new Binding("ToplamSatışDeğeri", stringFormat: "{0:#,0.#0}"));
                label7.HorizontalTextAlignment = TextAlignment.End;
                label7.VerticalTextAlignment = TextAlignment.Center;
                label7.FontSize = 10.0;
                label7.TextColor = Color.Gray;
                Grid.SetColumn(label7, 6);
                grid.Children.Add(label7);

                // The grid only becomes visible once it is set as the cell's single view.
                viewCell.View = grid;
                return viewCell;
            }
        }
    }
}
