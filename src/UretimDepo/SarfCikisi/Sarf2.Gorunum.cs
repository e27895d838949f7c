/*
 * Builds the stock-exit page's controls in code. The constructor calls InitializeComponent, which
 * lays out a nine-row grid, assigns every control field and hooks up the date, barcode-entry,
 * barcode-image, unit-picker and list-tap handlers defined in the class's other files. Small
 * factory methods give the entries, selection buttons, action buttons and column headers one
 * shared look. Those that take a column number set it, so the caller only adds the result to a
 * grid. DegerHedefi lets the orientation-aware margin be resolved in code.
 */
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.SarfCikisi
{
    public partial class Sarf2 : ContentPage
    {
        /// <summary>
        /// The control fields are assigned while InitializeComponent builds the page, so they are
        /// null until the constructor has run it.
        /// </summary>
        private Entry EntryEvrakTip;
        private Entry EntryEvrakNo;
        private Entry EntryBelge;
        private DatePicker Pckr_Tarih;
        private SfButton BtnKaynakDepo;
        private Entry EntryKaynak;
        private SfButton BtnMasraf;
        private Entry EntryMasraf;
        private SfButton Btn_Stok_Sec;
        private Entry Entry_kodu;
        private SfBorder border3;
        private Entry EntryStokAdi;
        private SfButton Btn_PartiKodu;
        private Entry EntryPartiKodu;
        private Entry Entry_Miktar;
        private SfBorder border2;
        /// <summary>
        /// Its items are not set here; Gelen_Veriler adds the looked-up stock's unit names.
        /// </summary>
        private Picker PckrBirim;
        /// <summary>
        /// Btn_temizle sits beside Ekle in row 5, while Btn_Temizle, differing only in case, sits
        /// beside Tamamla in row 8.
        /// </summary>
        private SfButton Btn_temizle;
        private SfButton Btn_Ekle;
        private SfBorder border5;
        private SfBorder border6;
        /// <summary>
        /// Rows come from SatisFisi2.StokSatirSablonu, so list items need StokAdi, Miktar and
        /// BirimAdi properties for their text to appear.
        /// </summary>
        private ListView Liste_stoklar;
        private SfButton Btn_Temizle;
        private SfButton Btn_Tamamla;

        public Sarf2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The form is built in code as a nine-row grid of fixed row heights. The list row is 270
        /// and every other row is 50. The page margin comes from the Syncfusion orientation-aware
        /// thickness, resolved through DegerHedefi.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Sarf Çıkış";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var formGrid = new Grid();
            foreach (var yukseklik in new double[] { 50, 50, 50, 50, 50, 50, 50, 270, 50 })
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(yukseklik) });
            }

            var evrakGrid = new Grid();
            evrakGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            evrakGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            evrakGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            evrakGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            Grid.SetRow(evrakGrid, 0);

            EntryEvrakTip = YeniEntry("Seri");
            EntryEvrakTip.IsEnabled = false;
            evrakGrid.Children.Add(YeniGirisAlani(EntryEvrakTip, 0));

            EntryEvrakNo = YeniEntry("No");
            EntryEvrakNo.IsEnabled = false;
            evrakGrid.Children.Add(YeniGirisAlani(EntryEvrakNo, 1));

            EntryBelge = YeniEntry("Belge No");
            evrakGrid.Children.Add(YeniGirisAlani(EntryBelge, 2));

            Pckr_Tarih = new DatePicker { BackgroundColor = Color.White, FontSize = 15, TextColor = Color.Gray };
            Pckr_Tarih.DateSelected += Pckr_Tarih_DateSelected;
            var takvimIsareti = new Label { Text = "🗓", FontSize = 15, TextColor = Color.Gray };
            evrakGrid.Children.Add(YeniGirisAlani(Pckr_Tarih, 3, takvimIsareti));

            formGrid.Children.Add(evrakGrid);

            var depoGrid = new Grid();
            depoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Grid.SetRow(depoGrid, 1);

            BtnKaynakDepo = YeniSecimButonu();
            EntryKaynak = YeniEntry("Kaynak Depo");
            depoGrid.Children.Add(YeniGirisAlani(EntryKaynak, 0, BtnKaynakDepo));

            BtnMasraf = YeniSecimButonu();
            EntryMasraf = YeniEntry("Masraf");
            depoGrid.Children.Add(YeniGirisAlani(EntryMasraf, 1, BtnMasraf));

            formGrid.Children.Add(depoGrid);

            var barkodGrid = new Grid();
            barkodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            barkodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Grid.SetRow(barkodGrid, 2);

            Btn_Stok_Sec = YeniSecimButonu();
            Entry_kodu = YeniEntry("Barkodu");
            Entry_kodu.Completed += Entry_kodu_Completed;
            barkodGrid.Children.Add(YeniGirisAlani(Entry_kodu, 0, Btn_Stok_Sec));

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
            Grid.SetColumn(border3, 1);
            barkodGrid.Children.Add(border3);

            formGrid.Children.Add(barkodGrid);

            var stokGrid = new Grid();
            stokGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            stokGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Grid.SetRow(stokGrid, 3);

            EntryStokAdi = YeniEntry("Stok Adı");
            stokGrid.Children.Add(YeniGirisAlani(EntryStokAdi, 0));

            Btn_PartiKodu = YeniSecimButonu();
            EntryPartiKodu = YeniEntry("Parti-Lot");
            var partiAlani = YeniGirisAlani(EntryPartiKodu, 1, Btn_PartiKodu);
            partiAlani.Padding = new Thickness(0);
            stokGrid.Children.Add(partiAlani);

            formGrid.Children.Add(stokGrid);

            var miktarGrid = new Grid();
            miktarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            miktarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Grid.SetRow(miktarGrid, 4);

            Entry_Miktar = YeniEntry("Miktar");
            Entry_Miktar.Keyboard = Keyboard.Numeric;
            miktarGrid.Children.Add(YeniGirisAlani(Entry_Miktar, 0));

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

            formGrid.Children.Add(miktarGrid);

            var islemGrid = new Grid();
            islemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            islemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Grid.SetRow(islemGrid, 5);

            Btn_temizle = YeniAltButon("Temizle", Color.FromHex("#E99C1C"), 0);
            islemGrid.Children.Add(Btn_temizle);
            Btn_Ekle = YeniAltButon("Ekle", Color.FromHex("#1BBC9B"), 1);
            islemGrid.Children.Add(Btn_Ekle);

            formGrid.Children.Add(islemGrid);

            var basliklarGrid = new Grid { BackgroundColor = Color.White };
            basliklarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            basliklarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            basliklarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var stokAdiBaslik = YeniBaslik("Stok Adı");
            stokAdiBaslik.Margin = new Thickness(5, 0, 0, 0);
            basliklarGrid.Children.Add(YeniBaslikAlani(stokAdiBaslik, 0));
            basliklarGrid.Children.Add(YeniBaslikAlani(YeniBaslik("Miktar"), 1));
            basliklarGrid.Children.Add(YeniBaslikAlani(YeniBaslik("Birim"), 2));

            border5 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = basliklarGrid
            };
            Grid.SetRow(border5, 6);
            formGrid.Children.Add(border5);

            Liste_stoklar = new ListView { SeparatorColor = Color.Black, BackgroundColor = Color.White };
            // The same columns (2:1:1) as the sales slip's lines.
            Liste_stoklar.ItemTemplate = SatisFisi.SatisFisi2.StokSatirSablonu();
            Liste_stoklar.ItemTapped += Liste_stoklar_ItemTapped;

            var listeGrid = new Grid();
            Grid.SetRow(listeGrid, 7);
            listeGrid.Children.Add(Liste_stoklar);

            border6 = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = Color.FromHex("#DDDDDD"),
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = listeGrid
            };
            Grid.SetRow(border6, 7);
            formGrid.Children.Add(border6);

            var tamamlaGrid = new Grid();
            tamamlaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tamamlaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Grid.SetRow(tamamlaGrid, 8);

            Btn_Temizle = YeniAltButon("Temizle", Color.FromHex("#E99C1C"), 0);
            tamamlaGrid.Children.Add(Btn_Temizle);
            Btn_Tamamla = YeniAltButon("Tamamla", Color.FromHex("#1BBC9B"), 1);
            tamamlaGrid.Children.Add(Btn_Tamamla);

            formGrid.Children.Add(tamamlaGrid);

            var ortaAlan = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            ortaAlan.Children.Add(formGrid);

            var sayfaAlani = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };

            var kenarBoslugu = new Syncfusion.XForms.Core.OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(20, 10, 20, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };
            sayfaAlani.Margin = (Thickness)((IMarkupExtension)kenarBoslugu).ProvideValue(new DegerHedefi(sayfaAlani, View.MarginProperty));
            sayfaAlani.Children.Add(ortaAlan);

            var kokGrid = new Grid();
            kokGrid.Children.Add(sayfaAlani);

            Content = new ScrollView { Content = kokGrid };
        }

        /// <summary>
        /// This wraps an input in a filled white text-input layout placed in the given grid column.
        /// A selection button or icon, when given, is shown inside on the trailing side.
        /// </summary>
        SfTextInputLayout YeniGirisAlani(View girisAlani, int sutun, View sagGorunum = null)
        {
            // The negative top padding lifts the input by 5 units; the parti-lot field overrides
            // it with zero after creation.
            var alan = new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = girisAlani
            };

            // Without a trailing view the layout keeps its defaults, as for the serial, number and
            // stock-name entries.
            if (sagGorunum != null)
            {
                alan.TrailingViewPosition = ViewPosition.Inside;
                alan.TrailingView = sagGorunum;
            }

            // Only the column is set; the row stays 0 because each inner grid that receives a
            // field has a single row.
            Grid.SetColumn(alan, sutun);
            return alan;
        }

        Entry YeniEntry(string placeholder)
        {
            return new Entry { Placeholder = placeholder, FontSize = 15, TextColor = Color.Gray };
        }

        SfButton YeniSecimButonu()
        {
            // Gives one look to the square "?" pick buttons placed inside the depot, expense,
            // barcode and parti-lot fields.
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

        /// <summary>
        /// This creates a bold, coloured action button already placed in the given column.
        /// </summary>
        SfButton YeniAltButon(string yazi, Color renk, int sutun)
        {
            var buton = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = yazi,
                CornerRadius = new Thickness(8),
                BackgroundColor = renk
            };
            Grid.SetColumn(buton, sutun);
            return buton;
        }

        Label YeniBaslik(string yazi)
        {
            return new Label
            {
                Text = yazi,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            };
        }

        /// <summary>
        /// The column goes on a wrapper grid, so the label keeps its own start alignment inside
        /// that cell.
        /// </summary>
        Grid YeniBaslikAlani(Label baslik, int sutun)
        {
            var alan = new Grid();
            Grid.SetColumn(alan, sutun);
            alan.Children.Add(baslik);
            return alan;
        }

        /// <summary>
        /// This is a minimal service provider that lets a markup extension be evaluated in code. It
        /// answers only for IProvideValueTarget, returning itself with the given target object and
        /// property.
        /// </summary>
        private class DegerHedefi : IServiceProvider, IProvideValueTarget
        {
            /// <summary>
            /// Both values are stored as given; InitializeComponent passes the page area and
            /// View.MarginProperty.
            /// </summary>
            public DegerHedefi(object hedefNesne, object hedefOzellik)
            {
                TargetObject = hedefNesne;
                TargetProperty = hedefOzellik;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
