/*
 * Code-behind for a report page that lists DepoBazliSatisRaporuModel rows in listView, lets the
 * user open a warehouse picker or clear the warehouse choice, and shows a quick-access icon. Each
 * column header tap re-sorts the full row list by one property, using that column's own direction
 * flag, and puts the sorted copy into listView. The clear button resets both the page fields and
 * the depoID/depoAdi stored in the first local settings record, so the stored copy matches the
 * page. The quick-access icon is set from the master page's list at construction and again
 * whenever its tap handler runs.
 */
using DranoTor.Modull;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisRaporuDepoBazli : ContentPage
    {
        /// <summary>
        /// Selected warehouse ID; null means no warehouse is chosen. It is public, and the clear
        /// button resets it to null along with the stored settings.
        /// </summary>
        public int? depoID;
        bool isRowEven = false;
        SearchBar searchBar;
        /// <summary>
        /// Unsorted source rows. The sort handlers never reorder this list; each builds a new
        /// sorted list from it, so every sort starts from this order and ties keep it, since
        /// OrderBy is stable.
        /// </summary>
        public List<DepoBazliSatisRaporuModel> DepoBazliSatisRaporuModelListesi = new List<DepoBazliSatisRaporuModel>();
        public SatisRaporuDepoBazli()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnDepo.Clicked += BtnDepo_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            // SetHizliErisim is async void, so the constructor does not wait for it; the icon
            // changes only after the master page returns its list.
            SetHizliErisim("");
        }

        private async void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            depoID = null;
            EntryDepo.Text = "";
            // First throws InvalidOperationException when the settings table is empty, so at least
            // one settings row must exist before this button is used.
            var Ayar = await App.Database.VerileriGetirAsync();
            // The row is reloaded by ID, its warehouse fields are blanked and it is saved, so the
            // persisted choice is cleared along with depoID and EntryDepo.
            var Ayarlar = await App.Database.IDileGetirAsync(Ayar.First().ID);
            Ayarlar.depoID = null;
            Ayarlar.depoAdi = "";
            await App.Database.KaydetAsync(Ayarlar);
        }

        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns while navigation is still running.
            Navigation.PushAsync(new Depolar.Depos());
        }

        async void StokKoduTapped(object sender, EventArgs e)
        {
            // The column's flag picks the direction and is then flipped, so repeated taps
            // alternate. Example: codes B, A, C show as A, B, C on an ascending tap and as C, B, A
            // on the next. Flags are separate per column, so tapping another column does not reset
            // this one.
            if (isAscendingStokKodu)
            {
                // ToList makes a new list, so ItemsSource holds a snapshot; rows added to
                // DepoBazliSatisRaporuModelListesi later appear only after another assignment.
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }

            isAscendingStokKodu = !isAscendingStokKodu;
        }

        async void StokAdıTapped(object sender, EventArgs e)
        {

            if (isAscendingStokAdı)
            {
                // With the default comparer, null keys come first when ascending and last when
                // descending.
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }

            isAscendingStokAdı = !isAscendingStokAdı;
        }

        async void AnaGrupKoduTapped(object sender, EventArgs e)
        {

            if (isAscendingAnaGrupKodu)
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.AnaGrupKodu).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.AnaGrupKodu).ToList();
            }

            isAscendingAnaGrupKodu = !isAscendingAnaGrupKodu;
        }

        async void AnaGrupAdıTapped(object sender, EventArgs e)
        {

            if (isAscendingAnaGrupAdı)
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.AnaGrupAdı).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.AnaGrupAdı).ToList();
            }

            isAscendingAnaGrupAdı = !isAscendingAnaGrupAdı;
        }

        async void AltGrupKoduTapped(object sender, EventArgs e)
        {

            if (isAscendingAltGrupKodu)
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.AltGrupKodu).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.AltGrupKodu).ToList();
            }

            isAscendingAltGrupKodu = !isAscendingAltGrupKodu;
        }

        async void AltGrupAdıTapped(object sender, EventArgs e)
        {

            if (isAscendingAltGrupAdı)
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.AltGrupAdı).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.AltGrupAdı).ToList();
            }

            isAscendingAltGrupAdı = !isAscendingAltGrupAdı;
        }

        async void SatışFiyatıTapped(object sender, EventArgs e)
        {

            if (isAscendingSatışFiyatı)
            {
                // Keys are compared with the default comparer for the property's type, so numeric
                // fields sort by value rather than by text.
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.SatışFiyatı).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.SatışFiyatı).ToList();
            }

            isAscendingSatışFiyatı = !isAscendingSatışFiyatı;
        }

        async void ParaBirimiTapped(object sender, EventArgs e)
        {

            if (isAscendingParaBirimi)
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.ParaBirimi).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.ParaBirimi).ToList();
            }

            isAscendingParaBirimi = !isAscendingParaBirimi;
        }

        async void ToplamSatışMiktarıTapped(object sender, EventArgs e)
        {

            if (isAscendingToplamSatışMiktarı)
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.ToplamSatışMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.ToplamSatışMiktarı).ToList();
            }

            isAscendingToplamSatışMiktarı = !isAscendingToplamSatışMiktarı;
        }

        async void ToplamSatışTutarıTapped(object sender, EventArgs e)
        {

            if (isAscendingToplamSatışTutarı)
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.ToplamSatışTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.ToplamSatışTutarı).ToList();
            }

            isAscendingToplamSatışTutarı = !isAscendingToplamSatışTutarı;
        }

        async void BirimTapped(object sender, EventArgs e)
        {

            if (isAscendingBirim)
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.Birim).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.Birim).ToList();
            }

            isAscendingBirim = !isAscendingBirim;
        }


        /// <summary>
        /// Same toggle pattern, keyed on Depo1SatışMiktarı here and on Depo1SatışTutarı in the next
        /// handler.
        /// </summary>
        async void Depo1SatışMiktarıTapped(object sender, EventArgs e)
        {

            if (isAscendingDepo1SatışMiktarı)
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.Depo1SatışMiktarı).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.Depo1SatışMiktarı).ToList();
            }

            isAscendingDepo1SatışMiktarı = !isAscendingDepo1SatışMiktarı;
        }

        async void Depo1SatışTutarıTapped(object sender, EventArgs e)
        {

            if (isAscendingDepo1SatışTutarı)
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderBy(x => x.Depo1SatışTutarı).ToList();
            }
            else
            {
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi.OrderByDescending(x => x.Depo1SatışTutarı).ToList();
            }

            isAscendingDepo1SatışTutarı = !isAscendingDepo1SatışTutarı;
        }

        #region Hızlı Erişim 
        /// <summary>
        /// Passes the page's enum name so the server toggles this screen's quick-access entry; the
        /// constructor passes an empty string, which only reads the list.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // The same enum name that SetHizliErisim compares against, so the icon reflects the
            // entry's state after the call.
            SetHizliErisim(DranoTor.Enums.SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The bottom modal page must be a MasterPage.MasterDetail; otherwise the as-cast gives
            // null and the next line throws NullReferenceException.
            MasterPage.MasterDetail masterPage = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail;
            var snc = await masterPage.HizliErisimGetir(_SAYFALAR);
            // FirstOrDefault gives the matching page name or null, so a non-null control means
            // this page is in the returned quick-access list.
            var control = snc.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli.ToString()).FirstOrDefault();
            if (control != null)
            {
                // ClassId is set together with the image, so the filled or empty state can also be
                // read as a string.
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }
        #endregion

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            // The handler only forwards to Getir without arguments, so any warehouse filter used
            // comes from state, not from this handler.
            Getir();
        }
    }
}
