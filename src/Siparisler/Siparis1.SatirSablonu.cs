/*
 * Builds the row template for liste_stokayrintisi in code rather than XAML, and defines
 * SeciliEvrak, the document selection that the Siparis1 constructor reads. LoadDataTemplate
 * creates a fresh Grid for each row, adds one bound Label per column through Hucre, and wraps the
 * grid in a ViewCell. It hooks that cell to the owning page, so root must be assigned before the
 * template is used.
 */
using System;
using Xamarin.Forms;

namespace DranoTor.Siparisler
{
    public partial class Siparis1
    {
        /// <summary>
        /// Row of liste_stokayrintisi: the nine columns of the header grid, bound to VeriModel;
        /// each cell colours itself through Cell_OnAppearing.
        /// </summary>
        private class StokSatiriSablonu
        {
            /// <summary>
            /// Owning page whose Cell_OnAppearing handler is attached to every cell; if it is null,
            /// building the delegate in LoadDataTemplate throws a NullReferenceException.
            /// </summary>
            public Siparis1 root;

            /// <summary>
            /// Called once per realised row, so each row gets its own Grid and Labels and no view
            /// instance is shared between cells.
            /// </summary>
            public object LoadDataTemplate()
            {
                var satir = new Grid();
                // Star widths add up to 11, so a width of 2 takes 2/11 of the row and a width of 1
                // takes 1/11; the CariAdi and StokAdi columns are therefore twice as wide as the
                // others.
                foreach (var genislik in new[] { 1, 2, 2, 1, 1, 1, 1, 1, 1 })
                    satir.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(genislik, GridUnitType.Star) });
                // Only the first column gets a left inset of 10; the KalanMiktar and Tutar cells
                // get a right inset of 8 instead.
                satir.Children.Add(Hucre("Tarih", TextAlignment.Start, 0, new Thickness(10, 0, 0, 0)));
                satir.Children.Add(Hucre("CariAdi", TextAlignment.Start, 1));
                satir.Children.Add(Hucre("StokAdi", TextAlignment.Start, 2));
                satir.Children.Add(Hucre("EvrakSira", TextAlignment.Start, 3));
                satir.Children.Add(Hucre("Miktar", TextAlignment.Center, 4));
                satir.Children.Add(Hucre("TeslimMiktar", TextAlignment.Center, 5));
                satir.Children.Add(Hucre("KalanMiktar", TextAlignment.Center, 6, new Thickness(0, 0, 8, 0)));
                satir.Children.Add(Hucre("BirimFiyati", TextAlignment.End, 7));
                satir.Children.Add(Hucre("Tutar", TextAlignment.End, 8, new Thickness(0, 0, 8, 0)));

                // The handler is attached per cell, so every row that appears raises
                // Cell_OnAppearing on the same page instance.
                var hucre = new ViewCell { View = satir };
                hucre.Appearing += root.Cell_OnAppearing;
                return hucre;
            }

            /// <summary>
            /// Makes a grey, vertically centred Label whose Text is bound by property name to the
            /// row's binding context and placed in the given grid column; the default margin is
            /// zero on all sides.
            /// </summary>
            static Label Hucre(string alan, TextAlignment yatayHiza, int sutun, Thickness kenar = default(Thickness))
            {
                var etiket = new Label
                {
                    FontSize = 15,
                    TextColor = Color.Gray,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = yatayHiza,
                    Margin = kenar
                };
                // The binding path is only a string, so a misspelt property name leaves the cell
                // empty instead of failing at build time.
                etiket.SetBinding(Label.TextProperty, alan);
                Grid.SetColumn(etiket, sutun);
                return etiket;
            }
        }
    }

    /// <summary>
    /// Identifies one selected document by type, series and sequence, together with its account
    /// code and stock code; the Siparis1 constructor fills EntryCari from CariKodu and looks the
    /// account up only when CariKodu is not null.
    /// </summary>
    public class SeciliEvrak
    {
        public string EvrakTipi { get; set; }
        public string EvrakSeri { get; set; }
        public string EvrakSira { get; set; }
        public string CariKodu { get; set; }
        public string StokKodu { get; set; }
    }
}
