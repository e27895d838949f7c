/*
 * Loads customer groups from a remote API into a searchable list, and when one is tapped, stores
 * its name and code in the first local settings record before navigating back. The constructor
 * starts the load without awaiting it, so the search filter can run while the list is still null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using DranoTor.Modull;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DranoTor.Depolar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariGrup : ContentPage
    {
        List<CariGrupModel> CariGrup_adlari;
        public static string sayfa_adi = "CariGrup";
        public static string gelen_sayfa_adi = "";
        public static string CariGrup_adi = "";
        public static string CariGrupId = "";
        public CariGrup()
        {
            InitializeComponent();
            Gelen_Degerler();
            InitSearch();
        }
        async void Liste_CariGrup_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            CariGrupModel tiklanan = e.Item as CariGrupModel;

            List<Ayar> ayar_listesi = await App.Database.VerileriGetirAsync();
            // Reloads the first record by its ID, and that reloaded copy is the one saved.
            Ayar ayar = await App.Database.IDileGetirAsync(ayar_listesi.First().ID);
            ayar.CariGrupAdi = tiklanan.GrupAdi;
            ayar.CariGrupKodu = tiklanan.GrupKodu;
            ayar.sayfa_adi = "CariGrup2";
            await App.Database.KaydetAsync(ayar);

            // The back navigation depends on this record's sayfa_adi: "Ayar" closes a modal page,
            // and any other value pops the navigation stack.
            if (ayar_listesi.First().sayfa_adi== "Ayar")
            {
                await Navigation.PopModalAsync();
        }
            else
            {
                await Navigation.PopAsync();
            }
        }

        private async void Gelen_Degerler()
        {
            List<Ayar> ayar_listesi = await App.Database.VerileriGetirAsync();
            // Any failure in this block is swallowed, leaving CariGrup_adlari null and the list
            // empty. That includes an empty settings table, a network error or bad JSON.
            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are decrypted from the stored settings, while the user name and
                // password are appended to the query string as stored.
                string url = "http://" + Sifrele.DBTdecrypt(ayar_listesi.First().VeriTabaniYolu)+ ":" + Sifrele.DBTdecrypt(ayar_listesi.First().Port) + "/api/EkoYeni/CariGrupListesi/?" + "&user=" + ayar_listesi.First().login_kul_adi + "&sifre=" + ayar_listesi.First().login_sifre;
                var json = await httpClient.GetStringAsync(url);
                CariGrup_adlari = JsonConvert.DeserializeObject<List<CariGrupModel>>(json);
                Liste_CariGrup.ItemsSource = CariGrup_adlari;
            }
            catch
            {
            }
        }

        private void InitSearch()
        {
            // Both typing and the search button re-run the filter on the full list.
            Stok_search.TextChanged += (s, e) => { FilterItem(Stok_search.Text); };
            Stok_search.SearchButtonPressed += (s, e) => { FilterItem(Stok_search.Text); };
        }
        private void FilterItem(string filter)
        {
            Liste_CariGrup.ItemsSource = CariGrup_adlari;
            Liste_CariGrup.BeginRefresh();

            if (string.IsNullOrWhiteSpace(filter))
            {
                Liste_CariGrup.ItemsSource = CariGrup_adlari;
            }
            else if (CariGrup_adlari != null)
            {
                // This is a case-insensitive substring match on GrupAdi, so "ay" matches both
                // "Bayi" and "AYAR".
                Liste_CariGrup.ItemsSource = CariGrup_adlari.Where(x => (x.GrupAdi).ToLower().Contains(filter.ToLower()));
            }
            Liste_CariGrup.EndRefresh();
        }
    }
}
