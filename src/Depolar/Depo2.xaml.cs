/*
 * Shows a searchable list of depots fetched from a web API and saves the tapped one into the first
 * stored settings record before closing the page. The constructor starts the load without waiting
 * and wires the search bar. The filter works on the loaded list, so until the request succeeds a
 * search leaves the list empty. The tap handler saves the choice and then closes the page either
 * as a modal or from the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using DranoTor.Modull;
using System.Net.Http;

namespace DranoTor.Depolar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Depo2 : ContentPage
    {
        public static string sayfa_adi = "Depo";
        public static string gelen_sayfa_adi = "";
        public static string depo_adi = "";
        public static string depoId = "";
        List<SprModell> depo_adlari;
        public Depo2()
        {
            InitializeComponent();
            // Gelen_Degerler is async void, so the constructor returns before the list arrives.
            // Any error inside its try block, including an empty settings list, is caught and
            // ignored.
            Gelen_Degerler();
            InitSearch();
        }
        async private void Liste_Depo_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var tiklanan = e.Item as SprModell;
            //Ayar verileri getiriliyor
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            //Ayar verilerin İd sine göre işlem yapılıyor
            Ayar ayr = await App.Database.IDileGetirAsync(liste.First().ID);
            ayr.depoAdi2 = tiklanan.depoAdi;
            ayr.depoID2 = tiklanan.depoID;
            ayr.sayfa_adi = "Depo2";
            await App.Database.KaydetAsync(ayr);
            // When the first settings record names the Ayar page, this page is closed with
            // PopModalAsync; otherwise it is popped from the navigation stack.
            if (liste.First().sayfa_adi == "Ayar")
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
            //Ayar verileri getiriliyor
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            try
            {

                HttpClient Client = new HttpClient() { DefaultRequestHeaders = { { "User-Agent", "Mozilla" } } };
                // The host and port are decrypted from the first settings record, and the login
                // name and password are sent in the query string.
                string link = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/DepoListesi/?&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                string result = await Client.GetStringAsync(link);
                depo_adlari = JsonConvert.DeserializeObject<List<SprModell>>(result);
                Liste_Depo.ItemsSource = depo_adlari;
            }
            catch
            {

            }
        }
        void InitSearch()
        {
            Stok_search.TextChanged += (s, e) => FilterItem(Stok_search.Text);
            Stok_search.SearchButtonPressed += (s, e) => FilterItem(Stok_search.Text);
        }
        void FilterItem(string filter)
        {

            // The full list is restored first. A blank filter keeps it, while any other filter
            // keeps case-insensitive substring matches on depoAdi; for example, "ana" matches "Ana
            // Depo".
            Liste_Depo.ItemsSource = depo_adlari;
            Liste_Depo.BeginRefresh();

            if (string.IsNullOrWhiteSpace(filter))
            {
                Liste_Depo.ItemsSource = depo_adlari;
            }
            else if (depo_adlari != null)
            {
                Liste_Depo.ItemsSource = depo_adlari.Where(x => x.depoAdi.ToLower().Contains(filter.ToLower()));
            }
            Liste_Depo.EndRefresh();
        }
    }
}
