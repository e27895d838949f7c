/*
 * Builds the customer-entry page entirely in code rather than from XAML. InitializeComponent
 * creates each input through small factory helpers, then places them in a 16-row grid. Rows 0–14
 * hold the fields, and row 15 holds a three-column bar of action buttons. The grid sits inside
 * stacked layouts wrapped in a ScrollView. Only the code and name entries are bound, to CARIKODU
 * and CARIADI on the page's binding context, and the four pickers get SelectedIndexChanged
 * handlers. A SizeChanged handler re-applies the margin so phone orientation changes take effect.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;

namespace DranoTor.CariEkle
{
    public partial class Cariekle1 : ContentPage
    {
        /// <summary>
        /// These controls are assigned only inside InitializeComponent, so they stay null until it
        /// has run.
        /// </summary>
        private Entry Entry_kodu;
        private Entry Entry_adi;
        private SfButton BtnListele_VergiDairesi;
        private Entry EntryVergiDairesi;
        private Entry EntryVergiDaireNo;
        private Picker PckrCariTip;
        private Entry Entry_telefon;
        private Entry Entry_eposta;
        private Picker PckrBolge;
        private Picker PckrGrup;
        private Picker PckrPlasiyer;
        private SfButton BtnListele_Ulke;
        private Entry EntryUlke;
        private SfButton BtnListele_Il;
        private Entry EntryIl;
        private SfButton BtnListele_Ilce;
        private Entry EntryIlce;
        private Entry Entry_postakodu;
        private Entry Entry_adres;
        private SfButton Btn_Cikis;
        private SfButton BtnTemizle;
        private SfButton Btn_ileri;

        /// <summary>
        /// Sixteen fixed 50-unit rows match indices 0–15 used below; adding a field means adding a
        /// row here too.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Cari Ekleme";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var formGrid = new Grid();
            for (int row = 0; row < 16; row++)
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            }

            Entry_kodu = CreateEntry("Cari Kod");
            Entry_kodu.SetBinding(Entry.TextProperty, "CARIKODU");
            var koduLayout = CreateInputLayout(Color.White);
            koduLayout.InputView = Entry_kodu;
            AddRow(formGrid, 0, koduLayout);

            Entry_adi = CreateEntry("Cari Adı");
            Entry_adi.SetBinding(Entry.TextProperty, "CARIADI");
            var adiLayout = CreateInputLayout(Color.White);
            adiLayout.InputView = Entry_adi;
            AddRow(formGrid, 1, adiLayout);

            BtnListele_VergiDairesi = CreateListButton();
            EntryVergiDairesi = CreateEntry("Vergi Dairesi");
            AddRow(formGrid, 2, CreateListLayout(BtnListele_VergiDairesi, EntryVergiDairesi));

            EntryVergiDaireNo = CreateEntry("Vergi Daire No");
            var vergiNoLayout = CreateInputLayout(Color.Gray);
            vergiNoLayout.InputView = EntryVergiDaireNo;
            AddRow(formGrid, 3, vergiNoLayout);

            PckrCariTip = CreatePicker();
            PckrCariTip.SelectedIndexChanged += PckrCariTip_SelectedIndexChanged;
            AddRow(formGrid, 4, CreatePickerLayout("Cari Tip", PckrCariTip));

            Entry_telefon = CreateEntry("Telefon");
            var telefonLayout = CreateInputLayout(Color.Gray);
            telefonLayout.InputView = Entry_telefon;
            AddRow(formGrid, 5, telefonLayout);

            Entry_eposta = CreateEntry("E-Posta");
            var epostaLayout = CreateInputLayout(Color.Gray);
            epostaLayout.InputView = Entry_eposta;
            AddRow(formGrid, 6, epostaLayout);

            PckrBolge = CreatePicker();
            PckrBolge.SelectedIndexChanged += PckrBolge_SelectedIndexChanged;
            AddRow(formGrid, 7, CreatePickerLayout("Bölge", PckrBolge));

            PckrGrup = CreatePicker();
            PckrGrup.SelectedIndexChanged += PckrGrup_SelectedIndexChanged;
            AddRow(formGrid, 8, CreatePickerLayout("Grup", PckrGrup));

            PckrPlasiyer = CreatePicker();
            PckrPlasiyer.SelectedIndexChanged += PckrPlasiyer_SelectedIndexChanged;
            AddRow(formGrid, 9, CreatePickerLayout("Plasiyer", PckrPlasiyer));

            BtnListele_Ulke = CreateListButton();
            EntryUlke = CreateEntry("Ülke");
            AddRow(formGrid, 10, CreateListLayout(BtnListele_Ulke, EntryUlke));

            BtnListele_Il = CreateListButton();
            EntryIl = CreateEntry("İl");
            AddRow(formGrid, 11, CreateListLayout(BtnListele_Il, EntryIl));

            BtnListele_Ilce = CreateListButton();
            EntryIlce = CreateEntry("İlçe");
            AddRow(formGrid, 12, CreateListLayout(BtnListele_Ilce, EntryIlce));

            Entry_postakodu = CreateEntry("Posta Kodu");
            var postaKoduLayout = CreateInputLayout(Color.Gray);
            postaKoduLayout.InputView = Entry_postakodu;
            AddRow(formGrid, 13, postaKoduLayout);

            Entry_adres = CreateEntry("Adres");
            var adresLayout = CreateInputLayout(Color.Gray);
            adresLayout.InputView = Entry_adres;
            AddRow(formGrid, 14, adresLayout);

            var buttonGrid = new Grid { Margin = new Thickness(0, 5, 0, 0) };
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Grid.SetRow(buttonGrid, 15);

            Btn_Cikis = CreateActionButton("Çıkış", Color.FromHex("#E56574"));
            Grid.SetColumn(Btn_Cikis, 0);
            buttonGrid.Children.Add(Btn_Cikis);

            BtnTemizle = CreateActionButton("Temizle", Color.FromHex("#E99C1C"));
            Grid.SetColumn(BtnTemizle, 1);
            buttonGrid.Children.Add(BtnTemizle);

            Btn_ileri = CreateActionButton("Kaydet", Color.FromHex("#1BBC9B"));
            Grid.SetColumn(Btn_ileri, 2);
            buttonGrid.Children.Add(Btn_ileri);

            formGrid.Children.Add(buttonGrid);

            var formStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            formStack.Children.Add(formGrid);

            var contentStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            contentStack.Margin = GetContentMargin();
            contentStack.Children.Add(formStack);

            var rootGrid = new Grid();
            rootGrid.Children.Add(contentStack);

            Content = new ScrollView { Content = rootGrid };

            SizeChanged += (sender, e) => contentStack.Margin = GetContentMargin();
        }

        /// <summary>
        /// Desktop and tablet margins ignore orientation, and only phones check it. Before the
        /// first layout pass Width and Height are both -1, so landscape is false and the portrait
        /// margin (20, 10, 20, 0) is used.
        /// </summary>
        private Thickness GetContentMargin()
        {
            if (Device.Idiom == TargetIdiom.Desktop)
            {
                return new Thickness(30);
            }
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                return new Thickness(50, 10, 50, 0);
            }
            bool landscape = Width > Height;
            return landscape ? new Thickness(150, 0) : new Thickness(20, 10, 20, 0);
        }

        /// <summary>
        /// Wrapping content in its own grid lets the row index be set on the wrapper rather than on
        /// the content view.
        /// </summary>
        private static void AddRow(Grid formGrid, int row, View content)
        {
            var rowGrid = new Grid();
            rowGrid.Children.Add(content);
            Grid.SetRow(rowGrid, row);
            formGrid.Children.Add(rowGrid);
        }

        /// <summary>
        /// Plain text fields pass Gray as the focused colour, while list and picker layouts pass
        /// White.
        /// </summary>
        private static SfTextInputLayout CreateInputLayout(Color focusedColor)
        {
            return new SfTextInputLayout
            {
                FocusedColor = focusedColor,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White
            };
        }

        private static Entry CreateEntry(string placeholder)
        {
            return new Entry
            {
                Placeholder = placeholder,
                FontSize = 15,
                TextColor = Color.Gray
            };
        }

        private static Picker CreatePicker()
        {
            return new Picker
            {
                BackgroundColor = Color.White,
                FontSize = 15,
                TextColor = Color.Gray
            };
        }

        private static SfButton CreateListButton()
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

        private static SfButton CreateActionButton(string text, Color backgroundColor)
        {
            return new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = text,
                CornerRadius = new Thickness(8),
                BackgroundColor = backgroundColor
            };
        }

        /// <summary>
        /// The -5 top padding pulls the layout up. The "?" button sits as the trailing view beside
        /// the entry.
        /// </summary>
        private static SfTextInputLayout CreateListLayout(SfButton button, Entry entry)
        {
            var layout = CreateInputLayout(Color.White);
            layout.Padding = new Thickness(0, -5, 0, 0);
            layout.TrailingView = button;
            layout.InputView = entry;
            return layout;
        }

        /// <summary>
        /// Setting the position to Inside draws the caption label within the filled container, to
        /// the right of the picker.
        /// </summary>
        private static SfTextInputLayout CreatePickerLayout(string labelText, Picker picker)
        {
            var layout = CreateInputLayout(Color.White);
            layout.TrailingViewPosition = ViewPosition.Inside;
            layout.TrailingView = new Label
            {
                Text = labelText,
                FontSize = 15,
                TextColor = Color.Gray,
                WidthRequest = 100
            };
            layout.InputView = picker;
            return layout;
        }
    }
}
