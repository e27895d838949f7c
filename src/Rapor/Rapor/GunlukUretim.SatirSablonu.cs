/*
 * Builds the row template for a daily production report list as a 25-column grid, with one small
 * gray label per column bound by name to a field of the row's data item.
 */
using Plugin.Connectivity;
using System;
using Xamarin.Forms;


namespace DranoTor.Rapor.Rapor {
    public partial class GunlukUretim : ContentPage {
        /// <summary>
        /// These are binding paths in column order, so each name's index is also its grid column.
        /// </summary>
        private static readonly string[] SatirAlanlari = {
            "Vardiya", "Tarih", "Yıl", "Ay", "Gün", "Saat", "ÜretimTüketim", "Normalİade", "İşEmri",
            "EvrakSeri", "EvrakSıra", "EvrakTarih", "Kullanıcı", "GirişDepoKodu", "GirişDepoAdı",
            "ÇıkışDepoKodu", "ÇıkışDepoAdı", "SorumlulukMerkeziKodu", "SorumlulukMerkeziAdı",
            "StokKodu", "StokAdı", "GerçekleşenMiktar", "PlanlananMiktar", "Fark", "Birim"
        };

        private ViewCell CreateRowCell () {
            var grid = new Grid();
            for (int i = 0; i < 25; i++) {
                // Star widths total 54 (23 columns at 2, plus 2 at 4), so columns 14 and 15 each
                // get about 7.4% of the row instead of 3.7%.
                double width = (i == 14 || i == 15) ? 4 : 2;
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            }

            for (int column = 0; column < SatirAlanlari.Length; column++) {
                // Only the first two columns are left-aligned; all the others are right-aligned.
                var label = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = column < 2 ? TextAlignment.Start : TextAlignment.End,
                    FontSize = 10,
                    TextColor = Color.Gray
                };
                if (column == 0) {
                    label.HeightRequest = 10;
                }
                label.SetBinding(Label.TextProperty, SatirAlanlari[column]);
                Grid.SetColumn(label, column);
                grid.Children.Add(label);
            }

            var cell = new ViewCell { View = grid };
            // Each new cell gets its own Appearing subscription.
            cell.Appearing += Cell_OnAppearing;
            return cell;
        }

    }
}
