/*
 * Builds the order-entry page's layout in code: a title bar with a tappable image, then an
 * eight-row form of lookup entries, pickers, action buttons, a column header and the order-lines
 * list. Local factory functions style each control and set its grid column. Taps, text changes,
 * picker selection and barcode completion are wired to the class's handlers.
 */
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DranoTor.Satis.AlinanSiparis
{
    public partial class SiparisUrunEkleme : ContentPage
    {
        private Image HizliErisim;
        private SfButton BtnListele_CariAdi;
        private Entry EntryCariAdi;
        private SfButton BtnListele_Plasiyer;
        private Entry EntryPlasiyer;
        private SfButton BtnListele_SrmMerkezi;
        private Entry EntrySrmMerkezi;
        private SfButton BtnListele_OdemePlani;
        private Entry EntryOdemePlani;
        private SfButton Btn_Stok_Sec;
        private Entry EntryStokAdi;
        private SfBorder border1;
        private Entry Entry_kodu;
        private Entry Entry_Miktar;
        private Picker PckrBirim;
        private SfBorder border2;
        private Entry Entry_Brm_Fiyat;
        private Picker PckrDepo;
        private SfBorder border7;
        private Entry Entry_İskonto;
        private SfButton Btn_temizle;
        private SfButton Btn_Ekle;
        private SfButton BtnSiparis_Tamamla;
        private SfBorder border3;
        private ListView Liste_stoklar;
        private SfBorder border4;

        /// <summary>
        /// The page margin is chosen first by idiom, then by orientation; for example, a landscape
        /// phone gets 150 left and right and 0 top and bottom. SizeChanged reapplies it so that
        /// rotating the device updates it.
        /// </summary>
        private void InitializeComponent()
        {
            Color mavi = Color.FromHex("#0396D4");
            Color yesil = Color.FromHex("#1BBC9B");
            Color kirmizi = Color.FromHex("#E56574");
            Color cerceve = Color.FromHex("#DDDDDD");

            Thickness KenarBoslugu()
            {
                if (Device.Idiom == TargetIdiom.Desktop)
                {
                    return new Thickness(30);
                }
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return new Thickness(50, 10, 50, 0);
                }
                return DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape
                    ? new Thickness(150, 0)
                    : new Thickness(20, 10, 20, 0);
            }

            Grid KolonluGrid(params double[] yildizlar)
            {
                var grid = new Grid();
                foreach (double yildiz in yildizlar)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(yildiz, GridUnitType.Star) });
                }
                return grid;
            }

            SfButton ListeButonu() => new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 9,
                TextColor = Color.White,
                Text = "?",
                WidthRequest = 50,
                HeightRequest = 30,
                CornerRadius = new Thickness(10),
                BackgroundColor = mavi,
                BorderColor = Color.White
            };

            Entry GirisKutusu(string placeholder) => new Entry
            {
                Placeholder = placeholder,
                FontSize = 15,
                TextColor = Color.Gray
            };

            SfTextInputLayout GirisAlani(View input, View trailing, int column)
            {
                var alan = new SfTextInputLayout
                {
                    Padding = new Thickness(0, -5, 0, 0),
                    FocusedColor = Color.White,
                    UnfocusedColor = Color.White,
                    ContainerType = ContainerType.Filled,
                    OutlineCornerRadius = 7,
                    ContainerBackgroundColor = Color.White,
                    TrailingView = trailing,
                    InputView = input
                };
                Grid.SetColumn(alan, column);
                return alan;
            }

            Picker SecimKutusu() => new Picker
            {
                FontSize = 15,
                TextColor = Color.Gray,
                BackgroundColor = Color.White
            };

            SfBorder SecimCercevesi(Picker picker, int column)
            {
                var border = new SfBorder
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    CornerRadius = new Thickness(7),
                    BorderColor = Color.White,
                    BorderWidth = 1,
                    BackgroundColor = Color.White,
                    Content = picker
                };
                Grid.SetColumn(border, column);
                return border;
            }

            SfButton IslemButonu(string text, Color renk, int column)
            {
                var buton = new SfButton
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    TextColor = Color.White,
                    Text = text,
                    CornerRadius = new Thickness(8),
                    BackgroundColor = renk
                };
                Grid.SetColumn(buton, column);
                return buton;
            }

            Grid BaslikHucresi(string text, int column, Thickness margin)
            {
                var hucre = new Grid();
                Grid.SetColumn(hucre, column);
                hucre.Children.Add(new Label
                {
                    Text = text,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    Margin = margin,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Gray
                });
                return hucre;
            }

            Title = "Sipariş Ekleme";
            BackgroundColor = Color.FromHex("#EEEEEE");

            // Title bar
            var baslikGrid = KolonluGrid(1, 1);
            baslikGrid.Margin = new Thickness(0);
            baslikGrid.Padding = new Thickness(0);
            var baslikLabel = new Label
            {
                Text = "Sipariş Ekleme",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(baslikLabel, 0);
            baslikGrid.Children.Add(baslikLabel);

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
            baslikGrid.Children.Add(HizliErisim);
            NavigationPage.SetTitleView(this, baslikGrid);

            // Form rows
            var formGrid = new Grid();
            for (int i = 0; i < 7; i++)
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            }
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4, GridUnitType.Star) });

            // Row 0: customer, sales rep
            var cariSatiri = KolonluGrid(1, 1);
            Grid.SetRow(cariSatiri, 0);
            BtnListele_CariAdi = ListeButonu();
            EntryCariAdi = GirisKutusu("Cari Adi");
            cariSatiri.Children.Add(GirisAlani(EntryCariAdi, BtnListele_CariAdi, 0));
            BtnListele_Plasiyer = ListeButonu();
            EntryPlasiyer = GirisKutusu("Plasiyer");
            cariSatiri.Children.Add(GirisAlani(EntryPlasiyer, BtnListele_Plasiyer, 1));
            formGrid.Children.Add(cariSatiri);

            // Row 1: cost centre, payment plan
            var merkezSatiri = KolonluGrid(1, 1);
            Grid.SetRow(merkezSatiri, 1);
            BtnListele_SrmMerkezi = ListeButonu();
            EntrySrmMerkezi = GirisKutusu("Srm Merkezi");
            merkezSatiri.Children.Add(GirisAlani(EntrySrmMerkezi, BtnListele_SrmMerkezi, 0));
            BtnListele_OdemePlani = ListeButonu();
            EntryOdemePlani = GirisKutusu("Ö.Planı");
            merkezSatiri.Children.Add(GirisAlani(EntryOdemePlani, BtnListele_OdemePlani, 1));
            formGrid.Children.Add(merkezSatiri);

            // Row 2: product, barcode
            var stokSatiri = KolonluGrid(7, 3);
            Grid.SetRow(stokSatiri, 2);
            Btn_Stok_Sec = ListeButonu();
            EntryStokAdi = GirisKutusu("Stok Adı / Kodu");
            stokSatiri.Children.Add(GirisAlani(EntryStokAdi, Btn_Stok_Sec, 0));

            var barkodResmi = new Image
            {
                Source = "barkod2",
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.White
            };
            var barkodTap = new TapGestureRecognizer();
            barkodTap.Tapped += TapGestureRecognizer_Tapped;
            barkodResmi.GestureRecognizers.Add(barkodTap);
            border1 = new SfBorder
            {
                BorderColor = Color.White,
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderWidth = 1,
                Content = barkodResmi
            };
            Grid.SetColumn(border1, 2);
            Entry_kodu = GirisKutusu("Barkodu");
            Entry_kodu.Completed += Entry_kodu_Completed;
            stokSatiri.Children.Add(GirisAlani(Entry_kodu, border1, 1));
            formGrid.Children.Add(stokSatiri);

            // Row 3: quantity, unit, unit price
            var miktarSatiri = KolonluGrid(4, 2, 4);
            miktarSatiri.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            Grid.SetRow(miktarSatiri, 3);
            Entry_Miktar = GirisKutusu("Miktar");
            Entry_Miktar.Keyboard = Keyboard.Numeric;
            miktarSatiri.Children.Add(GirisAlani(Entry_Miktar, null, 0));
            PckrBirim = SecimKutusu();
            PckrBirim.SelectedIndexChanged += PckrBirim_SelectedIndexChanged;
            border2 = SecimCercevesi(PckrBirim, 1);
            miktarSatiri.Children.Add(border2);
            Entry_Brm_Fiyat = GirisKutusu("B.Fiyatı");
            Entry_Brm_Fiyat.TextChanged += BirimFiyat_TextChanged;
            miktarSatiri.Children.Add(GirisAlani(Entry_Brm_Fiyat, null, 2));
            formGrid.Children.Add(miktarSatiri);

            // Row 4: warehouse, discount
            var depoSatiri = KolonluGrid(6, 4);
            Grid.SetRow(depoSatiri, 4);
            PckrDepo = SecimKutusu();
            PckrDepo.SelectedIndexChanged += PckrDepo_SelectedIndexChanged;
            border7 = SecimCercevesi(PckrDepo, 0);
            depoSatiri.Children.Add(border7);
            Entry_İskonto = GirisKutusu("İskonto");
            Entry_İskonto.Keyboard = Keyboard.Numeric;
            depoSatiri.Children.Add(GirisAlani(Entry_İskonto, null, 1));
            formGrid.Children.Add(depoSatiri);

            // Row 5: actions
            var butonSatiri = KolonluGrid(1, 1, 1);
            Grid.SetRow(butonSatiri, 5);
            butonSatiri.Margin = new Thickness(0, 5, 0, 0);
            Btn_temizle = IslemButonu("Temizle", kirmizi, 0);
            butonSatiri.Children.Add(Btn_temizle);
            Btn_Ekle = IslemButonu("Ekle", yesil, 1);
            butonSatiri.Children.Add(Btn_Ekle);
            BtnSiparis_Tamamla = IslemButonu("Tamamla", yesil, 2);
            butonSatiri.Children.Add(BtnSiparis_Tamamla);
            formGrid.Children.Add(butonSatiri);

            // Row 6: list header
            var baslikSatiri = KolonluGrid(2, 1, 1, 1, 1);
            baslikSatiri.BackgroundColor = Color.White;
            baslikSatiri.Children.Add(BaslikHucresi("Stok Adı", 0, new Thickness(5, 0, 0, 0)));
            baslikSatiri.Children.Add(BaslikHucresi("Miktar", 1, new Thickness(0)));
            baslikSatiri.Children.Add(BaslikHucresi("Birim", 2, new Thickness(0)));
            baslikSatiri.Children.Add(BaslikHucresi("Toplam Tut.", 3, new Thickness(0, 0, 5, 0)));
            baslikSatiri.Children.Add(BaslikHucresi("İskonto%", 4, new Thickness(0)));
            border3 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = cerceve,
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = baslikSatiri
            };
            Grid.SetRow(border3, 6);
            formGrid.Children.Add(border3);

            // Row 7: order lines
            Liste_stoklar = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Phone = 250, Tablet = 500, Desktop = -1 },
                ItemTemplate = LoadDataTemplate()
            };
            Liste_stoklar.ItemTapped += Liste_stoklar_ItemTapped;
            var listeGrid = new Grid();
            listeGrid.Children.Add(Liste_stoklar);
            border4 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = cerceve,
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = listeGrid
            };
            Grid.SetRow(border4, 7);
            formGrid.Children.Add(border4);

            var ortaStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start,
                Children = { formGrid }
            };

            var icerikStack = new StackLayout
            {
                Margin = KenarBoslugu(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1,
                Children = { ortaStack }
            };
            SizeChanged += (sender, e) => icerikStack.Margin = KenarBoslugu();

            var anaGrid = new Grid();
            anaGrid.Children.Add(icerikStack);

            Content = new ScrollView
            {
                Content = anaGrid
            };
        }
    }
}
