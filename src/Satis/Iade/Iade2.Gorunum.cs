/*
 * Builds the product page for returns in code: an eight-row grid holding entries for stock code,
 * name and lot (each with a "?" button), a barcode entry with a tappable scan image, a
 * quantity/unit/price/add row, a list header with the item list, and clear/forward buttons. Shared
 * factory methods give the inputs, buttons and borders one style, and the fields keep the controls
 * that event handlers work with. InitializeComponent also hooks SizeChanged so the side margins
 * follow rotation.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.Iade
{
    public partial class Iade2 : ContentPage
    {
        private SfButton BtnListele_StokKodu;
        private Entry EntryStokKodu;
        private SfButton BtnListele_StokAdi;
        private Entry EntryStokAdi;
        private SfButton BtnListele_Parti;
        private Entry EntryParti;
        private Entry EntryBarkodu;
        private SfBorder border3;
        private Entry Entry_Miktar;
        private SfBorder border2;
        private Picker PckrBirim;
        private Entry Entry_Brm_Fiyat;
        private SfButton Btn_Ekle;
        private SfBorder border5;
        private SfBorder border6;
        private ListView Liste_stoklar;
        private SfButton Btn_Temizle;
        private SfButton Btn_Tamamla;

        private void InitializeComponent()
        {
            Title = "Ürünler";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 45 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 45 });

            // Row 0: stock code
            BtnListele_StokKodu = CreateListButton();
            EntryStokKodu = new Entry { Placeholder = "Stok Kodu", FontSize = 15, TextColor = Color.Gray };
            var stokKoduLayout = CreateInputLayout(EntryStokKodu);
            stokKoduLayout.TrailingViewPosition = ViewPosition.Inside;
            stokKoduLayout.TrailingView = BtnListele_StokKodu;
            var stokKoduGrid = new Grid();
            stokKoduGrid.Children.Add(stokKoduLayout);
            Grid.SetRow(stokKoduGrid, 0);
            mainGrid.Children.Add(stokKoduGrid);

            // Row 1: stock name
            BtnListele_StokAdi = CreateListButton();
            EntryStokAdi = new Entry { Placeholder = "Stok Adı", IsEnabled = false, FontSize = 15 };
            var stokAdiLayout = CreateInputLayout(EntryStokAdi);
            stokAdiLayout.TrailingView = BtnListele_StokAdi;
            var stokAdiGrid = new Grid();
            stokAdiGrid.Children.Add(stokAdiLayout);
            Grid.SetRow(stokAdiGrid, 1);
            mainGrid.Children.Add(stokAdiGrid);

            // Row 2: lot, barcode and scan image
            var partiGrid = new Grid();
            partiGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            partiGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            partiGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            BtnListele_Parti = CreateListButton();
            EntryParti = new Entry { Placeholder = "Parti-Lot", IsEnabled = false, FontSize = 15 };
            var partiLayout = CreateInputLayout(EntryParti);
            partiLayout.TrailingView = BtnListele_Parti;
            Grid.SetColumn(partiLayout, 0);
            partiGrid.Children.Add(partiLayout);

            EntryBarkodu = new Entry { Placeholder = "Barkodu", FontSize = 15, TextColor = Color.Gray };
            EntryBarkodu.Completed += EntryBarkodu_Completed;
            var barkodLayout = CreateInputLayout(EntryBarkodu);
            barkodLayout.TrailingViewPosition = ViewPosition.Inside;
            Grid.SetColumn(barkodLayout, 1);
            partiGrid.Children.Add(barkodLayout);

            var barkodImage = new Image
            {
                Source = "barkod2",
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.White
            };
            var barkodTap = new TapGestureRecognizer();
            barkodTap.Tapped += TapGestureRecognizer_Tapped;
            barkodImage.GestureRecognizers.Add(barkodTap);
            border3 = new SfBorder
            {
                BorderColor = Color.White,
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderWidth = 1,
                Content = barkodImage
            };
            Grid.SetColumn(border3, 2);
            partiGrid.Children.Add(border3);
            Grid.SetRow(partiGrid, 2);
            mainGrid.Children.Add(partiGrid);

            // Row 3: quantity, unit, unit price, add
            var miktarGrid = new Grid();

            Entry_Miktar = new Entry { Placeholder = "Miktar", Keyboard = Keyboard.Numeric, FontSize = 15, TextColor = Color.Gray };
            var miktarLayout = CreateInputLayout(Entry_Miktar);
            Grid.SetColumn(miktarLayout, 0);
            miktarGrid.Children.Add(miktarLayout);

            PckrBirim = new Picker { FontSize = 15, TextColor = Color.Gray, BackgroundColor = Color.White };
            Grid.SetColumn(PckrBirim, 1);
            PckrBirim.SelectedIndexChanged += PckrBirim_SelectedIndexChanged;
            border2 = new SfBorder
            {
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderColor = Color.White,
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = PckrBirim
            };
            Grid.SetColumn(border2, 1);
            miktarGrid.Children.Add(border2);

            Entry_Brm_Fiyat = new Entry { Placeholder = "Birim Fiyatı", FontSize = 15, TextColor = Color.Gray };
            var fiyatLayout = CreateInputLayout(Entry_Brm_Fiyat);
            Grid.SetColumn(fiyatLayout, 2);
            miktarGrid.Children.Add(fiyatLayout);

            Btn_Ekle = CreateActionButton("Ekle", Color.FromHex("#1BBC9B"));
            Btn_Ekle.Margin = new Thickness(0, 5, 0, 0);
            Grid.SetColumn(Btn_Ekle, 3);
            miktarGrid.Children.Add(Btn_Ekle);
            Grid.SetRow(miktarGrid, 3);
            mainGrid.Children.Add(miktarGrid);

            // Row 4: list header
            var headerGrid = new Grid { BackgroundColor = Color.White };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            AddHeaderLabel(headerGrid, 0, "Stok Adı", new Thickness(5, 0, 0, 0));
            AddHeaderLabel(headerGrid, 1, "Miktar", new Thickness(0));
            AddHeaderLabel(headerGrid, 2, "Birim", new Thickness(0));
            AddHeaderLabel(headerGrid, 3, "Toplam Tut.", new Thickness(0, 0, 5, 0));
            border5 = CreateListBorder(headerGrid);
            Grid.SetRow(border5, 4);
            mainGrid.Children.Add(border5);

            // Row 5: stock list
            Liste_stoklar = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White
            };
            Liste_stoklar.ItemTapped += Liste_stoklar_ItemTapped;
            Liste_stoklar.ItemTemplate = StokSatirSablonu();
            var listGrid = new Grid();
            listGrid.Children.Add(Liste_stoklar);
            border6 = CreateListBorder(listGrid);
            Grid.SetRow(border6, 5);
            mainGrid.Children.Add(border6);

            // Row 6: clear and continue
            var buttonGrid = new Grid { Margin = new Thickness(0, 5, 0, 0) };
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Btn_Temizle = CreateActionButton("Temizle", Color.FromHex("#E56574"));
            Grid.SetColumn(Btn_Temizle, 0);
            buttonGrid.Children.Add(Btn_Temizle);
            Btn_Tamamla = CreateActionButton("İleri", Color.FromHex("#1BBC9B"));
            Grid.SetColumn(Btn_Tamamla, 1);
            buttonGrid.Children.Add(Btn_Tamamla);
            Grid.SetRow(buttonGrid, 6);
            mainGrid.Children.Add(buttonGrid);

            var innerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            innerStack.Children.Add(mainGrid);

            var contentStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            contentStack.Children.Add(innerStack);
            UpdateContentMargin(contentStack);
            SizeChanged += (sender, e) => UpdateContentMargin(contentStack);

            var rootGrid = new Grid();
            rootGrid.Children.Add(contentStack);

            Content = new ScrollView { Content = rootGrid };
        }

        private void UpdateContentMargin(View content)
        {
            // Width and Height are -1 until the page is laid out, so the first call, made from
            // InitializeComponent, treats the page as portrait and the SizeChanged hook corrects
            // it later.
            bool landscape = Width > Height;
            // A phone in landscape gets 150 on each side, and in portrait 20 on the sides and 10
            // on top; idioms other than phone, tablet and desktop keep their current margin.
            if (Device.Idiom == TargetIdiom.Phone)
                content.Margin = landscape ? new Thickness(150, 0) : new Thickness(20, 10, 20, 0);
            else if (Device.Idiom == TargetIdiom.Tablet)
                content.Margin = new Thickness(50, 10, 50, 0);
            else if (Device.Idiom == TargetIdiom.Desktop)
                content.Margin = new Thickness(30);
        }

        private static SfTextInputLayout CreateInputLayout(View inputView)
        {
            // The negative top padding pulls the input up inside the filled container, and the
            // white container, focused and unfocused colors make a plain white rounded field.
            return new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = inputView
            };
        }

        private static SfButton CreateListButton()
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

        private static SfButton CreateActionButton(string text, Color backgroundColor)
        {
            return new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = text,
                CornerRadius = new Thickness(8),
                BackgroundColor = backgroundColor
            };
        }

        private static SfBorder CreateListBorder(View content)
        {
            return new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = content
            };
        }

        private static void AddHeaderLabel(Grid headerGrid, int column, string text, Thickness margin)
        {
            var label = new Label
            {
                Text = text,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15,
                Margin = margin,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            };
            // The column is set on this wrapper grid, so the label's margin and Start alignment
            // apply within that column.
            var cell = new Grid();
            cell.Children.Add(label);
            Grid.SetColumn(cell, column);
            headerGrid.Children.Add(cell);
        }
    }
}
