/*
 * Part of a partial page class that keeps static stock-list data and running totals, and builds
 * the row template for the stock list. Each row is a grid of four cells, each a label bound by
 * name to a property of the row's item.
 */
using System.Collections;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Plugin.Connectivity;
using System.Net.Http;

namespace DranoTor.Satis.PlansizSatis
{
    public partial class PlansizSatis2 : ContentPage
    {
        /// <summary>
        /// Static, so one list and one set of totals are shared by every instance of the page.
        /// </summary>
        public static ArrayList stok_bilgileri = new ArrayList();
        public static double liste_adet_tutar = 0;
        public static decimal? toplamvergi = 0;
        public static decimal? liste_satir_vergi = 0;

        public static string StokKodu = "";
        public static string PartiKodu = "";
        public static string Barkod = "";

        // Row layout of the stock list: name, quantity, unit and line total.
        private static DataTemplate StokListesiSablonu()
        {
            // The factory runs once for each cell the list creates, so each row gets its own grid
            // and labels.
            return new DataTemplate(() =>
            {
                var satir = new Grid();
                // With star weights 2:1:1:1 the name takes 2/5 (40%) of the row width and each
                // other column 1/5 (20%).
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Only the outer cells get margins: 5 on the left of the first and 5 on the right
                // of the last.
                satir.Children.Add(HucreOlustur("StokAdi", 0, new Thickness(5, 0, 0, 0)));
                satir.Children.Add(HucreOlustur("Miktar", 1, new Thickness(0)));
                satir.Children.Add(HucreOlustur("BirimAdi", 2, new Thickness(0)));
                satir.Children.Add(HucreOlustur("listedeki_satir_sayisi_toplam_tutar", 3, new Thickness(0, 0, 5, 0)));

                return new ViewCell { View = satir };
            });
        }

        private static Grid HucreOlustur(string alan, int sutun, Thickness kenar)
        {
            var etiket = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 10,
                TextColor = Color.Gray,
                Margin = kenar
            };
            // The path is resolved against each row's BindingContext; if the item has no such
            // property, the label stays empty.
            etiket.SetBinding(Label.TextProperty, alan);

            var hucre = new Grid();
            hucre.Children.Add(etiket);
            // The column is set on the wrapper grid, because the wrapper, not the label, is the
            // row's child.
            Grid.SetColumn(hucre, sutun);
            return hucre;
        }
    }
}
