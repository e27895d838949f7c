/*
 * Builds the report page in code: a tappable title image, a search bar feeding
 * OnFilterTextChanged, and thirteen header cells whose taps call per-column handlers above the
 * list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    public partial class SatisveTahsilatRaporu : ContentPage
    {
        private Image HizliErisim;
        private SearchBar filterText;
        private SfButton BtnGetir;
        private SfBorder border4;
        private SfBorder border9;
        private ListView listView;

        /// <summary>
        /// The header and the list share one 1200-wide grid inside a horizontal scroll, so their
        /// columns scroll together.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Plasiyer Satış ve Tahsilat";
            BackgroundColor = Color.FromHex("#EEEEEE");

            Grid baslikCubugu = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            baslikCubugu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            baslikCubugu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Label baslik = new Label
            {
                Text = "Plasiyer Satış ve Tahsilat",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(baslik, 0);
            baslikCubugu.Children.Add(baslik);

            HizliErisim = new Image
            {
                ClassId = "BOS",
                Source = "BOS.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(HizliErisim, 1);
            TapGestureRecognizer hizliErisimDokunma = new TapGestureRecognizer();
            hizliErisimDokunma.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimDokunma);
            baslikCubugu.Children.Add(HizliErisim);

            NavigationPage.SetTitleView(this, baslikCubugu);

            Grid aramaSatiri = new Grid { HeightRequest = 46 };
            aramaSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            aramaSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            filterText = new SearchBar
            {
                HeightRequest = 40,
                Placeholder = "Ara.."
            };
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetColumn(filterText, 0);
            aramaSatiri.Children.Add(filterText);

            BtnGetir = new SfButton
            {
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Getir",
                CornerRadius = new Thickness(8)
            };
            BtnGetir.SetValue(SfButton.BackgroundColorProperty, Color.FromRgb(27, 188, 155));
            Grid.SetColumn(BtnGetir, 1);
            aramaSatiri.Children.Add(BtnGetir);

            StackLayout aramaKutusu = new StackLayout();
            aramaKutusu.Children.Add(aramaSatiri);
            Grid aramaAlani = new Grid();
            aramaAlani.Children.Add(aramaKutusu);

            Grid baslikSatiri = new Grid();
            baslikSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            baslikSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int sutun = 2; sutun < 13; sutun++)
            {
                baslikSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            }

            void BaslikEkle(string metin, int sutun, TextAlignment yatayHizalama, EventHandler dokunulunca)
            {
                Grid hucre = new Grid { WidthRequest = 50 };
                Grid.SetColumn(hucre, sutun);
                TapGestureRecognizer dokunma = new TapGestureRecognizer();
                dokunma.Tapped += dokunulunca;
                hucre.GestureRecognizers.Add(dokunma);
                hucre.Children.Add(new Label
                {
                    Text = metin,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = yatayHizalama,
                    FontSize = 15,
                    TextColor = Color.Gray
                });
                baslikSatiri.Children.Add(hucre);
            }

            BaslikEkle("Plasiyer Kodu", 0, TextAlignment.Start, PlasiyerKoduTapped);
            BaslikEkle("Plasiyer Adı", 1, TextAlignment.Start, PlasiyerAdıTapped);
            BaslikEkle("Satış Miktarı", 2, TextAlignment.End, SatışMiktarıTapped);
            BaslikEkle("Satış Tutarı", 3, TextAlignment.End, SatışTutarıTapped);
            BaslikEkle("Satış Tutarı Vergili", 4, TextAlignment.End, SatışTutarıVergiliTapped);
            BaslikEkle("Satış Iade Miktarı", 5, TextAlignment.End, SatışIadeMiktarıTapped);
            BaslikEkle("Satış Iade Tutarı", 6, TextAlignment.End, SatışIadeTutarıTapped);
            BaslikEkle("Satış Iade Tutarı Vergili", 7, TextAlignment.End, SatışIadeTutarıVergiliTapped);
            BaslikEkle("Satış Net Miktarı", 8, TextAlignment.End, SatışNetMiktarıTapped);
            BaslikEkle("Satış Net Tutarı", 9, TextAlignment.End, SatışNetTutarıTapped);
            BaslikEkle("Satış Net Tutarı Vergili", 10, TextAlignment.End, SatışNetTutarıVergiliTapped);
            BaslikEkle("Tahsilat Tutar", 11, TextAlignment.End, TahsilatTutarTapped);
            BaslikEkle("Devreden Alacak", 12, TextAlignment.End, DevredenAlacakTapped);

            border4 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = baslikSatiri
            };
            Grid.SetRow(border4, 0);

            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 },
                ItemTemplate = LoadDataTemplate()
            };

            border9 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = listView
            };
            Grid.SetRow(border9, 1);

            Grid tablo = new Grid { WidthRequest = 1200 };
            tablo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tablo.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            tablo.Children.Add(border4);
            tablo.Children.Add(border9);

            ScrollView yatayKaydirma = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Content = tablo
            };
            Grid tabloAlani = new Grid();
            tabloAlani.Children.Add(yatayKaydirma);

            StackLayout govde = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            govde.Children.Add(aramaAlani);
            govde.Children.Add(tabloAlani);

            Thickness kenarBosluk;
            bool yatayEkran = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;
            if (Device.Idiom == TargetIdiom.Desktop)
                kenarBosluk = new Thickness(30);
            else if (Device.Idiom == TargetIdiom.Tablet)
                kenarBosluk = new Thickness(50, 10, 50, 0);
            else
                kenarBosluk = yatayEkran ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);

            StackLayout icerik = new StackLayout
            {
                Margin = kenarBosluk,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            icerik.Children.Add(govde);

            ScrollView ortaKaydirma = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions> { Default = LayoutOptions.CenterAndExpand, Phone = LayoutOptions.FillAndExpand },
                Content = icerik
            };
            Grid disAlan = new Grid();
            disAlan.Children.Add(ortaKaydirma);

            Content = new ScrollView { Content = disAlan };
        }
    }
}
