/*
 * Shows a searchable list of items fetched from a web API. Tapping one writes its Kodu and Adi
 * into the first stored Ayar record and returns to the previous page. The constructor loads the
 * list through Gelen_Degerler, which takes the server host, port and login from the first Ayar
 * row, requests JSON, deserializes it into VergiDairesiListesi and binds that to the list view.
 * Searching filters the field in memory, so it has effect only after a load has finished, and the
 * all button reloads from the server.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Modull;

namespace DranoTor.Depolar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VergiDaireleri : ContentPage
    {
        #region Tanımlamalar
        /// <summary>
        /// Full, unfiltered result of the last successful load; null until then, and FilterItem
        /// always rebinds from it.
        /// </summary>
        List<Modull.VergiDairesiListesi> VergiDairesiListesi;
        public static string sayfa_adi = "VergiDaireleri";
        public static string gelen_sayfa_adi = "";
        public static string personel_adi = "";
        public static string personel_soyadi = "";
        public static string personel_kodu = "";
        public static ArrayList gelen_veriler = new ArrayList();
        #endregion Tanımlamalar
        public VergiDaireleri()
        {
            InitializeComponent();

            // Gelen_Degerler is async void, so the constructor returns before the data arrives and
            // the list fills later.
            Gelen_Degerler();

            BtnCik.Clicked += BtnCik_Clicked;
            BtnTum.Clicked += BtnTum_Clicked;

            InitSearch();
        }
        #region FONKSİYONLAR
        #region BUTON FONKSİYONLARI
        private void BtnTum_Clicked(object sender, EventArgs e)
        {
            // Clearing the binding first leaves the list empty while the reload runs, and empty if
            // it fails.
            Liste_VergiDaireleri.ItemsSource = null;
            Gelen_Degerler();
        }
        private void BtnCik_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private async void Liste_VergiDaireleri_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            VergiDairesiListesi tiklanan = e.Item as VergiDairesiListesi;
            List<Ayar> getirilen = await App.Database.VerileriGetirAsync();
            // Re-reads the first Ayar row by its ID so the save updates that single stored row.
            Ayar veri = await App.Database.IDileGetirAsync(getirilen.First().ID);

            veri.VergiDairesi_Kodu = tiklanan.Kodu;
            veri.VergiDairesi_Adi = tiklanan.Adi;
            await App.Database.KaydetAsync(veri);
            await Navigation.PopAsync();
        }
        #endregion BUTON FONKSİYONLARI
        #region SAYFA FONKSİYONLARI
        private async void Gelen_Degerler()
        {
            try
            {
                List<Ayar> getirilen = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted and go through Sifrele.DBTdecrypt, while user
                // and password are appended to the query string as stored.
                var uri = "http://" + Sifrele.DBTdecrypt(getirilen.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(getirilen.First().Port) + "/api/EkoYeni/VergiDairesiListesi/?user=" + getirilen.First().login_kul_adi + "&sifre=" + getirilen.First().login_sifre + "";
                var content = await client.GetStringAsync(uri);
                VergiDairesiListesi = JsonConvert.DeserializeObject<List<Modull.VergiDairesiListesi>>(content);
                Liste_VergiDaireleri.ItemsSource = VergiDairesiListesi;
            }
            catch
            {

            }
        }
        #endregion SAYFA FONKSİYONLARI
        #region ARAMA FONKSİYONU
        void InitSearch()
        {
            Stok_search.TextChanged += (s, e) => FilterItem(Stok_search.Text);
            Stok_search.SearchButtonPressed += (s, e) => FilterItem(Stok_search.Text);
        }
        void FilterItem(string filter)
        {
            Liste_VergiDaireleri.ItemsSource = VergiDairesiListesi;
            Liste_VergiDaireleri.BeginRefresh();
            // A blank filter restores the full list. Otherwise the match is a case-insensitive
            // substring test on Kodu or Adi, so "ab" matches a Kodu of "XAB1".
            if (string.IsNullOrWhiteSpace(filter))
                Liste_VergiDaireleri.ItemsSource = VergiDairesiListesi;
            else if (VergiDairesiListesi != null)
                Liste_VergiDaireleri.ItemsSource = VergiDairesiListesi.Where(x => x.Kodu.ToLower().Contains(filter.ToLower()) || x.Adi.ToLower().Contains(filter.ToLower()));
            Liste_VergiDaireleri.EndRefresh();
        }
        #endregion ARAMA FONKSİYONU
        #endregion FONKSİYONLAR
    }
}
