/*
 * Builds the whole order-entry page in code: a title bar with a tappable image, then a scrollable
 * form of field rows, action buttons, a column header and a list of added stock lines.
 * InitializeComponent creates every control, keeps the ones needed later in fields, and wires
 * their events to the page's handlers. Small static factories give each kind of control its shared
 * look and set its grid column or row, so the layout follows from the arguments passed in. List
 * rows bind to item properties by path, so each item must expose those property names.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using Syncfusion.XForms.TextInputLayout;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Core;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using Newtonsoft.Json;
using DranoTor.SatinAlma;
namespace DranoTor.SatinAlma.VerilenSiparis
{
    public partial class SiparisUrunEkleme : ContentPage
    {
        /// <summary>
        /// Only controls stored in these fields can be reached after InitializeComponent returns;
        /// the layout containers stay local variables.
        /// </summary>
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
        private Entry Entry_İskonto;
        private SfBorder border2;
        private Picker PckrBirim;
        private SfBorder border7;
        private Picker PckrDepo;
        private Entry Entry_Brm_Fiyat;
        private SfButton Btn_temizle;
        private SfButton Btn_Ekle;
        private SfButton BtnSiparis_Tamamla;
        private SfBorder border3;
        private SfBorder border4;
        private ListView Liste_stoklar;

        /// <summary>
        /// The form grid has seven fixed rows 50 units high plus one 4-star row, giving rows 0 to
        /// 7; the column header sits in row 6 and the list in the star-sized row 7. The
        /// platform-and-orientation margin is resolved by hand: a service provider is given the
        /// parent chain icerik, disIzgara, kaydirma, page and the Margin property. A width request
        /// of -1 on platforms other than UWP means no width request.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Sipariş Ekleme";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var baslikYazisi = new Label
            {
                Text = "Sipariş Ekleme",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(baslikYazisi, 0);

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

            var baslik = Izgara(1, 1);
            baslik.Margin = new Thickness(0);
            baslik.Padding = new Thickness(0);
            baslik.Children.Add(baslikYazisi);
            baslik.Children.Add(HizliErisim);
            NavigationPage.SetTitleView(this, baslik);

            var kaydirma = new ScrollView();
            var disIzgara = new Grid();
            var icerik = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            var kenarBosluk = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(20, 10, 20, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            var servisler = new XamlServiceProvider();
            servisler.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { icerik, disIzgara, kaydirma, this }, View.MarginProperty, NameScope.GetNameScope(this)));
            icerik.Margin = (Thickness)((IMarkupExtension)kenarBosluk).ProvideValue(servisler);

            var orta = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };

            var form = new Grid();
            for (int i = 0; i < 7; i++)
            {
                form.RowDefinitions.Add(new RowDefinition { Height = 50 });
            }
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4, GridUnitType.Star) });

            BtnListele_CariAdi = SecimDugmesi();
            EntryCariAdi = GirisAlani("Cari Adi");
            BtnListele_Plasiyer = SecimDugmesi();
            EntryPlasiyer = GirisAlani("Plasiyer");
            var cariSatiri = Izgara(1, 1);
            Grid.SetRow(cariSatiri, 0);
            cariSatiri.Children.Add(GirisKutusu(0, EntryCariAdi, BtnListele_CariAdi));
            cariSatiri.Children.Add(GirisKutusu(1, EntryPlasiyer, BtnListele_Plasiyer));
            form.Children.Add(cariSatiri);

            BtnListele_SrmMerkezi = SecimDugmesi();
            EntrySrmMerkezi = GirisAlani("Srm Merkezi");
            BtnListele_OdemePlani = SecimDugmesi();
            EntryOdemePlani = GirisAlani("Ö.Planı");
            var merkezSatiri = Izgara(1, 1);
            Grid.SetRow(merkezSatiri, 1);
            merkezSatiri.Children.Add(GirisKutusu(0, EntrySrmMerkezi, BtnListele_SrmMerkezi));
            merkezSatiri.Children.Add(GirisKutusu(1, EntryOdemePlani, BtnListele_OdemePlani));
            form.Children.Add(merkezSatiri);

            Btn_Stok_Sec = SecimDugmesi();
            EntryStokAdi = GirisAlani("Stok Adı / Kodu");
            var barkodResmi = new Image
            {
                Source = "barkod2",
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.White
            };
            var barkodDokunma = new TapGestureRecognizer();
            barkodDokunma.Tapped += TapGestureRecognizer_Tapped;
            barkodResmi.GestureRecognizers.Add(barkodDokunma);
            border1 = new SfBorder
            {
                BorderColor = Color.White,
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderWidth = 1,
                Content = barkodResmi
            };
            Grid.SetColumn(border1, 2);
            Entry_kodu = GirisAlani("Barkodu");
            Entry_kodu.Completed += Entry_kodu_Completed;
            var stokSatiri = Izgara(7, 3);
            Grid.SetRow(stokSatiri, 2);
            stokSatiri.Children.Add(GirisKutusu(0, EntryStokAdi, Btn_Stok_Sec));
            stokSatiri.Children.Add(GirisKutusu(1, Entry_kodu, border1));
            form.Children.Add(stokSatiri);

            Entry_Miktar = GirisAlani("Miktar");
            Entry_Miktar.Keyboard = Keyboard.Numeric;
            Entry_İskonto = GirisAlani("İskonto");
            Entry_İskonto.Keyboard = Keyboard.Numeric;
            PckrBirim = Secici();
            PckrBirim.SelectedIndexChanged += PckrBirim_SelectedIndexChanged;
            border2 = SeciciCercevesi(2, PckrBirim);
            var miktarSatiri = Izgara(4, 4, 2);
            Grid.SetRow(miktarSatiri, 3);
            miktarSatiri.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            miktarSatiri.Children.Add(GirisKutusu(0, Entry_Miktar, null));
            miktarSatiri.Children.Add(GirisKutusu(1, Entry_İskonto, null));
            miktarSatiri.Children.Add(border2);
            form.Children.Add(miktarSatiri);

            PckrDepo = Secici();
            PckrDepo.SelectedIndexChanged += PckrDepo_SelectedIndexChanged;
            border7 = SeciciCercevesi(0, PckrDepo);
            Entry_Brm_Fiyat = GirisAlani("B.Fiyatı");
            var depoSatiri = Izgara(7, 3);
            Grid.SetRow(depoSatiri, 4);
            depoSatiri.Children.Add(border7);
            depoSatiri.Children.Add(GirisKutusu(1, Entry_Brm_Fiyat, null));
            form.Children.Add(depoSatiri);

            Btn_temizle = IslemDugmesi(0, "Temizle", Color.FromHex("#E56574"));
            Btn_Ekle = IslemDugmesi(1, "Ekle", Color.FromHex("#1BBC9B"));
            BtnSiparis_Tamamla = IslemDugmesi(2, "Tamamla", Color.FromHex("#1BBC9B"));
            var dugmeSatiri = Izgara(1, 1, 1);
            Grid.SetRow(dugmeSatiri, 5);
            dugmeSatiri.Margin = new Thickness(0, 5, 0, 0);
            dugmeSatiri.Children.Add(Btn_temizle);
            dugmeSatiri.Children.Add(Btn_Ekle);
            dugmeSatiri.Children.Add(BtnSiparis_Tamamla);
            form.Children.Add(dugmeSatiri);

            var sutunBasliklari = Izgara(2, 1, 1, 1);
            sutunBasliklari.BackgroundColor = Color.White;
            sutunBasliklari.Children.Add(BaslikHucresi(0, "Stok Adı", new Thickness(5, 0, 0, 0)));
            sutunBasliklari.Children.Add(BaslikHucresi(1, "Miktar", new Thickness(0)));
            sutunBasliklari.Children.Add(BaslikHucresi(2, "Birim", new Thickness(0)));
            sutunBasliklari.Children.Add(BaslikHucresi(3, "Toplam Tut.", new Thickness(0, 0, 5, 0)));
            border3 = ListeCercevesi(6, sutunBasliklari);
            form.Children.Add(border3);

            var listeIzgara = new Grid();
            border4 = ListeCercevesi(7, listeIzgara);
            Liste_stoklar = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 500, Phone = 250, Tablet = 500 }
            };
            Liste_stoklar.ItemTapped += Liste_stoklar_ItemTapped;
            Liste_stoklar.ItemTemplate = new DataTemplate(StokSatiri);
            listeIzgara.Children.Add(Liste_stoklar);
            form.Children.Add(border4);

            orta.Children.Add(form);
            icerik.Children.Add(orta);
            disIzgara.Children.Add(icerik);
            kaydirma.Content = disIzgara;
            Content = kaydirma;
        }

        /// <summary>
        /// Adds one star-sized column per argument, so the numbers are relative widths: Izgara(7,
        /// 3) splits 70/30 and Izgara(4, 4, 2) splits 40/40/20. Called with no arguments, it
        /// returns a grid with no column definitions.
        /// </summary>
        private static Grid Izgara(params double[] sutunlar)
        {
            var izgara = new Grid();
            foreach (var sutun in sutunlar)
            {
                izgara.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(sutun, GridUnitType.Star) });
            }
            return izgara;
        }

        /// <summary>
        /// A small "?" button used as the trailing view of a lookup field; it sets no column
        /// because the enclosing GirisKutusu box is placed instead.
        /// </summary>
        private static SfButton SecimDugmesi()
        {
            return new SfButton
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
        }

        private static Entry GirisAlani(string yerTutucu)
        {
            return new Entry
            {
                Placeholder = yerTutucu,
                FontSize = 15,
                TextColor = Color.Gray
            };
        }

        /// <summary>
        /// Wraps an input view in a filled white text-input layout and places it in column sutun.
        /// The trailing view is set only when one is passed, so null keeps the layout's default.
        /// The negative top padding shifts the content up within the fixed-height row.
        /// </summary>
        private static SfTextInputLayout GirisKutusu(int sutun, View giris, View sonGorunum)
        {
            var kutu = new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = giris
            };
            if (sonGorunum != null)
            {
                kutu.TrailingView = sonGorunum;
            }
            Grid.SetColumn(kutu, sutun);
            return kutu;
        }

        private static Picker Secici()
        {
            return new Picker
            {
                FontSize = 15,
                TextColor = Color.Gray,
                BackgroundColor = Color.White
            };
        }

        /// <summary>
        /// Frames a picker in a white rounded border with the same 5-unit top margin as the barcode
        /// image border, and sets its column.
        /// </summary>
        private static SfBorder SeciciCercevesi(int sutun, Picker secici)
        {
            var cerceve = new SfBorder
            {
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderColor = Color.White,
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = secici
            };
            Grid.SetColumn(cerceve, sutun);
            return cerceve;
        }

        /// <summary>
        /// The label and color come from the caller, and the column decides the button's slot in
        /// the three-column button row.
        /// </summary>
        private static SfButton IslemDugmesi(int sutun, string yazi, Color renk)
        {
            var dugme = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = yazi,
                CornerRadius = new Thickness(8),
                BackgroundColor = renk
            };
            Grid.SetColumn(dugme, sutun);
            return dugme;
        }

        /// <summary>
        /// satir is a row of the outer form grid: 6 for the column header and 7 for the list.
        /// </summary>
        private static SfBorder ListeCercevesi(int satir, View icerik)
        {
            var cerceve = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = icerik
            };
            Grid.SetRow(cerceve, satir);
            return cerceve;
        }

        /// <summary>
        /// One list row: stock name, quantity, unit and line total, in the columns of the header.
        /// </summary>
        private static ViewCell StokSatiri()
        {
            // Uses the same 2,1,1,1 column proportions as the header so the cells sit under their
            // titles. If a path does not match an item property name exactly, the binding finds
            // nothing and the cell stays empty.
            var satir = Izgara(2, 1, 1, 1);
            satir.Children.Add(SatirHucresi(0, "StokAdi", new Thickness(5, 0, 0, 0)));
            satir.Children.Add(SatirHucresi(1, "Miktar", new Thickness(0)));
            satir.Children.Add(SatirHucresi(2, "BirimAdi", new Thickness(0)));
            satir.Children.Add(SatirHucresi(3, "listedeki_satir_sayisi_toplam_tutar", new Thickness(0, 0, 5, 0)));
            return new ViewCell { View = satir };
        }

        /// <summary>
        /// The binding resolves against the cell's BindingContext, which the ListView sets to the
        /// row's item. Only the wrapping grid carries the column.
        /// </summary>
        private static Grid SatirHucresi(int sutun, string yol, Thickness kenarBosluk)
        {
            var etiket = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                Margin = kenarBosluk,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            };
            etiket.SetBinding(Label.TextProperty, yol);
            var hucre = new Grid();
            Grid.SetColumn(hucre, sutun);
            hucre.Children.Add(etiket);
            return hucre;
        }

        /// <summary>
        /// Gives the same label styling and column placement as SatirHucresi, but with fixed text
        /// instead of a binding, so the header matches the rows.
        /// </summary>
        private static Grid BaslikHucresi(int sutun, string yazi, Thickness kenarBosluk)
        {
            var hucre = new Grid();
            Grid.SetColumn(hucre, sutun);
            hucre.Children.Add(new Label
            {
                Text = yazi,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                Margin = kenarBosluk,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            });
            return hucre;
        }
    }
}
