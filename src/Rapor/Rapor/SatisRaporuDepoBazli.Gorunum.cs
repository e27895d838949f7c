/*
 * Builds the warehouse-based sales report page in code. The page has a title bar with a tappable
 * image, start and end date pickers, a warehouse entry with a trailing button, and a clear button.
 * Below these come a search bar whose text changes go to OnFilterTextChanged, a fetch button, and
 * a horizontally scrolling table. Each header column raises its own tap handler, and the list rows
 * come from a SatirSablonu template holding this page.
 */
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class SatisRaporuDepoBazli : ContentPage
    {
        /// <summary>
        /// These are set only inside InitializeComponent, so they stay null until it has run.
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
        /// The header has 13 columns, two at 4 stars and eleven at 2. In the 1200-wide table that
        /// gives about 1200/30 = 40 per star, so about 160 for each of the first two columns and 80
        /// for the rest.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Satış Raporu (Depo Bazlı)";
            BackgroundColor = Color.FromHex("#EEEEEE");

            Grid titleGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Label titleLabel = new Label
            {
                Text = "Satış Raporu (Depo Bazlı)",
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
            TapGestureRecognizer hizliErisimTap = new TapGestureRecognizer();
            hizliErisimTap.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimTap);
            titleGrid.Children.Add(HizliErisim);
            NavigationPage.SetTitleView(this, titleGrid);

            // Date range
            Grid dateGrid = new Grid { HeightRequest = 46 };
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            PickerBaslama = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            SfTextInputLayout baslamaLayout = CreateInputLayout(PickerBaslama, new Thickness(0, -10, 0, 0));
            Grid.SetColumn(baslamaLayout, 0);
            dateGrid.Children.Add(baslamaLayout);
            PickerBitis = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            SfTextInputLayout bitisLayout = CreateInputLayout(PickerBitis, new Thickness(0, -10, 0, 0));
            Grid.SetColumn(bitisLayout, 1);
            dateGrid.Children.Add(bitisLayout);
            StackLayout dateStack = new StackLayout();
            dateStack.Children.Add(dateGrid);
            Grid dateOuterGrid = new Grid();
            dateOuterGrid.Children.Add(dateStack);

            // Warehouse selection
            Grid depoGrid = new Grid { HeightRequest = 46 };
            depoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            depoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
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
            SfTextInputLayout depoLayout = CreateInputLayout(EntryDepo, new Thickness(0, -5, 0, 0));
            depoLayout.TrailingView = BtnDepo;
            Grid.SetColumn(depoLayout, 0);
            depoGrid.Children.Add(depoLayout);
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
            depoGrid.Children.Add(BtnTemizle);

            // Search
            Grid searchGrid = new Grid { HeightRequest = 46 };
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
            StackLayout searchStack = new StackLayout();
            searchStack.Children.Add(searchGrid);
            Grid searchOuterGrid = new Grid();
            searchOuterGrid.Children.Add(searchStack);

            // Report table
            Grid headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int column = 2; column < 13; column++)
            {
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            }
            headerGrid.Children.Add(CreateHeaderCell(0, "Stok Kodu", TextAlignment.Start, StokKoduTapped));
            headerGrid.Children.Add(CreateHeaderCell(1, "Stok Adı", TextAlignment.Start, StokAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell(2, "AnaGrupKodu", TextAlignment.End, AnaGrupKoduTapped));
            headerGrid.Children.Add(CreateHeaderCell(3, "AnaGrupAdı", TextAlignment.End, AnaGrupAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell(4, "AltGrupKodu", TextAlignment.End, AltGrupKoduTapped));
            headerGrid.Children.Add(CreateHeaderCell(5, "AltGrupAdı", TextAlignment.End, AltGrupAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell(6, "SatışFiyatı", TextAlignment.End, SatışFiyatıTapped));
            headerGrid.Children.Add(CreateHeaderCell(7, "ParaBirimi", TextAlignment.End, ParaBirimiTapped));
            headerGrid.Children.Add(CreateHeaderCell(8, "ToplamSatışMiktarı", TextAlignment.End, ToplamSatışMiktarıTapped));
            headerGrid.Children.Add(CreateHeaderCell(9, "ToplamSatışTutarı", TextAlignment.End, ToplamSatışTutarıTapped));
            headerGrid.Children.Add(CreateHeaderCell(10, "Birim", TextAlignment.End, BirimTapped));
            headerGrid.Children.Add(CreateHeaderCell(11, "Satış Miktarı", TextAlignment.End, Depo1SatışMiktarıTapped));
            headerGrid.Children.Add(CreateHeaderCell(12, "Satış Tutarı", TextAlignment.End, Depo1SatışTutarıTapped));

            border4 = CreateBorder(headerGrid);
            Grid.SetRow(border4, 0);

            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 },
                ItemTemplate = new DataTemplate(new SatirSablonu { root = this }.LoadDataTemplate)
            };
            border9 = CreateBorder(listView);
            Grid.SetRow(border9, 1);

            Grid tableGrid = new Grid { WidthRequest = 1200 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            tableGrid.Children.Add(border4);
            tableGrid.Children.Add(border9);
            ScrollView tableScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tableGrid };
            Grid tableOuterGrid = new Grid();
            tableOuterGrid.Children.Add(tableScroll);

            // Page layout
            StackLayout formStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            formStack.Children.Add(dateOuterGrid);
            formStack.Children.Add(depoGrid);
            formStack.Children.Add(searchOuterGrid);
            formStack.Children.Add(tableOuterGrid);

            StackLayout mainStack = new StackLayout
            {
                Margin = PageMargin(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            mainStack.Children.Add(formStack);

            ScrollView innerScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = Device.Idiom == TargetIdiom.Phone ? LayoutOptions.FillAndExpand : LayoutOptions.CenterAndExpand,
                Content = mainStack
            };
            Grid rootGrid = new Grid();
            rootGrid.Children.Add(innerScroll);
            Content = new ScrollView { Content = rootGrid };
        }

        private static Thickness PageMargin()
        {
            // A landscape phone gets 150 on the left and right and 0 on the top and bottom; the
            // other idioms ignore orientation.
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

        private static SfTextInputLayout CreateInputLayout(View inputView, Thickness padding)
        {
            // Callers pass a negative top padding, -10 for the dates and -5 for the warehouse
            // entry, to pull the input upward.
            return new SfTextInputLayout
            {
                Padding = padding,
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                TrailingViewPosition = ViewPosition.Inside,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = inputView
            };
        }

        private static SfBorder CreateBorder(View content)
        {
            return new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = content
            };
        }

        private static Grid CreateHeaderCell(int column, string text, TextAlignment alignment, EventHandler tapped)
        {
            // The tap sits on the cell grid, so a tap anywhere in the cell reaches the handler,
            // not only a tap on the label.
            Grid cell = new Grid { WidthRequest = 50 };
            Grid.SetColumn(cell, column);
            TapGestureRecognizer tap = new TapGestureRecognizer();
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
