/*
 * Builds the product-entry page entirely in code: a scroll view holding a centred grid of
 * fixed-height rows for stock code, stock name, lot and barcode, quantity with unit price and an
 * add button, list headers, the stock list and bottom buttons. The static helpers each return a
 * styled view that has already set its own grid column, so callers only add it to a parent grid.
 * Barcode completion, taps on the barcode image and taps on list items are handed to handlers of
 * the class.
 */
using Rg.Plugins.Popup.Services;
using SQLite;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace DranoTor.Satis.PlanliSatis
{
    public partial class PlanliSatis3 : ContentPage
    {
        /// <summary>
        /// These fields stay null until InitializeComponent has run, so other members of the class
        /// must not use them before that call.
        /// </summary>
        private SfButton BtnListele_StokKodu;
        private Entry EntryStokKodu;
        private SfButton BtnListele_StokAdi;
        private Entry EntryStokAdi;
        private SfButton BtnListele_Parti;
        private Entry EntryParti;
        private Entry EntryBarkodu;
        private SfBorder border3;
        private Entry Entry_Miktar;
        private Entry Entry_Brm_Fiyat;
        private SfButton Btn_Ekle;
        private SfBorder border5;
        private SfBorder border6;
        private ListView Liste_stoklar;
        private SfButton Btn_Temizle;
        private SfButton Btn_Tamamla;

        /// <summary>
        /// The inner stack's margin is resolved once from OnPlatformOrientationThickness through a
        /// service provider that targets the stack's MarginProperty. On UWP the width is fixed at
        /// 350; -1 leaves it unrequested elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Ürünler";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var kaydirma = new ScrollView();
            var kokGrid = new Grid();
            var icYigin = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var ortaYigin = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            var anaGrid = new Grid();

            var kenarBosluk = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(20, 10, 20, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            var saglayici = new XamlServiceProvider();
            saglayici.Add(typeof(IProvideValueTarget),
                new SimpleValueTargetProvider(new object[] { icYigin, kokGrid, kaydirma, this }, View.MarginProperty, (INameScope)null));
            icYigin.Margin = (Thickness)((IMarkupExtension)kenarBosluk).ProvideValue(saglayici);
            icYigin.WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1;

            anaGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            anaGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            anaGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            anaGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            anaGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            anaGrid.RowDefinitions.Add(new RowDefinition { Height = 350 });
            anaGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            anaGrid.RowDefinitions.Add(new RowDefinition { Height = 45 });

            // Stok kodu
            BtnListele_StokKodu = ListeleButonuOlustur();
            EntryStokKodu = new Entry { Placeholder = "Stok Kodu", FontSize = 15, TextColor = Color.Gray };
            var stokKoduAlani = GirisAlaniOlustur(EntryStokKodu, 0);
            stokKoduAlani.TrailingViewPosition = ViewPosition.Inside;
            stokKoduAlani.TrailingView = BtnListele_StokKodu;
            var stokKoduGrid = new Grid();
            stokKoduGrid.Children.Add(stokKoduAlani);
            Grid.SetRow(stokKoduGrid, 0);
            anaGrid.Children.Add(stokKoduGrid);

            // Stok adı
            BtnListele_StokAdi = ListeleButonuOlustur();
            EntryStokAdi = new Entry { Placeholder = "Stok Adı", IsEnabled = false, FontSize = 15 };
            var stokAdiAlani = GirisAlaniOlustur(EntryStokAdi, 0);
            stokAdiAlani.TrailingView = BtnListele_StokAdi;
            var stokAdiGrid = new Grid();
            stokAdiGrid.Children.Add(stokAdiAlani);
            Grid.SetRow(stokAdiGrid, 1);
            anaGrid.Children.Add(stokAdiGrid);

            // Parti ve barkod
            var partiGrid = new Grid();
            Grid.SetRow(partiGrid, 2);
            partiGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            partiGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            partiGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            BtnListele_Parti = ListeleButonuOlustur();
            EntryParti = new Entry { Placeholder = "Parti-Lot", IsEnabled = false, FontSize = 15 };
            var partiAlani = GirisAlaniOlustur(EntryParti, 0);
            partiAlani.TrailingView = BtnListele_Parti;
            partiGrid.Children.Add(partiAlani);

            EntryBarkodu = new Entry { Placeholder = "Barkodu", FontSize = 15, TextColor = Color.Gray };
            EntryBarkodu.Completed += EntryBarkodu_Completed;
            var barkodAlani = GirisAlaniOlustur(EntryBarkodu, 1);
            barkodAlani.TrailingViewPosition = ViewPosition.Inside;
            partiGrid.Children.Add(barkodAlani);

            var barkodResmi = new Image
            {
                Source = "barkod2",
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.White
            };
            var barkodDokunma = new TapGestureRecognizer();
            barkodDokunma.Tapped += TapGestureRecognizer_Tapped;
            barkodResmi.GestureRecognizers.Add(barkodDokunma);
            border3 = new SfBorder
            {
                BorderColor = Color.White,
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderWidth = 1,
                Content = barkodResmi
            };
            Grid.SetColumn(border3, 2);
            partiGrid.Children.Add(border3);
            anaGrid.Children.Add(partiGrid);

            // Miktar, fiyat ve ekleme
            var miktarGrid = new Grid();
            Grid.SetRow(miktarGrid, 3);
            miktarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            miktarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            miktarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Entry_Miktar = new Entry { Placeholder = "Miktar", Keyboard = Keyboard.Numeric, FontSize = 15, TextColor = Color.Gray };
            miktarGrid.Children.Add(GirisAlaniOlustur(Entry_Miktar, 0));

            Entry_Brm_Fiyat = new Entry { Placeholder = "Birim Fiyatı", FontSize = 15, TextColor = Color.Gray };
            miktarGrid.Children.Add(GirisAlaniOlustur(Entry_Brm_Fiyat, 1));

            Btn_Ekle = IslemButonuOlustur("Ekle", Color.FromHex("#1BBC9B"), 2);
            Btn_Ekle.Margin = new Thickness(0, 5, 0, 0);
            miktarGrid.Children.Add(Btn_Ekle);
            anaGrid.Children.Add(miktarGrid);

            // Liste başlıkları
            var baslikGrid = new Grid { BackgroundColor = Color.White };
            for (int i = 0; i < 5; i++)
            {
                baslikGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            baslikGrid.Children.Add(BaslikHucresiOlustur("Kod", 0, new Thickness(5, 0, 0, 0)));
            baslikGrid.Children.Add(BaslikHucresiOlustur("Adı", 1, new Thickness(0)));
            baslikGrid.Children.Add(BaslikHucresiOlustur("Planlanan Mik.", 2, new Thickness(0)));
            baslikGrid.Children.Add(BaslikHucresiOlustur("Tamamlanan Mik.", 3, new Thickness(0, 0, 5, 0)));
            baslikGrid.Children.Add(BaslikHucresiOlustur("Kalan Mik.", 4, new Thickness(0, 0, 5, 0)));

            border5 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = baslikGrid
            };
            Grid.SetRow(border5, 4);
            anaGrid.Children.Add(border5);

            // Stok listesi
            Liste_stoklar = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 600, Phone = 250, Tablet = 600 }
            };
            Liste_stoklar.ItemTapped += Liste_stoklar_ItemTapped;

            var listeGrid = new Grid();
            border6 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White
            };

            Liste_stoklar.ItemTemplate = CreateItemTemplate();

            listeGrid.Children.Add(Liste_stoklar);
            border6.Content = listeGrid;
            Grid.SetRow(border6, 5);
            anaGrid.Children.Add(border6);

            // Alt butonlar
            var butonGrid = new Grid { Margin = new Thickness(0, 5, 0, 0) };
            Grid.SetRow(butonGrid, 6);
            butonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            butonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Btn_Temizle = IslemButonuOlustur("Temizle", Color.FromHex("#E56574"), 0);
            butonGrid.Children.Add(Btn_Temizle);

            Btn_Tamamla = IslemButonuOlustur("İleri", Color.FromHex("#1BBC9B"), 1);
            butonGrid.Children.Add(Btn_Tamamla);
            anaGrid.Children.Add(butonGrid);

            ortaYigin.Children.Add(anaGrid);
            icYigin.Children.Add(ortaYigin);
            kokGrid.Children.Add(icYigin);
            kaydirma.Content = kokGrid;
            Content = kaydirma;
        }

        /// <summary>
        /// The negative top padding pulls the filled white container up by 5 units, and only the
        /// column is set here, so the row comes from the parent grid.
        /// </summary>
        private static SfTextInputLayout GirisAlaniOlustur(View girdi, int sutun)
        {
            var alan = new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = girdi
            };
            Grid.SetColumn(alan, sutun);
            return alan;
        }

        /// <summary>
        /// A new button is built on each call because the code, name and lot fields each need their
        /// own trailing view instance.
        /// </summary>
        private static SfButton ListeleButonuOlustur()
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

        private static SfButton IslemButonuOlustur(string metin, Color renk, int sutun)
        {
            var buton = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = metin,
                CornerRadius = new Thickness(8),
                BackgroundColor = renk
            };
            Grid.SetColumn(buton, sutun);
            return buton;
        }

        /// <summary>
        /// The label is wrapped in a grid so the column is set on the wrapper, and the margin lets
        /// the edge columns keep a 5-unit inset.
        /// </summary>
        private static Grid BaslikHucresiOlustur(string metin, int sutun, Thickness kenar)
        {
            var etiket = new Label
            {
                Text = metin,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 15,
                TextColor = Color.Gray,
                Margin = kenar
            };
            var hucre = new Grid();
            hucre.Children.Add(etiket);
            Grid.SetColumn(hucre, sutun);
            return hucre;
        }
    }
}
