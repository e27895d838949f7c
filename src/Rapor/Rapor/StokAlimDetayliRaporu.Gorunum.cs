/*
 * Builds the report page in code: a title bar with a tappable image, a search bar and button, and
 * eleven tappable column headers above a list, inside scroll views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Connectivity;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace DranoTor.Rapor.Rapor
{
    public partial class StokAlimDetayliRaporu : ContentPage
    {
        Image HizliErisim;
        SearchBar filterText;
        SfButton BtnGetir;
        SfBorder border4;
        SfBorder border9;
        ListView listView;

        /// <summary>
        /// Header texts and tap handlers are paired by index, so both arrays must keep the same
        /// order and length.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Stok Alım Detaylı Raporu";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var baslikGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            baslikGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            baslikGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var baslik = new Label
            {
                Text = "Stok Alım Detaylı Raporu",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(baslik, 0);
            baslikGrid.Children.Add(baslik);
            HizliErisim = new Image
            {
                ClassId = "BOS",
                Source = "BOS.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(HizliErisim, 1);
            var hizliErisimTik = new TapGestureRecognizer();
            hizliErisimTik.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimTik);
            baslikGrid.Children.Add(HizliErisim);
            NavigationPage.SetTitleView(this, baslikGrid);

            var aramaGrid = new Grid { HeightRequest = 46 };
            aramaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            aramaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetColumn(filterText, 0);
            aramaGrid.Children.Add(filterText);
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
            aramaGrid.Children.Add(BtnGetir);
            var aramaStack = new StackLayout();
            aramaStack.Children.Add(aramaGrid);
            var aramaDis = new Grid();
            aramaDis.Children.Add(aramaStack);

            border4 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1
            };
            Grid.SetRow(border4, 0);
            var basliklar = new Grid();
            basliklar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            basliklar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int sutun = 2; sutun < 11; sutun++)
            {
                basliklar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            }
            string[] metinler =
            {
                "StokKodu", "StokAdı", "Cinsi", "AnaGrupKodu", "AnaGrupAdı", "AltGrupKodu",
                "AltGrupAdı", "TümDepolar", "Birim", "SatışFiyatı", "ParaBirimi"
            };
            EventHandler[] tiklamalar =
            {
                StokKoduTapped, StokAdıTapped, CinsiTapped, AnaGrupKoduTapped, AnaGrupAdıTapped, AltGrupKoduTapped,
                AltGrupAdıTapped, TümDepolarTapped, BirimTapped, SatışFiyatıTapped, ParaBirimiTapped
            };
            for (int sutun = 0; sutun < metinler.Length; sutun++)
            {
                var hucre = new Grid { WidthRequest = 50 };
                Grid.SetColumn(hucre, sutun);
                var tik = new TapGestureRecognizer();
                tik.Tapped += tiklamalar[sutun];
                hucre.GestureRecognizers.Add(tik);
                hucre.Children.Add(new Label
                {
                    Text = metinler[sutun],
                    TextColor = Color.Gray,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 15
                });
                basliklar.Children.Add(hucre);
            }
            border4.Content = basliklar;

            border9 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1
            };
            Grid.SetRow(border9, 1);
            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Default = 575, Phone = 500, Tablet = 575 }
            };
            listView.ItemTapped += listView_ItemTapped;
            listView.ItemTemplate = new DataTemplate(new SatirSablonu { root = this }.LoadDataTemplate);
            border9.Content = listView;

            var tablo = new Grid { WidthRequest = 1200 };
            tablo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tablo.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            tablo.Children.Add(border4);
            tablo.Children.Add(border9);
            var yatayKaydirma = new ScrollView { Orientation = Xamarin.Forms.ScrollOrientation.Horizontal, Content = tablo };
            var tabloDis = new Grid();
            tabloDis.Children.Add(yatayKaydirma);

            var ortaStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            ortaStack.Children.Add(aramaDis);
            ortaStack.Children.Add(tabloDis);

            Thickness kenarBosluk;
            if (Device.Idiom == TargetIdiom.Desktop)
                kenarBosluk = new Thickness(30);
            else if (Device.Idiom == TargetIdiom.Tablet)
                kenarBosluk = new Thickness(50, 10, 50, 0);
            else if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
                kenarBosluk = new Thickness(150, 0);
            else
                kenarBosluk = new Thickness(30, 10, 30, 0);

            var icerik = new StackLayout
            {
                Margin = kenarBosluk,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            icerik.Children.Add(ortaStack);
            var icKaydirma = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = new OnIdiom<LayoutOptions> { Default = LayoutOptions.CenterAndExpand, Phone = LayoutOptions.FillAndExpand },
                Content = icerik
            };
            var disGrid = new Grid();
            disGrid.Children.Add(icKaydirma);
            Content = new ScrollView { Content = disGrid };
        }
    }
}
