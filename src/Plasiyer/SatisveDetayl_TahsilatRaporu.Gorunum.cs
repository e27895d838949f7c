/*
 * Builds the salesperson sales and detailed collection report page in code: a title bar with a
 * tappable quick-access image, a search bar with a fetch button, and a horizontally scrollable
 * table. Each of the eleven header cells sends taps to its own handler, and rows come from a
 * template object given this page as root. Content margins depend on device idiom and, on phones,
 * orientation.
 */
using System;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    public partial class SatisveDetaylıTahsilatRaporu : ContentPage
    {
        private Image HizliErisim;
        private SearchBar filterText;
        private SfButton BtnGetir;
        private SfBorder border4;
        private SfBorder border9;
        private ListView listView;

        private void InitializeComponent()
        {
            Title = "Plasiyer Satış ve Detaylı Tahsilat";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var titleGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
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
            titleGrid.Children.Add(titleLabel, 0, 0);

            HizliErisim = new Image
            {
                ClassId = "BOS",
                Source = "BOS.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End
            };
            var quickAccessTap = new TapGestureRecognizer();
            quickAccessTap.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(quickAccessTap);
            titleGrid.Children.Add(HizliErisim, 1, 0);

            NavigationPage.SetTitleView(this, titleGrid);

            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            filterText = new SearchBar
            {
                HeightRequest = 40,
                Placeholder = "Ara.."
            };
            filterText.TextChanged += OnFilterTextChanged;
            searchGrid.Children.Add(filterText, 0, 0);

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
            searchGrid.Children.Add(BtnGetir, 1, 0);

            var searchStack = new StackLayout();
            searchStack.Children.Add(searchGrid);

            var searchContainer = new Grid();
            searchContainer.Children.Add(searchStack);

            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int column = 2; column < 11; column++)
            {
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            }

            AddColumnHeader(headerGrid, 0, "Plasiyer Kodu", TextAlignment.Start, PlasiyerKoduTapped);
            AddColumnHeader(headerGrid, 1, "Plasiyer Adı", TextAlignment.Start, PlasiyerAdıTapped);
            AddColumnHeader(headerGrid, 2, "Satış Miktarı", TextAlignment.End, SatışMiktarıTapped);
            AddColumnHeader(headerGrid, 3, "Satış Tutarı", TextAlignment.End, SatışTutarıTapped);
            AddColumnHeader(headerGrid, 4, "Satış Tutarı Vergili", TextAlignment.End, SatışTutarıVergiliTapped);
            AddColumnHeader(headerGrid, 5, "Satış Iade Miktarı", TextAlignment.End, SatışIadeMiktarıTapped);
            AddColumnHeader(headerGrid, 6, "Satış Iade Tutarı", TextAlignment.End, SatışIadeTutarıTapped);
            AddColumnHeader(headerGrid, 7, "Satış Iade Tutarı Vergili", TextAlignment.End, SatışIadeTutarıVergiliTapped);
            AddColumnHeader(headerGrid, 8, "Satış Net Miktarı", TextAlignment.End, SatışNetMiktarıTapped);
            AddColumnHeader(headerGrid, 9, "Satış Net Tutarı", TextAlignment.End, SatışNetTutarıTapped);
            AddColumnHeader(headerGrid, 10, "Satış Net Tutarı Vergili", TextAlignment.End, SatışNetTutarıVergiliTapped);

            border4 = CreateBorder();
            border4.Content = headerGrid;

            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 },
                ItemTemplate = new DataTemplate(new SatirSablonu { root = this }.LoadDataTemplate)
            };

            border9 = CreateBorder();
            border9.Content = listView;

            var tableGrid = new Grid { WidthRequest = 1200 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            tableGrid.Children.Add(border4, 0, 0);
            tableGrid.Children.Add(border9, 0, 1);

            var tableScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Content = tableGrid
            };

            var tableContainer = new Grid();
            tableContainer.Children.Add(tableScroll);

            var innerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            innerStack.Children.Add(searchContainer);
            innerStack.Children.Add(tableContainer);

            var contentStack = new StackLayout
            {
                Margin = GetContentMargin(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            contentStack.Children.Add(innerStack);

            var contentScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions>
                {
                    Default = LayoutOptions.CenterAndExpand,
                    Phone = LayoutOptions.FillAndExpand
                },
                Content = contentStack
            };

            var rootGrid = new Grid();
            rootGrid.Children.Add(contentScroll);

            Content = new ScrollView { Content = rootGrid };
        }

        private static SfBorder CreateBorder()
        {
            return new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1
            };
        }

        private static void AddColumnHeader(Grid headerGrid, int column, string text, TextAlignment alignment, EventHandler tapped)
        {
            // The recognizer sits on the cell Grid, not the label, so a tap anywhere inside the
            // cell reaches the handler.
            var cell = new Grid { WidthRequest = 50 };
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

        private static Thickness GetContentMargin()
        {
            // Orientation is read once when the page is built, so a later rotation leaves the
            // margin unchanged.
            bool landscape = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Landscape;
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return landscape ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
                case TargetIdiom.Tablet:
                    return new Thickness(50, 10, 50, 0);
                case TargetIdiom.Desktop:
                    return new Thickness(30);
                default:
                    return new Thickness(0);
            }
        }
    }
}
