/*
 * Shows a searchable list of records fetched from a web API and stores the tapped one's name and
 * code in the app's local settings. The constructor starts the download without awaiting it, wires
 * the buttons, puts the given text in the search box and then attaches the search handlers. The
 * downloaded list is kept in Srm_adlari, which filtering always reads, so each search starts from
 * the full list. Tapping a row saves to the first settings record and closes the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using DranoTor.Modull;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Depolar;
using Rg.Plugins.Popup.Services;
namespace DranoTor.Depolar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SorM : ContentPage
    {
        public static string sayfa_adi = "SorM";
        public static string gelen_sayfa_adi = "";
        public static string SorM_adi = "";
        public static string sor_kod = "";
        public static ArrayList gelen_veriler = new ArrayList();
        List<SprModell> Srm_adlari;
        public SorM(string arama)
        {
            InitializeComponent();
            Gelen_Degerler();
            BtnCik.Clicked += BtnCik_Clicked;
            BtnTum.Clicked += BtnTum_Clicked;
            // The search handlers are attached only afterwards in InitSearch, so this text does
            // not filter the list until the box changes again.
            Stok_search.Text = arama;
            InitSearch();
        }

        private void BtnTum_Clicked(object sender, EventArgs e)
        {
            // Clearing first leaves the list empty while the new download runs.
            Liste_SorM.ItemsSource = null;
            Gelen_Degerler();
        }

        private void BtnCik_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private async void Liste_SorM_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            SprModell tiklanan = e.Item as SprModell;
            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
            // Only the first stored settings record is read and updated, and an empty table makes
            // First throw.
            Ayar ayar = await App.Database.IDileGetirAsync(ayarlar.First().ID);
            ayar.SorM_Adi = tiklanan.som_isim;
            ayar.SorM_Kodu = tiklanan.som_kod;

            await App.Database.KaydetAsync(ayar);
            await Navigation.PopAsync();
        }

        private async void Gelen_Degerler()
        {
            try
            {
            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
            string isim = "";
            var http = new HttpClient();
            http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // Host and port are decrypted from the first settings record, and the isim query
            // parameter is always sent empty.
            string music = await http.GetStringAsync("http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) +
            ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/SmListesi/?isim=" + isim + "&user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre);
            Srm_adlari = JsonConvert.DeserializeObject<List<SprModell>>(music);
            Liste_SorM.ItemsSource = Srm_adlari;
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

            Stok_search.SearchButtonPressed += (s, e) =>
            {
                FilterItem(Stok_search.Text);
            };
        }
        void FilterItem(string filter)
        {
            Liste_SorM.ItemsSource = Srm_adlari;
            Liste_SorM.BeginRefresh();
            if (string.IsNullOrWhiteSpace(filter))
            {
                Liste_SorM.ItemsSource = Srm_adlari;
            }
            else if (Srm_adlari != null)
            {
                // Matching is a case-insensitive substring test, so the filter "ab" keeps a name
                // such as "Kabin".
                Liste_SorM.ItemsSource = Srm_adlari.Where(x => x.som_isim.ToLower().Contains(filter.ToLower()));
            }
            Liste_SorM.EndRefresh();
        }
    }
}
