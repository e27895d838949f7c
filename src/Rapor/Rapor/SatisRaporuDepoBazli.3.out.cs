/*
 * Sets up a sales report page around the SfDataGrid1 grid. The constructor sets the date range to
 * run from the start of the current year to now. It also fills EntryDepo with a comma-separated
 * list of names, built from the local SQLite STOKLAR and DBTkullanici tables. The search box
 * searches the grid after a half-second delay. DataGridSummaryType sets the grid's headers,
 * widths, alignments and first sort. Each column's Tapped handler replaces the grid's sort with a
 * single descending sort on that column and puts ▼ on the column's header label.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class SatisRaporuDepoBazli : ContentPage
    {
        public SatisRaporuDepoBazli()
        {
            InitializeComponent();

            // The connection is opened on App.DatabasePath and closed when the using block ends.
            // Task.WaitAll below keeps the background query inside that lifetime, so the
            // connection is still open while the task reads from it.
            using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(App.DatabasePath))
            {
                // Joins "01.01." with the current year and parses the result in the current
                // culture. Because day and month are both 01, the result is 1 January of this year
                // whether the culture puts the day or the month first.
                PickerBaslama.Date = Convert.ToDateTime("01.01." + DateTime.Now.Year.ToString());
                // The end date starts at now, so the first range covers the current year up to
                // this moment.
                PickerBitis.Date = DateTime.Now;

                // The query and the list building run on a thread-pool task, but the constructor
                // waits for it below. The page is therefore not returned until EntryDepo has been
                // filled.
                Task EscSatisFaturaAy = Task.Factory.StartNew(() =>
                {
                    // Only the DISNO column is selected, so every other STOKLAR property on the
                    // returned objects keeps its default value.
                    IEnumerable<STOKLAR> DepoKodlari = db.Query<STOKLAR>("SELECT DISNO FROM STOKLAR");
                    foreach (var Depo in DepoKodlari)
                    {
                        // Codes in this excluded set, and empty codes, add nothing, except "5.00",
                        // which adds the fixed label EXPRESS. Any other code is looked up in
                        // DBTkullanici: the first row whose DORDEPO equals the code supplies the
                        // name.
                        if (Depo.DISNO != "4.00" && Depo.DISNO != "5.00"
                           && Depo.DISNO != "10.00" && Depo.DISNO != "11.00"
                            && Depo.DISNO != "13.00" && Depo.DISNO != "14.00"
                             && Depo.DISNO != "16.00" && Depo.DISNO != "18.00"
                              && Depo.DISNO != "20.00" && Depo.DISNO != "")
                        {
                            DBTkullanici User = db.Table<DBTkullanici>().Where(a => a.DORDEPO == Depo.DISNO).FirstOrDefault();
                            // Each name is followed by a comma. EntryDepo.Text starts out null and
                            // concatenation treats that as empty, so the codes for users X and Y
                            // give "X,Y,". If the same DISNO appears in several rows, the same
                            // name is added again.
                            EntryDepo.Text = EntryDepo.Text + User.AD + ",";
                        }
                        else if (Depo.DISNO == "5.00")
                        {
                            EntryDepo.Text = EntryDepo.Text + "EXPRESS" + ",";
                        }
                    }
                });

                // Blocks the constructor until the task ends. An exception thrown inside the task
                // shows up here as an AggregateException.
                Task.WaitAll(EscSatisFaturaAy);
            }
        }


        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Shows the HizliErisim view as a popup over this page and awaits the push.
            await this.Navigation.PushPopupAsync(new HizliErisim());
        }

        private async void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each change waits 500 ms and then searches with its own NewTextValue. Earlier waits
            // are not cancelled, so fast typing runs one search per change, and the last one uses
            // the latest text.
            await Task.Delay(500);
            SfDataGrid1.SearchHelper.Search(e.NewTextValue);
        }
        /// <summary>
        /// Sets up the grid in this order: an ascending sort on ToplamSatışMiktarı, header and row
        /// heights of 30, then header text, width and alignment for columns 0 to 12. The grid must
        /// already have at least 13 columns, or indexing Columns throws.
        /// </summary>
        private void DataGridSummaryType()
        {
            DataGridCurrencyUtilities Dgc = new DataGridCurrencyUtilities();
            // This sort is added after any sort descriptions the grid already has; it does not
            // replace them.
            SfDataGrid1.SortColumnDescriptions.Add(new SortColumnDescription
            {
                ColumnName = "ToplamSatışMiktarı",
                SortDirection = ListSortDirection.Ascending
            });

            SfDataGrid1.HeaderRowHeight = 30;
            SfDataGrid1.RowHeight = 30;

            // The header texts are set by position, so each index must match the order of the
            // grid's columns. Reordering the columns would put the wrong title on them.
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
            // These lines set columns 6 to 12 again and win over the earlier values. The final
            // alignment is End for columns 6 to 10 and for 12, and Center for 11.
            SfDataGrid1.Columns[6].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[7].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[8].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[9].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[10].TextAlignment = TextAlignment.End;
            SfDataGrid1.Columns[11].TextAlignment = TextAlignment.Center;
            SfDataGrid1.Columns[12].TextAlignment = TextAlignment.End;
        }

        /// <summary>
        /// Each Tapped handler clears every sort description and then adds one descending sort on
        /// its own column, so only the column tapped last is sorted. Tapping the same column again
        /// keeps it descending. Each handler sets only its own arrow label to ▼, and the other
        /// labels keep their text.
        /// </summary>
        private void StokKoduTapped(object sender, EventArgs e)
        {
            SfDataGrid1.SortColumnDescriptions.Clear();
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
