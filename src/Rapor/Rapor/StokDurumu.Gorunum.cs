/*
 * Builds the stock status page in code: a title bar with a tappable quick-access image, a search
 * row with a fetch button, and a tappable 21-column header above a list view, inside an 1800-wide
 * horizontal scroll. Margins depend on device idiom and orientation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using DranoTor.Cari;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Preferences;

namespace DranoTor.Rapor.Rapor
{
    public partial class StokDurumu : ContentPage
    {
        private Image HizliErisim;
        private SearchBar filterText;
        private SfButton BtnGetir;
        private SfBorder border4;
        private SfBorder border9;
        private ListView listView;

        /// <summary>
        /// The header row has two 4-star columns plus 19 two-star ones, 21 in all, which matches
        /// header indices 0 to 20.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Stok Durumu";
            BackgroundColor = Color.FromHex("#EEEEEE");

            Grid baslikCubugu = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            baslikCubugu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            baslikCubugu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Label baslikEtiketi = new Label
            {
                Text = "Stok Durumu",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(baslikEtiketi, 0);
            baslikCubugu.Children.Add(baslikEtiketi);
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

            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetColumn(filterText, 0);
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
            Grid.SetColumn(BtnGetir, 1);
            Grid aramaSatiri = new Grid { HeightRequest = 46 };
            aramaSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            aramaSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            aramaSatiri.Children.Add(filterText);
            aramaSatiri.Children.Add(BtnGetir);
            StackLayout aramaYigini = new StackLayout();
            aramaYigini.Children.Add(aramaSatiri);
            Grid aramaAlani = new Grid();
            aramaAlani.Children.Add(aramaYigini);

            Grid baslikSatiri = new Grid();
            baslikSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            baslikSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int i = 0; i < 19; i++)
            {
                baslikSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            }
            BaslikEkle(baslikSatiri, 0, "Stok Kodu", StokKoduTapped, TextAlignment.Start);
            BaslikEkle(baslikSatiri, 1, "Stok Adı", StokAdıTapped, TextAlignment.Start);
            BaslikEkle(baslikSatiri, 2, "Ana Grup Kodu", AnaGrupKoduTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 3, "AnaGrupAdı", AnaGrupAdıTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 4, "AltGrupKodu", AltGrupKoduTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 5, "AltGrupAdı", AltGrupAdıTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 6, "Cinsi", CinsiTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 7, "Kalinlik", KalinlikTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 8, "Ebat", EbatTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 9, "Boy", BoyTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 10, "Ana_Grup", Ana_GrupTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 11, "Alt_Grup", Alt_GrupTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 12, "Kalite", KaliteTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 13, "Renk", RenkTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 14, "Model", ModelTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 15, "Kategori", KategoriTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 16, "Özel", ÖzelTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 17, "Birim", BirimTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 18, "Satış Fiyatı", SatışFiyatıTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 19, "Para Birimi", ParaBirimiTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 20, "Tüm Depolar", TümDepolarTapped, TextAlignment.End);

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
                HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 575d : Device.Idiom == TargetIdiom.Phone ? 500d : 0d,
                ItemTemplate = new DataTemplate(LoadDataTemplate)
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

            Grid tablo = new Grid { WidthRequest = 1800 };
            tablo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tablo.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            tablo.Children.Add(border4);
            tablo.Children.Add(border9);
            ScrollView yatayKaydirma = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tablo };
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

            Thickness kenarBoslugu;
            bool yatayEkran = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Landscape;
            if (Device.Idiom == TargetIdiom.Phone)
                kenarBoslugu = yatayEkran ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
            else if (Device.Idiom == TargetIdiom.Tablet)
                kenarBoslugu = new Thickness(50, 10, 50, 0);
            else
                kenarBoslugu = new Thickness(30);

            StackLayout cerceve = new StackLayout
            {
                Margin = kenarBoslugu,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            cerceve.Children.Add(govde);

            ScrollView icKaydirma = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = Device.Idiom == TargetIdiom.Phone ? LayoutOptions.FillAndExpand : LayoutOptions.CenterAndExpand,
                Content = cerceve
            };
            Grid sayfaIzgarasi = new Grid();
            sayfaIzgarasi.Children.Add(icKaydirma);
            Content = new ScrollView { Content = sayfaIzgarasi };
        }

        /// <summary>
        /// Puts the label in its own grid cell, so taps anywhere in that cell call the given
        /// handler.
        /// </summary>
        private void BaslikEkle(Grid baslik, int sutun, string metin, EventHandler tiklandi, TextAlignment yatayHiza)
        {
            Grid hucre = new Grid { WidthRequest = 50 };
            Grid.SetColumn(hucre, sutun);
            TapGestureRecognizer dokunma = new TapGestureRecognizer();
            dokunma.Tapped += tiklandi;
            hucre.GestureRecognizers.Add(dokunma);
            hucre.Children.Add(new Label
            {
                Text = metin,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = yatayHiza,
                FontSize = 15,
                TextColor = Color.Gray
            });
            baslik.Children.Add(hucre);
        }

    }
}
