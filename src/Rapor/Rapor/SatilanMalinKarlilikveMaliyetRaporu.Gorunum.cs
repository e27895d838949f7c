/*
 * Builds the report page entirely in code. It lays out a title bar with a tappable image, two date
 * pickers, a depot entry with a trailing button and a clear button, and a search bar filtering on
 * text change beside a fetch button. Below sits a horizontally scrolling table of tappable column
 * headers over a ListView templated by DetaySablon.
 */
using System;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class SatilanMalinKarlilikveMaliyetRaporu : ContentPage
    {
        /// <summary>
        /// All these fields are assigned only in InitializeComponent, so it must run before any
        /// handler reads them.
        /// </summary>
        private Image HizliErisim;
        private DatePicker PickerBaslama;
        private DatePicker PickerBitis;
        private SfButton BtnDepo;
        private Entry EntryDepo;
        private SfButton BtnTemizle;
        private SearchBar filterText;
        private SfButton BtnGetir;
        private SfBorder border4;
        private SfBorder border9;
        private ListView listView;

        /// <summary>
        /// The header grid gets nine columns (2, 4, then seven of 2 stars), matching the nine
        /// AddHeader calls at columns 0 to 8.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Satılan Malın Karlılık ve Maliyet Raporu";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var titleGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(1) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(1) });

            var titleLabel = new Label
            {
                Text = "Satılan Malın Karlılık ve Maliyet Rapor",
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

            PickerBaslama = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            PickerBitis = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };

            var dateGrid = new Grid { HeightRequest = 46 };
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(3) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(3) });
            dateGrid.Children.Add(CreateDateInput(PickerBaslama, 0));
            dateGrid.Children.Add(CreateDateInput(PickerBitis, 1));

            var dateStack = new StackLayout();
            dateStack.Children.Add(dateGrid);
            var dateContainer = new Grid();
            dateContainer.Children.Add(dateStack);

            BtnDepo = new SfButton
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
            EntryDepo = new Entry { Placeholder = "Depo", FontSize = 15, TextColor = Color.Gray };

            var depotInput = new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, 0),
                TrailingViewPosition = ViewPosition.Inside,
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                TrailingView = BtnDepo,
                InputView = EntryDepo
            };
            Grid.SetColumn(depotInput, 0);

            BtnTemizle = new SfButton
            {
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = Color.White,
                Text = "Temizle",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#1BBC9B")
            };
            Grid.SetColumn(BtnTemizle, 1);

            var depotGrid = new Grid { HeightRequest = 46 };
            depotGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(4) });
            depotGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(1) });
            depotGrid.Children.Add(depotInput);
            depotGrid.Children.Add(BtnTemizle);

            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetColumn(filterText, 0);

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

            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(3) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(1) });
            searchGrid.Children.Add(filterText);
            searchGrid.Children.Add(BtnGetir);

            var searchStack = new StackLayout();
            searchStack.Children.Add(searchGrid);
            var searchContainer = new Grid();
            searchContainer.Children.Add(searchStack);

            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(2) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(4) });
            for (int i = 0; i < 7; i++)
            {
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(2) });
            }
            AddHeader(headerGrid, 0, "Stok Kodu", TextAlignment.Start, StokKoduTapped);
            AddHeader(headerGrid, 1, "Stok Adı", TextAlignment.Start, StokAdıTapped);
            AddHeader(headerGrid, 2, "AlışFiyatı", TextAlignment.End, AlışFiyatıTapped);
            AddHeader(headerGrid, 3, "SatışFiyatı", TextAlignment.End, SatışFiyatıTapped);
            AddHeader(headerGrid, 4, "SatışBirimFiyatı", TextAlignment.End, SatışBirimFiyatıTapped);
            AddHeader(headerGrid, 5, "SatışMiktarı", TextAlignment.End, SatışMiktarıTapped);
            AddHeader(headerGrid, 6, "SatışTutarı", TextAlignment.End, SatışTutarıTapped);
            AddHeader(headerGrid, 7, "ToplamKar", TextAlignment.End, ToplamKarTapped);
            AddHeader(headerGrid, 8, "KarOranı", TextAlignment.End, KarOranıTapped);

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
            listView.ItemTemplate = new DataTemplate(() => new DetaySablon(this));

            border9 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = listView
            };
            Grid.SetRow(border9, 1);

            var tableGrid = new Grid { WidthRequest = 600 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = Star(1) });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = Star(11) });
            tableGrid.Children.Add(border4);
            tableGrid.Children.Add(border9);

            var tableScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tableGrid };
            var tableContainer = new Grid();
            tableContainer.Children.Add(tableScroll);

            var formStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            formStack.Children.Add(dateContainer);
            formStack.Children.Add(depotGrid);
            formStack.Children.Add(searchContainer);
            formStack.Children.Add(tableContainer);

            var contentStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            var contentMargin = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(30, 10, 30, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            contentStack.Margin = (Thickness)((IMarkupExtension)contentMargin).ProvideValue(new ValueTargetProvider(contentStack, View.MarginProperty));
            contentStack.Children.Add(formStack);

            var outerScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions>
                {
                    Default = LayoutOptions.CenterAndExpand,
                    Phone = LayoutOptions.FillAndExpand
                },
                Content = contentStack
            };

            var pageGrid = new Grid();
            pageGrid.Children.Add(outerScroll);

            Content = new ScrollView { Content = pageGrid };
        }

        /// <summary>
        /// Star widths split space proportionally, so Star(4) and Star(1) give the depot row an
        /// 80/20 split.
        /// </summary>
        private static GridLength Star(double value)
        {
            return new GridLength(value, GridUnitType.Star);
        }

        /// <summary>
        /// The negative top padding of -10 pulls the picker up inside the filled container.
        /// </summary>
        private static SfTextInputLayout CreateDateInput(DatePicker picker, int column)
        {
            var inputLayout = new SfTextInputLayout
            {
                Padding = new Thickness(0, -10, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                TrailingViewPosition = ViewPosition.Inside,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = picker
            };
            Grid.SetColumn(inputLayout, column);
            return inputLayout;
        }

        private static void AddHeader(Grid headerGrid, int column, string text, TextAlignment alignment, EventHandler tapped)
        {
            // Each header is its own 50-wide grid carrying the recognizer, so a tap anywhere in
            // the cell fires that column's handler.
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
        /// Lets the margin markup extension be evaluated outside XAML with the stack and
        /// MarginProperty as its target.
        /// </summary>
        private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget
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
                // Only IProvideValueTarget is served, and every other service type yields null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
