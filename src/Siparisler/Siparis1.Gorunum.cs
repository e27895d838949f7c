/*
 * Builds the Siparis1 page entirely in code. The title bar holds a label and a tappable
 * HizliErisim image. Below it are cari and stok entry fields, each with a "?" button, then a date
 * range with Temizle and Getir buttons. Next comes a horizontally scrollable table with nine
 * header columns over a list, and a footer with the remaining quantity. Small factory methods give
 * the inputs, buttons, borders and headers a shared style. Page margins are recomputed from the
 * device idiom and orientation on every size change.
 */
using DranoTor.Depolar;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Siparisler
{
    public partial class Siparis1 : ContentPage
    {
        private Image HizliErisim;
        private SfButton BtnCari;
        private Entry EntryCari;
        private SfButton BtnStok;
        private Entry EntryStok;
        private DatePicker PickerTarihilk;
        private DatePicker PickerTarihSon;
        private SfButton BtnTemizle;
        private SfButton BtnGetir;
        private SfBorder border4;
        private SfBorder border9;
        private ListView liste_stokayrintisi;
        private Label LblKalan;

        #region Sayfa Düzeni

        private void InitializeComponent()
        {
            Title = "Sipariş Ayrıntısı";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var baslikGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            baslikGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            baslikGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var baslik = new Label
            {
                Text = "Sipariş Ayrıntısı",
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
            var hizliErisimDokunma = new TapGestureRecognizer();
            hizliErisimDokunma.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimDokunma);
            baslikGrid.Children.Add(HizliErisim);

            NavigationPage.SetTitleView(this, baslikGrid);

            // Cari seçimi
            BtnCari = SecimDugmesi();
            EntryCari = new Entry { Placeholder = "Cari Adı", HeightRequest = 46, FontSize = 15, TextColor = Color.Gray };
            var cariAlani = GirisAlani(EntryCari);
            cariAlani.TrailingViewPosition = ViewPosition.Inside;
            cariAlani.TrailingView = BtnCari;
            var cariGrid = new Grid { HeightRequest = 46 };
            cariGrid.Children.Add(cariAlani);

            // Stok seçimi
            BtnStok = SecimDugmesi();
            EntryStok = new Entry { Placeholder = "Stok Adı", HeightRequest = 46, FontSize = 15, TextColor = Color.Gray };
            var stokAlani = GirisAlani(EntryStok);
            stokAlani.TrailingViewPosition = ViewPosition.Inside;
            stokAlani.TrailingView = BtnStok;
            var stokGrid = new Grid { HeightRequest = 46 };
            stokGrid.Children.Add(stokAlani);

            // Tarih aralığı ve düğmeler
            var tarihGrid = new Grid { HeightRequest = 46 };
            for (int i = 0; i < 4; i++)
                tarihGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            PickerTarihilk = new DatePicker { BackgroundColor = Color.White, FontSize = 15, TextColor = Color.Gray, HeightRequest = 44 };
            PickerTarihilk.DateSelected += PickerTarihilk_DateSelected;
            var ilkTarihAlani = GirisAlani(PickerTarihilk);
            Grid.SetColumn(ilkTarihAlani, 0);
            tarihGrid.Children.Add(ilkTarihAlani);

            PickerTarihSon = new DatePicker { BackgroundColor = Color.White, FontSize = 15, TextColor = Color.Gray, HeightRequest = 44 };
            PickerTarihSon.DateSelected += PickerTarihSon_DateSelected;
            var sonTarihAlani = GirisAlani(PickerTarihSon);
            Grid.SetColumn(sonTarihAlani, 1);
            tarihGrid.Children.Add(sonTarihAlani);

            BtnTemizle = Dugme("Temizle", Color.FromHex("#E56574"));
            BtnTemizle.Margin = new Thickness(0, 5, 0, 0);
            Grid.SetColumn(BtnTemizle, 2);
            tarihGrid.Children.Add(BtnTemizle);

            BtnGetir = Dugme("Getir", Color.FromHex("#1BBC9B"));
            BtnGetir.Margin = new Thickness(0, 5, 0, 0);
            Grid.SetColumn(BtnGetir, 3);
            tarihGrid.Children.Add(BtnGetir);

            // Sipariş tablosu
            var tabloGrid = new Grid();
            tabloGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tabloGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });

            var basliklar = new Grid();
            foreach (var genislik in new[] { 1, 2, 2, 1, 1, 1, 1, 1, 1 })
                basliklar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(genislik, GridUnitType.Star) });
            basliklar.Children.Add(SutunBasligi("Tarih", TextAlignment.Start, 0, new Thickness(10, 0, 0, 0)));
            basliklar.Children.Add(SutunBasligi("Cari Adı", TextAlignment.Start, 1));
            basliklar.Children.Add(SutunBasligi("Stok Adı", TextAlignment.Start, 2));
            basliklar.Children.Add(SutunBasligi("Evrak Sıra", TextAlignment.Start, 3));
            basliklar.Children.Add(SutunBasligi("Plan.Miktar", TextAlignment.Center, 4));
            basliklar.Children.Add(SutunBasligi("Teslim Miktarı", TextAlignment.Center, 5));
            basliklar.Children.Add(SutunBasligi("Kalan Miktar", TextAlignment.Center, 6, new Thickness(0, 0, 8, 0)));
            basliklar.Children.Add(SutunBasligi("Birim Fiyatı", TextAlignment.End, 7));
            basliklar.Children.Add(SutunBasligi("Tutar", TextAlignment.End, 8, new Thickness(0, 0, 8, 0)));

            border4 = Cerceve();
            border4.Content = basliklar;
            Grid.SetRow(border4, 0);
            tabloGrid.Children.Add(border4);

            liste_stokayrintisi = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = Device.Idiom == TargetIdiom.Phone ? 350 : Device.Idiom == TargetIdiom.Tablet ? 575 : 0,
                ItemTemplate = new DataTemplate(new StokSatiriSablonu { root = this }.LoadDataTemplate)
            };

            border9 = Cerceve();
            border9.Content = liste_stokayrintisi;
            Grid.SetRow(border9, 1);
            tabloGrid.Children.Add(border9);

            var yatayKaydirma = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tabloGrid };
            var tabloDis = new Grid();
            tabloDis.Children.Add(yatayKaydirma);

            // Kalan miktar satırı
            var kalanGrid = new Grid { HeightRequest = 45, BackgroundColor = Color.FromHex("#E56574") };
            kalanGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            kalanGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var kalanBaslik = new Label
            {
                Text = "Kalan Miktar :",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(kalanBaslik, 0);
            kalanGrid.Children.Add(kalanBaslik);

            LblKalan = new Label
            {
                Text = "0",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                Margin = new Thickness(0, 0, 10, 0)
            };
            Grid.SetColumn(LblKalan, 1);
            kalanGrid.Children.Add(LblKalan);

            var govde = new StackLayout();
            govde.Children.Add(cariGrid);
            govde.Children.Add(stokGrid);
            govde.Children.Add(tarihGrid);
            govde.Children.Add(tabloDis);
            govde.Children.Add(kalanGrid);

            var govdeGrid = new Grid();
            govdeGrid.Children.Add(govde);

            var ortaAlan = new StackLayout { HorizontalOptions = LayoutOptions.Center, Spacing = 2, VerticalOptions = LayoutOptions.Start };
            ortaAlan.Children.Add(govdeGrid);

            var icerik = new StackLayout
            {
                Margin = KenarBoslugu(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            icerik.Children.Add(ortaAlan);
            SizeChanged += (s, e) => icerik.Margin = KenarBoslugu();

            var icKaydirma = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = Device.Idiom == TargetIdiom.Phone ? LayoutOptions.FillAndExpand : LayoutOptions.CenterAndExpand,
                Content = icerik
            };

            var disGrid = new Grid();
            disGrid.Children.Add(icKaydirma);

            Content = new ScrollView { Content = disGrid };
        }

        Thickness KenarBoslugu()
        {
            // Width greater than Height counts as landscape, so a square size is treated as
            // portrait.
            bool yatay = Width > Height;
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    // On a phone, landscape gets 150 on each side and no vertical margin, while
                    // portrait gets 30 on each side and 10 on top.
                    return yatay ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
                case TargetIdiom.Tablet:
                    return new Thickness(50, 10, 50, 0);
                case TargetIdiom.Desktop:
                    return new Thickness(30);
                default:
                    // Any other idiom falls through to no margin at all.
                    return new Thickness(0);
            }
        }

        SfTextInputLayout GirisAlani(View giris)
        {
            // The -5 top padding pulls the wrapped view up by 5 units inside the white filled
            // container.
            return new SfTextInputLayout
            {
                Padding = new Thickness(0, -5, 0, 0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = giris
            };
        }

        SfButton Dugme(string metin, Color arkaPlan)
        {
            return new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = metin,
                CornerRadius = 8,
                BackgroundColor = arkaPlan
            };
        }

        SfButton SecimDugmesi()
        {
            // At 44 high, the selection button matches the date pickers and fits inside the
            // 46-high row grids.
            var dugme = Dugme("?", Color.FromHex("#0396D4"));
            dugme.WidthRequest = 50;
            dugme.HeightRequest = 44;
            dugme.BorderWidth = 3;
            dugme.BorderColor = Color.White;
            return dugme;
        }

        SfBorder Cerceve()
        {
            return new SfBorder
            {
                CornerRadius = 9,
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1
            };
        }

        /// <summary>
        /// Kenar defaults to a zero Thickness, so a header called without a margin gets none.
        /// </summary>
        Label SutunBasligi(string metin, TextAlignment yatayHiza, int sutun, Thickness kenar = default(Thickness))
        {
            var etiket = new Label
            {
                Text = metin,
                FontSize = 15,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = yatayHiza,
                Margin = kenar
            };
            Grid.SetColumn(etiket, sutun);
            return etiket;
        }

        #endregion
    }
}
