/*
 * Builds the whole page in code: a title bar with a tappable image, a row of two group filter
 * fields plus a clear button, a row of start and end date pickers plus a fetch button, a search
 * bar, and a table of tappable column headers above a list. Each section is a grid wrapped in a
 * stack and an outer grid, and the sections are stacked and nested in scroll views. The static
 * helpers return styled controls so that repeated rows look alike, and the column-aware helpers
 * also place their result in a grid column. The fields stay null until InitializeComponent assigns
 * them.
 */
using System;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DranoTor.Patron.Patron1
{
    public partial class SatisMiktarinaGoreEnAzSatilan : ContentPage
    {
        /// <summary>
        /// These fields are set in InitializeComponent, so handlers that read them need it to have
        /// run first.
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
        /// <summary>
        /// Rows are built by SatirSablonu.LoadDataTemplate, and the search bar raises OnFilterTextChanged on
        /// every text change.
        /// </summary>
        private ListView listView;

        private void InitializeComponent()
        {
            Title = "Satış Miktarına Göre En Az Satılan İlk 100 Ürün";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var titleGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var titleLabel = new Label
            {
                Text = "Satış Miktarına Göre En Az Satılan İlk 100 Ürün",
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

            // Group filters
            var groupGrid = new Grid { HeightRequest = 60 };
            groupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            groupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            groupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            BtnAnaGrup = CreateGroupButton();
            EntryAnaGrup = new Entry { Placeholder = "AnaGrup", FontSize = 15, TextColor = Color.Gray };
            groupGrid.Children.Add(CreateGroupInput(0, BtnAnaGrup, EntryAnaGrup));

            BtnAltGrup = CreateGroupButton();
            EntryAltGrup = new Entry { Placeholder = "AltGrup", FontSize = 15, TextColor = Color.Gray };
            groupGrid.Children.Add(CreateGroupInput(1, BtnAltGrup, EntryAltGrup));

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
            var groupContainer = new Grid();
            groupContainer.Children.Add(groupStack);

            // Date range
            var dateGrid = new Grid { HeightRequest = 46 };
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            PickerBaslama = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            dateGrid.Children.Add(CreateDateInput(0, PickerBaslama));

            PickerBitis = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            dateGrid.Children.Add(CreateDateInput(1, PickerBitis));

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
            var dateContainer = new Grid();
            dateContainer.Children.Add(dateStack);

            // Search
            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetColumn(filterText, 0);
            searchGrid.Children.Add(filterText);

            var searchStack = new StackLayout();
            searchStack.Children.Add(searchGrid);
            var searchContainer = new Grid();
            searchContainer.Children.Add(searchStack);

            // Table
            var tableGrid = new Grid { WidthRequest = 600 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });

            border4 = CreateTableBorder();
            Grid.SetRow(border4, 0);

            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.Children.Add(CreateHeader(0, "Stok Kodu", TextAlignment.Start, StokKoduTapped));
            headerGrid.Children.Add(CreateHeader(1, "Stok Adı", TextAlignment.Start, StokAdıTapped));
            headerGrid.Children.Add(CreateHeader(2, "Ana Grup Adı", TextAlignment.Start, AnaGrupAdıTapped));
            headerGrid.Children.Add(CreateHeader(3, "Alt Grup Adı", TextAlignment.Start, AltGrupAdıTapped));
            headerGrid.Children.Add(CreateHeader(4, "Satış Fiyatı", TextAlignment.End, SatışFiyatıTapped));
            headerGrid.Children.Add(CreateHeader(5, "Toplam Satış Miktarı", TextAlignment.End, ToplamSatışMiktarıTapped));
            headerGrid.Children.Add(CreateHeader(6, "Toplam Satış Değeri", TextAlignment.End, ToplamSatışDeğeriTapped));
            border4.Content = headerGrid;
            tableGrid.Children.Add(border4);

            border9 = CreateTableBorder();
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

            var tableScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tableGrid };
            var tableContainer = new Grid();
            tableContainer.Children.Add(tableScroll);

            var sectionStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            sectionStack.Children.Add(groupContainer);
            sectionStack.Children.Add(dateContainer);
            sectionStack.Children.Add(searchContainer);
            sectionStack.Children.Add(tableContainer);

            var contentStack = new StackLayout
            {
                Margin = GetContentMargin(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            contentStack.Children.Add(sectionStack);

            var innerScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions> { Default = LayoutOptions.CenterAndExpand, Phone = LayoutOptions.FillAndExpand },
                Content = contentStack
            };
            var pageGrid = new Grid();
            pageGrid.Children.Add(innerScroll);

            Content = new ScrollView { Content = pageGrid };
        }

        /// <summary>
        /// Reads orientation when called, so the margin reflects the display at build time. A phone
        /// in landscape gets 150 on the left and right and 0 on the top and bottom. Idioms not
        /// listed fall to a zero thickness.
        /// </summary>
        private static Thickness GetContentMargin()
        {
            bool landscape = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return landscape ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
                case TargetIdiom.Tablet:
                    return new Thickness(50, 10, 50, 0);
                case TargetIdiom.Desktop:
                    return new Thickness(30);
                default:
                    return default(Thickness);
            }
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
        /// The negative top padding pulls the filled container upward. The button is placed inside
        /// the field as its trailing view.
        /// </summary>
        private static SfTextInputLayout CreateGroupInput(int column, SfButton trailingButton, Entry entry)
        {
            var layout = new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, 0),
                TrailingViewPosition = ViewPosition.Inside,
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                TrailingView = trailingButton,
                InputView = entry
            };
            // Setting the column here lets the caller add the layout straight to its grid.
            Grid.SetColumn(layout, column);
            return layout;
        }

        /// <summary>
        /// Like CreateGroupInput, but with a deeper negative padding and no trailing view.
        /// </summary>
        private static SfTextInputLayout CreateDateInput(int column, DatePicker picker)
        {
            var layout = new SfTextInputLayout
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
            Grid.SetColumn(layout, column);
            return layout;
        }

        private static SfBorder CreateTableBorder()
        {
            return new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1
            };
        }

        private static Grid CreateHeader(int column, string text, TextAlignment alignment, EventHandler tapped)
        {
            var cell = new Grid { WidthRequest = 50 };
            Grid.SetColumn(cell, column);
            // The gesture sits on the cell grid, so a tap anywhere in the header cell raises the
            // handler, not only a tap on the label text.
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
            return cell;
        }
    }
}
