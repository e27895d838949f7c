/*
 * Builds the report page entirely in code: a title bar with a tappable quick-access image, a
 * search bar beside a Getir button, and a table of tappable column headers above a list view.
 * Search text changes and header taps go to the class's event handlers. The table scrolls
 * horizontally inside a page that also scrolls.
 */
using Plugin.Connectivity;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;

namespace DranoTor.Plasiyer
{
    public partial class SatisveStokDetayliTahsilatRaporu : ContentPage
    {
        /// <summary>
        /// These fields keep the controls that the class's other members read or change after the
        /// page is built.
        /// </summary>
        Image HizliErisim;
        SearchBar filterText;
        SfButton BtnGetir;
        SfBorder border4;
        SfBorder border9;
        Xamarin.Forms.ListView listView;

        /// <summary>
        /// Builds the whole page in code. The header grid has 13 columns: the first is 2 star, the
        /// salesperson name is 4 star, and the 11 others are 2 star each. The list rows from
        /// CreateRowTemplate must use the same proportions to line up under the headers. The table
        /// is fixed at 1200 wide inside a horizontal scroll, so narrow screens scroll instead of
        /// squeezing columns.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Plasiyer Satış ve Stok Detaylı Tahsilat";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var titleGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.Children.Add(new Label
            {
                Text = "Plasiyer Satış ve Stok Detaylı Tahsilat",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            }, 0, 0);

            HizliErisim = new Image
            {
                ClassId = "BOS",
                Source = "BOS.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End
            };
            var hizliErisimTap = new TapGestureRecognizer();
            hizliErisimTap.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimTap);
            titleGrid.Children.Add(HizliErisim, 1, 0);
            NavigationPage.SetTitleView(this, titleGrid);

            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;

            BtnGetir = new SfButton
            {
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Getir",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#1BBC9B")
            };

            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.Children.Add(filterText, 0, 0);
            searchGrid.Children.Add(BtnGetir, 1, 0);

            var searchStack = new StackLayout();
            searchStack.Children.Add(searchGrid);
            var searchContainer = new Grid();
            searchContainer.Children.Add(searchStack);

            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int i = 0; i < 11; i++)
            {
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            }
            AddHeaderCell(headerGrid, 0, "Plasiyer Kodu", TextAlignment.Start, PlasiyerKoduTapped);
            AddHeaderCell(headerGrid, 1, "Plasiyer Adı", TextAlignment.Start, PlasiyerAdıTapped);
            AddHeaderCell(headerGrid, 2, "Stok Kodu", TextAlignment.Start, StokKoduTapped);
            AddHeaderCell(headerGrid, 3, "Stok Adı", TextAlignment.Start, StokAdıTapped);
            AddHeaderCell(headerGrid, 4, "Satış Miktarı", TextAlignment.End, SatışMiktarıTapped);
            AddHeaderCell(headerGrid, 5, "Satış Tutarı", TextAlignment.End, SatışTutarıTapped);
            AddHeaderCell(headerGrid, 6, "Satış Tutarı Vergili", TextAlignment.End, SatışTutarıVergiliTapped);
            AddHeaderCell(headerGrid, 7, "Satış Iade Miktarı", TextAlignment.End, SatışIadeMiktarıTapped);
            AddHeaderCell(headerGrid, 8, "Satış Iade Tutarı", TextAlignment.End, SatışIadeTutarıTapped);
            AddHeaderCell(headerGrid, 9, "Satış Iade Tutarı Vergili", TextAlignment.End, SatışIadeTutarıVergiliTapped);
            AddHeaderCell(headerGrid, 10, "Satış Net Miktarı", TextAlignment.End, SatışNetMiktarıTapped);
            AddHeaderCell(headerGrid, 11, "Satış Net Tutarı", TextAlignment.End, SatışNetTutarıTapped);
            AddHeaderCell(headerGrid, 12, "Satış Net Tutarı Vergili", TextAlignment.End, SatışNetTutarıVergiliTapped);

            border4 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = headerGrid
            };

            listView = new Xamarin.Forms.ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 },
                ItemTemplate = CreateRowTemplate()
            };

            border9 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = listView
            };

            var tableGrid = new Grid { WidthRequest = 1200 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            tableGrid.Children.Add(border4, 0, 0);
            tableGrid.Children.Add(border9, 0, 1);

            var tableScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tableGrid };
            var tableContainer = new Grid();
            tableContainer.Children.Add(tableScroll);

            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            contentStack.Children.Add(searchContainer);
            contentStack.Children.Add(tableContainer);

            var pageStack = new StackLayout
            {
                Margin = GetPageMargin(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            pageStack.Children.Add(contentStack);

            var pageScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions> { Default = LayoutOptions.CenterAndExpand, Phone = LayoutOptions.FillAndExpand },
                Content = pageStack
            };
            var pageGrid = new Grid();
            pageGrid.Children.Add(pageScroll);

            Content = new ScrollView { Content = pageGrid };
        }

        void AddHeaderCell(Grid headerGrid, int column, string text, TextAlignment alignment, EventHandler tapped)
        {
            var cell = new Grid { WidthRequest = 50 };
            // The tap recognizer is on the wrapping grid rather than the label, so one handler
            // serves the whole header cell.
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            cell.GestureRecognizers.Add(tap);
            cell.Children.Add(new Label
            {
                Text = text,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = alignment,
                FontSize = 15,
                TextColor = Color.Gray
            });
            headerGrid.Children.Add(cell, column, 0);
        }

        static Thickness GetPageMargin()
        {
            // Orientation is read once when the page is built, so rotating the device later does
            // not change the margin.
            bool landscape = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    // A landscape phone gets 150 on the left and right and no top or bottom
                    // margin.
                    return landscape ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
                case TargetIdiom.Tablet:
                    return new Thickness(50, 10, 50, 0);
                default:
                    return new Thickness(30);
            }
        }

    }
}
