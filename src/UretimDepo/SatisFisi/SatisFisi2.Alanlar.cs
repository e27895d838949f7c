/*
 * Holds static string fields shared by every SatisFisi2 instance, and builds the row template for
 * a list of stock lines. StokSatirSablonu returns a DataTemplate whose factory builds a new
 * three-column Grid for each item. The Grid's labels are bound by property name to the item's
 * StokAdi, Miktar and BirimAdi, and the Grid is wrapped in a ViewCell for a list control.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.SatisFisi
{
    public partial class SatisFisi2 : ContentPage
    {
        /// <summary>
        /// Because these fields are static, their values outlive any single page instance and
        /// persist until some code overwrites them.
        /// </summary>
        public static string tarihh = "";
        public static string sayfa_adi = "DepolarArasiSevk1";
        public static string gelen_sayfa_adi = "";
        public static string depoId1 = "";
        public static string depoId2 = "";
        public static string depoIddd2 = "";
        public static string giden = "";
        public static string depo1 = "";
        public static string depo2 = "";
        public static string terminal_serisi = "";
        public static string Text_stok_degeri = "";

        /// <summary>
        /// Each call returns a new template, and its lambda runs once for each cell the list
        /// creates, so rows never share view objects.
        /// </summary>
        internal static DataTemplate StokSatirSablonu()
        {
            return new DataTemplate(() =>
            {
                var satir = new Grid();
                // The first column takes two star units and the other two take one each, so a
                // 300-unit-wide row gives the name 150 units and the quantity and unit 75 each.
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var stokAdiGrid = new Grid();
                // Each label sits in its own single-child Grid that is placed by column, so the
                // label fills that column's cell.
                Grid.SetColumn(stokAdiGrid, 0);
                var stokAdi = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(5, 0, 0, 0),
                    TextColor = Color.Gray
                };
                // Binding paths are plain strings, so an item without a property of this name
                // leaves the label empty and raises no exception.
                stokAdi.SetBinding(Label.TextProperty, "StokAdi");
                stokAdiGrid.Children.Add(stokAdi);
                satir.Children.Add(stokAdiGrid);

                var miktarGrid = new Grid();
                Grid.SetColumn(miktarGrid, 1);
                var miktar = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    TextColor = Color.Gray,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                miktar.SetBinding(Label.TextProperty, "Miktar");
                miktarGrid.Children.Add(miktar);
                satir.Children.Add(miktarGrid);

                var birimGrid = new Grid();
                Grid.SetColumn(birimGrid, 2);
                var birim = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 10,
                    TextColor = Color.Gray
                };
                birim.SetBinding(Label.TextProperty, "BirimAdi");
                birimGrid.Children.Add(birim);
                satir.Children.Add(birimGrid);

                return new ViewCell { View = satir };
            });
        }
    }
}
