/*
 * Builds the page's controls in code: date range and period filters, centre, currency and grouping
 * pickers, a fetch button, a header row, a tappable list and a clear button, all inside a
 * scrolling grid.
 */
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace DranoTor.Finans
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Xaml.XamlFilePath("Finans\\Alacakverecek\\Alacakverecek.xaml")]
    public partial class Alacakverecek : global::Xamarin.Forms.ContentPage
    {
        
        /// <summary>
        /// Only the two date pickers and the list get event handlers here; the buttons are stored
        /// in fields with no handlers attached.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            Title = "Hareket Analiz Küpü";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var scrollView = new ScrollView();
            var rootGrid = new Grid();
            var outerStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350d : -1d
            };

            var outerMargin = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(20, 10, 20, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            var marginServices = new XamlServiceProvider();
            marginServices.Add(typeof(IProvideValueTarget),
                new SimpleValueTargetProvider(new object[] { outerStack, rootGrid, scrollView, this }, View.MarginProperty,
                    (Xamarin.Forms.Internals.INameScope)new Xamarin.Forms.Internals.NameScope()));
            outerStack.Margin = (Thickness)((IMarkupExtension)outerMargin).ProvideValue(marginServices);

            var innerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 350 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });

            var blue = Color.FromHex("#0396D4");
            var green = Color.FromHex("#1BBC9B");

            // Row 0: date range
            var dateGrid = new Grid();
            Grid.SetRow(dateGrid, 0);
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            PickerBaslama = new DatePicker { BackgroundColor = Color.White, FontSize = 12 };
            PickerBaslama.DateSelected += PickerBaslama_DateSelected;
            var startLayout = new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                TrailingViewPosition = ViewPosition.Inside,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                TrailingView = new Label { Text = "🗓 Başl. Tarihi", WidthRequest = 100 },
                InputView = PickerBaslama
            };
            Grid.SetColumn(startLayout, 0);
            dateGrid.Children.Add(startLayout);

            PickerBitis = new DatePicker { BackgroundColor = Color.White, FontSize = 12 };
            PickerBitis.DateSelected += PickerBitis_DateSelected;
            var endLayout = new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                TrailingViewPosition = ViewPosition.Inside,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                TrailingView = new Label { Text = "🗓 Bit. Tarihi", WidthRequest = 100 },
                InputView = PickerBitis
            };
            Grid.SetColumn(endLayout, 1);
            dateGrid.Children.Add(endLayout);
            mainGrid.Children.Add(dateGrid);

            // Row 1: period shortcuts
            var periodGrid = new Grid();
            Grid.SetRow(periodGrid, 1);
            periodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            periodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            periodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Btn_GecenAy = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Geçen Ay",
                CornerRadius = new Thickness(8),
                BackgroundColor = blue
            };
            Grid.SetColumn(Btn_GecenAy, 0);
            periodGrid.Children.Add(Btn_GecenAy);

            Btn_BuAy = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Bu Ay",
                CornerRadius = new Thickness(8),
                BackgroundColor = blue
            };
            Grid.SetColumn(Btn_BuAy, 1);
            periodGrid.Children.Add(Btn_BuAy);

            Btn_Bugun = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Bugün",
                CornerRadius = new Thickness(8),
                BackgroundColor = blue
            };
            Grid.SetColumn(Btn_Bugun, 2);
            periodGrid.Children.Add(Btn_Bugun);
            mainGrid.Children.Add(periodGrid);

            // Row 2: responsibility centre and currency
            var filterGrid = new Grid();
            Grid.SetRow(filterGrid, 2);
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            BtnSorM = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "?",
                CornerRadius = new Thickness(8),
                BorderWidth = 3,
                BorderColor = Color.White,
                HeightRequest = 50,
                BackgroundColor = blue,
                WidthRequest = 50
            };
            EntrySorM = new Entry
            {
                Placeholder = "Sorumluluk Merkezi",
                FontSize = 15,
                TextColor = Color.Gray
            };
            var centreLayout = new SfTextInputLayout
            {
                TrailingViewPosition = ViewPosition.Inside,
                Padding = new Thickness(0, -5, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                TrailingView = BtnSorM,
                InputView = EntrySorM
            };
            Grid.SetColumn(centreLayout, 0);
            filterGrid.Children.Add(centreLayout);

            PckrParaBirimi = new Picker
            {
                BackgroundColor = Color.White,
                FontSize = 15,
                TextColor = Color.Gray
            };
            PckrParaBirimi.Items.Add("UPB");
            PckrParaBirimi.Items.Add("TL");
            PckrParaBirimi.Items.Add("DOLAR");
            PckrParaBirimi.Items.Add("EURO");
            var currencyLayout = new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, -5),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                TrailingViewPosition = ViewPosition.Inside,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                TrailingView = new Label { Text = "ParaBirimi", FontSize = 15, TextColor = Color.Gray, WidthRequest = 100 },
                InputView = PckrParaBirimi
            };
            Grid.SetColumn(currencyLayout, 1);
            filterGrid.Children.Add(currencyLayout);
            mainGrid.Children.Add(filterGrid);

            // Row 3: grouping field and fetch
            var groupGrid = new Grid();
            Grid.SetRow(groupGrid, 3);
            groupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            groupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            PckrSatır = new Picker
            {
                BackgroundColor = Color.White,
                FontSize = 15,
                TextColor = Color.Gray
            };
            PckrSatır.Items.Add("SrmMerkeziAdi");
            PckrSatır.Items.Add("SrmMerkeziKodu");
            PckrSatır.Items.Add("Cari");
            PckrSatır.Items.Add("CariKodu");
            PckrSatır.Items.Add("KarşıHesapAdı");
            PckrSatır.Items.Add("KarşıHesapKodu");
            PckrSatır.Items.Add("StokAdı");
            PckrSatır.Items.Add("StokKodu");
            PckrSatır.Items.Add("Açıklama");
            PckrSatır.Items.Add("ParaBirimi");
            PckrSatır.Items.Add("EvrakTipi");
            PckrSatır.Items.Add("EvrakCinsi");
            PckrSatır.Items.Add("Tarih");
            PckrSatır.Items.Add("Vade");
            PckrSatır.Items.Add("Cinsi");
            PckrSatır.Items.Add("CariCinsi");
            PckrSatır.Items.Add("KarşıHesapCinsi");
            PckrSatır.Items.Add("EvrakSeri");
            PckrSatır.Items.Add("EvrakSıra");
            PckrSatır.Items.Add("GIBFaturaNo");
            var rowLayout = new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, -5),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                TrailingViewPosition = ViewPosition.Inside,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                TrailingView = new Label { Text = "Satır", FontSize = 15, TextColor = Color.Gray, WidthRequest = 50 },
                InputView = PckrSatır
            };
            Grid.SetColumn(rowLayout, 0);
            groupGrid.Children.Add(rowLayout);

            BtnGetir = new SfButton
            {
                Padding = new Thickness(0, 10, 0, -5),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Getir",
                CornerRadius = new Thickness(8),
                BorderWidth = 3,
                BorderColor = green,
                BackgroundColor = green,
                WidthRequest = 50,
                HeightRequest = 50
            };
            Grid.SetColumn(BtnGetir, 1);
            groupGrid.Children.Add(BtnGetir);
            mainGrid.Children.Add(groupGrid);

            // Row 4: list header
            border3 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White
            };
            Grid.SetRow(border3, 4);

            var headerGrid = new Grid { BackgroundColor = Color.White };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var nameCell = new Grid();
            Grid.SetColumn(nameCell, 0);
            SatırAdı = new Label
            {
                Text = "",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            };
            nameCell.Children.Add(SatırAdı);
            headerGrid.Children.Add(nameCell);

            var debitCell = new Grid();
            Grid.SetColumn(debitCell, 1);
            debitCell.Children.Add(new Label
            {
                Text = "Borç",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            });
            headerGrid.Children.Add(debitCell);

            var creditCell = new Grid();
            Grid.SetColumn(creditCell, 2);
            creditCell.Children.Add(new Label
            {
                Text = "Alacak",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            });
            headerGrid.Children.Add(creditCell);

            border3.Content = headerGrid;
            mainGrid.Children.Add(border3);

            // Row 5: result list
            border4 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White
            };
            Grid.SetRow(border4, 5);

            Liste_Anagruplar = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Always,
                HeightRequest = (double)new OnIdiom<double> { Phone = 250, Tablet = 500 },
                ItemTemplate = new DataTemplate(CreateListItemTemplate)
            };
            Liste_Anagruplar.ItemTapped += Liste_Anagruplar_ItemTapped;

            var listGrid = new Grid();
            listGrid.Children.Add(Liste_Anagruplar);
            border4.Content = listGrid;
            mainGrid.Children.Add(border4);

            // Row 6: clear
            var clearGrid = new Grid { Margin = new Thickness(0, 5, 0, 0) };
            Grid.SetRow(clearGrid, 6);
            clearGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            BtnTemizle = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Temizle",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#E99C1C")
            };
            Grid.SetColumn(BtnTemizle, 0);
            clearGrid.Children.Add(BtnTemizle);
            mainGrid.Children.Add(clearGrid);

            innerStack.Children.Add(mainGrid);
            outerStack.Children.Add(innerStack);
            rootGrid.Children.Add(outerStack);
            scrollView.Content = rootGrid;
            Content = scrollView;
        }
    }
}
