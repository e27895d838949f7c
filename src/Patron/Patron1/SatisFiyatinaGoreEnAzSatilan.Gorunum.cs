/*
 * Builds the page's whole interface in code, with no XAML. It lays out a title bar with a tappable
 * image, then a row with two group entries that each carry a "?" button plus a Temizle button,
 * then a row with two date pickers and a Getir button. Below that come a search bar and a bordered
 * table made of a seven-column tappable header over a list view. Small static helpers build the
 * repeated pieces. The outer margin is resolved by calling the orientation markup extension
 * directly, with MarginTarget as its service provider.
 */
using System;
using System.Windows.Input;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron1
{
    public partial class SatisFiyatinaGoreEnAzSatilan : ContentPage
    {
        /// <summary>
        /// These fields keep references to controls built in InitializeComponent, so they stay
        /// reachable after construction.
        /// </summary>
        private Image HizliErisim;
        private SfButton BtnAnaGrup;
        private Entry EntryAnaGrup;
        private SfButton BtnAltGrup;
        private Entry EntryAltGrup;
        private SfButton Btn_Temizle;
        private DatePicker PickerBaslama;
        private DatePicker PickerBitis;
        private SfButton BtnGetir;
        private SearchBar filterText;
        private SfBorder border4;
        private SfBorder border9;
        private ListView listView;

        /// <summary>
        /// Builds the tree bottom-up and assigns Content last. Three nested scroll views wrap it: a
        /// vertical page scroll, a centered scroll, and a horizontal scroll around the 600-wide
        /// table.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Satış Fiyatına Göre En Az Satılan İlk 100 Ürün";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var titleGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var titleLabel = new Label
            {
                Text = "Satış Fiyatına Göre En Az Satılan İlk 100 Ürün",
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
            var quickAccessTap = new TapGestureRecognizer();
            quickAccessTap.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(quickAccessTap);
            titleGrid.Children.Add(HizliErisim);
            NavigationPage.SetTitleView(this, titleGrid);

            var groupGrid = CreateRowGrid(60);
            BtnAnaGrup = CreateGroupButton();
            EntryAnaGrup = new Entry { Placeholder = "AnaGrup", FontSize = 15, TextColor = Color.Gray };
            var anaGrupLayout = CreateInputLayout(-5, 0, EntryAnaGrup);
            anaGrupLayout.TrailingView = BtnAnaGrup;
            groupGrid.Children.Add(anaGrupLayout);
            BtnAltGrup = CreateGroupButton();
            EntryAltGrup = new Entry { Placeholder = "AltGrup", FontSize = 15, TextColor = Color.Gray };
            var altGrupLayout = CreateInputLayout(-5, 1, EntryAltGrup);
            altGrupLayout.TrailingView = BtnAltGrup;
            groupGrid.Children.Add(altGrupLayout);
            Btn_Temizle = new SfButton
            {
                Margin = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Temizle",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#E99C1C")
            };
            Grid.SetColumn(Btn_Temizle, 2);
            groupGrid.Children.Add(Btn_Temizle);

            var dateGrid = CreateRowGrid(46);
            PickerBaslama = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            dateGrid.Children.Add(CreateInputLayout(-10, 0, PickerBaslama));
            PickerBitis = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            dateGrid.Children.Add(CreateInputLayout(-10, 1, PickerBitis));
            BtnGetir = new SfButton
            {
                Margin = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Getir",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#1BBC9B")
            };
            Grid.SetColumn(BtnGetir, 2);
            dateGrid.Children.Add(BtnGetir);

            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetColumn(filterText, 0);
            searchGrid.Children.Add(filterText);

            var headerGrid = new Grid();
            foreach (var width in new[] { 2, 4, 2, 2, 2, 2, 2 })
            {
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            }
            AddHeader(headerGrid, 0, "Stok Kodu", TextAlignment.Start, StokKoduTapped);
            AddHeader(headerGrid, 1, "Stok Adı", TextAlignment.Start, StokAdıTapped);
            AddHeader(headerGrid, 2, "Ana Grup Adı", TextAlignment.Start, AnaGrupAdıTapped);
            AddHeader(headerGrid, 3, "Alt Grup Adı", TextAlignment.Start, AltGrupAdıTapped);
            AddHeader(headerGrid, 4, "Satış Fiyatı", TextAlignment.End, SatışFiyatıTapped);
            AddHeader(headerGrid, 5, "Toplam Satış Miktarı", TextAlignment.End, ToplamSatışMiktarıTapped);
            AddHeader(headerGrid, 6, "Toplam Satış Değeri", TextAlignment.End, ToplamSatışDeğeriTapped);

            var tableGrid = new Grid { WidthRequest = 600 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            border4 = CreateTableBorder(0);
            border4.Content = headerGrid;
            tableGrid.Children.Add(border4);
            border9 = CreateTableBorder(1);
            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 },
                ItemTemplate = new DataTemplate(new ListItemTemplate { CellAppearing = Cell_OnAppearing }.LoadDataTemplate)
            };
            border9.Content = listView;
            tableGrid.Children.Add(border9);
            var tableScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tableGrid };

            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            contentStack.Children.Add(new Grid { Children = { new StackLayout { Children = { groupGrid } } } });
            contentStack.Children.Add(new Grid { Children = { new StackLayout { Children = { dateGrid } } } });
            contentStack.Children.Add(new Grid { Children = { new StackLayout { Children = { searchGrid } } } });
            contentStack.Children.Add(new Grid { Children = { tableScroll } });

            var outerStack = new StackLayout();
            var orientationMargin = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(30, 10, 30, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            outerStack.Margin = (Thickness)((IMarkupExtension)orientationMargin).ProvideValue(new MarginTarget(outerStack));
            outerStack.Spacing = 0;
            outerStack.VerticalOptions = LayoutOptions.FillAndExpand;
            outerStack.WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1;
            outerStack.Children.Add(contentStack);

            var centerScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions>
                {
                    Default = LayoutOptions.CenterAndExpand,
                    Phone = LayoutOptions.FillAndExpand
                },
                Content = outerStack
            };

            Content = new ScrollView { Content = new Grid { Children = { centerScroll } } };
        }

        /// <summary>
        /// Star widths 3:3:2 split the available width; for example, 800 units gives 300, 300 and
        /// 200, and the narrow third column holds the action button.
        /// </summary>
        private static Grid CreateRowGrid(double height)
        {
            var grid = new Grid { HeightRequest = height };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            return grid;
        }

        /// <summary>
        /// A negative topPadding pulls the input upward. Only the column is set here; the caller
        /// must add the layout to its grid.
        /// </summary>
        private static SfTextInputLayout CreateInputLayout(double topPadding, int column, View input)
        {
            var layout = new SfTextInputLayout
            {
                Padding = new Thickness(0, topPadding, 0, 0),
                TrailingViewPosition = Syncfusion.XForms.TextInputLayout.ViewPosition.Inside,
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = Syncfusion.XForms.TextInputLayout.ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = input
            };
            Grid.SetColumn(layout, column);
            return layout;
        }

        private static SfButton CreateGroupButton()
        {
            return new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "?",
                WidthRequest = 50,
                HeightRequest = 50,
                CornerRadius = new Thickness(10),
                BackgroundColor = Color.FromHex("#0396D4"),
                BorderWidth = 3,
                BorderColor = Color.White
            };
        }

        /// <summary>
        /// Row 0 holds the header and row 1 holds the list, which the table grid sizes 1:11.
        /// </summary>
        private static SfBorder CreateTableBorder(int row)
        {
            var border = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1
            };
            Grid.SetRow(border, row);
            return border;
        }

        private static void AddHeader(Grid headerGrid, int column, string text, TextAlignment alignment, EventHandler tapped)
        {
            // The tap recognizer sits on the cell grid, so a tap anywhere in the cell raises the
            // handler, not only a tap on the label text.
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

        /// <summary>
        /// Lets ProvideValue run outside XAML by reporting the target object and the Margin
        /// property.
        /// </summary>
        private sealed class MarginTarget : IServiceProvider, IProvideValueTarget
        {
            public MarginTarget(object target)
            {
                TargetObject = target;
            }

            public object TargetObject { get; }

            public object TargetProperty => View.MarginProperty;

            public object GetService(Type serviceType)
            {
                // Any other requested service gets null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
