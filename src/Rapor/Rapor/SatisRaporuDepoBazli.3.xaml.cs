using DranoTor.MailKullanici;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisRaporuDepoBazli : ContentPage
    {
        private Image HizliErisim;
        private DatePicker PickerBaslama;
        private DatePicker PickerBitis;
        private SfButton BtnDepo;
        private Entry EntryDepo;
        private SfButton BtnTemizle;
        private SearchBar filterText;
        private SfButton BtnGetir;
        private SfBorder border4;
        private SfBorder border9;
        private ListView listView;

        /// <summary>
        /// The warehouse text is filled here, before the constructor returns, so the page first
        /// appears with EntryDepo already populated.
        /// </summary>
        public SatisRaporuDepoBazli()
        {
            InitializeComponent();

            using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(App.DatabasePath))
            {
                // The string "01.01.<year>" is parsed with the current culture, so its day/month
                // order depends on device settings. On a day-first culture in 2024 it gives 1
                // January 2024, the start of the default range.
                PickerBaslama.Date = Convert.ToDateTime("01.01." + DateTime.Now.Year.ToString());
                PickerBitis.Date = DateTime.Now;

                // The query and the EntryDepo writes run on a pool thread. The connection is used
                // there while the using block still holds it open.
                Task EscSatisFaturaAy = Task.Factory.StartNew(() =>
                {
                    // Only DISNO is selected, so every other STOKLAR field on these objects stays
                    // at its default.
                    IEnumerable<STOKLAR> DepoKodlari = db.Query<STOKLAR>("SELECT DISNO FROM STOKLAR");
                    foreach (var Depo in DepoKodlari)
                    {
                        // Codes in this list and the empty code get no user lookup. Of them, only
                        // "5.00" adds text, the fixed label EXPRESS. The rest are skipped
                        // entirely.
                        if (Depo.DISNO != "4.00" && Depo.DISNO != "5.00"
                           && Depo.DISNO != "10.00" && Depo.DISNO != "11.00"
                            && Depo.DISNO != "13.00" && Depo.DISNO != "14.00"
                             && Depo.DISNO != "16.00" && Depo.DISNO != "18.00"
                              && Depo.DISNO != "20.00" && Depo.DISNO != "")
                        {
                            // Takes the first DBTkullanici whose DORDEPO equals this code, and its
                            // AD becomes the shown name.
                            DBTkullanici User = db.Table<DBTkullanici>().Where(a => a.DORDEPO == Depo.DISNO).FirstOrDefault();
                            // One name is appended per STOKLAR row, so a repeated DISNO repeats
                            // the name. Each name is followed by a comma, so the text always ends
                            // with one.
                            EntryDepo.Text = EntryDepo.Text + User.AD + ",";
                        }
                        else if (Depo.DISNO == "5.00")
                        {
                            EntryDepo.Text = EntryDepo.Text + "EXPRESS" + ",";
                        }
                    }
                });

                // Blocks until the task finishes so the connection is not disposed while the query
                // runs. An exception inside the task surfaces here as an AggregateException.
                Task.WaitAll(EscSatisFaturaAy);
            }
        }

        /// <summary>
        /// Builds the whole page in code. The header has two 4-star columns and eleven 2-star
        /// columns, 30 stars in all. Inside the 1200-wide table grid that is about 160 for Stok
        /// Kodu and Stok Adı and about 80 for each other column.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Satış Raporu (Depo Bazlı)";
            BackgroundColor = Color.FromHex("#EEEEEE");

            Grid titleGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Label titleLabel = new Label
            {
                Text = "Satış Raporu (Depo Bazlı)",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);
            HizliErisim = new Image
            {
                ClassId = "BOS",
                Source = "BOS.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(HizliErisim, 1);
            TapGestureRecognizer hizliErisimTap = new TapGestureRecognizer();
            hizliErisimTap.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimTap);
            titleGrid.Children.Add(HizliErisim);
            NavigationPage.SetTitleView(this, titleGrid);

            // Date range
            Grid dateGrid = new Grid { HeightRequest = 46 };
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            PickerBaslama = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            SfTextInputLayout baslamaLayout = CreateInputLayout(PickerBaslama, new Thickness(0, -10, 0, 0));
            Grid.SetColumn(baslamaLayout, 0);
            dateGrid.Children.Add(baslamaLayout);
            PickerBitis = new DatePicker { BackgroundColor = Color.White, FontSize = 15 };
            SfTextInputLayout bitisLayout = CreateInputLayout(PickerBitis, new Thickness(0, -10, 0, 0));
            Grid.SetColumn(bitisLayout, 1);
            dateGrid.Children.Add(bitisLayout);
            StackLayout dateStack = new StackLayout();
            dateStack.Children.Add(dateGrid);
            Grid dateOuterGrid = new Grid();
            dateOuterGrid.Children.Add(dateStack);

            // Warehouse selection
            Grid depoGrid = new Grid { HeightRequest = 46 };
            depoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            depoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            BtnDepo = new SfButton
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
            EntryDepo = new Entry { Placeholder = "Depo", FontSize = 15, TextColor = Color.Gray };
            SfTextInputLayout depoLayout = CreateInputLayout(EntryDepo, new Thickness(0, -5, 0, 0));
            depoLayout.TrailingView = BtnDepo;
            Grid.SetColumn(depoLayout, 0);
            depoGrid.Children.Add(depoLayout);
            BtnTemizle = new SfButton
            {
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = Color.White,
                Text = "Temizle",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#1BBC9B")
            };
            Grid.SetColumn(BtnTemizle, 1);
            depoGrid.Children.Add(BtnTemizle);

            // Search
            Grid searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetColumn(filterText, 0);
            searchGrid.Children.Add(filterText);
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
            searchGrid.Children.Add(BtnGetir);
            StackLayout searchStack = new StackLayout();
            searchStack.Children.Add(searchGrid);
            Grid searchOuterGrid = new Grid();
            searchOuterGrid.Children.Add(searchStack);

            // Report table
            Grid headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int column = 2; column < 13; column++)
            {
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            }
            headerGrid.Children.Add(CreateHeaderCell(0, "Stok Kodu", TextAlignment.Start, StokKoduTapped));
            headerGrid.Children.Add(CreateHeaderCell(1, "Stok Adı", TextAlignment.Start, StokAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell(2, "AnaGrupKodu", TextAlignment.End, AnaGrupKoduTapped));
            headerGrid.Children.Add(CreateHeaderCell(3, "AnaGrupAdı", TextAlignment.End, AnaGrupAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell(4, "AltGrupKodu", TextAlignment.End, AltGrupKoduTapped));
            headerGrid.Children.Add(CreateHeaderCell(5, "AltGrupAdı", TextAlignment.End, AltGrupAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell(6, "SatışFiyatı", TextAlignment.End, SatışFiyatıTapped));
            headerGrid.Children.Add(CreateHeaderCell(7, "ParaBirimi", TextAlignment.End, ParaBirimiTapped));
            headerGrid.Children.Add(CreateHeaderCell(8, "ToplamSatışMiktarı", TextAlignment.End, ToplamSatışMiktarıTapped));
            headerGrid.Children.Add(CreateHeaderCell(9, "ToplamSatışTutarı", TextAlignment.End, ToplamSatışTutarıTapped));
            headerGrid.Children.Add(CreateHeaderCell(10, "Birim", TextAlignment.End, BirimTapped));
            headerGrid.Children.Add(CreateHeaderCell(11, "Satış Miktarı", TextAlignment.End, Depo1SatışMiktarıTapped));
            headerGrid.Children.Add(CreateHeaderCell(12, "Satış Tutarı", TextAlignment.End, Depo1SatışTutarıTapped));

            border4 = CreateBorder(headerGrid);
            Grid.SetRow(border4, 0);

            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = new OnIdiom<double> { Phone = 500, Tablet = 575 },
                ItemTemplate = new DataTemplate(LoadListViewItemTemplate)
            };
            border9 = CreateBorder(listView);
            Grid.SetRow(border9, 1);

            Grid tableGrid = new Grid { WidthRequest = 1200 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            tableGrid.Children.Add(border4);
            tableGrid.Children.Add(border9);
            ScrollView tableScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tableGrid };
            Grid tableOuterGrid = new Grid();
            tableOuterGrid.Children.Add(tableScroll);

            // Page layout
            StackLayout formStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            formStack.Children.Add(dateOuterGrid);
            formStack.Children.Add(depoGrid);
            formStack.Children.Add(searchOuterGrid);
            formStack.Children.Add(tableOuterGrid);

            StackLayout mainStack = new StackLayout
            {
                Margin = PageMargin(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            mainStack.Children.Add(formStack);

            ScrollView innerScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = Device.Idiom == TargetIdiom.Phone ? LayoutOptions.FillAndExpand : LayoutOptions.CenterAndExpand,
                Content = mainStack
            };
            Grid rootGrid = new Grid();
            rootGrid.Children.Add(innerScroll);
            Content = new ScrollView { Content = rootGrid };
        }

        /// <summary>
        /// Chooses the outer margin by device idiom. The phone case also depends on orientation.
        /// </summary>
        private static Thickness PageMargin()
        {
            // Orientation is read once, when the page is built. Rotating later does not recompute
            // the margin.
            bool landscape = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Landscape;
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    // In phone landscape there are 150 on left and right and no top margin. In
                    // portrait there are 30 at the sides and 10 on top.
                    return landscape ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
                case TargetIdiom.Tablet:
                    return new Thickness(50, 10, 50, 0);
                case TargetIdiom.Desktop:
                    return new Thickness(30);
                default:
                    return new Thickness(0);
            }
        }

        /// <summary>
        /// Shared styling for the date and warehouse inputs. Only the padding varies per caller.
        /// </summary>
        private static SfTextInputLayout CreateInputLayout(View inputView, Thickness padding)
        {
            return new SfTextInputLayout
            {
                Padding = padding,
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                TrailingViewPosition = ViewPosition.Inside,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = inputView
            };
        }

        private static SfBorder CreateBorder(View content)
        {
            return new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = content
            };
        }

        /// <summary>
        /// Makes one tappable header cell in the given column. The tap handler sorts the grid by
        /// that column.
        /// </summary>
        private static Grid CreateHeaderCell(int column, string text, TextAlignment alignment, EventHandler tapped)
        {
            // The tap target is the whole cell grid, not just the label, so tapping anywhere in
            // the column header works.
            Grid cell = new Grid { WidthRequest = 50 };
            Grid.SetColumn(cell, column);
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            cell.GestureRecognizers.Add(tap);
            cell.Children.Add(new Label
            {
                Text = text,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = alignment,
                FontSize = 15,
                TextColor = Color.Gray
            });
            return cell;
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Opens the quick-access popup over this page.
            await this.Navigation.PushPopupAsync(new HizliErisim());
        }

        /// <summary>
        /// Each keystroke starts its own 500 ms wait. The waits are not cancelled, so every change
        /// still runs a search, just delayed.
        /// </summary>
        private async void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            await Task.Delay(500);
            // Searches with the text from this event, not the current box value. A late-finishing
            // delay can therefore apply older text.
            SfDataGrid1.SearchHelper.Search(e.NewTextValue);
        }
        /// <summary>
        /// Sets the initial sort and the column header text, width and alignment by column index.
        /// The indexes must match the grid's column order.
        /// </summary>
        private void DataGridSummaryType()
        {
            DataGridCurrencyUtilities Dgc = new DataGridCurrencyUtilities();
            // The starting sort is ascending on ToplamSatışMiktarı. Header taps replace it with a
            // descending sort.
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription
            {
                ColumnName = "ToplamSatışMiktarı",
                SortDirection = ListSortDirection.Ascending
            });

            SfDataGrid1.HeaderRowHeight = 30;
            SfDataGrid1.RowHeight = 30;

            SfDataGrid1.Columns[0].HeaderText = "Stok Kodu";
            SfDataGrid1.Columns[1].HeaderText = "Stok Adı";
            SfDataGrid1.Columns[2].HeaderText = "AnaGrupKodu";
            SfDataGrid1.Columns[3].HeaderText = "AnaGrupAdı";
            SfDataGrid1.Columns[4].HeaderText = "AltGrupKodu";
            SfDataGrid1.Columns[5].HeaderText = "AltGrupAdı";
            SfDataGrid1.Columns[6].HeaderText = "SatışFiyatı";
            SfDataGrid1.Columns[7].HeaderText = "ParaBirimi";
            SfDataGrid1.Columns[8].HeaderText = "Toplam Satış Miktarı";
            SfDataGrid1.Columns[9].HeaderText = "Toplam Satış Tutarı";
            SfDataGrid1.Columns[10].HeaderText = "Birim";
           
            SfDataGrid1.Columns[11].HeaderText = "Satış Miktarı";
            SfDataGrid1.Columns[12].HeaderText = "Satış Tutarı";
          
            SfDataGrid1.Columns[0].Width = 150;
            SfDataGrid1.Columns[1].Width = 370;
            SfDataGrid1.Columns[2].Width = 150;
            SfDataGrid1.Columns[3].Width = 150;
            SfDataGrid1.Columns[4].Width = 150;
            SfDataGrid1.Columns[5].Width = 150;
            
            SfDataGrid1.Columns[6].Width = 170;
            SfDataGrid1.Columns[7].Width = 90;
            
            SfDataGrid1.Columns[8].Width = 150;
            SfDataGrid1.Columns[9].Width = 150;
            
            SfDataGrid1.Columns[10].Width = 90;
            SfDataGrid1.Columns[11].Width = 120;
            SfDataGrid1.Columns[12].Width = 130;
          
            SfDataGrid1.Columns[0].TextAlignment = TextAlignment.Center;
            SfDataGrid1.Columns[1].TextAlignment = TextAlignment.Start;
            SfDataGrid1.Columns[2].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[3].TextAlignment = TextAlignment.Start;
            SfDataGrid1.Columns[4].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[5].TextAlignment = TextAlignment.Start;
            SfDataGrid1.Columns[6].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[7].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[8].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[9].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[10].TextAlignment = TextAlignment.Center;
            SfDataGrid1.Columns[11].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[12].TextAlignment = TextAlignment.End;
            // These lines repeat earlier alignments, and the last assignment wins. Column 10 ends
            // up End and column 11 ends up Center.
            SfDataGrid1.Columns[6].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[7].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[8].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[9].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[10].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[11].TextAlignment = TextAlignment.Center;
            SfDataGrid1.Columns[12].TextAlignment = TextAlignment.End;
        }

        /// <summary>
        /// Every header handler works the same way. It clears existing sorts so only one column is
        /// ever sorted, sorts descending, and marks its label with ▼. Tapping again never flips to
        /// ascending.
        /// </summary>
        private void StokKoduTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            // ColumnName must match the bound property name exactly, including the Turkish
            // characters, or no sort applies.
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "StokKodu", SortDirection = ListSortDirection.Descending });
            LabelDepo1stokkodu.Text = "▼";
        }

        private void StokAdıTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "StokAdı", SortDirection = ListSortDirection.Descending });
            LabelDepo2stokAdı.Text = "▼";
        }

        private void AnaGrupKoduTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "AnaGrupKodu", SortDirection = ListSortDirection.Descending });
            LabelDepo3AnaGrupKodu.Text = "▼";
        }

        private void AnaGrupAdıTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "AnaGrupAdı", SortDirection = ListSortDirection.Descending });
            LabelDepo4AnaGrupAdi.Text = "▼";
        }

        private void AltGrupKoduTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "AltGrupKodu", SortDirection = ListSortDirection.Descending });
            LabelDepo5AltGrupKodu.Text = "▼";
        }

        private void AltGrupAdıTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "AltGrupAdı", SortDirection = ListSortDirection.Descending });
            LabelDepo6AltGrupAdi.Text = "▼";
        }

        private void SatışFiyatıTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "SatışFiyatı", SortDirection = ListSortDirection.Descending });
            LabelDepo7SatisFiyatı.Text = "▼";
        }

        private void ParaBirimiTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "ParaBirimi", SortDirection = ListSortDirection.Descending });
            LabelDepo8ParaBirimi.Text = "▼";
        }

        private void ToplamSatışMiktarıTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "ToplamSatışMiktarı", SortDirection = ListSortDirection.Descending });
            LabelDepo9ToplamSatisMiktari.Text = "▼";
        }

        private void ToplamSatışTutarıTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "ToplamSatışTutarı", SortDirection = ListSortDirection.Descending });
            LabelDepo10ToplamSatisTutar.Text = "▼";
        }

        private void BirimTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "Birim", SortDirection = ListSortDirection.Descending });
            LabelDepo11Birim.Text = "▼";
        }

        private void Depo1SatışMiktarıTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            // Sorts by the first warehouse's quantity property, whichever warehouse the header
            // text shows.
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "Depo1SatışMiktarı", SortDirection = ListSortDirection.Descending });
            LabelDepo12Depo1SatışMiktari.Text = "▼";
        }

        private void Depo1SatışTutarıTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "Depo1SatışTutarı", SortDirection = ListSortDirection.Descending });
            LabelDepo13Depo1SatıstutarI.Text = "▼";
        }
    }
}
