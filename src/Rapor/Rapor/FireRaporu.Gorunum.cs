/*
 * Builds the fire report page in code: a title bar with a tappable quick-access image, a search
 * bar beside a fetch button, and a table whose tappable header labels sit above a templated list.
 * The table scrolls sideways inside a vertically scrolling page, and its margins come from
 * KenarBosluklari.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Renderers;
using System.Net.Http;
using System.Threading.Tasks;
using System.Linq;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Border;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using Syncfusion.Data.Extensions;
using Acr.UserDialogs;
using Syncfusion.XForms.ComboBox;
using Newtonsoft.Json;

namespace DranoTor.Rapor.Rapor
{
    public partial class FireRaporu : ContentPage
    {
        Image HizliErisim;
        SearchBar filterText;
        SfButton BtnGetir;
        SfBorder border4;
        SfBorder border9;
        ListView listView;

        /// <summary>
        /// One label per header column 0 to 20; the columns for stock code and name get star weight
        /// 4, all others 2.
        /// </summary>
        Label Tarih, Yıl, Ay, AyYıl, StokKodu, StokAdı, GirişDepoKodu, GirişDepoAdı, ÇıkışDepoKodu, ÇıkışDepoAdı,
            ProjeKodu, ProjeAdı, SrmMerkeziKodu, SrmMerkeziAdı, GiderKodu, GiderAdı, Açıklama, Miktar, Birim, Tutar, ParaBirimi;

        void InitializeComponent()
        {
            Title = "Fire Raporu";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var baslikGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            baslikGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            baslikGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            baslikGrid.Children.Add(new Label
            {
                Text = "Fire Raporu",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            }, 0, 0);

            HizliErisim = new Image
            {
                ClassId = "BOS",
                Source = "BOS.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End
            };
            var hizliErisimDokunma = new TapGestureRecognizer();
            hizliErisimDokunma.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimDokunma);
            baslikGrid.Children.Add(HizliErisim, 1, 0);
            NavigationPage.SetTitleView(this, baslikGrid);

            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;

            BtnGetir = new SfButton
            {
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Getir",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#1BBC9B")
            };

            var aramaGrid = new Grid { HeightRequest = 46 };
            aramaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            aramaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            aramaGrid.Children.Add(filterText, 0, 0);
            aramaGrid.Children.Add(BtnGetir, 1, 0);

            var aramaStack = new StackLayout();
            aramaStack.Children.Add(aramaGrid);
            var aramaDis = new Grid();
            aramaDis.Children.Add(aramaStack);

            var baslikSatiri = new Grid();
            for (int i = 0; i < 21; i++)
            {
                baslikSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(i == 4 || i == 5 ? 4 : 2, GridUnitType.Star) });
            }

            Tarih = SutunBasligi(baslikSatiri, 0, "Tarih", TextAlignment.Start, TarihTapped);
            Yıl = SutunBasligi(baslikSatiri, 1, "Yıl", TextAlignment.Start, YılTapped);
            Ay = SutunBasligi(baslikSatiri, 2, "Ay", TextAlignment.Start, AyTapped);
            AyYıl = SutunBasligi(baslikSatiri, 3, "AyYıl", TextAlignment.Start, AyYılTapped);
            StokKodu = SutunBasligi(baslikSatiri, 4, "Stok Kodu", TextAlignment.Start, StokKoduTapped);
            StokAdı = SutunBasligi(baslikSatiri, 5, "Stok Adı", TextAlignment.Start, StokAdıTapped);
            GirişDepoKodu = SutunBasligi(baslikSatiri, 6, "Giriş Depo Kodu", TextAlignment.End, GirişDepoKoduTapped);
            GirişDepoAdı = SutunBasligi(baslikSatiri, 7, "GirişDepoAdı", TextAlignment.End, GirişDepoAdıTapped);
            ÇıkışDepoKodu = SutunBasligi(baslikSatiri, 8, "Çıkış Depo Kodu", TextAlignment.End, ÇıkışDepoKoduTapped);
            ÇıkışDepoAdı = SutunBasligi(baslikSatiri, 9, "Çıkış Depo Adı", TextAlignment.End, ÇıkışDepoAdıTapped);
            ProjeKodu = SutunBasligi(baslikSatiri, 10, "Proje Kodu", TextAlignment.End, ProjeKoduTapped);
            ProjeAdı = SutunBasligi(baslikSatiri, 11, "Proje Adı", TextAlignment.End, ProjeAdıTapped);
            SrmMerkeziKodu = SutunBasligi(baslikSatiri, 12, "Srm Merkezi Kodu", TextAlignment.End, SrmMerkeziKoduTapped);
            SrmMerkeziAdı = SutunBasligi(baslikSatiri, 13, "Srm Merkezi Adı", TextAlignment.End, SrmMerkeziAdıTapped);
            GiderKodu = SutunBasligi(baslikSatiri, 14, "Gider Kodu", TextAlignment.End, GiderKoduTapped);
            GiderAdı = SutunBasligi(baslikSatiri, 15, "Gider Adı", TextAlignment.End, GiderAdıTapped);
            Açıklama = SutunBasligi(baslikSatiri, 16, "Açıklama", TextAlignment.End, AçıklamaTapped);
            Miktar = SutunBasligi(baslikSatiri, 17, "Miktar", TextAlignment.End, MiktarTapped);
            Birim = SutunBasligi(baslikSatiri, 18, "Birim", TextAlignment.End, BirimTapped);
            Tutar = SutunBasligi(baslikSatiri, 19, "Tutar", TextAlignment.End, TutarTapped);
            ParaBirimi = SutunBasligi(baslikSatiri, 20, "ParaBirimi", TextAlignment.End, ParaBirimiTapped);

            border4 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = baslikSatiri
            };

            listView = new ListView
            {
                SeparatorColor = Color.Black,
                ItemTemplate = CreateFireRowTemplate(),
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 }
            };

            border9 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = listView
            };

            var tablo = new Grid { WidthRequest = 1800 };
            tablo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tablo.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            tablo.Children.Add(border4, 0, 0);
            tablo.Children.Add(border9, 0, 1);

            var tabloKaydirma = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tablo };
            var tabloDis = new Grid();
            tabloDis.Children.Add(tabloKaydirma);

            var icerik = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            icerik.Children.Add(aramaDis);
            icerik.Children.Add(tabloDis);

            var govde = new StackLayout
            {
                Margin = KenarBosluklari(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            govde.Children.Add(icerik);

            var govdeKaydirma = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions> { Default = LayoutOptions.CenterAndExpand, Phone = LayoutOptions.FillAndExpand },
                Content = govde
            };

            var sayfaGrid = new Grid();
            sayfaGrid.Children.Add(govdeKaydirma);
            Content = new ScrollView { Content = sayfaGrid };
        }

        /// <summary>
        /// Wraps the label in its own cell so a tap anywhere on the cell fires the handler, then
        /// returns the label for later access.
        /// </summary>
        Label SutunBasligi(Grid satir, int sutun, string metin, TextAlignment hizalama, EventHandler tiklama)
        {
            var etiket = new Label
            {
                Text = metin,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = hizalama,
                FontSize = 15,
                TextColor = Color.Gray
            };

            var hucre = new Grid { WidthRequest = 50 };
            var dokunma = new TapGestureRecognizer();
            dokunma.Tapped += tiklama;
            hucre.GestureRecognizers.Add(dokunma);
            hucre.Children.Add(etiket);
            satir.Children.Add(hucre, sutun, 0);

            return etiket;
        }

        static Thickness KenarBosluklari()
        {
            bool yatay = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;

            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    // Landscape phones get 150 on each side and no top or bottom margin.
                    return yatay ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
                case TargetIdiom.Tablet:
                    return new Thickness(50, 10, 50, 0);
                case TargetIdiom.Desktop:
                    return new Thickness(30);
                default:
                    // Idioms without a case of their own get no margin.
                    return new Thickness(0);
            }
        }

        /// <summary>
    }
}
