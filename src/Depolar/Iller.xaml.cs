/*
 * Shows a list of IlListesi records fetched as JSON from an HTTP endpoint, and lets the user pick
 * one. The host, port and login for the request come from the first stored settings record. Typing
 * in the search bar filters the loaded list by code or name. Tapping a row writes its Kodu and Adi
 * into that same stored record and closes the page.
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
    public partial class Iller : ContentPage
    {
        /// <summary>
        /// Full unfiltered result of the last successful load, and null until then; every filter
        /// starts from it.
        /// </summary>
        List<IlListesi> IlListesi;
        public static String sayfa_adi = "Iller", gelen_sayfa_adi = "";
        public static String personel_adi = "", personel_soyadi = "", personel_kodu = "";
        public static ArrayList gelen_veriler = new ArrayList();

        public Iller()
        {
            InitializeComponent();
            Gelen_Degerler();
            BtnCik.Clicked += BtnCik_Clicked;
            BtnTum.Clicked += BtnTum_Clicked;
            InitSearch();
        }
        private void BtnTum_Clicked(object sender, EventArgs e)
        {
            // Gelen_Degerler is async void and returns before the data arrives, so the list stays
            // empty until the reload finishes.
            Liste_Iller.ItemsSource = null;
            Gelen_Degerler();
        }
        private void BtnCik_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PopAsync();
        }
        private async void Liste_Iller_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            IlListesi tiklanan = e.Item as IlListesi;
            var dönenveri = await App.Database.VerileriGetirAsync();
            // Takes the first record from VerileriGetirAsync and reloads it by ID, so the save
            // updates that existing settings row.
            var dönenayar = await App.Database.IDileGetirAsync(dönenveri.First().ID);
            dönenayar.Il_Kodu = tiklanan.Kodu;
            dönenayar.Il_Adi = tiklanan.Adi;
            await App.Database.KaydetAsync(dönenayar);
            await Navigation.PopAsync();
        }
        private async void Gelen_Degerler()
        {
            // Any exception, such as no stored record, a failed request or bad JSON, is caught and
            // ignored, and the list keeps its current source.
            try
            {
                var veri = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored values passed through Sifrele.DBTdecrypt; the user name
                // and password are URL-escaped, and null becomes an empty string.
                var url = ""
                    + "http://" + Sifrele.DBTdecrypt(veri.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veri.First().Port)
                    + "/api/EkoYeni/IlListesi/?user=" + Uri.EscapeDataString(veri.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(veri.First().login_sifre ?? "");
                var dönendeğer = await client.GetStringAsync(url);
                IlListesi = JsonConvert.DeserializeObject<List<IlListesi>>(dönendeğer);
                Liste_Iller.ItemsSource = IlListesi;
            }
            catch
            {
            }
        }
        private void InitSearch()
        {
            Stok_search.TextChanged += (s, e) => {
                FilterItem(Stok_search.Text);
            };

            Stok_search.SearchButtonPressed += (s, e) => {
                FilterItem(Stok_search.Text);
            };
        }
        private void FilterItem(String filter)
        {
            // Starts from the full list, so each query is matched against all items and not
            // against the previous filter result.
            Liste_Iller.ItemsSource = IlListesi;
            Liste_Iller.BeginRefresh();
            if (string.IsNullOrWhiteSpace(filter))
            {
                Liste_Iller.ItemsSource = IlListesi;
            }
            else if (IlListesi != null)
            {
                // Matches a case-insensitive substring in either Kodu or Adi, with null fields
                // counted as empty; if nothing has loaded yet, the source stays null.
                Liste_Iller.ItemsSource = IlListesi.Where(x => (x.Kodu ?? "").ToLower().Contains(filter.ToLower()) || (x.Adi ?? "").ToLower().Contains(filter.ToLower()));
            }
            Liste_Iller.EndRefresh();
        }
    }
}
