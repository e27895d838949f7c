/*
 * Lets the user pick an expense entry from a list fetched from a server and writes the choice into
 * the first stored settings record. On construction, Gelen_Degerler reads that record to build the
 * request, downloads the JSON list and binds it to Liste_Masraf, and the search box then filters
 * that cached list by name. Tapping an item copies its name and code into the record, sets its
 * sayfa_adi to "Masraf2", saves it and closes the page.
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
    public partial class Masraf : ContentPage
    {
        public static string sayfa_adi = "Masraf";
        public static string gelen_sayfa_adi = "";
        public static string Masraf_adi = "";
        public static string MasrafId = "";
        List<SprModell> Masraf_adlari;
        public Masraf()
        {
            InitializeComponent();
            Gelen_Degerler();
            // Gelen_Degerler is async void, so search handlers are attached before the list
            // arrives and may run while Masraf_adlari is still null.
            InitSearch();
        }
        private async void Liste_Masraf_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var tiklanan = e.Item as SprModell;
            var liste = await App.Database.VerileriGetirAsync();
            var secilen_Sube = await App.Database.IDileGetirAsync(liste.First().ID);
            secilen_Sube.MasrafAdi = tiklanan.MasrafAdi;
            secilen_Sube.MasrafKodu = tiklanan.MasrafKodu;
            secilen_Sube.sayfa_adi = "Masraf2";
            await App.Database.KaydetAsync(secilen_Sube);
            // Reads sayfa_adi from the list fetched before the save: "Ayar" closes with
            // PopModalAsync, any other value with PopAsync.
            if (liste.First().sayfa_adi == "Ayar")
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
            var Ayarlar = await App.Database.VerileriGetirAsync();
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encoded and decoded with DBTdecrypt, while user and
                // password are sent as query parameters.
                string ComApi = $"http://{Sifrele.DBTdecrypt(Ayarlar.First().VeriTabaniYolu)}:{Sifrele.DBTdecrypt(Ayarlar.First().Port)}/api/EkoYeni/MasrafListesi/?&user={Ayarlar.First().login_kul_adi}&sifre={Ayarlar.First().login_sifre}";
                string dizi_jsonString = await client.GetStringAsync(ComApi);
                // The full list is kept so each filter starts from all entries, not from the
                // previous filtered result.
                Masraf_adlari = JsonConvert.DeserializeObject<List<SprModell>>(dizi_jsonString);
                Liste_Masraf.ItemsSource = Masraf_adlari;
            }
            catch { }
        }
        private void InitSearch()
        {
            Stok_search.TextChanged += (s, e) =>
            {
                FilterItem(Stok_search.Text);
            };
            Stok_search.SearchButtonPressed += (s, e) =>
            {
                FilterItem(Stok_search.Text);
            };
        }
        private void FilterItem(string filter)
        {
            Liste_Masraf.ItemsSource = Masraf_adlari;
            Liste_Masraf.BeginRefresh();

            // Also covers searches made before the download finishes or after it fails, when the
            // list is null.
            if (string.IsNullOrWhiteSpace(filter) || Masraf_adlari == null)
            {
                Liste_Masraf.ItemsSource = Masraf_adlari;
            }
            else
            {
                // Case-insensitive substring match, e.g. filter "YAK" matches "yakit".
                Liste_Masraf.ItemsSource = Masraf_adlari.Where(x => x.MasrafAdi.ToLower().Contains(filter.ToLower()));
            }
            Liste_Masraf.EndRefresh();
        }
    }
}
