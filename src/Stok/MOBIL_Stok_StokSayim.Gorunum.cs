/*
 * Builds the stock count page in code: a title bar with a tappable image, then an eight-row grid
 * of inputs, buttons, column headers and the count list, with events wired to the page's handlers.
 */
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace DranoTor.Stok
{
    public partial class MOBIL_Stok_StokSayim : ContentPage
    {
        private Image HizliErisim;
        private SfTextInputLayout Tarihilk;
        private DatePicker PickerTarihilk;
        private Entry EntryDepo, EntryStokKodu, EntryStokAdi, EntryParti, EntryBarkodu, EntryMiktar;
        private SfButton BtnListele_Depo, BtnListele_StokKodu, BtnListele_StokAdi, BtnListele_Parti, Btn_temizle, Btn_Ekle, Btn_Temizle, Btn_Kaydet;
        private SfBorder border1, border2, border3, border4;
        private Picker PckrBirim;
        private ListView Liste_Sayimlar;

        /// <summary>
        /// The page margin comes from a markup extension evaluated by hand, through a service
        /// provider that names icerik's Margin as its target.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Stok Sayım";
            BackgroundColor = Color.FromHex("#EEEEEE");

            SfTextInputLayout GirisAlani(int sutun)
            {
                var alan = new SfTextInputLayout
                {
                    Padding = new Thickness(0, -5, 0, 0),
                    FocusedColor = Color.White,
                    UnfocusedColor = Color.White,
                    ContainerType = ContainerType.Filled,
                    OutlineCornerRadius = 7,
                    ContainerBackgroundColor = Color.White
                };
                Grid.SetColumn(alan, sutun);
                return alan;
            }

            SfButton ListeleButonu() => new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 9,
                TextColor = Color.White,
                Text = "?",
                WidthRequest = 50,
                HeightRequest = 30,
                CornerRadius = new Thickness(10),
                BackgroundColor = Color.FromHex("#0396D4"),
                BorderColor = Color.White
            };

            Entry GirisKutusu(string ipucu) => new Entry
            {
                Placeholder = ipucu,
                FontSize = 15,
                TextColor = Color.Gray
            };

            SfButton IslemButonu(string metin, string renk, int sutun)
            {
                var buton = new SfButton
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    TextColor = Color.White,
                    Text = metin,
                    CornerRadius = new Thickness(8),
                    BackgroundColor = Color.FromHex(renk)
                };
                Grid.SetColumn(buton, sutun);
                return buton;
            }

            Grid BaslikHucresi(string metin, int sutun, Thickness kenar)
            {
                var etiket = new Label
                {
                    Text = metin,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10,
                    Margin = kenar,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Gray
                };
                var hucre = new Grid();
                Grid.SetColumn(hucre, sutun);
                hucre.Children.Add(etiket);
                return hucre;
            }

            SfBorder TabloCercevesi(int satir)
            {
                var cerceve = new SfBorder
                {
                    CornerRadius = new Thickness(7),
                    BorderColor = Color.FromHex("#DDDDDD"),
                    BorderWidth = 1,
                    BackgroundColor = Color.White
                };
                Grid.SetRow(cerceve, satir);
                return cerceve;
            }

            Grid SutunluIzgara(int satir, int sutunSayisi)
            {
                var izgara = new Grid();
                Grid.SetRow(izgara, satir);
                for (int i = 0; i < sutunSayisi; i++)
                {
                    izgara.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }
                return izgara;
            }

            // Başlık çubuğu
            var baslikIzgara = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            baslikIzgara.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            baslikIzgara.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var baslikEtiketi = new Label
            {
                Text = "Stok Sayım",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(baslikEtiketi, 0);
            baslikIzgara.Children.Add(baslikEtiketi);

            HizliErisim = new Image
            {
                ClassId = "BOS",
                Source = "BOS.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(HizliErisim, 1);
            var hizliErisimDokunma = new TapGestureRecognizer();
            hizliErisimDokunma.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimDokunma);
            baslikIzgara.Children.Add(HizliErisim);
            NavigationPage.SetTitleView(this, baslikIzgara);

            // Form satırları
            var formIzgara = new Grid();
            formIzgara.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            formIzgara.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            formIzgara.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            formIzgara.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            formIzgara.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            formIzgara.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            formIzgara.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
            formIzgara.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            // Satır 0: tarih ve depo
            var tarihDepoIzgara = SutunluIzgara(0, 2);
            Tarihilk = GirisAlani(0);
            Tarihilk.TrailingViewPosition = ViewPosition.Inside;
            Tarihilk.TrailingView = new Label { Text = "🗓 Başl. Tarihi", WidthRequest = 100 };
            PickerTarihilk = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            PickerTarihilk.DateSelected += PickerTarihilk_DateSelected;
            Tarihilk.InputView = PickerTarihilk;
            tarihDepoIzgara.Children.Add(Tarihilk);

            var depoAlani = GirisAlani(1);
            BtnListele_Depo = ListeleButonu();
            depoAlani.TrailingView = BtnListele_Depo;
            EntryDepo = GirisKutusu("Depo");
            depoAlani.InputView = EntryDepo;
            tarihDepoIzgara.Children.Add(depoAlani);
            formIzgara.Children.Add(tarihDepoIzgara);

            // Satır 1: stok kodu
            var stokKoduIzgara = SutunluIzgara(1, 1);
            var stokKoduAlani = GirisAlani(0);
            BtnListele_StokKodu = ListeleButonu();
            stokKoduAlani.TrailingView = BtnListele_StokKodu;
            EntryStokKodu = GirisKutusu("Stok Kodu");
            stokKoduAlani.InputView = EntryStokKodu;
            stokKoduIzgara.Children.Add(stokKoduAlani);
            formIzgara.Children.Add(stokKoduIzgara);

            // Satır 2: stok adı
            var stokAdiIzgara = SutunluIzgara(2, 1);
            var stokAdiAlani = GirisAlani(0);
            BtnListele_StokAdi = ListeleButonu();
            stokAdiAlani.TrailingView = BtnListele_StokAdi;
            EntryStokAdi = GirisKutusu("Stok Adı");
            stokAdiAlani.InputView = EntryStokAdi;
            stokAdiIzgara.Children.Add(stokAdiAlani);
            formIzgara.Children.Add(stokAdiIzgara);

            // Satır 3: parti ve barkod
            var partiBarkodIzgara = SutunluIzgara(3, 2);
            var partiAlani = GirisAlani(0);
            BtnListele_Parti = ListeleButonu();
            partiAlani.TrailingView = BtnListele_Parti;
            EntryParti = GirisKutusu("Parti-Lot");
            partiAlani.InputView = EntryParti;
            partiBarkodIzgara.Children.Add(partiAlani);

            var barkodAlani = GirisAlani(1);
            border1 = new SfBorder
            {
                BorderColor = Color.White,
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderWidth = 1
            };
            Grid.SetColumn(border1, 2);
            var barkodResmi = new Image
            {
                Source = "barkod2",
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.White
            };
            var barkodDokunma = new TapGestureRecognizer();
            barkodDokunma.Tapped += TapGestureRecognizer_Tapped;
            barkodResmi.GestureRecognizers.Add(barkodDokunma);
            border1.Content = barkodResmi;
            barkodAlani.TrailingView = border1;
            EntryBarkodu = GirisKutusu("Barkodu");
            EntryBarkodu.Completed += EntryBarkodu_Completed;
            barkodAlani.InputView = EntryBarkodu;
            partiBarkodIzgara.Children.Add(barkodAlani);
            formIzgara.Children.Add(partiBarkodIzgara);

            // Satır 4: miktar, birim, temizle, ekle
            var miktarIzgara = SutunluIzgara(4, 4);
            miktarIzgara.Margin = new Thickness(0, 5, 0, 0);
            var miktarAlani = GirisAlani(0);
            EntryMiktar = GirisKutusu("Miktar");
            miktarAlani.InputView = EntryMiktar;
            miktarIzgara.Children.Add(miktarAlani);

            border2 = new SfBorder
            {
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderColor = Color.White,
                BorderWidth = 1,
                BackgroundColor = Color.White
            };
            Grid.SetColumn(border2, 1);
            PckrBirim = new Picker
            {
                FontSize = 15,
                TextColor = Color.Gray,
                BackgroundColor = Color.White
            };
            PckrBirim.SelectedIndexChanged += PckrBirim_SelectedIndexChanged;
            border2.Content = PckrBirim;
            miktarIzgara.Children.Add(border2);

            Btn_temizle = IslemButonu("Temizle", "#E56574", 2);
            miktarIzgara.Children.Add(Btn_temizle);
            Btn_Ekle = IslemButonu("Ekle", "#1BBC9B", 3);
            miktarIzgara.Children.Add(Btn_Ekle);
            formIzgara.Children.Add(miktarIzgara);

            // Satır 5: liste başlıkları
            border3 = TabloCercevesi(5);
            var basliklarIzgara = new Grid { BackgroundColor = Color.White };
            for (int i = 0; i < 5; i++)
            {
                basliklarIzgara.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            basliklarIzgara.Children.Add(BaslikHucresi("Adı", 0, new Thickness(5, 0, 0, 0)));
            basliklarIzgara.Children.Add(BaslikHucresi("Kodu", 1, new Thickness(0)));
            basliklarIzgara.Children.Add(BaslikHucresi("Barkodu", 2, new Thickness(0)));
            basliklarIzgara.Children.Add(BaslikHucresi("Miktar", 3, new Thickness(0, 0, 5, 0)));
            basliklarIzgara.Children.Add(BaslikHucresi("Birim", 4, new Thickness(0, 0, 5, 0)));
            border3.Content = basliklarIzgara;
            formIzgara.Children.Add(border3);

            // Satır 6: sayım listesi
            border4 = TabloCercevesi(6);
            var listeIzgara = new Grid();
            Liste_Sayimlar = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 500, Phone = 250, Tablet = 500 }
            };
            Liste_Sayimlar.ItemTapped += Liste_Sayimlar_ItemTapped;
            Liste_Sayimlar.ItemTemplate = new DataTemplate(StokSayimSatiriOlustur);
            listeIzgara.Children.Add(Liste_Sayimlar);
            border4.Content = listeIzgara;
            formIzgara.Children.Add(border4);

            // Satır 7: temizle ve kaydet
            var altButonlarIzgara = SutunluIzgara(7, 2);
            Btn_Temizle = IslemButonu("Temizle", "#E99C1C", 0);
            altButonlarIzgara.Children.Add(Btn_Temizle);
            Btn_Kaydet = IslemButonu("Kaydet", "#1BBC9B", 1);
            altButonlarIzgara.Children.Add(Btn_Kaydet);
            formIzgara.Children.Add(altButonlarIzgara);

            // Sayfa içeriği
            var ortalayici = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            ortalayici.Children.Add(formIzgara);

            var icerik = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            icerik.Children.Add(ortalayici);

            var anaIzgara = new Grid();
            anaIzgara.Children.Add(icerik);
            var kaydirma = new ScrollView { Content = anaIzgara };

            var kenarBosluklari = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(20, 10, 20, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            var hedefBilgisi = new XamlServiceProvider();
            hedefBilgisi.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { icerik, anaIzgara, kaydirma, this }, View.MarginProperty, new NameScope()));
            icerik.Margin = (Thickness)((IMarkupExtension)kenarBosluklari).ProvideValue(hedefBilgisi);

            Content = kaydirma;
        }
    }
}
