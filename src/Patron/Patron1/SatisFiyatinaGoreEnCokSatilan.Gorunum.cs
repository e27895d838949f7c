/*
 * Builds the whole report page in code rather than XAML. It sets a title view with a tappable
 * image, then two group input fields with "?" buttons and a "Temizle" button, two date pickers
 * with a "Getir" button, and a search bar. Below these sit a seven-column header row and a list
 * view inside a horizontally scrolling 600-wide table. Small static helpers give repeated controls
 * the same styling and grid placement. ValueTargetProvider lets the orientation-dependent margin
 * extension be resolved outside XAML.
 */
using System;
using System.Net.Http;
using Syncfusion.DataSource;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using System.Net.Http;
using System.Net.Http.Headers;
using Plugin.Connectivity;
using System.Runtime.InteropServices.ComTypes;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Headers;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfDataGrid.XForms;


namespace DranoTor.Patron.Patron1
{
    public partial class SatisFiyatinaGoreEnCokSatilan : ContentPage
    {
        /// <summary>
        /// Kept as fields so the rest of the partial class can reach these controls after
        /// InitializeComponent has assigned them.
        /// </summary>
        private Xamarin.Forms.Image HizliErisim;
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
        private Xamarin.Forms.ListView listView;

        /// <summary>
        /// Controls are created top-down and joined to their parents only at the end, so Content is
        /// assigned last. The list's item template loads lazily through
        /// SatisFiyatinaGoreEnAzSatilan.ListItemTemplate, which receives the chain of parent
        /// containers and Cell_OnAppearing.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Satış Fiyatına Göre En Çok Satılan İlk 100 Ürün";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var titleGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleLabel = new Xamarin.Forms.Label
            {
                Text = "Satış Fiyatına Göre En Çok Satılan İlk 100 Ürün",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            HizliErisim = new Xamarin.Forms.Image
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

            var rootScroll = new Xamarin.Forms.ScrollView();
            var rootGrid = new Grid();
            var innerScroll = new Xamarin.Forms.ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions>
                {
                    Default = LayoutOptions.CenterAndExpand,
                    Phone = LayoutOptions.FillAndExpand
                }
            };

            var mainStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            var margin = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(30, 10, 30, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            mainStack.Margin = (Thickness)((IMarkupExtension)margin).ProvideValue(new ValueTargetProvider(mainStack, View.MarginProperty));

            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };

            // Group filters
            var groupGrid = new Grid { HeightRequest = 60 };
            AddStarColumns(groupGrid, 3, 3, 2);

            var anaGrupLayout = CreateInputLayout(new Thickness(0, -5, 0, 0), 0);
            BtnAnaGrup = CreateGroupButton();
            EntryAnaGrup = CreateGroupEntry("AnaGrup");
            anaGrupLayout.TrailingView = BtnAnaGrup;
            anaGrupLayout.InputView = EntryAnaGrup;
            groupGrid.Children.Add(anaGrupLayout);

            var altGrupLayout = CreateInputLayout(new Thickness(0, -5, 0, 0), 1);
            BtnAltGrup = CreateGroupButton();
            EntryAltGrup = CreateGroupEntry("AltGrup");
            altGrupLayout.TrailingView = BtnAltGrup;
            altGrupLayout.InputView = EntryAltGrup;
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

            var groupStack = new StackLayout();
            groupStack.Children.Add(groupGrid);
            var groupHost = new Grid();
            groupHost.Children.Add(groupStack);
            contentStack.Children.Add(groupHost);

            // Date range
            var dateGrid = new Grid { HeightRequest = 46 };
            AddStarColumns(dateGrid, 3, 3, 2);

            var baslamaLayout = CreateInputLayout(new Thickness(0, -10, 0, 0), 0);
            PickerBaslama = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            baslamaLayout.InputView = PickerBaslama;
            dateGrid.Children.Add(baslamaLayout);

            var bitisLayout = CreateInputLayout(new Thickness(0, -10, 0, 0), 1);
            PickerBitis = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            bitisLayout.InputView = PickerBitis;
            dateGrid.Children.Add(bitisLayout);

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

            var dateStack = new StackLayout();
            dateStack.Children.Add(dateGrid);
            var dateHost = new Grid();
            dateHost.Children.Add(dateStack);
            contentStack.Children.Add(dateHost);

            // Search
            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetColumn(filterText, 0);
            searchGrid.Children.Add(filterText);

            var searchStack = new StackLayout();
            searchStack.Children.Add(searchGrid);
            var searchHost = new Grid();
            searchHost.Children.Add(searchStack);
            contentStack.Children.Add(searchHost);

            // Table
            var tableHost = new Grid();
            var tableScroll = new Xamarin.Forms.ScrollView { Orientation = ScrollOrientation.Horizontal };
            var tableGrid = new Grid { WidthRequest = 600 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });

            border4 = CreateTableBorder(0);
            var headerGrid = new Grid();
            AddStarColumns(headerGrid, 2, 4, 2, 2, 2, 2, 2);
            headerGrid.Children.Add(CreateHeaderCell("Stok Kodu", 0, TextAlignment.Start, StokKoduTapped));
            headerGrid.Children.Add(CreateHeaderCell("Stok Adı", 1, TextAlignment.Start, StokAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Ana Grup Adı", 2, TextAlignment.Start, AnaGrupAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Alt Grup Adı", 3, TextAlignment.Start, AltGrupAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Satış Fiyatı", 4, TextAlignment.End, SatışFiyatıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Toplam Satış Miktarı", 5, TextAlignment.End, ToplamSatışMiktarıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Toplam Satış Değeri", 6, TextAlignment.End, ToplamSatışDeğeriTapped));
            border4.Content = headerGrid;
            tableGrid.Children.Add(border4);

            border9 = CreateTableBorder(1);
            listView = new Xamarin.Forms.ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 }
            };
            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new SatisFiyatinaGoreEnAzSatilan.ListItemTemplate
            {
                parentValues = new object[]
                {
                    itemTemplate, listView, border9, tableGrid, tableScroll, tableHost,
                    contentStack, mainStack, innerScroll, rootGrid, rootScroll, this
                },
                CellAppearing = Cell_OnAppearing
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;
            border9.Content = listView;
            tableGrid.Children.Add(border9);

            tableScroll.Content = tableGrid;
            tableHost.Children.Add(tableScroll);
            contentStack.Children.Add(tableHost);

            mainStack.Children.Add(contentStack);
            innerScroll.Content = mainStack;
            rootGrid.Children.Add(innerScroll);
            rootScroll.Content = rootGrid;
            Content = rootScroll;
        }

        /// <summary>
        /// Each value is a star weight, so widths are proportional. For 3, 3, 2 the columns get
        /// 3/8, 3/8 and 2/8 of the grid. For the header's 2, 4, 2, 2, 2, 2, 2 the total is 16, so
        /// "Stok Adı" gets 4/16, a quarter.
        /// </summary>
        private static void AddStarColumns(Grid grid, params double[] widths)
        {
            foreach (var width in widths)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            }
        }

        /// <summary>
        /// The column is set through the attached property, so callers only add the layout to the
        /// grid. Identical focused and unfocused colors keep the look unchanged on focus.
        /// </summary>
        private static SfTextInputLayout CreateInputLayout(Thickness padding, int column)
        {
            var layout = new SfTextInputLayout
            {
                Padding = padding,
                TrailingViewPosition = ViewPosition.Inside,
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White
            };
            Grid.SetColumn(layout, column);
            return layout;
        }

        /// <summary>
        /// Used as the TrailingView inside an input layout. No tap handler is attached here.
        /// </summary>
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

        private static Entry CreateGroupEntry(string placeholder)
        {
            return new Entry
            {
                Placeholder = placeholder,
                FontSize = 15,
                TextColor = Color.Gray
            };
        }

        /// <summary>
        /// The row index places the border in tableGrid. Row 0 holds the header at 1 star and row 1
        /// holds the list at 11 stars.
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

        /// <summary>
        /// The gesture recognizer sits on the cell grid rather than the label. Each header cell
        /// gets its own handler.
        /// </summary>
        private static Grid CreateHeaderCell(string text, int column, TextAlignment alignment, EventHandler tapped)
        {
            var cell = new Grid { WidthRequest = 50 };
            Grid.SetColumn(cell, column);
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            cell.GestureRecognizers.Add(tap);
            cell.Children.Add(new Xamarin.Forms.Label
            {
                Text = text,
                TextColor = Color.Gray,
                FontSize = 15,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = alignment
            });
            return cell;
        }

        /// <summary>
        /// Minimal service provider. GetService returns itself only for IProvideValueTarget and
        /// null for any other service type.
        /// </summary>
        private class ValueTargetProvider : IServiceProvider, IProvideValueTarget
        {
            public ValueTargetProvider(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
