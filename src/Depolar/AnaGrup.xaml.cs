/*
 * Loads a list of SprModell entries from a web API into Liste_AnaGrup and lets the user filter it
 * by name with Stok_search. Tapping an entry writes its name and code into the first stored Ayar
 * record and then closes the page. The constructor starts the load without awaiting it, so
 * AnaGrup_adlari stays null until the response arrives.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Depolar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnaGrup : ContentPage
    {
        public static string sayfa_adi = "AnaGrup";
        public static string gelen_sayfa_adi = "";
        public static string AnaGrup_adi = "";
        public static string AnaGrupId = "";

        /// <summary>
        /// Set only by Gelen_Degerler. It stays null if the request or deserialization throws,
        /// since the exception is caught there.
        /// </summary>
        List<SprModell> AnaGrup_adlari;

        public AnaGrup()
        {
            InitializeComponent();
            // Because Gelen_Degerler is async void, the constructor returns before the list is
            // filled.
            Gelen_Degerler();
            InitSearch();
        }

        async void Liste_AnaGrup_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            SprModell tiklanan = (SprModell)e.Item;

            List<Ayar> ayar = await App.Database.VerileriGetirAsync();
            // Reloads the first record by its ID, then updates that instance and saves it.
            Ayar ayar_kaydet = await App.Database.IDileGetirAsync(ayar.First().ID);
            ayar_kaydet.AnaGrupAdi = tiklanan.AnaGrupAdi;
            ayar_kaydet.AnaGrupKodu = tiklanan.AnaGrupKodu;
            ayar_kaydet.sayfa_adi = "AnaGrup2";


            await App.Database.KaydetAsync(ayar_kaydet);

            // The sayfa_adi checked here comes from the list read before the save, so it holds the
            // value stored before this tap. "Ayar" means the page was shown modally.
            if (ayar.First().sayfa_adi == "Ayar")
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                await Navigation.PopAsync();
            }
        }

        async void Gelen_Degerler()
        {
            List<Ayar> ayar = await App.Database.VerileriGetirAsync();
            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port pass through Sifrele.DBTdecrypt, while the user name and password
                // go into the query string as stored.
                var result = await httpClient.GetStringAsync("http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/AnaGrupListesi/?&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre);

                AnaGrup_adlari = JsonConvert.DeserializeObject<List<SprModell>>(result);
                Liste_AnaGrup.ItemsSource = AnaGrup_adlari;
            }
            catch (Exception)
            {

            }
        }

        void InitSearch()
        {
            Stok_search.TextChanged += (s, e) =>
            {
                FilterItem(Stok_search.Text);
            };

            Stok_search.SearchButtonPressed += (s, e) => {
                FilterItem(Stok_search.Text);
            };
        }

        void FilterItem(string filter)
        {
            Liste_AnaGrup.ItemsSource = AnaGrup_adlari;
            Liste_AnaGrup.BeginRefresh();
            // The match is a case-insensitive substring test, so "ab" matches "TABLA". Entries
            // with a null name are skipped, and a blank filter restores the full list.
            if (!string.IsNullOrWhiteSpace(filter) && AnaGrup_adlari != null)
                Liste_AnaGrup.ItemsSource = from i in AnaGrup_adlari
                                            where i.AnaGrupAdi != null && i.AnaGrupAdi.ToLower().Contains(filter.ToLower())
                                            select i;
            else
                Liste_AnaGrup.ItemsSource = AnaGrup_adlari;
            Liste_AnaGrup.EndRefresh();
        }
    }
}
