/*
 * Builds the row template for the stock count list in code. The template is a five-column grid,
 * and each cell holds a small gray label bound to one property of the row's item.
 * StokSayimSatiriOlustur creates the grid and calls SatirHucresiEkle once per column.
 */
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Stok
{
    public partial class MOBIL_Stok_StokSayim : ContentPage
    {
        // Sayım listesinin satır şablonu: Adı, Kodu, Barkodu, Miktar, Birim
        private static ViewCell StokSayimSatiriOlustur()
        {
            var satir = new Grid();
            // Five equal Star columns, one for each cell added below. The count must stay in step
            // with those calls.
            for (int sutun = 0; sutun < 5; sutun++)
            {
                satir.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            // Only the first and last cells get a 5-unit outer margin, which keeps text off the
            // row edges.
            SatirHucresiEkle(satir, 0, "Adi", new Thickness(5, 0, 0, 0));
            SatirHucresiEkle(satir, 1, "Kodu", new Thickness(0));
            SatirHucresiEkle(satir, 2, "Barkodu", new Thickness(0));
            SatirHucresiEkle(satir, 3, "Miktar", new Thickness(0));
            SatirHucresiEkle(satir, 4, "Birim", new Thickness(0, 0, 5, 0));

            return new ViewCell { View = satir };
        }

        private static void SatirHucresiEkle(Grid satir, int sutun, string bagYolu, Thickness kenarBosluk)
        {
            var etiket = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 10,
                TextColor = Color.Gray,
                Margin = kenarBosluk
            };
            // The path is resolved against each row's BindingContext.
            etiket.SetBinding(Label.TextProperty, new Binding(bagYolu));

            var hucre = new Grid();
            // The column is set on the wrapper grid, not the label, because the wrapper is the row
            // grid's direct child.
            Grid.SetColumn(hucre, sutun);
            hucre.Children.Add(etiket);
            satir.Children.Add(hucre);
        }
    }
}
