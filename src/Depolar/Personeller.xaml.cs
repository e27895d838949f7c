/*
 * Loads a staff list from a web API, shows it in a list the user can filter by name, and writes
 * the tapped person's code and name into the first locally stored record before returning to the
 * previous page. The constructor starts the first load, the all button reloads, and every search
 * keystroke filters the cached personel_adlari list. Load errors are swallowed, so a failed load
 * shows nothing new.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Depolar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Personeller : ContentPage
    {
        public static string sayfa_adi = "Personeller";
        public static string gelen_sayfa_adi = "";
        public static string personel_adi = "";
        public static string personel_soyadi = "";
        public static string personel_kodu = "";

        public static ArrayList gelen_veriler = new ArrayList();
        /// <summary>
        /// Full result of the last successful load; filtering always starts from it, and it stays
        /// null until a load succeeds.
        /// </summary>
        List<SprModell> personel_adlari;

        public Personeller()
        {       
            InitializeComponent();
            // Gelen_Degerler is async void, so the constructor finishes before the list arrives.
            Gelen_Degerler();

            BtnCik.Clicked += BtnCik_Clicked;
            BtnTum.Clicked += BtnTum_Clicked;
            InitSearch();
        }

        private void BtnTum_Clicked(object sender, EventArgs e)
        {
            // Clearing first leaves the list empty if the reload fails, even though
            // personel_adlari still holds the earlier data.
            Liste_Personeller.ItemsSource = null;
            Gelen_Degerler();
        }

        private void BtnCik_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private async void Liste_Personeller_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var tiklanan = e.Item as SprModell;

            var yer1 = await App.Database.VerileriGetirAsync();
            // The first stored record is fetched again by its ID so the saved copy gets the
            // selected staff fields.
            var yer2 = await App.Database.IDileGetirAsync(yer1.First().ID);

            yer2.Personel_Kodu = tiklanan.cari_per_kod;
            yer2.Personel_Adi = tiklanan.cari_per_adi;

            await App.Database.KaydetAsync(yer2);
            await Navigation.PopAsync();
        }

        private async void Gelen_Degerler()
        {
            try
            {
                var yer1 = await App.Database.VerileriGetirAsync();

                var istek = new HttpClient();
                istek.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string isim = "";
                // Host and port come from the first stored record through Sifrele.DBTdecrypt; isim
                // is sent empty, and name filtering is done locally in FilterItem.
                string gelen = await istek.GetStringAsync("http://" + Sifrele.DBTdecrypt(yer1.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(yer1.First().Port) + "/api/EkoYeni/PersonelListesi/" + "?isim=" + isim + "&user=" + yer1.First().login_kul_adi + "&sifre=" + yer1.First().login_sifre);
                personel_adlari = JsonConvert.DeserializeObject<List<SprModell>>(gelen);

               Liste_Personeller.ItemsSource = personel_adlari;
            }
            catch
            {
            }
        }

        void InitSearch()
        {
            Stok_search.TextChanged += (s, e) => {
                FilterItem(Stok_search.Text);
            };

            Stok_search.SearchButtonPressed += (s, e) => {
                FilterItem(Stok_search.Text);
            };
        }

        void FilterItem(string filter)
        {
            Liste_Personeller.ItemsSource = personel_adlari;
            Liste_Personeller.BeginRefresh();

            // An empty or whitespace filter, or no loaded data, shows the whole cached list.
            if (string.IsNullOrWhiteSpace(filter) || personel_adlari == null)
            {
                Liste_Personeller.ItemsSource = personel_adlari;
            }
            else
            {
                // Case-insensitive substring match that skips null names; filter "AL" matches
                // "Halil".
                Liste_Personeller.ItemsSource = personel_adlari.Where(x => x.cari_per_adi != null && x.cari_per_adi.ToLower().Contains(filter.ToLower()));
            }
         
            Liste_Personeller.EndRefresh();
        }
    }
}
