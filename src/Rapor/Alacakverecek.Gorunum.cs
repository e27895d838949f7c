/*
 * Builds the whole layout of a report page in code. The layout has a title bar with a tappable
 * image, date pickers, quick date buttons, a responsibility-center entry, currency and row-field
 * pickers, a header row, a list and a clear button. These are arranged in a seven-row form inside
 * a scroll view. Static helpers create the grids, input wrappers, buttons, labels and bordered
 * cards, placing each into a grid column or row before returning it. Controls are kept in fields,
 * and handlers are attached to the pickers, list and image.
 */
using System.Collections.Generic;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.TextInputLayout;
using DranoTor;
using Acr.UserDialogs;
using DranoTor.GridRengi;

namespace DranoTor.Rapor
{
    public partial class Alacakverecek : ContentPage
    {

        private Image HizliErisim;
        private DatePicker PickerBaslama;
        private DatePicker PickerBitis;
        private SfButton Btn_GecenAy;
        private SfButton Btn_BuAy;
        private SfButton Btn_Bugun;
        private SfButton BtnSorM;
        private Entry EntrySorM;
        private Picker PckrParaBirimi;
        private Picker PckrSatır;
        private SfButton BtnGetir;
        private SfBorder border3;
        private Label SatırAdı;
        private SfBorder border4;
        private ListView Liste_Anagruplar;
        private SfButton BtnTemizle;

        /// <summary>
        /// The form rows are fixed at 50 units, except row 5 (350), which holds the list card, and
        /// row 4, which holds the header card. The margin is recomputed on SizeChanged, so a
        /// rotation picks new margins.
        /// </summary>
        private void InitializeComponent()
        {
            Color mavi = Color.FromHex("#0396D4");
            Color yesil = Color.FromHex("#1BBC9B");
            Color turuncu = Color.FromHex("#E99C1C");

            Title = "Hareket Analiz Küpü";
            BackgroundColor = Color.FromHex("#EEEEEE");

            Grid baslik = YildizSutunluGrid(1, 1);
            baslik.Margin = new Thickness(0);
            baslik.Padding = new Thickness(0);

            Label baslikYazisi = new Label
            {
                Text = "Hareket Analiz Küpü",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(baslikYazisi, 0);
            baslik.Children.Add(baslikYazisi);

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
            baslik.Children.Add(HizliErisim);

            NavigationPage.SetTitleView(this, baslik);

            StackLayout sayfa = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            sayfa.Margin = KenarBoslugu();
            SizeChanged += (sender, e) => sayfa.Margin = KenarBoslugu();

            StackLayout icerik = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };

            Grid form = new Grid();
            foreach (double yukseklik in new double[] { 50, 50, 50, 50, 50, 350, 50 })
            {
                form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(yukseklik) });
            }

            Grid tarihler = YildizSutunluGrid(1, 1);
            Grid.SetRow(tarihler, 0);

            PickerBaslama = new DatePicker { BackgroundColor = Color.White, FontSize = 12 };
            PickerBaslama.DateSelected += PickerBaslama_DateSelected;
            tarihler.Children.Add(GirisAlani(0, new Thickness(0, -5, 0, 0),
                new Label { Text = "🗓 Başl. Tarihi", WidthRequest = 100 }, PickerBaslama));

            PickerBitis = new DatePicker { BackgroundColor = Color.White, FontSize = 12 };
            PickerBitis.DateSelected += PickerBitis_DateSelected;
            tarihler.Children.Add(GirisAlani(1, new Thickness(0, -5, 0, 0),
                new Label { Text = "🗓 Bit. Tarihi", WidthRequest = 100 }, PickerBitis));

            form.Children.Add(tarihler);

            Grid tarihButonlari = YildizSutunluGrid(1, 1, 1);
            Grid.SetRow(tarihButonlari, 1);

            Btn_GecenAy = RenkliButon("Geçen Ay", mavi);
            Grid.SetColumn(Btn_GecenAy, 0);
            tarihButonlari.Children.Add(Btn_GecenAy);

            Btn_BuAy = RenkliButon("Bu Ay", mavi);
            Grid.SetColumn(Btn_BuAy, 1);
            tarihButonlari.Children.Add(Btn_BuAy);

            Btn_Bugun = RenkliButon("Bugün", mavi);
            Grid.SetColumn(Btn_Bugun, 2);
            tarihButonlari.Children.Add(Btn_Bugun);

            form.Children.Add(tarihButonlari);

            Grid sorumlulukParaBirimi = YildizSutunluGrid(1, 1);
            Grid.SetRow(sorumlulukParaBirimi, 2);

            BtnSorM = RenkliButon("?", mavi);
            BtnSorM.BorderWidth = 3;
            BtnSorM.BorderColor = Color.White;
            BtnSorM.HeightRequest = 50;
            BtnSorM.WidthRequest = 50;

            EntrySorM = new Entry
            {
                Placeholder = "Sorumluluk Merkezi",
                FontSize = 15,
                TextColor = Color.Gray
            };
            sorumlulukParaBirimi.Children.Add(GirisAlani(0, new Thickness(0, -5, 0, 0), BtnSorM, EntrySorM));

            PckrParaBirimi = new Picker
            {
                BackgroundColor = Color.White,
                FontSize = 15,
                TextColor = Color.Gray
            };
            PckrParaBirimi.Items.Add("UPB");
            PckrParaBirimi.Items.Add("TL");
            PckrParaBirimi.Items.Add("DOLAR");
            PckrParaBirimi.Items.Add("EURO");
            PckrParaBirimi.SelectedIndexChanged += PckrParaBirimi_SelectedIndexChangedAsync;
            sorumlulukParaBirimi.Children.Add(GirisAlani(1, new Thickness(0, -5, 0, -5),
                new Label { Text = "ParaBirimi", FontSize = 15, TextColor = Color.Gray, WidthRequest = 100 }, PckrParaBirimi));

            form.Children.Add(sorumlulukParaBirimi);

            Grid satirGetir = YildizSutunluGrid(1, 1);
            Grid.SetRow(satirGetir, 3);

            PckrSatır = new Picker
            {
                BackgroundColor = Color.White,
                FontSize = 15,
                TextColor = Color.Gray
            };
            foreach (string satir in new[]
            {
                "SrmMerkeziAdi", "SrmMerkeziKodu", "Cari", "CariKodu", "KarşıHesapAdı", "KarşıHesapKodu",
                "StokAdı", "StokKodu", "Açıklama", "ParaBirimi", "EvrakTipi", "EvrakCinsi", "Tarih", "Vade",
                "Cinsi", "CariCinsi", "KarşıHesapCinsi", "EvrakSeri", "EvrakSıra", "GIBFaturaNo"
            })
            {
                PckrSatır.Items.Add(satir);
            }
            PckrSatır.SelectedIndexChanged += PckrSatır_SelectedIndexChangedAsync;
            satirGetir.Children.Add(GirisAlani(0, new Thickness(0, -5, 0, -5),
                new Label { Text = "Satır", FontSize = 15, TextColor = Color.Gray, WidthRequest = 50 }, PckrSatır));

            BtnGetir = RenkliButon("Getir", yesil);
            BtnGetir.Padding = new Thickness(0, 10, 0, -5);
            BtnGetir.BorderWidth = 3;
            BtnGetir.BorderColor = yesil;
            BtnGetir.WidthRequest = 50;
            BtnGetir.HeightRequest = 50;
            Grid.SetColumn(BtnGetir, 1);
            satirGetir.Children.Add(BtnGetir);

            form.Children.Add(satirGetir);

            Grid basliklar = YildizSutunluGrid(4, 2, 2);
            basliklar.BackgroundColor = Color.White;

            SatırAdı = SutunBasligi("");
            SatırAdı.Margin = new Thickness(5, 0, 0, 0);
            basliklar.Children.Add(SutunKutusu(0, SatırAdı));

            Label borcBasligi = SutunBasligi("Borç");
            borcBasligi.Margin = new Thickness(5, 0, 0, 0);
            basliklar.Children.Add(SutunKutusu(1, borcBasligi));

            basliklar.Children.Add(SutunKutusu(2, SutunBasligi("Alacak")));

            border3 = KartCercevesi(4, basliklar);
            form.Children.Add(border3);

            Liste_Anagruplar = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Always,
                HeightRequest = new OnIdiom<double> { Default = 500, Phone = 250, Tablet = 500 }
            };
            Liste_Anagruplar.ItemTapped += Liste_Anagruplar_ItemTapped;

            Liste_Anagruplar.ItemTemplate = new DataTemplate(SatirHucresiOlustur);

            Grid liste = new Grid();
            liste.Children.Add(Liste_Anagruplar);

            border4 = KartCercevesi(5, liste);
            form.Children.Add(border4);

            Grid altButonlar = YildizSutunluGrid(1);
            Grid.SetRow(altButonlar, 6);
            altButonlar.Margin = new Thickness(0, 5, 0, 0);

            BtnTemizle = RenkliButon("Temizle", turuncu);
            Grid.SetColumn(BtnTemizle, 0);
            altButonlar.Children.Add(BtnTemizle);

            form.Children.Add(altButonlar);

            icerik.Children.Add(form);
            sayfa.Children.Add(icerik);

            Grid sayfaIzgarasi = new Grid();
            sayfaIzgarasi.Children.Add(sayfa);

            Content = new ScrollView { Content = sayfaIzgarasi };
        }

        private Thickness KenarBoslugu()
        {
            // Landscape is assumed only when Width exceeds Height; before layout both are -1, so
            // the first call yields portrait margins on a phone.
            bool yatay = Width > Height;

            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    // For example, a phone laid out 800×400 gets 150 on each side and no top
                    // margin, while portrait gets 20 at the sides and 10 on top.
                    return yatay ? new Thickness(150, 0) : new Thickness(20, 10, 20, 0);
                case TargetIdiom.Tablet:
                    return new Thickness(50, 10, 50, 0);
                default:
                    return new Thickness(30);
            }
        }

        /// <summary>
        /// Each ratio becomes a star column, so (4, 2, 2) gives the first column half the width and
        /// the others a quarter each. With no arguments, the grid has no column definitions.
        /// </summary>
        private static Grid YildizSutunluGrid(params double[] oranlar)
        {
            Grid grid = new Grid();

            foreach (double oran in oranlar)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(oran, GridUnitType.Star) });
            }

            return grid;
        }

        /// <summary>
        /// Only the column is set, so the caller's grid must already assign the row. sagGorunum
        /// appears inside the filled container beside the input view.
        /// </summary>
        private static SfTextInputLayout GirisAlani(int sutun, Thickness dolgu, View sagGorunum, View giris)
        {
            SfTextInputLayout alan = new SfTextInputLayout
            {
                Padding = dolgu,
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                TrailingViewPosition = ViewPosition.Inside,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                TrailingView = sagGorunum,
                InputView = giris
            };
            Grid.SetColumn(alan, sutun);

            return alan;
        }

        private static SfButton RenkliButon(string metin, Color renk)
        {
            return new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = metin,
                CornerRadius = new Thickness(8),
                BackgroundColor = renk
            };
        }

        private static Label SutunBasligi(string metin)
        {
            return new Label
            {
                Text = metin,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            };
        }

        /// <summary>
        /// Wraps a view in a one-cell grid so the column is attached to the wrapper, not the view
        /// itself.
        /// </summary>
        private static Grid SutunKutusu(int sutun, View icerik)
        {
            Grid kutu = new Grid();
            Grid.SetColumn(kutu, sutun);
            kutu.Children.Add(icerik);

            return kutu;
        }

        /// <summary>
        /// Only the row is set; the card fills all form columns.
        /// </summary>
        private static SfBorder KartCercevesi(int satir, View icerik)
        {
            SfBorder cerceve = new SfBorder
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

    }
}
