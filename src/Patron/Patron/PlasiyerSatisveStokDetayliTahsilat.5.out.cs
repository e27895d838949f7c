/*
 * Builds a XAML-compiled content page whose bindings resolve against a view model created in the
 * constructor. A row template lays out thirteen bound labels in a proportional grid, each made by
 * one label factory, and hooks each cell's Appearing event to a handler that alternates its
 * background colour.
 */
using DranoTor.Models;
using DranoTor.Services;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Exporting;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerSatisveStokDetayliTahsilat : ContentPage
    {
        IRestService service = new RestService();

        public PlasiyerSatisveStokDetayliTahsilat()
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML-built controls exist before they start
            // resolving bindings against this view model.
            BindingContext = new PlasiyerSatisveStokDetayliTahsilatViewModel();
        }

        /// <summary>
        /// Flips the colour on every appearance: white becomes the chat colour, and any other
        /// colour becomes white. The casts require the sender to be a ViewCell whose View is a
        /// StackLayout, or they throw.
        /// </summary>
        void Cell_OnAppearing(object sender, EventArgs e)
        {
            ViewCell viewCell = (ViewCell)sender;
            if (((StackLayout)viewCell.View).BackgroundColor == Color.White)
            {
                ((StackLayout)viewCell.View).BackgroundColor = DranoTor_COLORS.CHATCLOUD_COLOR;
            }
            else
            {
                ((StackLayout)viewCell.View).BackgroundColor = Color.White;
            }
        }

        DataTemplate CreateRowTemplate()
        {
            return new DataTemplate(() =>
            {
                ViewCell viewCell = new ViewCell();
                // Every cell the template creates gets its own subscription, so the toggle runs
                // each time any row appears.
                viewCell.Appearing += Cell_OnAppearing;

                Grid grid = new Grid();
                for (int column = 0; column < 13; column++)
                {
                    // Column 1 gets 4 stars and the other twelve get 2, for 28 in total, so column
                    // 1 takes 4/28 (one seventh) of the width and each other column takes 2/28.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(column == 1 ? 4 : 2, GridUnitType.Star) });
                }

                grid.Children.Add(CreateCellLabel("PlasiyerKodu", 0, TextAlignment.Start, null, true));
                grid.Children.Add(CreateCellLabel("PlasiyerAdı", 1, TextAlignment.Start, null));
                grid.Children.Add(CreateCellLabel("StokKodu", 2, TextAlignment.Start, null, true));
                grid.Children.Add(CreateCellLabel("StokAdı", 3, TextAlignment.Start, null));
                // From here on, every value is right-aligned and shown as currency with two
                // decimals.
                grid.Children.Add(CreateCellLabel("SatışMiktarı", 4, TextAlignment.End, "{0:C2}"));
                grid.Children.Add(CreateCellLabel("SatışTutarı", 5, TextAlignment.End, "{0:C2}"));
                grid.Children.Add(CreateCellLabel("SatışTutarıVergili", 6, TextAlignment.End, "{0:C2}"));
                grid.Children.Add(CreateCellLabel("SatışIadeMiktarı", 7, TextAlignment.End, "{0:C2}"));
                grid.Children.Add(CreateCellLabel("SatışIadeTutarı", 8, TextAlignment.End, "{0:C2}"));
                grid.Children.Add(CreateCellLabel("SatışIadeTutarıVergili", 9, TextAlignment.End, "{0:C2}"));
                grid.Children.Add(CreateCellLabel("SatışNetMiktarı", 10, TextAlignment.End, "{0:C2}"));
                grid.Children.Add(CreateCellLabel("SatışNetTutarı", 11, TextAlignment.End, "{0:C2}"));
                grid.Children.Add(CreateCellLabel("SatışNetTutarıVergili", 12, TextAlignment.End, "{0:C2}"));

                viewCell.View = grid;
                return viewCell;
            });
        }

        static Label CreateCellLabel(string path, int column, TextAlignment horizontalAlignment, string stringFormat, bool fixedHeight = false)
        {
            Label label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = horizontalAlignment,
                FontSize = 10,
                TextColor = Color.Gray
            };
            // Only the two code columns pass true, which fixes their height at 10.
            if (fixedHeight)
            {
                label.HeightRequest = 10;
            }
            // A null stringFormat leaves the bound value unformatted.
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            Grid.SetColumn(label, column);
            return label;
        }
    }
}
