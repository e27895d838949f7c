/*
 * Runs a report page that lists sold items with cost, sale price, unit price, quantity, amount,
 * profit and margin columns, held in SatilanMalinKarlilikveMaliyetRaporuModelListesi and shown in
 * listView. The list keeps its loaded order. Each column-header tap binds a freshly sorted copy,
 * and the search bar binds a filtered copy or the full list, so sorting and filtering each start
 * from the whole list and replace one another. The warehouse choice lives both in depoID and in
 * the first Ayar settings row. OnAppearing reads it back on every visit, and the clear button
 * wipes both.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Newtonsoft.Json;
using DranoTor.Modull;
using Xamarin.Forms.Xaml;
using DranoTor.MasterPage;
using DranoTor.Enums;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatilanMalinKarlilikveMaliyetRaporu : ContentPage
    {
        #region Helpers
        /// <summary>
        /// Nullable warehouse key. It is loaded from the saved settings row on each appearance and
        /// set back to null by the clear button.
        /// </summary>
        public int? depoID = null;
        /// <summary>
        /// Alternating shade flag shared by every row as it appears. It is never reset between
        /// loads, so the first shade of a new list depends on how many rows appeared before.
        /// </summary>
        bool isRowEven;
        /// <summary>
        /// Holds the last search bar that raised a text change; the filter lambda reads its Text
        /// each time it runs.
        /// </summary>
        SearchBar searchBar;
        #endregion
        /// <summary>
        /// The full result set. The sort and filter handlers only read it and bind copies, so it
        /// stays the common source for both.
        /// </summary>
        public List<SatilanMalinKarlilikveMaliyetRaporuModel> SatilanMalinKarlilikveMaliyetRaporuModelListesi = new List<SatilanMalinKarlilikveMaliyetRaporuModel>();
        public SatilanMalinKarlilikveMaliyetRaporu()
        {
            InitializeComponent();
            this.BtnGetir.Clicked += BtnGetir_Clicked;
            this.BtnDepo.Clicked += BtnDepo_Clicked;
            this.BtnTemizle.Clicked += BtnTemizle_Clicked;
            // Sets the star's initial state when the page is built.
            this.SetHizliErisim("");
        }

        /// <summary>
        /// Clears the warehouse on screen and in the persisted first settings row, so the next
        /// OnAppearing does not restore it. This expects at least one Ayar row, because First
        /// throws on an empty list.
        /// </summary>
        private async void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            depoID = null;
            this.EntryDepo.Text = "";
            List<Ayar> list = await App.Database.VerileriGetirAsync();
            Ayar ayar = await App.Database.IDileGetirAsync(list.First().ID);
            ayar.depoID = null;
            ayar.depoAdi = "";
            await App.Database.KaydetAsync(ayar);
        }

        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            // The push is not awaited. When the warehouse page is popped, this page appears again
            // and OnAppearing reloads depoAdi and depoID from whatever the settings row then
            // holds.
            Navigation.PushAsync(new Depolar.Depos());
        }

        /// <summary>
        /// Every header handler follows this pattern. Its own flag picks ascending or descending,
        /// the sorted copy replaces ItemsSource, and the flag flips so the next tap on the same
        /// header reverses the order. Sorting starts from the full list, so any search filter
        /// currently applied is dropped.
        /// </summary>
        private async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            isAscendingStokKodu = !isAscendingStokKodu;
        }
        private async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = !isAscendingStokAdı;
        }
        private async void AlışFiyatıTapped(object sender, EventArgs e)
        {
            if (isAscendingAlışFiyatı)
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderBy(x => x.AlışFiyatı).ToList();
            }
            else
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderByDescending(x => x.AlışFiyatı).ToList();
            }
            isAscendingAlışFiyatı = !isAscendingAlışFiyatı;
        }
        private async void SatışFiyatıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışFiyatı)
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderBy(x => x.SatışFiyatı).ToList();
            }
            else
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderByDescending(x => x.SatışFiyatı).ToList();
            }
            isAscendingSatışFiyatı = !isAscendingSatışFiyatı;
        }
        /// <summary>
        /// Same toggle pattern, keyed on unit sale price; each column's flag is independent, so
        /// tapping another header does not reset this one.
        /// </summary>
        private async void SatışBirimFiyatıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışBirimFiyatı)
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderBy(x => x.SatışBirimFiyatı).ToList();
            }
            else
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderByDescending(x => x.SatışBirimFiyatı).ToList();
            }
            isAscendingSatışBirimFiyatı = !isAscendingSatışBirimFiyatı;
        }
        private async void SatışMiktarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışMiktarı)
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderBy(x => x.SatışMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderByDescending(x => x.SatışMiktarı).ToList();
            }
            isAscendingSatışMiktarı = !isAscendingSatışMiktarı;
        }
        private async void SatışTutarıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışTutarı)
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderBy(x => x.SatışTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderByDescending(x => x.SatışTutarı).ToList();
            }
            isAscendingSatışTutarı = !isAscendingSatışTutarı;
        }
        private async void ToplamKarTapped(object sender, EventArgs e)
        {
            if (isAscendingToplamKar)
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderBy(x => x.ToplamKar).ToList();
            }
            else
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderByDescending(x => x.ToplamKar).ToList();
            }
            isAscendingToplamKar = !isAscendingToplamKar;
        }
        /// <summary>
        /// Sorts by profit margin with its own toggle; as with the other columns, two taps in a row
        /// give opposite orders.
        /// </summary>
        private async void KarOranıTapped(object sender, EventArgs e)
        {
            if (isAscendingKarOranı)
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderBy(x => x.KarOranı).ToList();
            }
            else
            {
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi.OrderByDescending(x => x.KarOranı).ToList();
            }
            isAscendingKarOranı = !isAscendingKarOranı;
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's key to HizliErisimGetir and redraws the star from the entries it
            // returns.
            this.SetHizliErisim(SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {

            // Looks up the saved quick-access entries through the first modal page, which must be
            // a MasterDetail. The star shows DOLU only when this page's key is among the returned entries,
            // otherwise BOS.
            if ((from x in await (Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR) where x == SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu.ToString() select x).FirstOrDefault() != null)
            {
                this.HizliErisim.Source = "DOLU.png";
                this.HizliErisim.ClassId = "DOLU";
            }
            else
            {
                this.HizliErisim.Source = "BOS.png";
                this.HizliErisim.ClassId = "BOS";
            }
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            // Loading is handed to Getir; the sort, filter and row-shading handlers then work on
            // whatever it leaves in the list.
            Getir();
        }
        /// <summary>
        /// Rows are painted White or Azure in turn. Only views still at the default color are
        /// painted, so a recycled cell keeps its earlier shade, but the flag flips on every
        /// appearance either way. With the flag starting false, the first row to appear gets Azure
        /// and the second gets White.
        /// </summary>
        void Cell_OnAppearing(object sender, EventArgs e)
        {
            var viewCell = (ViewCell)sender;

            if (viewCell.View != null)
            {
                if (viewCell.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                    {
                        viewCell.View.BackgroundColor = Color.White;
                    }
                    else
                    {
                        viewCell.View.BackgroundColor = Color.Azure;
                    }
                }
            }
            isRowEven = !isRowEven;
        }
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // A sender that is not a SearchBar leaves searchBar null, and the handler then binds
            // the full list.
            searchBar = sender as SearchBar;

            if (listView.ItemsSource != null)
            {
                // This is a case-insensitive substring match on stock code or stock name. For
                // example, typing ab keeps a row whose code is XAB1. Clearing the text restores
                // the full, unsorted list.
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi
                        .Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) ||
                                    x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi;
                }
            }
            else
            {
                // When nothing is bound yet, any text change binds the full list without
                // filtering.
                listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi;
            }
        }
        /// <summary>
        /// Guards the one-time date default, so dates the user picked survive a trip to the
        /// warehouse page and back.
        /// </summary>
        bool tarihlerAyarlandi;
        /// <summary>
        /// Runs each time the page becomes visible, not only once. It restores the saved warehouse
        /// every time and sets the date range on the first time only.
        /// </summary>
        protected override async void OnAppearing()
        {
            Kontrol();
            base.OnAppearing();
            // Expects the settings table to hold at least one row, because First throws otherwise.
            List<Ayar> list = await App.Database.VerileriGetirAsync();
            this.EntryDepo.Text = list.First().depoAdi;
            this.depoID = list.First().depoID;
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                // Defaults the range to the past month up to today. AddMonths clamps the day, so
                // from the 31st of a month that follows a 30-day month it lands on the 30th.
                this.PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1);
                this.PickerBitis.Date = DateTime.Now.Date;
            }
        }
    }
}
