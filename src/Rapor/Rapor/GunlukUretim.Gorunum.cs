/*
 * Builds the report page in code: a title bar with a tappable image, a search row, and a 25-column
 * tappable header above a list whose rows come from CreateRowCell.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Syncfusion.SfDataGrid.XForms;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Syncfusion.Compression;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;

namespace DranoTor.Rapor.Rapor
{
    public partial class GunlukUretim : ContentPage
    {
        Image HizliErisim;
        SearchBar filterText;
        SfButton BtnGetir;
        SfBorder border4;
        SfBorder border9;
        ListView listView;

        /// <summary>
        /// Header columns 14 and 15 get 4 star units and the other 23 get 2, so a 54-unit row gives
        /// each wide column about 7.4%.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Günlük Üretim";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var titleGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var titleLabel = new Label
            {
                Text = "Günlük Üretim",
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

            var centerScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions>
                {
                    Default = LayoutOptions.CenterAndExpand,
                    Phone = LayoutOptions.FillAndExpand
                }
            };

            var pageMargin = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(30, 10, 30, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            var pageStack = new StackLayout
            {
                Margin = (Thickness)((IMarkupExtension)pageMargin).ProvideValue(null),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };

            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };

            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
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
            var searchHost = new Grid();
            searchHost.Children.Add(searchStack);
            contentStack.Children.Add(searchHost);

            var tableGrid = new Grid { WidthRequest = 1800 };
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
            for (int i = 0; i < 25; i++)
            {
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(i == 14 || i == 15 ? 4 : 2, GridUnitType.Star) });
            }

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

            AddHeader(0, "Vardiya", TextAlignment.Start, VardiyaTapped);
            AddHeader(1, "Tarih", TextAlignment.Start, TarihTapped);
            AddHeader(2, "Yıl", TextAlignment.End, YılTapped);
            AddHeader(3, "Ay", TextAlignment.End, AyTapped);
            AddHeader(4, "Gün", TextAlignment.End, GünTapped);
            AddHeader(5, "Saat", TextAlignment.End, SaatTapped);
            AddHeader(6, "ÜretimTüketim", TextAlignment.End, ÜretimTüketimTapped);
            AddHeader(7, "Normalİade", TextAlignment.End, NormalİadeTapped);
            AddHeader(8, "İşEmri", TextAlignment.End, İşEmriTapped);
            AddHeader(9, "EvrakSeri", TextAlignment.End, EvrakSeriTapped);
            AddHeader(10, "EvrakSıra", TextAlignment.End, EvrakSıraTapped);
            AddHeader(11, "EvrakTarih", TextAlignment.End, EvrakTarihTapped);
            AddHeader(12, "Kullanıcı", TextAlignment.End, KullanıcıTapped);
            AddHeader(13, "GirişDepoKodu", TextAlignment.End, GirişDepoKoduTapped);
            AddHeader(14, "GirişDepoAdı", TextAlignment.End, GirişDepoAdıTapped);
            AddHeader(15, "ÇıkışDepoKodu", TextAlignment.End, ÇıkışDepoKoduTapped);
            AddHeader(16, "ÇıkışDepoAdı", TextAlignment.End, ÇıkışDepoAdıTapped);
            AddHeader(17, "SorumlulukMerkeziKodu", TextAlignment.End, SorumlulukMerkeziKoduTapped);
            AddHeader(18, "SorumlulukMerkeziAdı", TextAlignment.End, SorumlulukMerkeziAdıTapped);
            AddHeader(19, "StokKodu", TextAlignment.End, StokKoduTapped);
            AddHeader(20, "StokAdı", TextAlignment.End, StokAdıTapped);
            AddHeader(21, "GerçekleşenMiktar", TextAlignment.End, GerçekleşenMiktarTapped);
            AddHeader(22, "PlanlananMiktar", TextAlignment.End, PlanlananMiktarTapped);
            AddHeader(23, "Fark", TextAlignment.End, FarkTapped);
            AddHeader(24, "Birim", TextAlignment.End, BirimTapped);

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
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 }
            };
            listView.ItemTemplate = new DataTemplate(CreateRowCell);
            border9.Content = listView;
            tableGrid.Children.Add(border9);

            var horizontalScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tableGrid };
            var tableHost = new Grid();
            tableHost.Children.Add(horizontalScroll);
            contentStack.Children.Add(tableHost);

            pageStack.Children.Add(contentStack);
            centerScroll.Content = pageStack;
            var rootGrid = new Grid();
            rootGrid.Children.Add(centerScroll);
            Content = new ScrollView { Content = rootGrid };
        }

    }
}
