/*
 * Shows a most-sold-items report read straight from SQL Server. BtnGetir starts FetchAsync1, which
 * runs a stored procedure with the picked date range and group names. It converts each row into a
 * JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan with its numbers pre-formatted as text. Rows
 * gather in satisMiktarinaGoreEnCokSatilans. The continuation copies them into
 * SatisMiktarinaGoreEnCokSatilanResult and clears the gathering list. The filter box and the
 * header-tap sorts work only on that copied result or on the list's current items, so nothing
 * shows until a fetch has finished.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.SfDataGrid.XForms;
using DranoTor.Connection;
using DranoTor.JSON;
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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisMiktarinaGoreEnCokSatilan : ContentPage
    {
        /// <summary>
        /// Filled once in the constructor. FetchAsync1 indexes element 0, so an empty or null list
        /// makes every fetch fault, and BtnGetir then shows the server message.
        /// </summary>
        public IList<DatabaseModel> _dbList { get; set; }

        /// <summary>
        /// The last fetch's rows. The filter starts from this list each time, and a null filter
        /// text restores it. It stays null until the first fetch.
        /// </summary>
        IList<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan> SatisMiktarinaGoreEnCokSatilanResult { get; set; }

        /// <summary>
        /// Picks the filter mode: true (the default) matches stock name or code, false matches main
        /// or sub group name. Nothing in this class changes it.
        /// </summary>
        public bool gridVarmi = true;
        public SatisMiktarinaGoreEnCokSatilan()
        {
            InitializeComponent();
            _dbList = DBConnection.GetAll();

        }


        /// <summary>
        /// A null text shows the full result. Any other text, including "", builds a filtered copy;
        /// with "" every row passes. Before the first fetch the ?. leaves ItemsSource null.
        /// </summary>
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            //filter the items source of the ListView.
            if (gridVarmi == true)
            {
                if (this.filterText.Text != null)
                {
                    this.listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanResult?.Where(this.SearchFilter_G).ToList();
                }
                else
                {
                    this.listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanResult;
                }
            }
            else
            {
                if (this.filterText.Text != null)
                {
                    this.listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanResult?.Where(this.SearchFilter_B).ToList();
                }
                else
                {
                    this.listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanResult;
                }

            }

        }
        #region Filter Function


        // Custom filter for ListView
        bool SearchFilter_G(object obj)
        {
            JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan trackInfo = obj as JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan;
            /*
             * true - Data will visible in the list.
             *
             * false - Data will not visible in the list.
             */
            if (!(string.IsNullOrEmpty(this.filterText.Text)
                || trackInfo.StokAdı.IndexOf(this.filterText.Text, StringComparison.CurrentCultureIgnoreCase) >= 0
                || trackInfo.StokKodu.IndexOf(this.filterText.Text, StringComparison.CurrentCultureIgnoreCase) >= 0))
                return false;

            return true;
        }

        // Custom filter for ListView
        bool SearchFilter_B(object obj)
        {
            // Same rule as SearchFilter_G, but it tests AnaGrupAdı and AltGrupAdı instead of the
            // stock fields.
            JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan trackInfo = obj as JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan;
            /*
             * true - Data will visible in the list.
             *
             * false - Data will not visible in the list.
             */
            if (!(string.IsNullOrEmpty(this.filterText.Text)
                || trackInfo.AnaGrupAdı.IndexOf(this.filterText.Text, StringComparison.CurrentCultureIgnoreCase) >= 0
                || trackInfo.AltGrupAdı.IndexOf(this.filterText.Text, StringComparison.CurrentCultureIgnoreCase) >= 0))
                return false;
            return true;
        }



        #endregion




        private void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Each tap pushes a new HizliErisim page.
            Navigation.PushAsync(new DranoTor.HizliErisim());
        }


        #region Veri
        /// <summary>
        /// Holds rows only while a fetch runs. FetchAsync1 appends to it, and BtnGetir's
        /// continuation copies it and then clears it, so it is empty between fetches.
        /// </summary>
        public List<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan> satisMiktarinaGoreEnCokSatilans { get; set; } = new List<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan>();
        #endregion

        #region Post Methodları
        async Task<List<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan>> FetchAsync1()
        {
            var databaseModel = _dbList[0];
            // Server address, database and SQL login come from SecureStorage keys, not from the
            // entries on this page.
            var ip = await SecureStorage.GetAsync("IP");
            var vtv = await SecureStorage.GetAsync("Database");
            var kullay = await SecureStorage.GetAsync("Username");
            var kullas = await SecureStorage.GetAsync("Userpassword");

            // Blank group entries become "", so both SQL parameters always get a string value.
            var anaGrup = EntryAnaGrup.Text ?? "";
            var altGrup = EntryAltGrup.Text ?? "";
            // Dates go into the SQL text as eight-digit yyyyMMdd numbers, while the group names
            // travel as parameters.
            var datepicker1 = PickerBaslama.Date.ToString("yyyyMMdd");
            var datepicker2 = PickerBitis.Date.ToString("yyyyMMdd");

            String sqlstring;
            sqlstring = "EXEC [dbo].[MB_SYRERIO_SQLVelviRen_SystemPatron_SatisMiktarinaGoreEnCokSatilan_WS] @AnaGrupAdi = @AnaGrupAdi, @AltGrupAdi = @AltGrupAdi, @TarihBas = " + datepicker1 + ", @TarihBit = " + datepicker2 + "";

            string connectionString = @"Data Source = " + ip + "; Initial Catalog = " + vtv + "; Connect Timeout = 999999999; User ID = " + kullay + "; Password = " + kullas + "; Trusted_Connection = False;";
            System.Data.SqlClient.SqlConnection cnn = new System.Data.SqlClient.SqlConnection(connectionString);
            await cnn.OpenAsync();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sqlstring, cnn);
            cmd.Parameters.AddWithValue("@AnaGrupAdi", anaGrup);
            cmd.Parameters.AddWithValue("@AltGrupAdi", altGrup);
            // CommandTimeout is in seconds, so a slow procedure may run for a long time before the
            // command gives up.
            cmd.CommandTimeout = 10000;
            System.Data.SqlClient.SqlDataReader reader = cmd.ExecuteReader();

            while (reader.Read())
                satisMiktarinaGoreEnCokSatilans.Add(new JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan
                {
                    StokKodu = reader.GetValue(0).ToString(),
                    StokAdı = reader.GetValue(1).ToString(),
                    AnaGrupAdı = reader.GetValue(2).ToString(),
                    AltGrupAdı = reader.GetValue(3).ToString(),
                    SatışFiyatı = Convert.ToDouble(reader.GetValue(4)).ToString("N2"),
                    ToplamSatışMiktarı = Convert.ToDouble(reader.GetValue(5)).ToString("N2"),
                    ToplamSatışDeğeri = Convert.ToDouble(reader.GetValue(6)).ToString("N2"),


                });




            cnn.Close();
            // Returns the shared gathering list itself, not a copy; BtnGetir reads that field
            // instead of the returned value.
            return satisMiktarinaGoreEnCokSatilans;
        }
        #endregion




        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            DataTemplate template = listView.ItemTemplate;
            // The item template is taken off while loading and put back in the continuation.
            listView.ItemTemplate = null;
            try
            {
                UserDialogs.Instance.ShowLoading("Lütfen Bekleyin");

                var fetchTask = FetchAsync1();
                // The continuation runs when the task ends, successful or not. On a fault it shows
                // the message but still goes on, publishing whatever rows were gathered before the
                // failure, possibly none. Errors inside FetchAsync1 land in the task, not in the
                // catch below.
                fetchTask.GetAwaiter().OnCompleted(() =>
                {
                    if (fetchTask.IsFaulted)
                        DisplayAlert("Mesaj", "Sunucu / Veritabanı Seçili Değil / Bulunamadı", "Tamam");
                    SatisMiktarinaGoreEnCokSatilanResult = satisMiktarinaGoreEnCokSatilans.ToList();
                    listView.ItemsSource = SatisMiktarinaGoreEnCokSatilanResult;
                    listView.ItemTemplate = template;
                    UserDialogs.Instance.HideLoading();
                    // Cleared last, after the copy, so the next fetch starts empty.
                    satisMiktarinaGoreEnCokSatilans.Clear();
                });

            }
            catch (Exception hata)
            {
                DisplayAlert("Mesaj", "Sunucu / Veritabanı Seçili Değil / Bulunamadı", "Tamam");
                UserDialogs.Instance.HideLoading();
            }

        }

        private async void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            // Empty strings here act the same in FetchAsync1 as untouched null entries, because of
            // its ?? "".
            EntryAnaGrup.Text = "";
            EntryAltGrup.Text = "";
        }

        private async void AnaGrupAdıTapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();

            // Sorts whatever the list currently shows, so a filtered view stays filtered. Sorting
            // is ascending only, so a second tap changes nothing. Loading the result anew or
            // typing in the filter brings back fetch order.
            listView.ItemsSource = listView.ItemsSource?.Cast<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan>().OrderBy(x => x.AnaGrupAdı).ToList();

            UserDialogs.Instance.HideLoading();
        }
        private async void SatışFiyatıTapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();

            // The numeric columns are sorted as formatted text, not as numbers: "10.00" comes
            // before "9.00" because '1' sorts before '9'. The same holds for the two total columns
            // below.
            listView.ItemsSource = listView.ItemsSource?.Cast<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan>().OrderBy(x => x.SatışFiyatı).ToList();

            UserDialogs.Instance.HideLoading();
        }
        private async void AltGrupAdıTapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();

            listView.ItemsSource = listView.ItemsSource?.Cast<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan>().OrderBy(x => x.AltGrupAdı).ToList();

            UserDialogs.Instance.HideLoading();
        }
        private async void ToplamSatışMiktarıTapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();

            listView.ItemsSource = listView.ItemsSource?.Cast<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan>().OrderBy(x => x.ToplamSatışMiktarı).ToList();

            UserDialogs.Instance.HideLoading();
        }
        private async void ToplamSatışDeğeriTapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();

            listView.ItemsSource = listView.ItemsSource?.Cast<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan>().OrderBy(x => x.ToplamSatışDeğeri).ToList();

            UserDialogs.Instance.HideLoading();
        }
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();

            listView.ItemsSource = listView.ItemsSource?.Cast<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan>().OrderBy(x => x.StokKodu).ToList();

            UserDialogs.Instance.HideLoading();
        }
        private async void StokAdıTapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();

            listView.ItemsSource = listView.ItemsSource?.Cast<JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan>().OrderBy(x => x.StokAdı).ToList();

            UserDialogs.Instance.HideLoading();
        }
    }
}
