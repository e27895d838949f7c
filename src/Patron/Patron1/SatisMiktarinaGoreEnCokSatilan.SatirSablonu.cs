/*
 * Holds a nested row-template builder for the same page. LoadDataTemplate produces a ViewCell
 * whose seven-column Grid binds gray, size-10 labels to an item's code, name, group names, price,
 * total quantity and total value. Each produced cell subscribes to the Cell_OnAppearing handler of
 * the page referenced by root, so root must be set before the first call. Its layout, bindings and
 * formats match those the page constructor assigns to listView.ItemTemplate.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
namespace DranoTor.Patron.Patron1
{
    public partial class SatisMiktarinaGoreEnCokSatilan : ContentPage
    {
        /// <summary>Row template of the list (7 columns), loaded by the DataTemplate that InitializeComponent builds.</summary>
        private sealed class ListeSablonu
        {
            internal object[] parentValues;
            /// <summary>
            /// The page instance that supplies Cell_OnAppearing. If it is null, LoadDataTemplate
            /// throws NullReferenceException at the event subscription, after the grid has already
            /// been built.
            /// </summary>
            internal SatisMiktarinaGoreEnCokSatilan root;

            /// <summary>
            /// Returns the cell typed as object. Each call builds a fresh cell, grid and seven
            /// labels, so no view is shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell cell = new ViewCell();

                // The column weights 2,4,2,2,2,2,2 total 16, so the name column takes 25% of the
                // width and each other column takes 12.5%. With no row definitions, every label
                // sits in row 0.
                Grid grid = new Grid
                {
                    ColumnDefinitions =
                        {
                            new ColumnDefinition {Width=new GridLength(2,GridUnitType.Star) },
                            new ColumnDefinition {Width=new GridLength(4, GridUnitType.Star) },
                            new ColumnDefinition {Width=new GridLength(2, GridUnitType.Star) },
                            new ColumnDefinition {Width=new GridLength(2, GridUnitType.Star) },
                            new ColumnDefinition {Width=new GridLength(2, GridUnitType.Star) },
                            new ColumnDefinition {Width=new GridLength(2, GridUnitType.Star) },
                            new ColumnDefinition {Width=new GridLength(2, GridUnitType.Star) },
                        }
                };
                cell.Appearing += root.Cell_OnAppearing;


                // This is the only label with a HeightRequest; the rest leave their height unset.
                Label lbl1 = new Label
                {
                    HeightRequest = 10,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 10,
                    TextColor = Color.Gray,

                };
                // Path bindings resolve against the label's inherited BindingContext, which is the
                // row item. Names like StokAdı must match the item's properties character for
                // character.
                lbl1.SetBinding(Label.TextProperty, "StokKodu");
                grid.Children.Add(lbl1, 0, 0);


                Label lbl2 = new Label
                { 
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10,
                    TextColor = Color.Gray,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                lbl2.SetBinding(Label.TextProperty, "StokAdı");
                grid.Children.Add(lbl2, 1, 0);

                Label lbl3 = new Label
                { 
                   
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    FontSize = 10,
                    TextColor = Color.Gray,

                };
                lbl3.SetBinding(Label.TextProperty, "AnaGrupAdı");
                grid.Children.Add(lbl3, 2, 0);

                Label lbl4 = new Label
                 {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10,
                    TextColor = Color.Gray,

                };
                lbl4.SetBinding(Label.TextProperty, "AltGrupAdı");
                grid.Children.Add(lbl4, 3, 0);

                Label lbl5 = new Label
                { 
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10,
                    TextColor = Color.Gray,

                };
                // #,0.#0 forces two decimals and groups thousands, so 1234.5 becomes 1,234.50 and
                // 0.5 becomes 0.50. The separators follow the current culture.
                lbl5.SetBinding(Label.TextProperty, new Binding("SatışFiyatı", BindingMode.Default, null, "{0:#,0.#0}"));
                grid.Children.Add(lbl5, 4, 0);

                Label lbl6 = new Label
                { 
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10,
                    TextColor = Color.Gray,
                   

                };
                lbl6.SetBinding(Label.TextProperty, new Binding("ToplamSatışMiktarı", BindingMode.Default, null, "{0:#,0.#0}"));
                grid.Children.Add(lbl6, 5, 0);

                Label lbl7 = new Label
                { 
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 10,
                    TextColor = Color.Gray,
                    

                };
                lbl7.SetBinding(Label.TextProperty, new Binding("ToplamSatışDeğeri", BindingMode.Default, null, "{0:#,0.#0}"));
                grid.Children.Add(lbl7, 6, 0);
                // The grid is the cell's only view, and the caller receives the cell as object.
                cell.View = grid;
                return cell;
            }
        }
    }
}
