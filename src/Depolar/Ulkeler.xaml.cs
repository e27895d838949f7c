/*
 * Loads a country list from a web API, shows it in a searchable list, and stores the tapped
 * country in the app's settings. The server host, port and login come from the first stored
 * settings record. The download fills the UlkeListesi field. Search filters that field into the
 * list view. Tapping a row writes its code and name into that same settings record and then leaves
 * the page.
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
    public partial class Ulkeler : ContentPage
    {
        #region Tanımlamalar
        public static string sayfa_adi = "Ulkeler";
        public static string gelen_sayfa_adi = "";
        public static string personel_adi = "";
        public static string personel_soyadi = "";
        public static string personel_kodu = "";
        public static ArrayList gelen_veriler = new ArrayList();
        #endregion

        List<UlkeListesi> UlkeListesi;
        public Ulkeler()
        {
            InitializeComponent();
            
            // Gelen_Degerler is async void, so the constructor returns before the data arrives,
            // and searching before then finds UlkeListesi null.
            Gelen_Degerler();
            BtnCik.Clicked += BtnCik_Clicked;
            BtnTum.Clicked += BtnTum_Clicked;

            this.InitSearch();
        }

        private void BtnTum_Clicked(object sender, EventArgs e)
        {
            // Clearing the source first means the list stays empty until the new download
            // completes, then shows the full, unfiltered list.
            Liste_Ulkeler.ItemsSource = null;
            Gelen_Degerler();
        }

        private void BtnCik_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private async void Liste_Ulkeler_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var tiklanan = e.Item as UlkeListesi;

            List<Ayar> soru = await App.Database.VerileriGetirAsync();
            // Only the first settings record is changed: it is reloaded by its ID, the country
            // fields are overwritten, then it is saved.
            Ayar ayr = await App.Database.IDileGetirAsync(soru.First().ID);

            ayr.Ulke_Kodu = tiklanan.Kodu;                ayr.Ulke_Adi = tiklanan.Adi;

            await App.Database.KaydetAsync(ayr);
            await Navigation.PopAsync();
        }
        private async void Gelen_Degerler()
        {
            try
            {
                List<Ayar> soru = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are decrypted from the stored record; user name and password are
                // URL-escaped, with null sent as empty.
                string getirtpayi = @"http://" + Sifrele.DBTdecrypt(soru.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(soru.First().Port) + "/api/EkoYeni/UlkeListesi/?user=" + Uri.EscapeDataString(soru.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(soru.First().login_sifre ?? "");
                var uri = await client.GetStringAsync(getirtpayi);

                UlkeListesi = JsonConvert.DeserializeObject<List<UlkeListesi>>(uri);
                Liste_Ulkeler.ItemsSource = UlkeListesi;
            }
            catch
            {
            }
        }

        #region ListView Arama
        void InitSearch()
        {
            Stok_search.TextChanged += (s, e) => this.FilterItem(Stok_search.Text);
            Stok_search.SearchButtonPressed += (s, e) => this.FilterItem(Stok_search.Text);
        }

        private void FilterItem(string filter)
        {
            Liste_Ulkeler.ItemsSource = UlkeListesi;
            Liste_Ulkeler.BeginRefresh();

            // A blank filter, or no data yet, restores the full list.
            if (string.IsNullOrWhiteSpace(filter) || UlkeListesi == null)
            {
                Liste_Ulkeler.ItemsSource = UlkeListesi;
            }
            else
            {
                // Case-insensitive substring match on code or name: filter "tr" matches code "TR"
                // or any name containing "tr".
                Liste_Ulkeler.ItemsSource = UlkeListesi.Where(x => x.Kodu.ToLower().Contains(filter.ToLower()) || x.Adi.ToLower().Contains(filter.ToLower()));
            }
            Liste_Ulkeler.EndRefresh();
        }
        #endregion
    }
}
