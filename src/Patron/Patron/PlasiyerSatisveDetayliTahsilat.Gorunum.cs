/*
 * Builds the page in code: a title bar with a tappable image, a search bar beside a fetch button,
 * and a sideways-scrolling table whose eleven tappable headers sit above a list view templated by
 * SatirSablonu.
 */
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Web;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;

namespace DranoTor.Patron.Patron
{
    public partial class PlasiyerSatisveDetayliTahsilat : ContentPage
    {
        private Image HizliErisim;
        private SearchBar filterText;
        private SfButton BtnGetir;
        private SfBorder border4;
        private SfBorder border9;
        private ListView listView;

        /// <summary>
        /// The header grid gets 1+1+9 columns, exactly the indexes 0 to 10 that AddHeader fills.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Plasiyer Satış ve Detaylı Tahsilat";
            BackgroundColor = Color.FromHex("#EEEEEE");

            // Title bar
            var titleGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0)
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleLabel = new Label
            {
                Text = "Plasiyer Satış ve Detaylı Tahsilat",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            HizliErisim = new Image
            {
                ClassId = "BOS",
                Source = "BOS.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(HizliErisim, 1);
            var hizliErisimTap = new TapGestureRecognizer();
            hizliErisimTap.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimTap);
            titleGrid.Children.Add(HizliErisim);

            NavigationPage.SetTitleView(this, titleGrid);

            // Page margin by idiom and orientation
            Thickness mainMargin = default(Thickness);
            bool landscape = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Landscape;
            if (Device.Idiom == TargetIdiom.Desktop)
                mainMargin = new Thickness(30);
            else if (Device.Idiom == TargetIdiom.Phone)
                mainMargin = landscape ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
            else if (Device.Idiom == TargetIdiom.Tablet)
                mainMargin = new Thickness(50, 10, 50, 0);

            var mainStack = new StackLayout
            {
                Margin = mainMargin,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350d : -1d
            };

            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };

            // Search bar and fetch button
            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            filterText = new SearchBar
            {
                HeightRequest = 40,
                Placeholder = "Ara.."
            };
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetColumn(filterText, 0);
            searchGrid.Children.Add(filterText);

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
            Grid.SetColumn(BtnGetir, 1);
            searchGrid.Children.Add(BtnGetir);

            var searchStack = new StackLayout();
            searchStack.Children.Add(searchGrid);
            var searchOuterGrid = new Grid();
            searchOuterGrid.Children.Add(searchStack);
            contentStack.Children.Add(searchOuterGrid);

            // Table
            var tableGrid = new Grid { WidthRequest = 1200 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });

            border4 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1
            };
            Grid.SetRow(border4, 0);

            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int i = 0; i < 9; i++)
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            void AddHeader(int column, string text, TextAlignment alignment, EventHandler tapped)
            {
                var cell = new Grid { WidthRequest = 50 };
                Grid.SetColumn(cell, column);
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
                headerGrid.Children.Add(cell);
            }

            AddHeader(0, "Plasiyer Kodu", TextAlignment.Start, PlasiyerKoduTapped);
            AddHeader(1, "Plasiyer Adı", TextAlignment.Start, PlasiyerAdıTapped);
            AddHeader(2, "Satış Miktarı", TextAlignment.End, SatışMiktarıTapped);
            AddHeader(3, "Satış Tutarı", TextAlignment.End, SatışTutarıTapped);
            AddHeader(4, "Satış Tutarı Vergili", TextAlignment.End, SatışTutarıVergiliTapped);
            AddHeader(5, "Satış Iade Miktarı", TextAlignment.End, SatışIadeMiktarıTapped);
            AddHeader(6, "Satış Iade Tutarı", TextAlignment.End, SatışIadeTutarıTapped);
            AddHeader(7, "Satış Iade Tutarı Vergili", TextAlignment.End, SatışIadeTutarıVergiliTapped);
            AddHeader(8, "Satış Net Miktarı", TextAlignment.End, SatışNetMiktarıTapped);
            AddHeader(9, "Satış Net Tutarı", TextAlignment.End, SatışNetTutarıTapped);
            AddHeader(10, "Satış Net Tutarı Vergili", TextAlignment.End, SatışNetTutarıVergiliTapped);

            border4.Content = headerGrid;
            tableGrid.Children.Add(border4);

            border9 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1
            };
            Grid.SetRow(border9, 1);

            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 },
                ItemTemplate = new DataTemplate(new SatirSablonu { root = this }.LoadDataTemplate)
            };
            border9.Content = listView;
            tableGrid.Children.Add(border9);

            var tableScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Content = tableGrid
            };
            var tableOuterGrid = new Grid();
            tableOuterGrid.Children.Add(tableScroll);
            contentStack.Children.Add(tableOuterGrid);

            mainStack.Children.Add(contentStack);

            var innerScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions>
                {
                    Default = LayoutOptions.CenterAndExpand,
                    Phone = LayoutOptions.FillAndExpand
                },
                Content = mainStack
            };

            var rootGrid = new Grid();
            rootGrid.Children.Add(innerScroll);

            Content = new ScrollView { Content = rootGrid };
        }
    }
}
