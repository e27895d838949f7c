/*
 * Builds the page layout in code: an eight-row grid with stock code, name and lot fields that have
 * lookup buttons, a barcode entry, quantity, unit and price inputs, a headed list, and clear and
 * next buttons, all inside a scroll view.
 */
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.Iade
{
    public partial class SatinIade2 : ContentPage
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

        /// <summary>
        /// Assigns every control field above, so it must run before any handler reads them.
        /// </summary>
        private void InitializeComponent()
        {
            SfTextInputLayout GirisAlani()
            {
                return new SfTextInputLayout
                {
                    Padding = new Thickness(0, -5, 0, 0),
                    FocusedColor = Color.White,
                    UnfocusedColor = Color.White,
                    ContainerType = ContainerType.Filled,
                    OutlineCornerRadius = 7,
                    ContainerBackgroundColor = Color.White
                };
            }

            SfButton ListeleButonu()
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

            Grid BaslikHucresi(string metin, Thickness kenar, int sutun)
            {
                var etiket = new Label
                {
                    Text = metin,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 15,
                    Margin = kenar,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Gray
                };
                var hucre = new Grid();
                hucre.Children.Add(etiket);
                Grid.SetColumn(hucre, sutun);
                return hucre;
            }

            Title = "Ürünler";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var kenarBosluk = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(20, 10, 20, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };

            var anaYigin = new StackLayout
            {
                Margin = (Thickness)((IMarkupExtension)kenarBosluk).ProvideValue(null),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };

            var icYigin = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };

            var anaIzgara = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = new GridLength(4, GridUnitType.Star) },
                    new RowDefinition { Height = 45 },
                    new RowDefinition { Height = 45 }
                }
            };

            // Satır 0: stok kodu
            BtnListele_StokKodu = ListeleButonu();
            EntryStokKodu = new Entry { Placeholder = "Stok Kodu", FontSize = 15, TextColor = Color.Gray };
            var stokKoduAlani = GirisAlani();
            stokKoduAlani.TrailingViewPosition = ViewPosition.Inside;
            stokKoduAlani.TrailingView = BtnListele_StokKodu;
            stokKoduAlani.InputView = EntryStokKodu;
            var stokKoduIzgara = new Grid();
            stokKoduIzgara.Children.Add(stokKoduAlani);
            Grid.SetRow(stokKoduIzgara, 0);
            anaIzgara.Children.Add(stokKoduIzgara);

            // Satır 1: stok adı
            BtnListele_StokAdi = ListeleButonu();
            EntryStokAdi = new Entry { Placeholder = "Stok Adı", IsEnabled = false, FontSize = 15 };
            var stokAdiAlani = GirisAlani();
            stokAdiAlani.TrailingView = BtnListele_StokAdi;
            stokAdiAlani.InputView = EntryStokAdi;
            var stokAdiIzgara = new Grid();
            stokAdiIzgara.Children.Add(stokAdiAlani);
            Grid.SetRow(stokAdiIzgara, 1);
            anaIzgara.Children.Add(stokAdiIzgara);

            // Satır 2: parti, barkod ve okuyucu
            var partiIzgara = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(partiIzgara, 2);

            BtnListele_Parti = ListeleButonu();
            EntryParti = new Entry { Placeholder = "Parti-Lot", IsEnabled = false, FontSize = 15 };
            var partiAlani = GirisAlani();
            Grid.SetColumn(partiAlani, 0);
            partiAlani.TrailingView = BtnListele_Parti;
            partiAlani.InputView = EntryParti;
            partiIzgara.Children.Add(partiAlani);

            EntryBarkodu = new Entry { Placeholder = "Barkodu", FontSize = 15, TextColor = Color.Gray };
            EntryBarkodu.Completed += EntryBarkodu_Completed;
            var barkodAlani = GirisAlani();
            barkodAlani.TrailingViewPosition = ViewPosition.Inside;
            Grid.SetColumn(barkodAlani, 1);
            barkodAlani.InputView = EntryBarkodu;
            partiIzgara.Children.Add(barkodAlani);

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
            partiIzgara.Children.Add(border3);
            anaIzgara.Children.Add(partiIzgara);

            // Satır 3: miktar, birim, birim fiyatı, ekle
            var miktarIzgara = new Grid();
            Grid.SetRow(miktarIzgara, 3);

            Entry_Miktar = new Entry { Placeholder = "Miktar", Keyboard = Keyboard.Numeric, FontSize = 15, TextColor = Color.Gray };
            var miktarAlani = GirisAlani();
            Grid.SetColumn(miktarAlani, 0);
            miktarAlani.InputView = Entry_Miktar;
            miktarIzgara.Children.Add(miktarAlani);

            PckrBirim = new Picker
            {
                FontSize = 15,
                TextColor = Color.Gray,
                BackgroundColor = Color.White
            };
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
            miktarIzgara.Children.Add(border2);

            Entry_Brm_Fiyat = new Entry { Placeholder = "Birim Fiyatı", FontSize = 15, TextColor = Color.Gray };
            var fiyatAlani = GirisAlani();
            Grid.SetColumn(fiyatAlani, 2);
            fiyatAlani.InputView = Entry_Brm_Fiyat;
            miktarIzgara.Children.Add(fiyatAlani);

            Btn_Ekle = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Margin = new Thickness(0, 5, 0, 0),
                TextColor = Color.White,
                Text = "Ekle",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#1BBC9B")
            };
            Grid.SetColumn(Btn_Ekle, 3);
            miktarIzgara.Children.Add(Btn_Ekle);
            anaIzgara.Children.Add(miktarIzgara);

            // Satır 4: liste başlıkları
            var baslikIzgara = new Grid
            {
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            baslikIzgara.Children.Add(BaslikHucresi("Stok Adı", new Thickness(5, 0, 0, 0), 0));
            baslikIzgara.Children.Add(BaslikHucresi("Miktar", new Thickness(0), 1));
            baslikIzgara.Children.Add(BaslikHucresi("Birim", new Thickness(0), 2));
            baslikIzgara.Children.Add(BaslikHucresi("Toplam Tut.", new Thickness(0, 0, 5, 0), 3));

            border5 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = baslikIzgara
            };
            Grid.SetRow(border5, 4);
            anaIzgara.Children.Add(border5);

            // Satır 5: stok listesi
            Liste_stoklar = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White
            };
            Liste_stoklar.ItemTapped += Liste_stoklar_ItemTapped;
            Liste_stoklar.ItemTemplate = new DataTemplate(StokSatiri);

            var listeIzgara = new Grid();
            listeIzgara.Children.Add(Liste_stoklar);

            border6 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = listeIzgara
            };
            Grid.SetRow(border6, 5);
            anaIzgara.Children.Add(border6);

            // Satır 6: temizle ve ileri
            var butonIzgara = new Grid
            {
                Margin = new Thickness(0, 5, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(butonIzgara, 6);

            Btn_Temizle = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Temizle",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#E56574")
            };
            Grid.SetColumn(Btn_Temizle, 0);
            butonIzgara.Children.Add(Btn_Temizle);

            Btn_Tamamla = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "İleri",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#1BBC9B")
            };
            Grid.SetColumn(Btn_Tamamla, 1);
            butonIzgara.Children.Add(Btn_Tamamla);
            anaIzgara.Children.Add(butonIzgara);

            icYigin.Children.Add(anaIzgara);
            anaYigin.Children.Add(icYigin);

            var disIzgara = new Grid();
            disIzgara.Children.Add(anaYigin);

            Content = new ScrollView { Content = disIzgara };
        }
    }
}
