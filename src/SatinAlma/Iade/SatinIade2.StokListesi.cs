/*
 * Builds the row template for a stock list. Each row is a four-column grid of small gray labels,
 * and each label is bound by property path to the row's data item. Static fields hold the list and
 * total values shared by every instance of the page.
 */
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfDataGrid.XForms;
using System.Collections;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace DranoTor.SatinAlma.Iade
{
    public partial class SatinIade2 : ContentPage
    {
        public SatinIade2()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Static, so the contents outlive any single page instance and are shared across them.
        /// </summary>
        public static ArrayList stok_bilgileri = new ArrayList();
        public static double liste_adet_tutar = 0;
        public static decimal? toplamvergi = 0;
        public static decimal? liste_satir_vergi = 0;
        public static string Text_stok_degeri = "";
        public static string StokKodu = "";
        public static string PartiKodu = "";
        public static string Barkod = "";

        private static ViewCell StokSatiri()
        {
            var satir = new Grid();
            // Star widths 2:1:1:1 split the row into fifths, so a 500-unit row gives 200, 100, 100
            // and 100.
            satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Only the outer columns get a 5-unit margin, which keeps their text off the row
            // edges.
            satir.Children.Add(StokSatiriHucresi("StokAdi", 0, new Thickness(5, 0, 0, 0)));
            satir.Children.Add(StokSatiriHucresi("Miktar", 1, new Thickness(0)));
            satir.Children.Add(StokSatiriHucresi("BirimAdi", 2, new Thickness(0)));
            satir.Children.Add(StokSatiriHucresi("listedeki_satir_sayisi_toplam_tutar", 3, new Thickness(0, 0, 5, 0)));
            // Each call returns a new cell, and its labels take their binding context from the
            // item the cell displays.
            return new ViewCell { View = satir };
        }

        private static Grid StokSatiriHucresi(string yol, int sutun, Thickness bosluk)
        {
            var etiket = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 10,
                TextColor = Color.Gray,
                Margin = bosluk
            };
            etiket.SetBinding(Label.TextProperty, yol);
            var hucre = new Grid();
            // The column is set on the wrapper grid, not the label, because the wrapper is the
            // child of the row grid.
            Grid.SetColumn(hucre, sutun);
            hucre.Children.Add(etiket);
            return hucre;
        }

    }
}
