/*
 * Builds the "Plansız Satış Ürünler" product-entry page entirely in code rather than from XAML.
 * The page has fields for stock code, stock name, lot and barcode, then quantity, a unit picker
 * and unit price, and buttons to add or clear an entry. Below these sit a header row and an item
 * list, with clear and "İleri" buttons at the bottom. Barcode completion, the barcode-image tap,
 * unit selection and list-item taps are wired to handlers, and every row sits in one fixed-height
 * grid inside a ScrollView.
 */
namespace DranoTor.Satis.PlansizSatis {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Syncfusion.XForms.Buttons;
    using Syncfusion.XForms.Border;
    using Syncfusion.XForms.TextInputLayout;
    using DranoTor.Satis.PlansizSatis;
    using System.Net.Http;
    using Syncfusion.SfDataGrid.XForms;
    using Syncfusion.Pdf;
    using Syncfusion.Pdf.Grid;
    using Syncfusion.Pdf.Graphics;
    using Newtonsoft.Json;
    using Syncfusion.Pdf.Parsing;
    using Xamarin.Essentials;
    using Acr.UserDialogs;
    using Syncfusion.SfListView.XForms;
    using Rg.Plugins.Popup.Extensions;

    public partial class PlansizSatis2 : ContentPage {
        /// <summary>
        /// Fields hold the controls built in InitializeComponent; wrappers used only for layout
        /// stay local variables.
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
        private SfBorder border2;
        private Picker PckrBirim;
        private Entry Entry_Brm_Fiyat;
        private SfButton Btn_temizle;
        private SfButton Btn_Ekle;
        private SfBorder border5;
        private SfBorder border6;
        private Xamarin.Forms.ListView Liste_stoklar;
        private SfButton Btn_Temizle;
        private SfButton Btn_Tamamla;

        public PlansizSatis2() {
            InitializeComponent();
            
            
        }

        /// <summary>
        /// Each row grid gets Grid.SetRow 0–7, matching the eight RowDefinitions of anaIzgara, so
        /// adding or removing a row means updating both the indices and the definitions.
        /// </summary>
        private void InitializeComponent() {
            Title = "Plansız Satış Ürünler";
            BackgroundColor = Color.FromHex("#EEEEEE");

            BtnListele_StokKodu = ListeleButonu();
            EntryStokKodu = new Entry { Placeholder = "Stok Kodu", FontSize = 15, TextColor = Color.Gray };
            var stokKoduAlani = GirisAlani(EntryStokKodu);
            stokKoduAlani.TrailingViewPosition = ViewPosition.Inside;
            stokKoduAlani.TrailingView = BtnListele_StokKodu;
            var stokKoduSatiri = new Grid();
            stokKoduSatiri.Children.Add(stokKoduAlani);
            Grid.SetRow(stokKoduSatiri, 0);

            BtnListele_StokAdi = ListeleButonu();
            EntryStokAdi = new Entry { Placeholder = "Stok Adı", IsEnabled = false, FontSize = 15 };
            var stokAdiAlani = GirisAlani(EntryStokAdi);
            stokAdiAlani.TrailingView = BtnListele_StokAdi;
            var stokAdiSatiri = new Grid();
            stokAdiSatiri.Children.Add(stokAdiAlani);
            Grid.SetRow(stokAdiSatiri, 1);

            var partiSatiri = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(partiSatiri, 2);

            BtnListele_Parti = ListeleButonu();
            EntryParti = new Entry { Placeholder = "Parti-Lot", IsEnabled = false, FontSize = 15 };
            var partiAlani = GirisAlani(EntryParti);
            partiAlani.TrailingView = BtnListele_Parti;
            Grid.SetColumn(partiAlani, 0);
            partiSatiri.Children.Add(partiAlani);

            EntryBarkodu = new Entry { Placeholder = "Barkodu", FontSize = 15, TextColor = Color.Gray };
            EntryBarkodu.Completed += EntryBarkodu_Completed;
            var barkodAlani = GirisAlani(EntryBarkodu);
            barkodAlani.TrailingViewPosition = ViewPosition.Inside;
            Grid.SetColumn(barkodAlani, 1);
            partiSatiri.Children.Add(barkodAlani);

            var barkodResmi = new Image {
                Source = "barkod2",
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.White
            };
            var barkodDokunma = new TapGestureRecognizer();
            barkodDokunma.Tapped += TapGestureRecognizer_Tapped;
            barkodResmi.GestureRecognizers.Add(barkodDokunma);
            border3 = new SfBorder {
                BorderColor = Color.White,
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderWidth = 1,
                Content = barkodResmi
            };
            Grid.SetColumn(border3, 2);
            partiSatiri.Children.Add(border3);

            var miktarSatiri = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };
            Grid.SetRow(miktarSatiri, 3);

            Entry_Miktar = new Entry { Placeholder = "Miktar", Keyboard = Keyboard.Numeric, FontSize = 15, TextColor = Color.Gray };
            var miktarAlani = GirisAlani(Entry_Miktar);
            Grid.SetColumn(miktarAlani, 0);
            miktarSatiri.Children.Add(miktarAlani);

            PckrBirim = new Picker { FontSize = 15, TextColor = Color.Gray, BackgroundColor = Color.White };
            Grid.SetColumn(PckrBirim, 1);
            PckrBirim.SelectedIndexChanged += PckrBirim_SelectedIndexChanged;
            border2 = new SfBorder {
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderColor = Color.White,
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = PckrBirim
            };
            Grid.SetColumn(border2, 1);
            miktarSatiri.Children.Add(border2);

            Entry_Brm_Fiyat = new Entry { Placeholder = "Birim Fiyatı", FontSize = 15, TextColor = Color.Gray };
            var fiyatAlani = GirisAlani(Entry_Brm_Fiyat);
            Grid.SetColumn(fiyatAlani, 2);
            miktarSatiri.Children.Add(fiyatAlani);

            var ekleSatiri = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(ekleSatiri, 4);

            Btn_temizle = IslemButonu("Temizle", "#E99C1C");
            Btn_temizle.Margin = new Thickness(0, 5, 0, 0);
            Grid.SetColumn(Btn_temizle, 0);
            ekleSatiri.Children.Add(Btn_temizle);

            Btn_Ekle = IslemButonu("Ekle", "#1BBC9B");
            Btn_Ekle.Margin = new Thickness(0, 5, 0, 0);
            Grid.SetColumn(Btn_Ekle, 1);
            ekleSatiri.Children.Add(Btn_Ekle);

            var basliklar = new Grid {
                BackgroundColor = Color.White,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            basliklar.Children.Add(BaslikHucresi("Stok Adı", new Thickness(5, 0, 0, 0), 0));
            basliklar.Children.Add(BaslikHucresi("Miktar", new Thickness(0), 1));
            basliklar.Children.Add(BaslikHucresi("Birim", new Thickness(0), 2));
            basliklar.Children.Add(BaslikHucresi("T. Tutar", new Thickness(0, 0, 5, 0), 3));

            border5 = ListeCercevesi();
            border5.Content = basliklar;
            Grid.SetRow(border5, 5);

            Liste_stoklar = new Xamarin.Forms.ListView {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White
            };
            Liste_stoklar.ItemTapped += Liste_stoklar_ItemTapped;
            Liste_stoklar.ItemTemplate = StokListesiSablonu();
            var listeIzgarasi = new Grid();
            listeIzgarasi.Children.Add(Liste_stoklar);

            border6 = ListeCercevesi();
            border6.Content = listeIzgarasi;
            Grid.SetRow(border6, 6);

            var altSatir = new Grid {
                Margin = new Thickness(0, 5, 0, 0),
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(altSatir, 7);

            Btn_Temizle = IslemButonu("Temizle", "#E56574");
            Grid.SetColumn(Btn_Temizle, 0);
            altSatir.Children.Add(Btn_Temizle);

            Btn_Tamamla = IslemButonu("İleri", "#1BBC9B");
            Grid.SetColumn(Btn_Tamamla, 1);
            altSatir.Children.Add(Btn_Tamamla);

            var anaIzgara = new Grid {
                RowDefinitions = {
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 350 },
                    new RowDefinition { Height = 45 }
                }
            };
            anaIzgara.Children.Add(stokKoduSatiri);
            anaIzgara.Children.Add(stokAdiSatiri);
            anaIzgara.Children.Add(partiSatiri);
            anaIzgara.Children.Add(miktarSatiri);
            anaIzgara.Children.Add(ekleSatiri);
            anaIzgara.Children.Add(border5);
            anaIzgara.Children.Add(border6);
            anaIzgara.Children.Add(altSatir);

            var ortaYigin = new StackLayout {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start,
                Children = { anaIzgara }
            };

            var icerik = new StackLayout {
                Margin = IcerikKenarBoslugu(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1,
                Children = { ortaYigin }
            };

            var disIzgara = new Grid();
            disIzgara.Children.Add(icerik);

            Content = new ScrollView { Content = disIzgara };
        }

        /// <summary>
        /// Desktop gets 30 on all sides; a landscape phone gets 150 left and right with no vertical
        /// margin. A portrait phone gets 20,10,20,0, and any other idiom gets 50,10,50,0.
        /// Orientation is read once when the page is built.
        /// </summary>
        private static Thickness IcerikKenarBoslugu() {
            if (Device.Idiom == TargetIdiom.Desktop)
                return new Thickness(30);
            bool yatay = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;
            if (Device.Idiom == TargetIdiom.Phone)
                return yatay ? new Thickness(150, 0) : new Thickness(20, 10, 20, 0);
            return new Thickness(50, 10, 50, 0);
        }

        /// <summary>
        /// Focused and unfocused colors are both white, so the filled container looks the same in
        /// either state. The -5 top padding pulls the input upward.
        /// </summary>
        private static SfTextInputLayout GirisAlani(View girdi) {
            return new SfTextInputLayout {
                Padding = new Thickness(0, -5, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = girdi
            };
        }

        /// <summary>
        /// Square 50×50 "?" button used as the trailing view of a lookup field.
        /// </summary>
        private static SfButton ListeleButonu() {
            return new SfButton {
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

        private static SfButton IslemButonu(string metin, string renk) {
            return new SfButton {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = metin,
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex(renk)
            };
        }

        private static SfBorder ListeCercevesi() {
            return new SfBorder {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White
            };
        }

        /// <summary>
        /// The column is set on the wrapper grid, not the label, so the caller can add it straight
        /// to the header grid. Its 2:1:1:1 star widths give "Stok Adı" 2/5 of the width.
        /// </summary>
        private static Grid BaslikHucresi(string metin, Thickness kenar, int sutun) {
            var etiket = new Label {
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
    }
}
