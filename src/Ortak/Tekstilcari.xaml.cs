/*
 * Shows a list of records fetched from a web API and lets the user pick one. The host and port are
 * decrypted from the first locally stored settings row, and the login name and password go into
 * the query string. Search text filters the loaded list by name as it changes. Tapping a row
 * copies its code, name, phone and balance into static fields and closes the page, so those values
 * stay readable after it is gone.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tekstilcari : ContentPage
    {
        /// <summary>
        /// These fields are static, so a selection made here outlives this page instance.
        /// </summary>
        public static string cari_bakiye = "";
        public static  string cari_kodu = "";
        public static string cari_adi = "";
        public static string cari_telefon = "";
        public static string sayfa_adi = "Cariler";
        public static string gelen_sayfa_adi = "";
        public static ArrayList gelen_veriler=new ArrayList();
        public List<VeriModel> veriler;
        public Tekstilcari()
        {
            InitializeComponent();
            GetVeriler();
            InitSearch();
        }

        /// <summary>
        /// Copies the tapped row's values, clears gelen_sayfa_adi, and then pops back to the
        /// previous page.
        /// </summary>
        private async void Liste_bilgi_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var linedata=e.Item as VeriModel;
            cari_kodu = linedata.CARIKODU;
            cari_adi = linedata.CARIADI;
            cari_telefon = linedata.CARITELEFON;
            cari_bakiye = linedata.BAKIYE;
            gelen_sayfa_adi = "";
            await Navigation.PopAsync();

        }
        private void InitSearch()
        {
            Sb_search.TextChanged += (s, e) =>
            {
                FilterItem(Sb_search.Text);
            };
            Sb_search.SearchButtonPressed += (s, e) =>
            {
                FilterItem(Sb_search.Text);
            };
        }
        /// <summary>
        /// Empty or whitespace text restores the full list. Otherwise the match is a
        /// case-insensitive substring test on CARIADI, so "ka" matches "Kaya".
        /// </summary>
        private void FilterItem(string filter)
        {
            liste_bilgi.BeginRefresh();
            if (string.IsNullOrWhiteSpace(filter))
            {
                liste_bilgi.ItemsSource = veriler;
            }
            else
            {
                liste_bilgi.ItemsSource = veriler?.Where(x => x.CARIADI.ToLower().Contains(filter.ToLower()));
            }
            liste_bilgi.EndRefresh();
        }
        /// <summary>
        /// This runs as async void from the constructor, so the list fills after the page is built.
        /// Any failure, including an empty settings table, shows the exception message in an alert.
        /// </summary>
        private async void GetVeriler()
        {
            try
            {
                List<Ayar> ayar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string inputda = await client.GetStringAsync
                ("http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) +
                "/api/EkoYeni/CariListele/?&user=" + Uri.EscapeDataString(ayar.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(ayar.First().login_sifre ?? ""));
                // Searching before this line completes leaves veriler null, which gives the list a
                // null source.
                veriler = JsonConvert.DeserializeObject<List<VeriModel>>(inputda);
                liste_bilgi.ItemsSource = veriler;
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }
    }
}
