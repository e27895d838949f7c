/*
 * Shows a stock purchase report in a list that can be narrowed by typed text and reordered by
 * tapping grid column headers. The constructor attaches the text box handler and binds the full
 * collection ST_StokAlimDetayliRaporListesi. From then on, listView.ItemsSource switches between
 * that full collection and a filtered copy built fresh for each search. Column sorting rebuilds
 * the full collection itself in the new order and rebinds it, so later searches work on the sorted
 * order. One bool per column decides the direction of the next tap on that column, and the button
 * handler resets all of them before it opens a popup page.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class StokAlimDetayliRaporu : ContentPage
    {

        /// <summary>
        /// Ayarlamaa works with filterText and listView, so it has to run after
        /// InitializeComponent.
        /// </summary>
        public StokAlimDetayliRaporu()
        {
            InitializeComponent();
            Ayarlamaa();
        }
       
        /// <summary>
        /// Runs once per page instance, from the constructor. The loading indicator is shown and
        /// hidden inside this same synchronous call, so it stays up only while GridFiltre attaches
        /// the handler and Listele binds the list.
        /// </summary>
        void Ayarlamaa()
        {
            //her açılışta ilk başta çalışacak fonksiyon
            UserDialogs.Instance.ShowLoading(Classes.DilKategori.YukleniyorDegerNe().DegerAdi);
            GridFiltre();
            Listele();
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// Attaches a lambda to filterText.TextChanged. This runs once per page instance, so the
        /// page has one subscription. The handler picks what to show from the new text: a null
        /// value restores the full list, fewer than three characters also shows the full list, and
        /// three or more shows a filtered copy.
        /// </summary>
        void GridFiltre()
        {
            //filtrele
            filterText.TextChanged += (s, e) =>
            {
                if (e.NewTextValue == null)
                {
                    // A null value empties ST_StokAlimDetayliRaporEslesen, and Listele then
                    // rebinds the full, unfiltered collection.
                    ST_StokAlimDetayliRaporEslesen.Clear();
                    Listele();
                }
                else
                {
                   
                    // Length is checked before trimming. For example, 'ab ' has length 3 and
                    // passes, and Filter1 then receives 'ab'. Plain 'ab' shows the full list, so
                    // filtering only starts at the third character.
                    if (e.NewTextValue.ToString().Length >= 3)
                    {
                        Filter1(e.NewTextValue.ToString().Trim());
                        // Filter1 replaces ST_StokAlimDetayliRaporFiltrelenen with a new
                        // collection, so ItemsSource has to be reassigned here before the new
                        // result shows.
                        listView.ItemsSource = ST_StokAlimDetayliRaporFiltrelenen;
                    }
                    else
                    {
                        // Going back below three characters rebinds the full collection and drops
                        // the earlier filtered view.
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
            };

        }
        /// <summary>
        /// Binds the full collection in its current order, which is the last sorted order if a
        /// header sort has run.
        /// </summary>
        public void Listele()
        {
            listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
        }
        /// <summary>
        /// Builds a new collection of every row of the full list in which at least one listed field
        /// contains text as a substring; the full list itself is not changed. The id is matched
        /// through its string form, so a kay_master_id of 1234 matches '123' and also '234'.
        /// </summary>
        void Filter1(string text)
        {
            string TemizText = text;


            // && binds tighter than ||, so each null check guards only its own field; a null field
            // drops out of the chain without throwing. The ObservableCollection constructor
            // enumerates the Where at once, so the result is a snapshot that later changes to the
            // full list do not reach until the next search.
            ST_StokAlimDetayliRaporFiltrelenen = new ObservableCollection<ST_StokAlimDetayliRapor>(
                // arama süzgecini aç
                           ST_StokAlimDetayliRaporListesi.Where(i =>
                              i.kay_master_id.ToString().Contains(TemizText) ||
                              i.STKOD!=null &&  i.STKOD.ToLower().Contains(TemizText) ||
                              i.STADI != null && i.STADI.ToLower().Contains(TemizText) ||
                              i.STCINSI != null && i.STCINSI.ToLower().Contains(TemizText) ||
                              i.AGKOD != null && i.AGKOD.ToLower().Contains(TemizText) ||
                              i.KAY_USER != null && i.KAY_USER.ToLower().Contains(TemizText) ||
                              i.ANA_GRUP != null && i.ANA_GRUP.ToLower().Contains(TemizText) ||
                              i.AGADI != null && i.AGADI.Contains(TemizText) ||
                              i.ALKOD != null && i.ALKOD.Contains(TemizText) ||
                              i.ALT_GRUP != null && i.ALT_GRUP.ToLower().Contains(TemizText) ||
                              i.ALADI != null && i.ALADI.Contains(TemizText) ||
                              i.BIRIM != null && i.BIRIM.Contains(TemizText) ||
                              i.SATIS_FIYATI != null && i.SATIS_FIYATI.ToString().Contains(TemizText)
                               )
                          );


        }

        #region Tarihe göre Sorgulama
        /// <summary>
        /// Sets every column flag back to true, so the first header tap after this button sorts
        /// that column ascending. It then pushes StokAlimDetayliRaporSifreEkrani as a popup.
        /// </summary>
        void BtnGetir_Clicked(object sender, EventArgs e)
        {
            try
            {
                isAscendingStokKodu = true;
                isAscendingStokAdı = true;
                isAscendingCinsi = true;
                isAscendingAnaGrupKodu = true;
                isAscendingAnaGrupAdı = true;
                isAscendingAltGrupKodu = true;
                isAscendingAltGrupAdı = true;
                isAscendingTümDepolar = true;
                isAscendingBirim = true;
                isAscendingSatışFiyatı = true;
                isAscendingParaBirimi = true;
                // PushPopupAsync is not awaited, so the handler returns as soon as the push
                // starts. The catch sees only exceptions thrown before that call returns its task.
                StokAlimDetayliRaporSifreEkrani veriStokAlimDetayliRaporGetir = new StokAlimDetayliRaporSifreEkrani();
                Navigation.PushPopupAsync(veriStokAlimDetayliRaporGetir);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Handles the grid's request to sort a column by sorting the full collection here and
        /// rebinding it. The column is found by MappingName, compared case-sensitively with Equals.
        /// Each column has its own flag: true means this tap sorts ascending and sets the flag to
        /// false, so the next tap on that column sorts descending and sets it back to true. Other
        /// columns' flags are left alone. A mapping name not listed here leaves the collection as
        /// it is.
        /// </summary>
        void Grid_SortColumnsChanging(object sender, Syncfusion.SfDataGrid.XForms.GridSortColumnsChangingEventArgs e)
        {
            
            // Any exception, such as a sort key that cannot be converted, ends in the empty catch,
            // and the collection and the binding keep their previous state.
            try
            {
                if (e.Column.MappingName.Equals("STOK_KODU"))
                {
                    if (isAscendingStokKodu)
                    {
                        e.SortDirection = ListSortDirection.Ascending;
                        // The flag flips before the sort runs. If Convert.ToInt32 then throws on a
                        // non-numeric STKOD, the flag and e.SortDirection have already changed,
                        // while the collection has not.
                        isAscendingStokKodu = false;

                        // Codes are ordered as integers, not as text. For example, '9', '10',
                        // '100' come out in that order ascending, where string order would give
                        // '10', '100', '9'. A null STKOD converts to 0. The result replaces
                        // ST_StokAlimDetayliRaporListesi itself, so later searches and Listele use
                        // this order.
                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>(ST_StokAlimDetayliRaporListesi.OrderBy(x => Convert.ToInt32(x.STKOD)));
                        // Binding the full collection replaces any filtered view on screen, even
                        // though the filter box keeps its text.
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingStokKodu = true;

                        // Uses the same integer key as the ascending branch, so the same
                        // conversion rules apply in reverse order.
                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>(ST_StokAlimDetayliRaporListesi.OrderByDescending(x => Convert.ToInt32(x.STKOD)));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
                else if (e.Column.MappingName.Equals("CINSI"))
                {
                    if (isAscendingCinsi)
                    {
                        e.SortDirection = ListSortDirection.Ascending;
                        isAscendingCinsi = false;

                        // Text columns use OrderBy's default string comparer; null values come
                        // first when ascending and last when descending.
                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderBy(x => x.STCINSI));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingCinsi = true;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderByDescending(x => x.STCINSI));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
                else if (e.Column.MappingName.Equals("ANA_GRUP_KODU"))
                {
                    if (isAscendingAnaGrupKodu)
                    {
                        e.SortDirection = ListSortDirection.Ascending;
                        isAscendingAnaGrupKodu = false;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderBy(x => x.AGKOD));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingAnaGrupKodu = true;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderByDescending(x => x.AGKOD));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
                else if (e.Column.MappingName.Equals("ANA_GRUP_ADI"))
                {
                    if (isAscendingAnaGrupAdı)
                    {
                        e.SortDirection = ListSortDirection.Ascending;
                        isAscendingAnaGrupAdı = false;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderBy(x => x.AGADI));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingAnaGrupAdı = true;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderByDescending(x => x.AGADI));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
                else if (e.Column.MappingName.Equals("ALT_GRUP_KODU"))
                {
                    if (isAscendingAltGrupKodu)
                    {
                        e.SortDirection = ListSortDirection.Ascending;
                        isAscendingAltGrupKodu = false;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderBy(x => x.ALKOD));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingAltGrupKodu = true;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderByDescending(x => x.ALKOD));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;

                    }
                }
                else if (e.Column.MappingName.Equals("ALT_GRUP_ADI"))
                {
                    if (isAscendingAltGrupAdı)
                    {
                        e.SortDirection = ListSortDirection.Ascending;
                        isAscendingAltGrupAdı = false;

                        // Same toggle as the other text columns, keyed on ALADI.
                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>(ST_StokAlimDetayliRaporListesi.OrderBy(x => x.ALADI));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingAltGrupAdı = true;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderByDescending(x => x.ALADI));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
                else if (e.Column.MappingName.Equals("STOK_ADI"))
                {
                    if (isAscendingStokAdı)
                    {

                        e.SortDirection = ListSortDirection.Ascending;
                        isAscendingStokAdı = false;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderBy(x => x.STADI));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingStokAdı = true;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderByDescending(x => x.STADI));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
                else if (e.Column.MappingName.Equals("TUM_DEPOLAR"))
                {
                    if (isAscendingTümDepolar)
                    {
                        e.SortDirection = ListSortDirection.Ascending;
                        isAscendingTümDepolar = false;

                        // Sorts by TUM_DEPOLAR, a field that Filter1 does not search.
                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderBy(x => x.TUM_DEPOLAR));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingTümDepolar = true;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderByDescending(x => x.TUM_DEPOLAR));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
                else if (e.Column.MappingName.Equals("BIRIM"))
                {
                    if (isAscendingBirim)
                    {
                        e.SortDirection = ListSortDirection.Ascending;
                        isAscendingBirim = false;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderBy(x => x.BIRIM));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingBirim = true;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderByDescending(x => x.BIRIM));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
                else if (e.Column.MappingName.Equals("SATIS_FIYATI"))
                {
                    if (isAscendingSatışFiyatı)
                    {
                        e.SortDirection = ListSortDirection.Ascending;
                        isAscendingSatışFiyatı = false;

                        // Prices are converted to decimal to get a numeric order.
                        // Convert.ToDecimal turns a null value into 0, so rows without a price
                        // sort together with zero prices.
                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderBy(x => Convert.ToDecimal(x.SATIS_FIYATI)));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingSatışFiyatı = true;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderByDescending(x => Convert.ToDecimal(x.SATIS_FIYATI)));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
                else if (e.Column.MappingName.Equals("ANA_PARA_BIRIMI"))
                {
                    if (isAscendingParaBirimi)
                    {
                        e.SortDirection = ListSortDirection.Ascending;
                        isAscendingParaBirimi = false;

                        // ANA_PARA_BIRIMI values have to convert to integers here. A value that
                        // cannot be converted throws and ends in the empty catch, leaving the
                        // order unchanged.
                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderBy(x => Convert.ToInt32(x.ANA_PARA_BIRIMI)));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                    else
                    {
                        e.SortDirection = ListSortDirection.Descending;
                        isAscendingParaBirimi = true;

                        ST_StokAlimDetayliRaporListesi = new ObservableCollection<ST_StokAlimDetayliRapor>
                            (ST_StokAlimDetayliRaporListesi.OrderByDescending(x => Convert.ToInt32(x.ANA_PARA_BIRIMI)));
                        listView.ItemsSource = ST_StokAlimDetayliRaporListesi;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion



        #region Page metotları
        /// <summary>
        /// Only calls the base implementation; the TextChanged subscription made in GridFiltre
        /// stays attached while the page is hidden.
        /// </summary>
        protected override void OnDisappearing()
        {

            base.OnDisappearing();
        }

        #endregion

    }
}
