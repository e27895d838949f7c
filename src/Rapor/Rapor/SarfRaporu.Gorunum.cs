using System;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DranoTor.Rapor.Rapor
{
    public partial class SarfRaporu : Xamarin.Forms.ContentPage
    {
        Image HizliErisim;
        SearchBar filterText;
        SfButton BtnGetir;
        SfBorder border4;
        SfBorder border9;
        ListView listView;

        /// <summary>
        /// Header widths (columns 4 and 5 at 4 stars, the rest at 2) must match
        /// CreateSarfItemTemplate.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Sarf Raporu";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var titleGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var titleLabel = new Label
            {
                Text = "Sarf Raporu",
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

            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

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
            var searchContainer = new Grid();
            searchContainer.Children.Add(searchStack);

            var headerGrid = new Grid();
            for (int column = 0; column < 21; column++)
            {
                double width = column == 4 || column == 5 ? 4 : 2;
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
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

            AddHeader(0, "Tarih", TextAlignment.Start, TarihTapped);
            AddHeader(1, "Yıl", TextAlignment.Start, YılTapped);
            AddHeader(2, "Ay", TextAlignment.Start, AyTapped);
            AddHeader(3, "AyYıl", TextAlignment.Start, AyYılTapped);
            AddHeader(4, "Stok Kodu", TextAlignment.Start, StokKoduTapped);
            AddHeader(5, "Stok Adı", TextAlignment.Start, StokAdıTapped);
            AddHeader(6, "Giriş Depo Kodu", TextAlignment.End, GirişDepoKoduTapped);
            AddHeader(7, "GirişDepoAdı", TextAlignment.End, GirişDepoAdıTapped);
            AddHeader(8, "Çıkış Depo Kodu", TextAlignment.End, ÇıkışDepoKoduTapped);
            AddHeader(9, "Çıkış Depo Adı", TextAlignment.End, ÇıkışDepoAdıTapped);
            AddHeader(10, "Proje Kodu", TextAlignment.End, ProjeKoduTapped);
            AddHeader(11, "Proje Adı", TextAlignment.End, ProjeAdıTapped);
            AddHeader(12, "Srm Merkezi Kodu", TextAlignment.End, SrmMerkeziKoduTapped);
            AddHeader(13, "Srm Merkezi Adı", TextAlignment.End, SrmMerkeziAdıTapped);
            AddHeader(14, "Gider Kodu", TextAlignment.End, GiderKoduTapped);
            AddHeader(15, "Gider Adı", TextAlignment.End, GiderAdıTapped);
            AddHeader(16, "Açıklama", TextAlignment.End, AçıklamaTapped);
            AddHeader(17, "Miktar", TextAlignment.End, MiktarTapped);
            AddHeader(18, "Birim", TextAlignment.End, BirimTapped);
            AddHeader(19, "Tutar", TextAlignment.End, TutarTapped);
            AddHeader(20, "ParaBirimi", TextAlignment.End, ParaBirimiTapped);

            border4 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = headerGrid
            };
            Grid.SetRow(border4, 0);

            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 }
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

            var reportGrid = new Grid { WidthRequest = 1800 };
            reportGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            reportGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            reportGrid.Children.Add(border4);
            reportGrid.Children.Add(border9);

            var horizontalScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = reportGrid };
            var reportContainer = new Grid();
            reportContainer.Children.Add(horizontalScroll);

            var innerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            innerStack.Children.Add(searchContainer);
            innerStack.Children.Add(reportContainer);

            var landscape = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;
            var contentMargin = new Thickness(0);
            if (Device.Idiom == TargetIdiom.Phone)
                contentMargin = landscape ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
            else if (Device.Idiom == TargetIdiom.Tablet)
                contentMargin = new Thickness(50, 10, 50, 0);
            else if (Device.Idiom == TargetIdiom.Desktop)
                contentMargin = new Thickness(30);

            var contentStack = new StackLayout
            {
                Margin = contentMargin,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            contentStack.Children.Add(innerStack);

            var contentScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions> { Default = LayoutOptions.CenterAndExpand, Phone = LayoutOptions.FillAndExpand },
                Content = contentStack
            };

            var rootGrid = new Grid();
            rootGrid.Children.Add(contentScroll);

            var pageScroll = new ScrollView { Content = rootGrid };
            Content = pageScroll;

            listView.ItemTemplate = CreateSarfItemTemplate();
        }
    }
}
