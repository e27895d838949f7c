/*
 * Builds, in code, the row template for the report's list. Each row is a view cell holding a
 * 21-column grid, with one label per field of the row's item. CreateFireRowTemplate lays out the
 * columns and places the labels, and CreateRowLabel gives each label its shared style, binding and
 * column. Every cell it creates also hooks its Appearing event to Cell_OnAppearing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Syncfusion.SfListView.XForms;
using Plugin.Connectivity;
using Newtonsoft.Json;
using System.Net.Http;
using System.Timers;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using Acr.UserDialogs;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;

using System.Runtime.InteropServices.ComTypes;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Newtonsoft.Json.Linq;
using static System.Net.Mime.MediaTypeNames;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Parsing;
using System.Runtime.CompilerServices;

namespace DranoTor.Rapor.Rapor
{
    public partial class FireRaporu : ContentPage
    {
        private DataTemplate CreateFireRowTemplate()
        {
            // The factory runs once for each cell the list creates, so every row gets its own
            // cell, grid and labels.
            return new DataTemplate(() =>
            {
                var cell = new Xamarin.Forms.ViewCell();
                cell.Appearing += Cell_OnAppearing;

                var grid = new Grid();
                // Star widths are relative: the 21 weights sum to 46, so a weight-2 column gets
                // 2/46 of the row width and columns 4 and 5 get twice that. The array length must
                // stay equal to the column indexes 0 to 20 used below.
                int[] columnWeights = { 2, 2, 2, 2, 4, 4, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 };
                foreach (int weight in columnWeights)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(weight, GridUnitType.Star) });

                grid.Children.Add(CreateRowLabel("Tarih", 0, TextAlignment.Start, true, "{0:dd MM, yyyy}"));
                // Year, month and month-year pass false, so these labels have no fixed height.
                grid.Children.Add(CreateRowLabel("Yıl", 1, TextAlignment.Start, false));
                grid.Children.Add(CreateRowLabel("Ay", 2, TextAlignment.End, false));
                grid.Children.Add(CreateRowLabel("AyYıl", 3, TextAlignment.End, false));
                grid.Children.Add(CreateRowLabel("StokKodu", 4, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("StokAdı", 5, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("GirişDepoKodu", 6, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("GirişDepoAdı", 7, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("ÇıkışDepoKodu", 8, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("ÇıkışDepoAdı", 9, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("ProjeKodu", 10, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("ProjeAdı", 11, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("SrmMerkeziKodu", 12, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("SrmMerkeziAdı", 13, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("GiderKodu", 14, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("GiderAdı", 15, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("Açıklama", 16, TextAlignment.Start));
                // C2 formats the bound value as currency with two decimals in the current culture;
                // quantity and amount both use it.
                grid.Children.Add(CreateRowLabel("Miktar", 17, TextAlignment.Start, true, "{0:C2}"));
                grid.Children.Add(CreateRowLabel("Birim", 18, TextAlignment.Start));
                grid.Children.Add(CreateRowLabel("Tutar", 19, TextAlignment.Start, true, "{0:C2}"));
                grid.Children.Add(CreateRowLabel("ParaBirimi", 20, TextAlignment.Start));

                cell.View = grid;
                return cell;
            });
        }

        /// <summary>
        /// The path is resolved against the cell's binding context, which is the row's item. A null
        /// stringFormat shows the value unformatted.
        /// </summary>
        private static Label CreateRowLabel(string path, int column, TextAlignment horizontalAlignment, bool fixedHeight = true, string stringFormat = null)
        {
            var label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = horizontalAlignment,
                FontSize = 10,
                TextColor = Color.Gray
            };
            // Without the fixed 10-unit height request, the label sizes itself to its text.
            if (fixedHeight)
                label.HeightRequest = 10;
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            // Without this attached column, every label would stack in column 0.
            Grid.SetColumn(label, column);
            return label;
        }
    }
}
