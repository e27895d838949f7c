/*
 * Builds the stock list's row template in code. Each row is a four-column grid holding stock name,
 * quantity, unit name and line total. Each column holds a small grid that wraps a grey label bound
 * to one property of the row's data item.
 */
using System.Collections;
using Acr.UserDialogs;
using DranoTor.SatinAlma.PlansizMalKabul;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.PlansizMalKabul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlansizMalKabul2
    {

        /// <summary>
        /// The factory lambda runs for each row, so every row gets its own grid and labels rather
        /// than shared views.
        /// </summary>
        private static DataTemplate StokSatiriSablonu()
        {
            return new DataTemplate(() =>
            {
                var satir = new Grid();
                // The star weights are 2:1:1:1. Out of five shares, the stock name gets 40 percent
                // of the width and each of the other columns gets 20 percent.
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Only the first and last cells get a 5-unit margin, on the outer left and right
                // edges of the row.
                satir.Children.Add(HucreOlustur(0, "StokAdi", new Thickness(5, 0, 0, 0)));
                satir.Children.Add(HucreOlustur(1, "Miktar", new Thickness(0)));
                satir.Children.Add(HucreOlustur(2, "BirimAdi", new Thickness(0)));
                satir.Children.Add(HucreOlustur(3, "listedeki_satir_sayisi_toplam_tutar", new Thickness(0, 0, 5, 0)));

                return new ViewCell { View = satir };
            });
        }

        /// <summary>
        /// The column is set on the wrapping grid, not on the label, because the wrapper is what
        /// sits in the row grid.
        /// </summary>
        private static Grid HucreOlustur(int sutun, string alan, Thickness kenar_bosluk)
        {
            var etiket = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = kenar_bosluk,
                TextColor = Color.Gray
            };
            // The path names a property of the row's binding context. If no such property exists,
            // the label shows no text.
            etiket.SetBinding(Label.TextProperty, alan);

            var hucre = new Grid();
            Grid.SetColumn(hucre, sutun);
            hucre.Children.Add(etiket);
            return hucre;
        }
    }
}
