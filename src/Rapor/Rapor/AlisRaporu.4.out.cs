/*
 * Loads a report of documents into a Syncfusion data grid and lets the user filter, browse and
 * open them. A pull-to-refresh posts a request with command "AlisRaporu" and the date options to
 * the "ConnRoute" service. It then turns the JSON reply into a list of ModelR and rebuilds the
 * grid columns for it. In custom-date mode it also colours column headers from stored settings and
 * fills a second, top grid from one visible row. Radio buttons reset the date pickers and collapse
 * the detail area. Selecting a row opens a modal detail page for that document. The `header` field
 * is kept between refreshes, and its ListSecimi value picks the list mode.
 */
using DranoTor.Helpers;
using DranoTor.Helpers.Resx;
using DranoTor.ModelsR;
using DranoTor.Rapor.Templates;
using DranoTor.Releses;
using DranoTor.Syncfusion.XForms.DataGrid;
using DranoTor.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlisRaporu : ContentPage
    {
        /// <summary>
        /// InitializeComponent must run first so the named XAML elements exist. The page then binds
        /// to a view model that supplies the row-height handler.
        /// </summary>
        public AlisRaporu()
        {
            InitializeComponent();
            BindingContext = new AlisRaporuViewModel();
        }

        /// <summary>
        /// Created on the first refresh and kept afterwards. Its ListSecimi is sent as "LS", and
        /// the value "3" turns on the custom date range and header colouring.
        /// </summary>
        ModelR header;

        /// <summary>
        /// Reassigns the predicate on every filter change. RefreshFilter then re-evaluates every
        /// record against it, and RefreshRows redraws the rows that remain.
        /// </summary>
        private async void SfDataGrid_FilterChanged(object sender, global::Syncfusion.SfDataGrid.XForms.FilterChangedEventArgs e)
        {
            var dataGrid = (global::Syncfusion.SfDataGrid.XForms.SfDataGrid)sender;
            dataGrid.View.Filter = FilterRecords;
            dataGrid.View.RefreshFilter();
            dataGrid.RefreshRows();
        }

        /// <summary>
        /// Combines three text filters with AND. A record stays visible only if all three helper
        /// calls return true, so a row matching EvrakNo but failing the CariAdi filter is hidden.
        /// </summary>
        private bool FilterRecords(object obj)
        {
            bool isReturn = true;

            DataGridFilterHelper helper = new DataGridFilterHelper();
                isReturn &= helper.FilterRecordsString("EvrakNo", sfEvrakNo, obj);
                isReturn &= helper.FilterRecordsString("CariKodu", sfCariKodu, obj);
                isReturn &= helper.FilterRecordsString("CariAdi", sfCariAdi, obj);
            return isReturn;
        }

        /// <summary>
        /// A deselection has no added items and returns early. Otherwise the first selected row's
        /// document number and customer code go into the detail request. The modal push is not
        /// awaited, so the handler returns before the page appears.
        /// </summary>
        private void SfDataGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
                return;
            ModelR detay = e.AddedItems[0] as ModelR;

            EvrakEylemleriR deneme = new EvrakEylemleriR
            {
                TableName = "AlisFaturasi",
                Id = detay.EvrakNo,
                EvrakTipi = "1",
                Show_Detay = "Rapor",
                Sefi = null,
                CariKodu = detay.CariKodu,
                TableLink = "https://routes.example:25446/ReportService.svc/GetDetailsByCustomer"
            };
            var popup = new EvrakDetayKontrol(deneme);
            Navigation.PushModalAsync(popup);
        }

        /// <summary>
        /// Runs rdButtons first, then collapses the detail pane and shows every toolbar child whose
        /// StyleId is "mainLayout". Every named element is null-checked, so missing elements are
        /// skipped. The final line always leaves IsRefreshing false, even after rdAllList set it to
        /// true.
        /// </summary>
        private void WeekMonthCheck(object sender, CheckedChangedEventArgs e)
        {
            rdButtons(sender);
            if (YarimBosluk != null)
                YarimBosluk.Height = new GridLength(0);
            if (On_Up != null)
                On_Up.IsVisible = false;
            if (On_Up_Border != null)
                On_Up_Border.IsVisible = false;
            if (On_Image_Or_Label != null)
                On_Image_Or_Label.IsVisible = false;
            if (EvrakDetayTab != null)
                EvrakDetayTab.IsVisible = false;
            if (Detay_Max_Button != null)
                Detay_Max_Button.HeightRequest = 0;
            foreach (View view in TooBar.Children)
            {
                if (view.StyleId == "mainLayout")
                    view.IsVisible = true;
            }
            refreshSf.IsRefreshing = false;
        }
        /// <summary>
        /// Compares the sender by reference against five radio buttons. Every branch hides both
        /// date pickers, checks sfCariDun and collapses OzelTarih; they differ only in the
        /// IsRefreshing value. Any other sender changes nothing.
        /// </summary>
        private void rdButtons(object sender)
        {
            if (sender == rdAllList)
            {
                if (bitisTarihi != null)
                    bitisTarihi.IsVisible = false;
                if (baslangicTarihi != null)
                    baslangicTarihi.IsVisible = false;
                if (sfCariDun != null)
                    sfCariDun.IsChecked = true;
                if (OzelTarih != null)
                    OzelTarih.HeightRequest = 0;
                refreshSf.IsRefreshing = true;
            }
            else if (sender == sfButtonThisMonth)
            {
                if (bitisTarihi != null)
                    bitisTarihi.IsVisible = false;
                if (baslangicTarihi != null)
                    baslangicTarihi.IsVisible = false;
                if (sfCariDun != null)
                    sfCariDun.IsChecked = true;
                if (OzelTarih != null)
                    OzelTarih.HeightRequest = 0;
                refreshSf.IsRefreshing = false;
            }
            else if (sender == sfButtonLastWeek)
            {
                if (bitisTarihi != null)
                    bitisTarihi.IsVisible = false;
                if (baslangicTarihi != null)
                    baslangicTarihi.IsVisible = false;
                if (sfCariDun != null)
                    sfCariDun.IsChecked = true;
                if (OzelTarih != null)
                    OzelTarih.HeightRequest = 0;
                refreshSf.IsRefreshing = false;
            }
            else if (sender == sfButtonLastMonth)
            {
                if (bitisTarihi != null)
                    bitisTarihi.IsVisible = false;
                if (baslangicTarihi != null)
                    baslangicTarihi.IsVisible = false;
                if (sfCariDun != null)
                    sfCariDun.IsChecked = true;
                if (OzelTarih != null)
                    OzelTarih.HeightRequest = 0;
                refreshSf.IsRefreshing = false;
            }
            else if (sender == sfButtonThisWeek)
            {
                if (bitisTarihi != null)
                    bitisTarihi.IsVisible = false;
                if (baslangicTarihi != null)
                    baslangicTarihi.IsVisible = false;
                if (sfCariDun != null)
                    sfCariDun.IsChecked = true;
                if (OzelTarih != null)
                    OzelTarih.HeightRequest = 0;
                refreshSf.IsRefreshing = false;
            }
        }

        #region Kontrol Altı
        /// <summary>
        /// HeaderNullYap runs at both the start and the end of the refresh. The spinner is set on
        /// before the request and cleared on every exit path.
        /// </summary>
        public async void Header_PullToRefreshCommand(object sender, EventArgs e)
        {
            await HeaderNullYap();
            NativeReferans.Kensel();
            refreshSf.IsRefreshing = true;
            if (header == null)
                header = new ModelR();

            Depolama kullanici;

            // When BaglantiYonetimi is "0" the user comes from KullaniciYonetimi, otherwise from
            // KullaniciYonetimiStaticTek. The first entry is used.
            if (App.BaglantiYonetimi == "0")
                kullanici = (await App.KullaniciYonetimi.Liste()).FirstOrDefault();
            else
                kullanici = (await App.KullaniciYonetimiStaticTek.Liste()).FirstOrDefault();
            // The ExpandoObject serves as a key/value request body. TryAdd adds each key once and
            // ignores any repeat of a key.
            System.Dynamic.ExpandoObject values = new System.Dynamic.ExpandoObject();
            values.TryAdd("Command", "AlisRaporu");
            values.TryAdd("AnaFirma", kullanici.AnaFirma);
            values.TryAdd("EvrakTipi", "1");
            values.TryAdd("Browser1", "1");
            values.TryAdd("LS", header.ListSecimi);
            if (header.ListSecimi == "3")
            {
                string tarihilk = DateTime.Now.ToString("yyyy-MM-dd");
                string tarihson = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                // The picked dates are sent unchanged if the start is today or the end is
                // tomorrow. In every other case the range is widened by a day on each side, so
                // start S and end E are sent as S−1 and E+1.
                if (baslangicTarihi.Date.ToString("yyyy-MM-dd") == tarihilk || bitisTarihi.Date.ToString("yyyy-MM-dd") == tarihson)
                {
                    values.TryAdd("BaslangıcTarihi", baslangicTarihi.Date.ToString("yyyy-MM-dd"));
                    values.TryAdd("BitisTarihi", bitisTarihi.Date.ToString("yyyy-MM-dd"));
                }
                else
                {
                    values.TryAdd("BaslangıcTarihi", baslangicTarihi.Date.AddDays(-1).ToString("yyyy-MM-dd"));
                    values.TryAdd("BitisTarihi", bitisTarihi.Date.AddDays(1).ToString("yyyy-MM-dd"));
                }
            }
            // On a failed request the spinner stops and the grid keeps its previous contents.
            var result = await Requester.Post("ConnRoute", values, null, false);
            if (!result.IsSuccess)
            {
                refreshSf.IsRefreshing = false;
                return;
            }
            Temizleme();
            ObservableCollection<ModelR> evrakList = JsonConvert.DeserializeObject<ObservableCollection<ModelR>>(result.Response);
            sfDataGrid.ItemsSource = evrakList;
            // The top grid is emptied here; it is refilled only in custom-date mode further down.
            sfDataGrid_Top.ItemsSource = null;

            // An empty reply clears the columns, so the grid shows no stale headers.
            if (!evrakList.Any())
            {
                sfDataGrid.Columns.Clear();
                refreshSf.IsRefreshing = false;
                return;
            }
            if (evrakList.Count > 0)
            {
                Temizle();
                // Columns are generated from ModelR and replace the existing set, so each refresh
                // starts from a fresh layout.
                var columns = new DataGridColumnCreator<ModelR>(Environment.OSVersion.Version).GetRequestedColumns(sfDataGrid);
                sfDataGrid.Columns.Clear();
                foreach (var item in columns)
                    sfDataGrid.Columns.Add(item);
            }

            Dil();

            // Auto-fit caches are reset after the new rows, the new columns and Dil, so widths are
            // measured against the current content.
            ColumnSizer.ResetAutoFitCaches(evrakList, sfDataGrid, sfDataGrid.Columns);

            if (header.ListSecimi == "3")
            {

                List<Depolama> renk = new List<Depolama>();
                // The "Renkler" entries are read off the UI thread. A header is coloured when an
                // entry's DefaultKey equals MappingName + "/" + HeaderText; for example, column
                // "CariAdi" with header "Name" needs key "CariAdi/Name", and its DefaultValue is
                // read as a hex colour. Columns with empty header text are skipped.
                await Task.Factory.StartNew(() => renk = App.DepolamaYonetimi.GetProperty("Renkler"));
                foreach (var item in sfDataGrid.Columns)
                {
                    if (String.IsNullOrEmpty(item.HeaderText))
                        continue;
                    if (!renk.Any(x => x.DefaultKey == item.MappingName + "/" + item.HeaderText))
                        continue;
                    item.HeaderStyle = new DataGridColumnHeaderStyle() { BackgroundColor = Color.FromHex(renk.FirstOrDefault(x => x.DefaultKey == item.MappingName + "/" + item.HeaderText).DefaultValue) };
                }
                sfDataGrid_Top.ItemsSource = null;
                // Yields to the UI loop once before VisibleRows is indexed for the top grid.
                await Task.Delay(1);
                var indexOfCell3 = new DataGridVisibleRowsSource().GetIndexOfCell(1, 4);
                sfDataGrid_Top.ItemsSource = sfDataGrid.VisibleRows[indexOfCell3];
            }
            if (RaporOnAyar != null) RaporOnAyar.WidthRequest = 50;
            if (LayOutTop != null) LayOutTop.HeightRequest = 50;
            if (RaporOnAyar != null) RaporOnAyar.IsVisible = true;
            refreshSf.IsRefreshing = false;
            await HeaderNullYap();
        }
        #endregion

        #region Sf Evrak Detay Açılması
        #region Evrak Detay
        /// <summary>
        /// Set by EvrakDetayTapped and used as a binding source for the detail labels.
        /// </summary>
        public ModelGonderilenEvraklarBirlesme DetaySelectedItem;
        public byte[] DetaySelectedImage;
        /// <summary>
        /// Acts only if the grid's selection is a ModelGonderilenEvraklarBirlesme with a non-empty
        /// Evrak_No. It then becomes the binding context of the page and of every Label in
        /// EvrakDetayTab, replacing the view model. Any exception is swallowed.
        /// </summary>
        void EvrakDetayTapped(object sender, EventArgs e)
        {
            try
            {
                var secili = sfDataGrid.SelectedItem;
                DetaySelectedItem = secili as ModelGonderilenEvraklarBirlesme;
                if (DetaySelectedItem != null && !String.IsNullOrEmpty(DetaySelectedItem.Evrak_No))
                {
                    foreach (var label in EvrakDetayTab.Children.OfType<Label>())
                    {
                        this.BindingContext = DetaySelectedItem;
                        label.BindingContext = DetaySelectedItem;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// A new formatter is built for each loaded row and given the fixed values 24 and 255.
        /// </summary>
        private void SfDataGrid_RowLoaded(object sender, RowLoadedEventArgs e)
        {
            DataGridTextColorFormatterR bgColFormatter = new DataGridTextColorFormatterR();
            bgColFormatter.RowLoaded(24, 255, e);
        }
        /// <summary>
        /// An end date before the start is pulled up to the start; an end on the 3rd with a start
        /// on the 5th becomes the 5th. fixedDate then copies the start date.
        /// </summary>
        private void bitisTarihi_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (bitisTarihi.Date < baslangicTarihi.Date)
                bitisTarihi.Date = baslangicTarihi.Date;
            fixedDate.Date = baslangicTarihi.Date;
        }

        /// <summary>
        /// Resets the three background colours and the overlay to white and empties both search
        /// boxes. Only headerSearch is used without a null check.
        /// </summary>
        private void Clearless_Refresh_OnClick(object sender, EventArgs e)
        {
            setBackColor(Color.White, Color.White, Color.White);
            if (opacity != null)
                opacity.BackgroundColor = Color.White;
            if (listviewSearch != null)
                listviewSearch.Text = "";
            headerSearch.Text = "";
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class AlisRaporuViewModel : LocalizationResourceManager
    {
        /// <summary>
        /// Row index 0 is the header row. On tablets the data rows are 80 high and the header 40;
        /// on other devices every row is 40.
        /// </summary>
        public void DataGrid_QueryRowHeight(object sender, global::Syncfusion.SfDataGrid.XForms.QueryRowHeightEventArgs e)
        {
            if (Device.Idiom == TargetIdiom.Tablet && e.RowIndex != 0)
                e.Height = 80;
            else
                e.Height = 40;
        }
    }
}
