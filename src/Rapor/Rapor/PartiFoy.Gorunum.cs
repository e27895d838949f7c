/*
 * Builds the page layout in code. A title bar holds a tappable icon, a search bar sits beside a
 * fetch button, and a horizontally scrolling table pairs 24 tap-enabled header cells with a list
 * whose row template receives this page.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Net.Http;
using DranoTor.Rapor.Rapor;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;


namespace DranoTor.Rapor.Rapor
{ 
    public partial class PartiFoy
    {
        Image HizliErisim;
        SearchBar filterText;
        SfButton BtnGetir;
        SfBorder border4;
        SfBorder border9;
        ListView listView;

        /// <summary>
        /// Assigns all six fields, which stay null until this runs.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Parti Föy";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var titleGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var titleLabel = new Label
            {
                Text = "Parti Föy",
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

            var contentScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions>
                {
                    Default = LayoutOptions.CenterAndExpand,
                    Phone = LayoutOptions.FillAndExpand
                }
            };

            var contentMargin = new Syncfusion.XForms.Core.OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(30, 10, 30, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            var contentStack = new StackLayout
            {
                Margin = (Thickness)((Xamarin.Forms.Xaml.IMarkupExtension)contentMargin).ProvideValue(null),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350d : -1d
            };

            var mainStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };

            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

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
            mainStack.Children.Add(searchOuterGrid);

            var tableGrid = new Grid { WidthRequest = 1800 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });

            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int i = 0; i < 22; i++)
            {
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            }

            AddHeaderCell(headerGrid, 0, "Tarih", TextAlignment.Start, TarihTapped);
            AddHeaderCell(headerGrid, 1, "Zaman", TextAlignment.Start, ZamanTapped);
            AddHeaderCell(headerGrid, 2, "Kullanıcı", TextAlignment.End, KullanıcıTapped);
            AddHeaderCell(headerGrid, 3, "İşMerkeziKodu", TextAlignment.End, İşMerkeziKoduTapped);
            AddHeaderCell(headerGrid, 4, "İşMerkeziAdı", TextAlignment.End, İşMerkeziAdıTapped);
            AddHeaderCell(headerGrid, 5, "İşEmriKodu", TextAlignment.End, İşEmriKoduTapped);
            AddHeaderCell(headerGrid, 6, "İşEmriAdı", TextAlignment.End, İşEmriAdıTapped);
            AddHeaderCell(headerGrid, 7, "CariKodu", TextAlignment.End, CariKoduTapped);
            AddHeaderCell(headerGrid, 8, "CariAdı", TextAlignment.End, CariAdıTapped);
            AddHeaderCell(headerGrid, 9, "Adres", TextAlignment.End, AdresTapped);
            AddHeaderCell(headerGrid, 10, "EvrakTarih", TextAlignment.End, EvrakTarihTapped);
            AddHeaderCell(headerGrid, 11, "EvrakTipi", TextAlignment.End, EvrakTipiTapped);
            AddHeaderCell(headerGrid, 12, "HareketCinsi", TextAlignment.End, HareketCinsiTapped);
            AddHeaderCell(headerGrid, 13, "HareketTipi", TextAlignment.End, HareketTipiTapped);
            AddHeaderCell(headerGrid, 14, "Normalİade", TextAlignment.End, NormalİadeTapped);
            AddHeaderCell(headerGrid, 15, "Depo", TextAlignment.End, DepoTapped);
            AddHeaderCell(headerGrid, 16, "StokKodu", TextAlignment.End, StokKoduTapped);
            AddHeaderCell(headerGrid, 17, "StokAdı", TextAlignment.End, StokAdıTapped);
            AddHeaderCell(headerGrid, 18, "Parti", TextAlignment.End, PartiTapped);
            AddHeaderCell(headerGrid, 19, "Lot", TextAlignment.End, LotTapped);
            AddHeaderCell(headerGrid, 20, "GirenMiktar", TextAlignment.End, GirenMiktarTapped);
            AddHeaderCell(headerGrid, 21, "ÇıkanMiktar", TextAlignment.End, ÇıkanMiktarTapped);
            AddHeaderCell(headerGrid, 22, "Miktar", TextAlignment.End, MiktarTapped);
            AddHeaderCell(headerGrid, 23, "Birim", TextAlignment.End, BirimTapped);

            border4 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = headerGrid
            };
            Grid.SetRow(border4, 0);
            tableGrid.Children.Add(border4);

            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 },
                ItemTemplate = new DataTemplate(new SatirSablonu { root = this }.LoadDataTemplate)
            };

            border9 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = listView
            };
            Grid.SetRow(border9, 1);
            tableGrid.Children.Add(border9);

            var tableScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Content = tableGrid
            };
            var tableOuterGrid = new Grid();
            tableOuterGrid.Children.Add(tableScroll);
            mainStack.Children.Add(tableOuterGrid);

            contentStack.Children.Add(mainStack);
            contentScroll.Content = contentStack;

            var pageGrid = new Grid();
            pageGrid.Children.Add(contentScroll);

            Content = new ScrollView { Content = pageGrid };
        }

        /// <summary>
        /// Column must lie within 0–23, the 24 definitions built above: width 2, then 4, then 22 of
        /// width 2.
        /// </summary>
        private static void AddHeaderCell(Grid headerGrid, int column, string text, TextAlignment horizontalAlignment, EventHandler tapped)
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
                HorizontalTextAlignment = horizontalAlignment,
                FontSize = 15,
                TextColor = Color.Gray
            });

            headerGrid.Children.Add(cell);
        }
    }
}
