/*
 * Shows a salesperson sales-and-stock collection report for a chosen date range. The
 * three-argument constructor stores the range and starts GetData, which fetches JSON from the
 * service only when the network check passes and binds the parsed rows to listView. The field
 * holding the rows is shared by the text filter and the thirteen column sort handlers. Every sort
 * handler first overwrites that field with whatever listView currently shows, so filtering and
 * sorting build on each other. Each column keeps its own bool, which flips between ascending and
 * descending on every tap.
 */
using DranoTor.DataAccessLayer;
using DranoTor.Librarys.ModelClasses;
using DranoTor.Models;
using Plugin.Connectivity;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Librarys.ExportLibrarys;
using Syncfusion.Compression;
using Syncfusion.ListView.XForms.Control.Helpers;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using DranoTor.General;
using DranoTor.Librarys.DataObjects;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisveStokDetayliTahsilatRaporu : ContentPage
    {
        /// <summary>
        /// Parameterless constructor: it only builds the layout and never calls GetData, so the
        /// list stays empty and the date fields keep their default values.
        /// </summary>
        public SatisveStokDetayliTahsilatRaporu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Start of the report range; it is sent to the service as a day-month-year string in
        /// GetData.
        /// </summary>
        DateTime baslangıcTarihi;
        /// <summary>
        /// End of the report range, formatted the same way as the start date.
        /// </summary>
        DateTime bitisTarihi;
        bool sifirgoster;
        public void TapGestureRecognizer_Tapped_HizliErisim(Object sender, System.EventArgs e)
        {
            // Quick-access handling is handed to HizliErisimService, passing the page's
            // HizliErisim element and the value 1; what that call does is decided there.
            HizliErisimService hizliErisimService = new HizliErisimService();
            hizliErisimService.HizliErisimSistemStack(HizliErisim, 1);
        }

        /// <summary>
        /// Constructor used to open the report with parameters: the range must be stored before
        /// GetData runs, because GetData reads these fields when it builds the request.
        /// </summary>
        public SatisveStokDetayliTahsilatRaporu(DateTime baslangıcTarihi, DateTime bitisTarihi, bool sifirgoster)
        {
            InitializeComponent();
            this.baslangıcTarihi = baslangıcTarihi;
            this.bitisTarihi = bitisTarihi;
            this.sifirgoster = sifirgoster;

            // GetData is async void, so the constructor returns before any data arrives and the
            // list fills in later; exceptions thrown inside it are not caught here.
            GetData();
        }
        /// <summary>
        /// Row store behind the filter and the sort handlers. GetData replaces it, and every sort
        /// tap replaces it with a copy of the rows currently shown.
        /// </summary>
        public ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor> PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>();
        async void GetData()
        {
            // When the network check fails the method ends without a message and the list keeps
            // its current contents.
            var onlineData = await SyncManager.NetworkAccess();

            if (onlineData == true)
            {
                HttpClient client = new HttpClient();

                // The customer id, the Firebase id and both dates go into the query string with
                // zero-padded dd-MM-yyyy, so the fifth of March is sent as 05-03 followed by the
                // four-digit year. The HTTP status is not checked before the body is read.
                var response = await client.GetAsync(Sabitler.IpAdress + "Plasiyer_satisveStokDetayliTahsilatRapor/" + Settings.CustomerId + "?firebaseId=" + Settings.FirebaseId + "&baslangicTarihi=" + baslangıcTarihi.ToString("dd-MM-yyyy") + "&bitisTarihi=" + bitisTarihi.ToString("dd-MM-yyyy"));
                // This local holds the raw JSON text and hides the field of the same name, so
                // inside this method the field can only be reached through this.
                var PlasiyerSatisveStokDetayliTahsilatrapor = await response.Content.ReadAsStringAsync();

                // The model type is named in full because the local string above now owns the
                // short name.
                var rehberList = DranoTor.Librarys.ModelClasses.PlasiyerSatisveStokDetayliTahsilatrapor.FromJson(PlasiyerSatisveStokDetayliTahsilatrapor);

                // A null result or an empty list both count as "no records" and show the snackbar.
                // The previous list and field are left unchanged.
                if (rehberList == null || rehberList.Count == 0)
                {
                    NoRecord();
                }
                else
                {
                    // The list is bound before the field is updated; both end up pointing at the
                    // same collection.
                    listView.ItemsSource = rehberList;
                    this.PlasiyerSatisveStokDetayliTahsilatrapor = rehberList;
                }
            }
           
        }

        /// <summary>
        /// async void helper, so callers do not wait for the snackbar to finish.
        /// </summary>
        async void NoRecord()
        {
            await DataService.ShowSnackbar("Kayıt bulunamadı", Color.Black, Color.White);
        }
        /// <summary>
        /// Rows are filtered from the field, not from the full server result, so after a sort tap
        /// the filter only searches the rows that were visible at that moment.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The match ignores case by lowering both sides, and a null code or stock name simply
            // fails its half of the test. With empty text, Contains("") is true, so every row
            // whose code or name is non-null comes back.
            var PlasiyerSatisveStokDetayliTahsilatrapores = PlasiyerSatisveStokDetayliTahsilatrapor.Where(v =>
                  (v.PlasiyerKodu != null && v.PlasiyerKodu.ToLower().Contains(e.NewTextValue.ToLower())) ||
                   (v.StokAdi != null && v.StokAdi.ToLower().Contains(e.NewTextValue.ToLower())));

            // A lazy Where sequence is bound, and it is evaluated against the field as it stands
            // when the list enumerates it.
            this.listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapores;
        }

        /// <summary>
        /// One toggle per sortable column, numbered in the order of the handlers below. false means
        /// the next tap sorts ascending. The toggles are independent, so tapping another column
        /// does not reset this one.
        /// </summary>
        bool gesture1 = false; bool gesture2 = false; bool gesture3 = false;
        bool gesture4 = false; bool gesture5 = false; bool gesture6 = false;
        bool gesture7 = false; bool gesture8 = false; bool gesture9 = false;
        bool gesture10 = false; bool gesture11 = false; bool gesture12 = false; bool gesture13 = false;
        /// <summary>
        /// Each tap snapshots the currently displayed rows, which may be filtered or already
        /// sorted, into the field and then sorts that snapshot on the column. If the list has no
        /// source yet, the cast gives null and the ObservableCollection constructor throws.
        /// </summary>
        private void PlasiyerKoduTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            // First tap sorts ascending and sets the flag, second tap sorts descending and clears
            // it. With three codes B, A, C, the first tap shows A, B, C and the next tap shows C,
            // B, A.
            if (gesture1 == false)
            {
                // The bound value is a lazy OrderBy over the new snapshot; the next tap copies its
                // sorted order back into the field.
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.PlasiyerKodu);
                gesture1 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.PlasiyerKodu);
                gesture1 = false;
            }
        }
        /// <summary>
        /// Same snapshot-then-toggle pattern, keyed on salesperson name and using gesture2.
        /// </summary>
        private void PlasiyerAdıTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture2 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.PlasiyerAdi);
                gesture2 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.PlasiyerAdi);
                gesture2 = false;
            }
        }
        /// <summary>
        /// Same pattern on stock code with gesture3.
        /// </summary>
        private void StokKoduTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture3 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.StokKodu);
                gesture3 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.StokKodu);
                gesture3 = false;
            }
        }
        /// <summary>
        /// Same pattern on stock name with gesture4.
        /// </summary>
        private void StokAdıTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture4 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.StokAdi);
                gesture4 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.StokAdi);
                gesture4 = false;
            }
        }
        /// <summary>
        /// Same pattern on sales quantity with gesture5; the order follows the property's own
        /// comparison.
        /// </summary>
        private void SatışMiktarıTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture5 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.SatisMiktari);
                gesture5 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.SatisMiktari);
                gesture5 = false;
            }
        }
        /// <summary>
        /// Same pattern on sales amount with gesture6.
        /// </summary>
        private void SatışTutarıTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture6 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.SatisTutar);
                gesture6 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.SatisTutar);
                gesture6 = false;
            }
        }
        /// <summary>
        /// Same pattern on taxed sales amount with gesture7.
        /// </summary>
        private void SatışTutarıVergiliTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture7 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.SatisTutarVergili);
                gesture7 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.SatisTutarVergili);
                gesture7 = false;
            }
        }
        /// <summary>
        /// Same pattern on returned quantity with gesture8.
        /// </summary>
        private void SatışIadeMiktarıTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture8 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.SatisIadeMiktari);
                gesture8 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.SatisIadeMiktari);
                gesture8 = false;
            }
        }
        /// <summary>
        /// Same pattern on return amount with gesture9.
        /// </summary>
        private void SatışIadeTutarıTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture9 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.SatisIadeTutar);
                gesture9 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.SatisIadeTutar);
                gesture9 = false;
            }
        }
        /// <summary>
        /// Same pattern on taxed return amount with gesture10.
        /// </summary>
        private void SatışIadeTutarıVergiliTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture10 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.SatisIadeTutarVergili);
                gesture10 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.SatisIadeTutarVergili);
                gesture10 = false;
            }
        }
        /// <summary>
        /// Same pattern on net quantity with gesture11.
        /// </summary>
        private void SatışNetMiktarıTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture11 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.SatisNetMiktari);
                gesture11 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.SatisNetMiktari);
                gesture11 = false;
            }
        }
        /// <summary>
        /// Same pattern on net amount with gesture12.
        /// </summary>
        private void SatışNetTutarıTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture12 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.SatisNetTutar);
                gesture12 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.SatisNetTutar);
                gesture12 = false;
            }
        }
        /// <summary>
        /// Same pattern on taxed net amount with gesture13, the last toggle.
        /// </summary>
        private void SatışNetTutarıVergiliTapped(object sender, EventArgs e)
        {
            PlasiyerSatisveStokDetayliTahsilatrapor = new ObservableCollection<PlasiyerSatisveStokDetayliTahsilatrapor>((IEnumerable<PlasiyerSatisveStokDetayliTahsilatrapor>)listView.ItemsSource);
            if (gesture13 == false)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderBy(x => x.SatisNetTutarVergili);
                gesture13 = true;
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatrapor.OrderByDescending(x => x.SatisNetTutarVergili);
                gesture13 = false;
            }
        }

    }
}
