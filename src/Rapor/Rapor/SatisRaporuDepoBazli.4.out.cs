/*
 * Runs the report form. The constructor sets the start date to the first day of the previous
 * month. BtnGetir_Clicked posts the warehouse code and the date range to
 * WebSiparisler/raporSatisRaporu and binds the returned rows to listView. The clear button resets
 * the list, the filter, the warehouse and the start date. Filtering and each column's sort are
 * handed to Sorting, which gets the list view and, for sorts, that column's direction flag by
 * reference, so the flag keeps its state between taps. The quick-access handler shows or hides
 * border9.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class SatisRaporuDepoBazli : ContentPage
    {

        public SatisRaporuDepoBazli()
        {
            InitializeComponent();

            GetirTarih();
        }

        /// <summary>
        /// Takes the first day of the current month and steps back one month. In month 3 the start
        /// date becomes the 1st of month 2. In month 1, AddMonths rolls back to the 1st of month 12
        /// of the previous year. The end date is left as it is.
        /// </summary>
        public void GetirTarih()
        {
            var today = DateTime.Today;
            var month = new DateTime(today.Year, today.Month, 1);
            var first = month.AddMonths(-1);

            PickerBaslama.Date = first;
        }

        /// <summary>
        /// Burası Depo Seçimi yapıyor.
        /// </summary>
        public void BtnDepo_Clicked(object sender, EventArgs e)
        {
            // Passes EntryDepo and the click's sender and args to EntryNormalTextControl, using a
            // new SericiControl for each click.
            SericiControl sc = new SericiControl();
            sc.EntryNormalTextControl(EntryDepo, sender, e);
        }

        public async void BtnGetir_Clicked(object sender, EventArgs e)
        {
            // Both Connection checks must pass. If Control fails, an alert shows
            // ConnectionString.subeBaglantiYok. If only ConnectionControl(e) fails, this method
            // does nothing more.
            if (await Connection.Control())
            {
                if (Connection.ConnectionControl(e))
                {
                    try
                    {
                        #region Giriş Parametreleri

                        string giris_depo_kodu = EntryDepo.Text;
                        // An empty or null warehouse entry is sent as an empty string, never as
                        // null.
                        if (giris_depo_kodu == null || EntryDepo.Text == "")
                        {
                            giris_depo_kodu = "";
                        }

                        // Dates are sent as DateTime.ToString() text in the current culture, and
                        // that text includes the time.
                        string giris_baslangic_tarih = PickerBaslama.Date.ToString();
                        if (giris_baslangic_tarih == null || PickerBaslama.Date.ToString() == "")
                        {
                            giris_baslangic_tarih = "";
                        }

                        string giris_bitis_tarih = PickerBitis.Date.ToString();
                        if (giris_bitis_tarih == null || PickerBitis.Date.ToString() == "")
                        {
                            giris_bitis_tarih = "";
                        }

                        #endregion

                        var Degerler = new Dictionary<string, string>
                        {
                            {"giris_depo_kodu", giris_depo_kodu},
                            {"giris_baslangic_tarih", giris_baslangic_tarih},
                            {"giris_bitis_tarih", giris_bitis_tarih},
                        };

                        // Posts the three fields with the event args and true. If the result is
                        // null or islem is not "1", the list stays as it is and no message is
                        // shown.
                        var result = await Json.Post("WebSiparisler/raporSatisRaporu", Degerler, e, true);

                        if (result != null && result["islem"].ToString() == "1")
                        {
                            // Only a JArray under data fills the list, with each child token
                            // becoming one item. Any other shape shows the no-rows toast and keeps
                            // the current items.
                            if (result["data"] is JArray)
                            {
                                JArray json = (JArray)result["data"];
                                listView.ItemsSource = json.Children();
                            }
                            else
                            {
                                DependencyService.Get<IToast>().Show("Bu arama kriterlerine uygun satır bulunamadı..");
                            }

                            // When depo_kodu is an object, its subeKodu replaces the text the user
                            // typed in the warehouse entry.
                            if (result["depo_kodu"] is JObject)
                            {
                                JObject depo_kodu = (JObject)result["depo_kodu"];
                                EntryDepo.Text = depo_kodu["subeKodu"].ToString();
                            }
                            else
                            {
                                DependencyService.Get<IToast>().Show("Bu arama kriterlerine uygun box bulunamadı.");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the request or from reading the response is shown in
                        // an alert with its full ex.ToString() text.
                        await DisplayAlert("Dikkat", ex.ToString(), "Tamam");
                    }
                }
            }
            else
            {
                await DisplayAlert("Dikkat", ConnectionString.subeBaglantiYok, "Tamam");
            }
        }

        /// <summary>
        /// Clears the list, the filter and the warehouse entry, then resets the start date through
        /// GetirTarih. The end date keeps its current value.
        /// </summary>
        public void TemizleButton_Clicked(object sender, EventArgs e)
        {
            listView.ItemsSource = null;

            filterText.Text = null;

            EntryDepo.Text = null;
            GetirTarih();
        }

        /// <summary>
        /// HIZLI ERİŞİM İŞLEMLERİ BURADA
        /// </summary>
        public void HizliErisimImage(object sender, EventArgs e)
        {
            // Switches border9 between visible and hidden on each tap.
            if (border9.IsVisible == false)
            {
                border9.IsVisible = true;
            }
            else
            {
                border9.IsVisible = false;
            }
        }

        public void filterText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Filters listView again from filterText on every text change, with no delay.
            Sorting.Filtering(filterText, listView);
        }

        /// <summary>
        /// Sıralama Burada yapılıyor.
        /// </summary>
        public void OnSortClickedStokKodu(object sender, EventArgs e)
        {
            // Each sort handler passes its own flag by ref so that Sorting can read and update
            // that column's direction. The string argument is "ASC" for most columns and "DESC"
            // for ANAGRUP and ANAGRUPAD.
            Sorting.SortingControl(listView, "ASC", "STOKKODU", ref isAscendingStokKodu);
        }

        public void OnSortClickedStokAdı(object sender, EventArgs e)
        {
            Sorting.SortingControl(listView, "ASC", "STOKADI", ref isAscendingStokAdı);
        }

        public void OnSortClickedAnaGrupKodu(object sender, EventArgs e)
        {
            Sorting.SortingControl(listView, "DESC", "ANAGRUP", ref isAscendingAnaGrupKodu);
        }

        public void OnSortClickedAnaGrupAdı(object sender, EventArgs e)
        {
            Sorting.SortingControl(listView, "DESC", "ANAGRUPAD", ref isAscendingAnaGrupAdı);
        }

        public void OnSortClickedAltGrupKodu(object sender, EventArgs e)
        {
            Sorting.SortingControl(listView, "ASC", "ALTGRUP", ref isAscendingAltGrupKodu);
        }

        public void OnSortClickedAltGrupAdı(object sender, EventArgs e)
        {
            Sorting.SortingControl(listView, "ASC", "ALTGRUPAD", ref isAscendingAltGrupAdı);
        }

        public void OnSortClickedSatışFiyatı(object sender, EventArgs e)
        {
            // SATISFIYAT, TOPLAMSATIS, TOPLSATISTUTARI, DEPO1SATIS and DEPO1SATISTUTARI are sorted
            // through SortingNumberControl; the text columns use SortingControl.
            Sorting.SortingNumberControl(listView, "ASC", "SATISFIYAT", ref isAscendingSatışFiyatı);
        }

        public void OnSortClickedParaBirimi(object sender, EventArgs e)
        {
            Sorting.SortingControl(listView, "ASC", "PARABIRIM", ref isAscendingParaBirimi);
        }

        public void OnSortClickedToplamSatışMiktarı(object sender, EventArgs e)
        {
            Sorting.SortingNumberControl(listView, "ASC", "TOPLAMSATIS", ref isAscendingToplamSatışMiktarı);
        }

        public void OnSortClickedToplamSatışTutarı(object sender, EventArgs e)
        {
            Sorting.SortingNumberControl(listView, "ASC", "TOPLSATISTUTARI", ref isAscendingToplamSatışTutarı);
        }

        public void OnSortClickedBirim(object sender, EventArgs e)
        {
            Sorting.SortingControl(listView, "ASC", "BIRIM", ref isAscendingBirim);
        }

        public void OnSortClickedDepo1SatışMiktarı(object sender, EventArgs e)
        {
            Sorting.SortingNumberControl(listView, "ASC", "DEPO1SATIS", ref isAscendingDepo1SatışMiktarı);
        }

        public void OnSortClickedDepo1SatışTutarı(object sender, EventArgs e)
        {
            Sorting.SortingNumberControl(listView, "ASC", "DEPO1SATISTUTARI", ref isAscendingDepo1SatışTutarı);
        }
    }
}
