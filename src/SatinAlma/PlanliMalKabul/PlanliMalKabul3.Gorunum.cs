/*
 * Builds the planned goods-receipt page entirely in code. An eight-row grid holds the stock code,
 * name and lot inputs with "?" buttons, a barcode entry and tappable barcode image, quantity and
 * unit-price inputs with an add button, a five-column header, the stock list, and clear/next
 * buttons, all inside a scroll view. Three static helpers create the repeated buttons, input
 * layouts and header cells.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;


namespace DranoTor.SatinAlma.PlanliMalKabul
{
    public partial class PlanliMalKabul3 : ContentPage
    {       
        /// <summary>
        /// Controls that InitializeComponent creates, kept as fields so the page can reach them
        /// after construction.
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
        private ListView Liste_stoklar;
        private SfBorder border6;
        private SfButton Btn_Temizle;
        private SfButton Btn_Tamamla;

        /// <summary>
        /// The content margin is resolved by calling OnPlatformOrientationThickness's ProvideValue
        /// directly, with a service provider whose target is the Margin property of the content
        /// stack.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Planlı Mal Kabul";
            BackgroundColor = Color.FromRgb(238, 238, 238);

            BtnListele_StokKodu = YeniListeleButonu();
            EntryStokKodu = new Entry { Placeholder = "Stok Kodu", FontSize = 15, TextColor = Color.Gray };
            var stokKoduAlani = YeniGirisAlani(EntryStokKodu, BtnListele_StokKodu);
            stokKoduAlani.TrailingViewPosition = ViewPosition.Inside;
            var stokKoduSatiri = new Grid { Children = { stokKoduAlani } };
            Grid.SetRow(stokKoduSatiri, 0);

            BtnListele_StokAdi = YeniListeleButonu();
            EntryStokAdi = new Entry { Placeholder = "Stok Adı", IsEnabled = false, FontSize = 15 };
            var stokAdiAlani = YeniGirisAlani(EntryStokAdi, BtnListele_StokAdi);
            var stokAdiSatiri = new Grid { Children = { stokAdiAlani } };
            Grid.SetRow(stokAdiSatiri, 1);

            BtnListele_Parti = YeniListeleButonu();
            EntryParti = new Entry { Placeholder = "Parti-Lot", IsEnabled = false, FontSize = 15 };
            var partiAlani = YeniGirisAlani(EntryParti, BtnListele_Parti);
            Grid.SetColumn(partiAlani, 0);

            EntryBarkodu = new Entry { Placeholder = "Barkodu", FontSize = 15, TextColor = Color.Gray };
            EntryBarkodu.Completed += EntryBarkodu_Completed;
            var barkodAlani = YeniGirisAlani(EntryBarkodu, null);
            barkodAlani.TrailingViewPosition = ViewPosition.Inside;
            Grid.SetColumn(barkodAlani, 1);

            var barkodResmi = new Image { Source = "barkod2", Aspect = Aspect.AspectFit, BackgroundColor = Color.White };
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

            var partiSatiri = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { partiAlani, barkodAlani, border3 }
            };
            Grid.SetRow(partiSatiri, 2);

            Entry_Miktar = new Entry { Placeholder = "Miktar", Keyboard = Keyboard.Numeric, FontSize = 15, TextColor = Color.Gray };
            var miktarAlani = YeniGirisAlani(Entry_Miktar, null);
            Grid.SetColumn(miktarAlani, 0);

            Entry_Brm_Fiyat = new Entry { Placeholder = "Birim Fiyatı", FontSize = 15, TextColor = Color.Gray };
            var fiyatAlani = YeniGirisAlani(Entry_Brm_Fiyat, null);
            Grid.SetColumn(fiyatAlani, 1);

            Btn_Ekle = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Margin = new Thickness(0, 5, 0, 0),
                TextColor = Color.White,
                Text = "Ekle",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromRgb(27, 188, 155)
            };
            Grid.SetColumn(Btn_Ekle, 2);

            var miktarSatiri = new Grid { Children = { miktarAlani, fiyatAlani, Btn_Ekle } };
            Grid.SetRow(miktarSatiri, 3);

            var basliklar = new Grid
            {
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children =
                {
                    YeniBaslikHucresi("Kod", new Thickness(5, 0, 0, 0), 0),
                    YeniBaslikHucresi("Adı", new Thickness(0), 1),
                    YeniBaslikHucresi("Planlanan Mik.", new Thickness(0), 2),
                    YeniBaslikHucresi("Tamamlanan Mik.", new Thickness(0, 0, 5, 0), 3),
                    YeniBaslikHucresi("Kalan Mik.", new Thickness(0, 0, 5, 0), 4)
                }
            };
            border5 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromRgb(221, 221, 221),
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = basliklar
            };
            Grid.SetRow(border5, 4);

            Liste_stoklar = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 600, Phone = 250, Tablet = 600 }
            };
            Liste_stoklar.ItemTapped += Liste_stoklar_ItemTapped;
            var listeGrid = new Grid { Children = { Liste_stoklar } };
            border6 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromRgb(221, 221, 221),
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = listeGrid
            };
            Grid.SetRow(border6, 5);

            Btn_Temizle = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Temizle",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromRgb(229, 101, 116)
            };
            Grid.SetColumn(Btn_Temizle, 0);

            Btn_Tamamla = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "İleri",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromRgb(27, 188, 155)
            };
            Grid.SetColumn(Btn_Tamamla, 1);

            var butonSatiri = new Grid
            {
                Margin = new Thickness(0, 5, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { Btn_Temizle, Btn_Tamamla }
            };
            Grid.SetRow(butonSatiri, 6);

            var anaGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 350 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 45 }
                },
                Children = { stokKoduSatiri, stokAdiSatiri, partiSatiri, miktarSatiri, border5, border6, butonSatiri }
            };

            var ortaAlan = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start,
                Children = { anaGrid }
            };

            var icerik = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1,
                Children = { ortaAlan }
            };

            var sayfaGrid = new Grid { Children = { icerik } };
            var kaydirma = new ScrollView { Content = sayfaGrid };

            var kenarBoslugu = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(20, 10, 20, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            var kenarServisleri = new XamlServiceProvider();
            kenarServisleri.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { icerik, sayfaGrid, kaydirma, this }, View.MarginProperty, null));
            icerik.Margin = (Thickness)((IMarkupExtension)kenarBoslugu).ProvideValue(kenarServisleri);

            Liste_stoklar.ItemTemplate = CreatePlanRowTemplate();

            Content = kaydirma;
        }

        private static SfButton YeniListeleButonu()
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
                BackgroundColor = Color.FromRgb(3, 150, 212),
                BorderWidth = 3,
                BorderColor = Color.White
            };
        }

        /// <summary>
        /// The trailing view is set only when sagGorunum is non-null, so passing null leaves the
        /// barcode, quantity and price fields without a side button.
        /// </summary>
        private static SfTextInputLayout YeniGirisAlani(View giris, View sagGorunum)
        {
            var alan = new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = giris
            };
            if (sagGorunum != null)
            {
                alan.TrailingView = sagGorunum;
            }
            return alan;
        }

        private static Grid YeniBaslikHucresi(string metin, Thickness kenar, int sutun)
        {
            var baslik = new Label
            {
                Text = metin,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 15,
                Margin = kenar,
                TextColor = Color.Gray
            };
            var hucre = new Grid { Children = { baslik } };
            // sutun places the cell in the header grid, where columns 0 to 4 run from "Kod" to
            // "Kalan Mik.".
            Grid.SetColumn(hucre, sutun);
            return hucre;
        }
    }
}
