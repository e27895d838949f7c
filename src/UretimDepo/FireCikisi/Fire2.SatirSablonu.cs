/*
 * Builds the row template for a stock list on the Fire2 page. Each row is a four-column grid whose
 * first three cells show an item's name, quantity and unit name through bindings, wrapped in a
 * ViewCell for a cell-based list.
 */
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Buttons;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.FireCikisi
{
    public partial class Fire2 : ContentPage
    {
        /// <summary>
        /// Static, so one value is shared by every Fire2 instance; it starts as an empty string.
        /// </summary>
        public static string Text_stok_degeri = "";

        private DataTemplate StokSatirSablonu()
        {
            // The factory runs for each created cell, so every row gets its own fresh grid and
            // labels.
            return new DataTemplate(() =>
            {
                var satir = new Grid();
                // Star widths split the row 2:1:1:1, so in a 400-unit-wide list the name column
                // gets 200 and each other column 100; no child is placed in the fourth column.
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Each label sits in its own one-cell grid, and that wrapper is what gets the
                // column index.
                var stokAdiAlani = new Grid();
                Grid.SetColumn(stokAdiAlani, 0);
                var stokAdiEtiketi = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(5, 0, 0, 0),
                    TextColor = Color.Gray
                };
                // The path is resolved against the row's BindingContext, the list item; a missing
                // property leaves the label empty rather than throwing.
                stokAdiEtiketi.SetBinding(Label.TextProperty, "StokAdi");
                stokAdiAlani.Children.Add(stokAdiEtiketi);
                satir.Children.Add(stokAdiAlani);

                var miktarAlani = new Grid();
                Grid.SetColumn(miktarAlani, 1);
                var miktarEtiketi = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    TextColor = Color.Gray,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                miktarEtiketi.SetBinding(Label.TextProperty, "Miktar");
                miktarAlani.Children.Add(miktarEtiketi);
                satir.Children.Add(miktarAlani);

                var birimAlani = new Grid();
                Grid.SetColumn(birimAlani, 2);
                var birimEtiketi = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 10,
                    TextColor = Color.Gray
                };
                birimEtiketi.SetBinding(Label.TextProperty, "BirimAdi");
                birimAlani.Children.Add(birimEtiketi);
                satir.Children.Add(birimAlani);

                // Cell-based lists expect a Cell from the template, not a bare View.
                return new ViewCell { View = satir };
            });
        }
    }
}
