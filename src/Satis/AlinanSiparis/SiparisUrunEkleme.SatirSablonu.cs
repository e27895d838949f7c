/*
 * Builds the row template for a list of order lines: each row is a five-column grid of small gray
 * labels, each bound to one property of the row's item (StokAdi, Miktar, BirimAdi, a total amount
 * and Iskonto). The factory lambda runs once for each cell the list creates, so every row gets its
 * own controls rather than sharing one set.
 */
using Xamarin.Forms;

namespace DranoTor.Satis.AlinanSiparis
{
    public partial class SiparisUrunEkleme : ContentPage
    {
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid stackLayout = new Grid();

                // Star widths split the row by weight 2:1:1:1:1, so on a 300-unit-wide row the
                // StokAdi column gets 100 and each other column gets 50.
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // The 5-unit left margin keeps the first column's text off the row's left edge.
                Label label = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, Margin = new Thickness(5, 0, 0, 0), FontSize = 10, TextColor = Color.Gray };
                label.SetBinding(Label.TextProperty, "StokAdi");
                // Each label sits in its own Grid, and that Grid is what is placed in the column,
                // so the label is centered vertically within the cell and stays left-aligned.
                Grid grid = new Grid { Children = { label } };
                stackLayout.Children.Add(grid);
                Grid.SetColumn(grid, 0);

                Label label1 = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, FontSize = 10, TextColor = Color.Gray };
                label1.SetBinding(Label.TextProperty, "Miktar");
                Grid grid1 = new Grid { Children = { label1 } };
                stackLayout.Children.Add(grid1);
                Grid.SetColumn(grid1, 1);

                Label label2 = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, FontSize = 10, TextColor = Color.Gray };
                label2.SetBinding(Label.TextProperty, "BirimAdi");
                Grid grid2 = new Grid { Children = { label2 } };
                stackLayout.Children.Add(grid2);
                Grid.SetColumn(grid2, 2);

                // This label and the Iskonto label get a 5-unit right margin, which keeps their
                // text from touching the edge to their right.
                Label label3 = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, Margin = new Thickness(0, 0, 5, 0), FontSize = 10, TextColor = Color.Gray };
                label3.SetBinding(Label.TextProperty, "listedeki_satir_sayisi_toplam_tutar");
                Grid grid3 = new Grid { Children = { label3 } };
                stackLayout.Children.Add(grid3);
                Grid.SetColumn(grid3, 3);

                Label label4 = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, Margin = new Thickness(0, 0, 5, 0), FontSize = 10, TextColor = Color.Gray };
                label4.SetBinding(Label.TextProperty, "Iskonto");
                Grid grid4 = new Grid { Children = { label4 } };
                stackLayout.Children.Add(grid4);
                Grid.SetColumn(grid4, 4);

                // The binding paths above resolve against the item the list assigns to this cell.
                return new ViewCell
                {
                    View = stackLayout
                };
            });
        }
    }
}
