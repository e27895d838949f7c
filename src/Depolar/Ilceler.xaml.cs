/*
 * Shows the districts of one province code and lets the user pick one. When the page is built, and
 * when the all button is pressed, it reads the first stored Ayar record and builds a request
 * address from its host, port and login fields. It downloads a JSON list, keeps only the entries
 * whose IlKodu matches the code given to the constructor, and binds them to the list view. The
 * search box filters that kept list by code or name. Tapping an entry writes its code and name
 * into the first Ayar record, saves it and closes the page.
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

namespace DranoTor.Depolar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Ilceler : ContentPage
    {
        /// <summary>
        /// Holds the province-filtered download. It stays null until the first request finishes,
        /// and FilterItem shows it as it is in that case.
        /// </summary>
        List<IlceListesi> IlceListesi;
        public static string sayfa_adi = "Ilceler";
        public static string gelen_sayfa_adi = "";
        public static string personel_adi = "";
        public static string personel_soyadi = "";
        public static string personel_kodu = "";
        public static ArrayList gelen_veriler = new ArrayList();
        string ilkodu = "";
        public Ilceler(string _ilkodu)
        {
            ilkodu = _ilkodu;
            InitializeComponent();
            Gelen_Degerler();
            BtnCik.Clicked += BtnCik_Clicked;
            BtnTum.Clicked += BtnTum_Clicked;
            InitSearch();
        }

        private void BtnTum_Clicked(object sender, EventArgs e)
        {
            // Clearing the source first leaves the list empty until the new download binds its
            // result.
            Liste_Ilceler.ItemsSource = null;
            Gelen_Degerler();
        }

        private void BtnCik_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private async void Liste_Ilceler_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            IlceListesi tiklanan = e.Item as IlceListesi;
            List<Ayar> a = await App.Database.VerileriGetirAsync();
            // Only the first stored record is read and updated, and First throws if there are
            // none.
            Ayar ayar = await App.Database.IDileGetirAsync(a.First().ID);

            ayar.Ilce_Kodu = tiklanan.Kodu;
            ayar.Ilce_Adi = tiklanan.Adi;

            await App.Database.KaydetAsync(ayar);
            await Navigation.PopAsync();
        }
        async void Gelen_Degerler()
        {
            try
            {
                List<Ayar> a = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The host and port are passed through Sifrele.DBTdecrypt before use, while the
                // login name and password go into the query string as stored.
                var uri = "http://" + Sifrele.DBTdecrypt(a.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(a.First().Port) + "/api/EkoYeni/IlceListesi/?user=" + a.First().login_kul_adi + "&sifre=" + a.First().login_sifre;

                var content = await client.GetStringAsync(uri);

                IlceListesi = JsonConvert.DeserializeObject<List<IlceListesi>>(content);
                // Plain string equality is used, so a code matches only if it has the same case
                // and padding.
                IlceListesi = IlceListesi.Where(x => x.IlKodu == ilkodu).ToList();
                Liste_Ilceler.ItemsSource = IlceListesi;
            }
            catch { }
        }

        private void InitSearch()
        {
            Stok_search.TextChanged += (s, e) => FilterItem(Stok_search.Text);

            Stok_search.SearchButtonPressed += (s, e) =>
            {
                FilterItem(Stok_search.Text);
            };
        }

        private void FilterItem(string filter)
        {
            Liste_Ilceler.ItemsSource = IlceListesi;
            Liste_Ilceler.BeginRefresh();

            if (string.IsNullOrWhiteSpace(filter) || IlceListesi == null)
            {
                Liste_Ilceler.ItemsSource = IlceListesi;
            }
            else
            {
                // Both sides are lowered, so the filter "ab" matches a Kodu "AB01" or an Adi
                // containing "Ab".
                Liste_Ilceler.ItemsSource = IlceListesi.Where(x => x.Kodu.ToLower().Contains(filter.ToLower()) || x.Adi.ToLower().Contains(filter.ToLower()));
            }

            Liste_Ilceler.EndRefresh();

        }
    }
}
