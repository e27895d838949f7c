/*
 * Builds the page's view tree in code: a title bar with a tappable image, group entries with "?"
 * buttons, date pickers, a search bar, seven tappable header cells, and a ListView whose rows
 * ListeSablonu loads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.SfDataGrid.XForms;
using System.Collections;
using DranoTor.Patron.Patron1;
using Syncfusion.SfDataGrid;
using System.Data;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Drawing;
using SQLite;
using Acr.UserDialogs;
using System.Net.Http;
using Newtonsoft.Json;


namespace DranoTor.Patron.Patron1
{
    public partial class SatisMiktarinaGoreEnCokSatilan : ContentPage
    {
        /// <summary>
        /// These fields are set only by InitializeComponent, so they stay null until it runs.
        /// </summary>
        private Xamarin.Forms.Image HizliErisim;
        private SfButton BtnAnaGrup;
        private Entry EntryAnaGrup;
        private SfButton BtnAltGrup;
        private Entry EntryAltGrup;
        private SfButton Btn_Temizle;
        private DatePicker PickerBaslama;
        private DatePicker PickerBitis;
        private SfButton BtnGetir;
        private SearchBar filterText;
        private SfBorder border4;
        private SfBorder border9;
        private Xamarin.Forms.ListView listView;

        /// <summary>
        /// Widths are star ratios, so 3,3,2 gives each entry 3/8 and the button 2/8; header and
        /// list rows split 1:11.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Satış Miktarına Göre En Çok Satılan";
            BackgroundColor = Xamarin.Forms.Color.FromHex("#EEEEEE");

            // Title bar
            var baslikGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Sutunlar(baslikGrid, 5, 1);
            baslikGrid.Children.Add(new Label
            {
                Text = "Satış Miktarına Göre En Çok Satılan İlk 100 Ürün",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Xamarin.Forms.Color.White,
                FontAttributes = FontAttributes.Bold
            }, 0, 0);
            HizliErisim = new Xamarin.Forms.Image
            {
                ClassId = "BOS",
                Source = "BOS.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End
            };
            var hizliErisimTap = new TapGestureRecognizer();
            hizliErisimTap.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimTap);
            baslikGrid.Children.Add(HizliErisim, 1, 0);
            NavigationPage.SetTitleView(this, baslikGrid);

            // Main group / sub group row
            var grupSatiri = new Grid { HeightRequest = 60 };
            Sutunlar(grupSatiri, 3, 3, 2);
            EntryAnaGrup = GrupGirisi("AnaGrup");
            BtnAnaGrup = AramaDugmesi();
            grupSatiri.Children.Add(GirisAlani(new Thickness(0, -5, 0, 0), 0, EntryAnaGrup, BtnAnaGrup));
            EntryAltGrup = GrupGirisi("AltGrup");
            BtnAltGrup = AramaDugmesi();
            grupSatiri.Children.Add(GirisAlani(new Thickness(0, -5, 0, 0), 1, EntryAltGrup, BtnAltGrup));
            Btn_Temizle = new SfButton
            {
                Margin = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Xamarin.Forms.Color.White,
                Text = "Temizle",
                CornerRadius = new Thickness(8),
                BackgroundColor = Xamarin.Forms.Color.FromHex("#E99C1C")
            };
            grupSatiri.Children.Add(Btn_Temizle, 2, 0);

            // Date row
            var tarihSatiri = new Grid { HeightRequest = 46 };
            Sutunlar(tarihSatiri, 3, 3, 2);
            PickerBaslama = new DatePicker { BackgroundColor = Xamarin.Forms.Color.White, FontSize = 15 };
            tarihSatiri.Children.Add(GirisAlani(new Thickness(0, -10, 0, 0), 0, PickerBaslama, null));
            PickerBitis = new DatePicker { BackgroundColor = Xamarin.Forms.Color.White, FontSize = 15 };
            tarihSatiri.Children.Add(GirisAlani(new Thickness(0, -10, 0, 0), 1, PickerBitis, null));
            BtnGetir = new SfButton
            {
                Margin = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Xamarin.Forms.Color.White,
                Text = "Getir",
                CornerRadius = new Thickness(8),
                BackgroundColor = Xamarin.Forms.Color.FromHex("#1BBC9B")
            };
            tarihSatiri.Children.Add(BtnGetir, 2, 0);

            // Search row
            var aramaSatiri = new Grid { HeightRequest = 46 };
            Sutunlar(aramaSatiri, 1);
            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;
            aramaSatiri.Children.Add(filterText, 0, 0);

            // Table
            var baslikSatiri = new Grid();
            Sutunlar(baslikSatiri, 2, 4, 2, 2, 2, 2, 2);
            baslikSatiri.Children.Add(Baslik("Stok Kodu", 0, Xamarin.Forms.TextAlignment.Start, StokKoduTapped));
            baslikSatiri.Children.Add(Baslik("Stok Adı", 1, Xamarin.Forms.TextAlignment.Start, StokAdıTapped));
            baslikSatiri.Children.Add(Baslik("Ana Grup Adı", 2, Xamarin.Forms.TextAlignment.Start, AnaGrupAdıTapped));
            baslikSatiri.Children.Add(Baslik("Alt Grup Adı", 3, Xamarin.Forms.TextAlignment.Start, AltGrupAdıTapped));
            baslikSatiri.Children.Add(Baslik("Satış Fiyatı", 4, Xamarin.Forms.TextAlignment.End, SatışFiyatıTapped));
            baslikSatiri.Children.Add(Baslik("Toplam Satış Miktarı", 5, Xamarin.Forms.TextAlignment.End, ToplamSatışMiktarıTapped));
            baslikSatiri.Children.Add(Baslik("Toplam Satış Değeri", 6, Xamarin.Forms.TextAlignment.End, ToplamSatışDeğeriTapped));

            var tablo = new Grid { WidthRequest = 600 };
            tablo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tablo.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            border4 = Cerceve(0, baslikSatiri);
            tablo.Children.Add(border4);
            listView = new Xamarin.Forms.ListView
            {
                SeparatorColor = Xamarin.Forms.Color.Black,
                BackgroundColor = Xamarin.Forms.Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 }
            };
            border9 = Cerceve(1, listView);
            tablo.Children.Add(border9);
            var tabloKaydirma = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tablo };
            var tabloGrid = new Grid();
            tabloGrid.Children.Add(tabloKaydirma);

            // Page content
            var icerikYigin = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            icerikYigin.Children.Add(Kapsa(grupSatiri));
            icerikYigin.Children.Add(Kapsa(tarihSatiri));
            icerikYigin.Children.Add(Kapsa(aramaSatiri));
            icerikYigin.Children.Add(tabloGrid);

            Thickness kenarBoslugu;
            var yatay = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;
            if (Device.Idiom == TargetIdiom.Phone)
                kenarBoslugu = yatay ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
            else if (Device.Idiom == TargetIdiom.Tablet)
                kenarBoslugu = new Thickness(50, 10, 50, 0);
            else if (Device.Idiom == TargetIdiom.Desktop)
                kenarBoslugu = new Thickness(30);
            else
                kenarBoslugu = new Thickness(0);

            var anaYigin = new StackLayout
            {
                Margin = kenarBoslugu,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            anaYigin.Children.Add(icerikYigin);
            var icKaydirma = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions> { Default = LayoutOptions.CenterAndExpand, Phone = LayoutOptions.FillAndExpand },
                Content = anaYigin
            };
            var sayfaGrid = new Grid();
            sayfaGrid.Children.Add(icKaydirma);
            var sayfaKaydirma = new ScrollView { Content = sayfaGrid };
            Content = sayfaKaydirma;

            var satirSablonu = new DataTemplate();
            var sablonYukleyici = new ListeSablonu
            {
                parentValues = new object[] { satirSablonu, listView, border9, tablo, tabloKaydirma, tabloGrid, icerikYigin, anaYigin, icKaydirma, sayfaGrid, sayfaKaydirma, this },
                root = this
            };
            ((IDataTemplate)satirSablonu).LoadTemplate = sablonYukleyici.LoadDataTemplate;
            listView.ItemTemplate = satirSablonu;

            void Sutunlar(Grid grid, params double[] oranlar)
            {
                foreach (var oran in oranlar)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(oran, GridUnitType.Star) });
            }

            Grid Kapsa(View satir)
            {
                var yigin = new StackLayout();
                yigin.Children.Add(satir);
                var kap = new Grid();
                kap.Children.Add(yigin);
                return kap;
            }

            Entry GrupGirisi(string yerTutucu)
            {
                return new Entry
                {
                    Placeholder = yerTutucu,
                    FontSize = 15,
                    TextColor = Xamarin.Forms.Color.Gray
                };
            }

            SfButton AramaDugmesi()
            {
                return new SfButton
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    TextColor = Xamarin.Forms.Color.White,
                    Text = "?",
                    WidthRequest = 50,
                    HeightRequest = 50,
                    CornerRadius = new Thickness(10),
                    BackgroundColor = Xamarin.Forms.Color.FromHex("#0396D4"),
                    BorderWidth = 3,
                    BorderColor = Xamarin.Forms.Color.White
                };
            }

            SfTextInputLayout GirisAlani(Thickness dolgu, int sutun, View giris, View sagGorunum)
            {
                var alan = new SfTextInputLayout
                {
                    Padding = dolgu,
                    TrailingViewPosition = ViewPosition.Inside,
                    FocusedColor = Xamarin.Forms.Color.White,
                    UnfocusedColor = Xamarin.Forms.Color.White,
                    ContainerType = ContainerType.Filled,
                    OutlineCornerRadius = 7,
                    ContainerBackgroundColor = Xamarin.Forms.Color.White,
                    InputView = giris
                };
                if (sagGorunum != null)
                    alan.TrailingView = sagGorunum;
                Grid.SetColumn(alan, sutun);
                return alan;
            }

            Grid Baslik(string metin, int sutun, Xamarin.Forms.TextAlignment hizalama, EventHandler tiklama)
            {
                var hucre = new Grid { WidthRequest = 50 };
                var tap = new TapGestureRecognizer();
                tap.Tapped += tiklama;
                hucre.GestureRecognizers.Add(tap);
                hucre.Children.Add(new Label
                {
                    Text = metin,
                    TextColor = Xamarin.Forms.Color.Gray,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    HorizontalTextAlignment = hizalama,
                    FontSize = 15
                });
                Grid.SetColumn(hucre, sutun);
                return hucre;
            }

            SfBorder Cerceve(int satir, View icerik)
            {
                var cerceve = new SfBorder
                {
                    CornerRadius = new Thickness(9),
                    BorderColor = Xamarin.Forms.Color.FromHex("#DDDDDD"),
                    BackgroundColor = Xamarin.Forms.Color.White,
                    BorderWidth = 1,
                    Content = icerik
                };
                Grid.SetRow(cerceve, satir);
                return cerceve;
            }
        }
    }
}
