/*
 * Builds a sales-and-stock collection report page entirely in code: a title view with a shortcut
 * image, a search bar, a tappable 13-column header and a list view, all inside a 1200-unit-wide
 * table that scrolls horizontally. Each change to the search text sends a query through
 * APIServices.GetLogList and replaces the list's ItemsSource with the result. Tapping a header
 * cell stores a column key in ZaSender and then calls GetListFromServer, which reads that key to
 * set the header label's text. The shortcut image opens a web address derived from K.Uriname.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Resources;
using System.Threading.Tasks;

using DranoTor.Patron.Api;
using DranoTor.Patron.Core;
using DranoTor.Patron.Diger;
using DranoTor.Patron.Helpers;
using DranoTor.Patron.Json;
using DranoTor.Patron.Message;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using SQLite;

using Syncfusion.Compression;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Tables;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerSatisveStokDetayliTahsilat : ContentPage
    {
        /// <summary>
        /// Placed in the title view; tapping it runs TapGestureRecognizer_Tapped_HizliErisim.
        /// </summary>
        private Image HizliErisim;
        /// <summary>
        /// OnFilterTextChanged reads its text to choose between the text search and the default
        /// recent-rows query.
        /// </summary>
        private SearchBar filterText;
        private SfButton BtnGetir;
        private SfBorder border4;
        private SfBorder border9;
        /// <summary>
        /// OnFilterTextChanged replaces its ItemsSource on every text change.
        /// </summary>
        private ListView listView;

        public PlasiyerSatisveStokDetayliTahsilat()
        {
            // Builds the whole view tree, so it must run before any handler, because the handlers
            // read filterText and listView.
            InitializeComponent();
  
        }

        /// <summary>
        /// The title grid is attached with NavigationPage.SetTitleView, so it shows only when the
        /// page sits inside a NavigationPage. Header columns are 2 and 4 star wide, then eleven
        /// 2-star columns, 28 stars in all across the 1200-unit table.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Plasiyer Satış ve Stok Detaylı Tahsilat";
            BackgroundColor = Color.FromHex("#EEEEEE");

            var titleGrid = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.Children.Add(new Label
            {
                Text = "Plasiyer Satış ve Stok Detaylı Tahsilat",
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
            var hizliErisimTap = new TapGestureRecognizer();
            hizliErisimTap.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimTap);
            titleGrid.Children.Add(HizliErisim, 1, 0);
            NavigationPage.SetTitleView(this, titleGrid);

            var searchGrid = new Grid { HeightRequest = 46 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;
            searchGrid.Children.Add(filterText, 0, 0);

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
            searchGrid.Children.Add(BtnGetir, 1, 0);

            var searchStack = new StackLayout { Children = { searchGrid } };
            var searchContainer = new Grid { Children = { searchStack } };

            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int column = 2; column < 13; column++)
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            headerGrid.Children.Add(CreateHeaderCell("Plasiyer Kodu", 0, TextAlignment.Start, PlasiyerKoduTapped));
            headerGrid.Children.Add(CreateHeaderCell("Plasiyer Adı", 1, TextAlignment.Start, PlasiyerAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Stok Kodu", 2, TextAlignment.Start, StokKoduTapped));
            headerGrid.Children.Add(CreateHeaderCell("Stok Adı", 3, TextAlignment.Start, StokAdıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Satış Miktarı", 4, TextAlignment.End, SatışMiktarıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Satış Tutarı", 5, TextAlignment.End, SatışTutarıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Satış Tutarı Vergili", 6, TextAlignment.End, SatışTutarıVergiliTapped));
            headerGrid.Children.Add(CreateHeaderCell("Satış Iade Miktarı", 7, TextAlignment.End, SatışIadeMiktarıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Satış Iade Tutarı", 8, TextAlignment.End, SatışIadeTutarıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Satış Iade Tutarı Vergili", 9, TextAlignment.End, SatışIadeTutarıVergiliTapped));
            headerGrid.Children.Add(CreateHeaderCell("Satış Net Miktarı", 10, TextAlignment.End, SatışNetMiktarıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Satış Net Tutarı", 11, TextAlignment.End, SatışNetTutarıTapped));
            headerGrid.Children.Add(CreateHeaderCell("Satış Net Tutarı Vergili", 12, TextAlignment.End, SatışNetTutarıVergiliTapped));

            border4 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = headerGrid
            };

            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = Device.Idiom == TargetIdiom.Phone ? 500d : Device.Idiom == TargetIdiom.Tablet ? 575d : 0d
            };

            border9 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = listView
            };

            var tableGrid = new Grid { WidthRequest = 1200 };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            tableGrid.Children.Add(border4, 0, 0);
            tableGrid.Children.Add(border9, 0, 1);

            var tableScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tableGrid };
            var tableContainer = new Grid { Children = { tableScroll } };

            var innerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start,
                Children = { searchContainer, tableContainer }
            };

            var outerStack = new StackLayout
            {
                Margin = GetContentMargin(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350d : -1d,
                Children = { innerStack }
            };

            var pageScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = Device.Idiom == TargetIdiom.Phone ? LayoutOptions.FillAndExpand : LayoutOptions.CenterAndExpand,
                Content = outerStack
            };

            var rootGrid = new Grid { Children = { pageScroll } };

            Content = new ScrollView { Content = rootGrid };
        }

        /// <summary>
        /// The tap recognizer sits on the wrapping Grid, not on the label, so the handlers receive
        /// the Grid as sender. This is why GetListFromServer looks for a Label among the Grid's
        /// children. The row is left at its default of 0.
        /// </summary>
        private View CreateHeaderCell(string text, int column, TextAlignment alignment, EventHandler tapped)
        {
            var cell = new Grid { WidthRequest = 50 };
            var tap = new TapGestureRecognizer();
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
            Grid.SetColumn(cell, column);
            return cell;
        }

        /// <summary>
        /// Called once while the page is built, so a later orientation change does not update the
        /// margin. A landscape phone gets 150 left and right with 0 top and bottom, a portrait
        /// phone gets 30,10,30,0, a tablet 50,10,50,0, a desktop 30 on every side, and any other
        /// idiom gets 0.
        /// </summary>
        private static Thickness GetContentMargin()
        {
            bool landscape = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return landscape ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
                case TargetIdiom.Tablet:
                    return new Thickness(50, 10, 50, 0);
                case TargetIdiom.Desktop:
                    return new Thickness(30);
                default:
                    return new Thickness(0);
            }
        }


        async void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null text or fewer than three characters falls back to the default query, so cutting
            // the search down to two characters reloads the recent-rows list.
            if (filterText.Text != null && filterText.Text.Length >= 3)
            {
                // Doubles single quotes so the term stays inside the quoted filter literal: a'b
                // becomes a''b.
                var aranan = filterText.Text.Replace("'", "''");
                // Asks for the 30 highest-Id rows where any of the four code or name fields
                // contains the term. The `as` cast yields null when the returned object is not
                // that collection type, and the list then shows no rows.
                listView.ItemsSource = APIServices.GetLogList(K.Bearer + Preferences.Get("Token", null), APIServices.QueryString("Take", "30", "Orderby", "Id desc") +
                    "&$filter=contains(PlasiyerKodu, '" + aranan + "') or Contains(PlasiyerAdı, '" + aranan + "') or Contains(StokKodu, '" + aranan + "') or Contains(StokAdı, '" + aranan + "')") as ObservableCollection<ENT_PlasiyerSatısveStokDetaylıTahsilat>;

            }
            else
            {
                // The year, month and day come from the UTC date. The new value has Unspecified
                // kind, so ToUniversalTime treats it as local time and shifts it by the device
                // offset.
                DateTime bugun = DateTime.UtcNow;
                var newStartDate = new DateTime(
                       bugun.Year, bugun.Month, bugun.Day, 0, 0, 0).ToUniversalTime();

                // Keeps rows with UserId above 0 and Modul equal to K.Modul that were updated
                // after one day before that instant. The instant is written as an ISO-8601 string
                // with a literal Z.
                listView.ItemsSource = APIServices.GetLogList(K.Bearer + Preferences.Get("Token", null), APIServices.QueryString("Take", "30", "Orderby", "Id desc") +
                    "&$filter=UserId gt 0 and Modul eq '" + K.Modul + "'" +
                    " and UpdatedOn gt "+ newStartDate.AddDays(-1).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'")) as ObservableCollection<ENT_PlasiyerSatısveStokDetaylıTahsilat>;
            }

            

        }
        private void TapGestureRecognizer_Tapped_HizliErisim(object sender, System.EventArgs e)
        {
            // Subtracts the length of "api/". For a Uriname of "x/api/" (length 6), position is 2
            // and the substring keeps 5 characters, "x/api". In every case exactly one trailing
            // character is dropped, whatever it is.
            var position = K.Uriname.Length - "api/".Length;

            var strippedUri = K.Uriname;
            // A Uriname of four or fewer characters is used unchanged.
            if (position > 0)
                strippedUri = K.Uriname.Substring(0, position + "api".Length);

            Common.GoToWeb(strippedUri);
        }


        void PlasiyerKoduTapped(System.Object sender, System.EventArgs e)
        {
            // Sets ZaSender before the call because GetListFromServer reads it. The call is not
            // awaited, so the handler returns at once and errors are handled inside the task.
            ZaSender = "PlasiyerKoduTapped";
            GetListFromServer(sender);
        }


        void PlasiyerAdıTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "PlasiyerAdıTapped";
            GetListFromServer(sender);
        }



        void StokKoduTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "StokKoduTapped";
            GetListFromServer(sender);
        }



        void StokAdıTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "StokAdıTapped";
            GetListFromServer(sender);
        }



        void SatışMiktarıTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "SatışMiktarıTapped";
            GetListFromServer(sender);
        }



        void SatışTutarıTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "SatışTutarıTapped";
            GetListFromServer(sender);
        }



        void SatışTutarıVergiliTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "SatışTutarıVergiliTapped";
            GetListFromServer(sender);
        }



        void SatışIadeMiktarıTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "SatışIadeMiktarıTapped";
            GetListFromServer(sender);
        }



        void SatışIadeTutarıTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "SatışIadeTutarıTapped";
            GetListFromServer(sender);
        }



        void SatışIadeTutarıVergiliTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "SatışIadeTutarıVergiliTapped";
            GetListFromServer(sender);
        }



        void SatışNetMiktarıTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "SatışNetMiktarıTapped";
            GetListFromServer(sender);
        }



        void SatışNetTutarıTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "SatışNetTutarıTapped";
            GetListFromServer(sender);
        }



        void SatışNetTutarıVergiliTapped(System.Object sender, System.EventArgs e)
        {
            ZaSender = "SatışNetTutarıVergiliTapped";
            GetListFromServer(sender);
        }

        private async Task GetListFromServer(object sender)
        {




            // Accepts either a Label or the header Grid built by CreateHeaderCell. Any other
            // sender leaves label null, and nothing happens.
            var label = sender as Label ?? (sender as Grid)?.Children.OfType<Label>().FirstOrDefault();
            if (label != null)
            {

                int i = 5;
                // Sets the number of passes from the label length. "Satış Tutarı Vergili" has 20
                // characters, so i is 20/8 = 2. Text shorter than 8 characters gives 0, which is
                // raised to 1.
                i = label.Text.Length / 8;
                i = i == 0 ? 1 : i;

                try
                {
                    // Runs i+1 times. i is fixed before the text changes, so 2 gives 3 passes,
                    // each writing the same spaceless column name.
                    for (int ix = 0; ix <= i; ix++)
                    {
                        if (ZaSender == "PlasiyerKoduTapped")
                        {
                            label.Text = "PlasiyerKodu";
                        }
                        else if (ZaSender == "PlasiyerAdıTapped")
                        {
                            label.Text = "PlasiyerAdı";
                        }
                        else if (ZaSender == "StokKoduTapped")
                        {
                            label.Text = "StokKodu";
                        }
                        else if (ZaSender == "StokAdıTapped")
                        {
                            label.Text = "StokAdı";
                        }
                        else if (ZaSender == "SatışMiktarıTapped")
                        {
                            label.Text = "SatışMiktarı";
                        }
                        else if (ZaSender == "SatışTutarıTapped")
                        {
                            label.Text = "SatışTutarı";
                        }
                        else if (ZaSender == "SatışTutarıVergiliTapped")
                        {
                            label.Text = "SatışTutarıVergili";
                        }
                        else if (ZaSender == "SatışIadeMiktarıTapped")
                        {
                            label.Text = "SatışIadeMiktarı";
                        }
                        else if (ZaSender == "SatışIadeTutarıTapped")
                        {
                            label.Text = "SatışIadeTutarı";
                        }
                        else if (ZaSender == "SatışIadeTutarıVergiliTapped")
                        {
                            label.Text = "SatışIadeTutarıVergili";
                        }
                        else if (ZaSender == "SatışNetMiktarıTapped")
                        {
                            label.Text = "SatışNetMiktarı";
                        }
                        else if (ZaSender == "SatışNetTutarıTapped")
                        {
                            label.Text = "SatışNetTutarı";
                        }
                        else if (ZaSender == "SatışNetTutarıVergiliTapped")
                        {
                            label.Text = "SatışNetTutarıVergili";
                        }
                        // Waits 200 ms after each pass, so 3 passes take about 600 ms.
                        await Task.Delay(200);
                    }


                }
                catch (Exception exc)
                {
                    // Any exception in the loop becomes an alert on the app's main page, titled
                    // K.ErrorMsg and showing the exception message with a "Tamam" button.
                    var title = K.ErrorMsg;
                    var message = exc.Message;
                    var cancel = "Tamam";
                    await App.Current.MainPage.DisplayAlert(title, message, cancel);
                }

            }
        }
    }
}
