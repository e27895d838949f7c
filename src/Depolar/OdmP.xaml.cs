/*
 * Loads OdemePlani items from a web API into a list, filters them by name as the search text
 * changes, and stores the tapped item into the first saved Ayar record before closing the page.
 * The constructor starts the load and the reload button runs it again. The filter works on
 * OdemePlaniListesi, the last successfully loaded list, so it has nothing to show until a load
 * completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using DranoTor.Modull;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Depolar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OdmP : ContentPage
    {

        public static string sayfa_adi = "OdmP";
        public static string gelen_sayfa_adi = "";
        public static string OdmP_adi = "";
        public static string sor_kod = "";
        public static System.Collections.ArrayList gelen_veriler = new System.Collections.ArrayList();

        /// <summary>
        /// Null until the first successful load, since it is only assigned after the response is
        /// deserialized.
        /// </summary>
        List<OdemePlani> OdemePlaniListesi;
        public OdmP()
        {
            InitializeComponent();
            // Gelen_Degerler is async void, so the constructor does not wait for it and the list
            // fills in later.
            Gelen_Degerler();
            BtnCik.Clicked += BtnCik_Clicked;
            BtnTum.Clicked += BtnTum_Clicked;
            InitSearch();
        }

        private void BtnTum_Clicked(object sender, EventArgs e)
        {
            // Clearing first means the list stays empty if the reload fails, because a failed
            // fetch returns without setting ItemsSource.
            Liste_OdmP.ItemsSource = null;
            Gelen_Degerler();


        }

        private void BtnCik_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private async void Liste_OdmP_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var tiklanan = e.Item as OdemePlani;
            List<Ayar> veriler = await App.Database.VerileriGetirAsync();
            // Uses the first stored Ayar row; First throws if the settings table is empty.
            Ayar ayarlar = await App.Database.IDileGetirAsync(veriler.First().ID);
            ayarlar.OdemePlaniAdi = tiklanan.odp_adi;
            ayarlar.OdemePlaniKodu = tiklanan.odp_kodu;
            ayarlar.OdemePlaniNo = tiklanan.odp_no;
            await App.Database.KaydetAsync(ayarlar);
            await Navigation.PopAsync();
        }

        private async void Gelen_Degerler()
        {
            List<Ayar> veriler = await App.Database.VerileriGetirAsync();
            string isim = "";
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // The host and port are stored encrypted and decrypted here, and isim is always empty,
            // so the isim parameter is sent with no value.
            string url = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/OPListesi/" + "?isim=" + isim + "&user=" + veriler.First().login_kul_adi + "&sifre=" + veriler.First().login_sifre;
            string content;
            try
            {
                content = await client.GetStringAsync(url);
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is System.Threading.Tasks.TaskCanceledException)
            {
                // On a network error or timeout, nothing is shown or reported and ItemsSource is
                // left as it was.
                return;
            }
            OdemePlaniListesi = JsonConvert.DeserializeObject<List<OdemePlani>>(content);
            Liste_OdmP.ItemsSource = OdemePlaniListesi;
        }


        void InitSearch()
        {
            // Both typing and pressing search run the same filter on the current text.
            Stok_search.TextChanged += (s, e) => FilterItem(Stok_search.Text);
            Stok_search.SearchButtonPressed += (s, e) => FilterItem(Stok_search.Text);
        }
        private void FilterItem(string filter)
        {
            //Göstermek için listeyi ata
            Liste_OdmP.ItemsSource = (OdemePlaniListesi);
            Liste_OdmP.BeginRefresh();
            //Arama değerin boş olup olmadığı kontrolü
            if (string.IsNullOrWhiteSpace(filter))
            {
                Liste_OdmP.ItemsSource = (OdemePlaniListesi);
            }
            else
            {
                // Case-insensitive substring match: a filter of "PL" matches an odp_adi of "plan
                // 3". If OdemePlaniListesi is null, the ?. makes the list empty.
                Liste_OdmP.ItemsSource = (OdemePlaniListesi?.Where(x => x.odp_adi.ToLower().Contains(filter.ToLower())));
                /*Arama yapılan değerleri liste hallinde göstermek için*/

            }
            Liste_OdmP.EndRefresh();
        }
    }
}
