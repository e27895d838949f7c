/*
 * Loads a stock list from an HTTP API whose host and port come from the first stored Ayar record,
 * maps each returned VeriModel into a StokListesi row, and shows the rows in a list. The search
 * box filters the loaded rows by name. Tapping a row copies its price, name and code into public
 * static fields and pops the page, so the previous page reads the choice from those statics.
 * Loading starts in the constructor without being awaited, so the list stays empty until the
 * request completes.
 */
using System;
using System.Collections;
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
    public partial class SevkStok_Renk : ContentPage
    {

        ArrayList gelenListe = new ArrayList();

        /// <summary>
        /// Holds every row from the last load and is the source for all filtering. Rows are only
        /// added to it, never removed.
        /// </summary>
        List<StokListesi> stoklar = new List<StokListesi>();

        class StokListesi
        {
           public string StokAdi { get; set; }
            public string StokKodu { get; set; }
            public string StokBarkod { get; set; }

            public double BirimFiyat { get; set; }
            public string ID { get; set; }
        }
        public static object birim_fiyat = 0;
        public static object barkod_kodu = 0;

        public static string stok_adi = "";
        public static string stok_kodu = "";

        public static string birim = "";

        public static string gelen_sayfa_adi = "";
        public static string sayfa_ad = "Sevk_StokListesi";
        public static int vergii=0;


        public List<VeriModel> veriler;
        public SevkStok_Renk(string ad)
        {
            InitializeComponent();
           
            // Async void call: the constructor returns before the rows arrive.
            this.Stoklar_Listesi(ad);
            Arama_Yapma();
            BtnCik.Clicked += BtnCik_Clicked;
        }

        private async void BtnCik_Clicked(object sender, EventArgs e)
        {
          
            await Navigation.PopAsync();
        }

        private void Arama_Yapma()
        {
            Stok_search.TextChanged += (s, e) => FilterItem(Stok_search.Text);
            Stok_search.SearchButtonPressed += (s, e) => FilterItem(Stok_search.Text);
        }
        void FilterItem(string filter)
        {
            Listeye_gelen_Stok.BeginRefresh();
            if (string.IsNullOrWhiteSpace(filter))
            {
                // An empty filter restores the full list, not the subset by stok_adi shown after
                // loading.
                Listeye_gelen_Stok.ItemsSource = stoklar;
            }
            else
            {
                // Matching ignores case: the filter "kab" matches "KABLO" because both sides are
                // lowered. The query is lazy and runs only when the list enumerates it.
                Listeye_gelen_Stok.ItemsSource = this.stoklar.Where(x => x.StokAdi.ToLower().Contains(filter.ToLower()));
                    

            }
            Listeye_gelen_Stok.EndRefresh();

        }
        private async void Stoklar_Listesi(string deger)
        {
            try
            {

                List<Ayar> verial = await App.Database.VerileriGetirAsync();



                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port pass through Sifrele.DBTdecrypt. The search value and the stored
                // login go into the query string unencoded.
                var uri = "http://" + Sifrele.DBTdecrypt(verial.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(verial.First().Port) + "/api/EkoYeni/SevkStokListesi/?deger=" + deger + "&user=" + verial.First().login_kul_adi + "&sifre=" + verial.First().login_sifre;
                var content = await httpClient.GetStringAsync(uri);

                List<VeriModel> stak_liste = JsonConvert.DeserializeObject<List<VeriModel>>(content);
               
                foreach (var item in stak_liste)
                {
                    StokListesi modelll = new StokListesi();

                    modelll.StokAdi = item.STOKISIM;
                    // StokBarkod receives STOKKODU, so the code and barcode statics set on tap end
                    // up holding the same value.
                    modelll.StokBarkod = item.STOKKODU;
                    modelll.BirimFiyat = item.BIRIMFIYAT;
                    modelll.ID =item.ID.ToString();
                    stoklar.Add(modelll);

                }

                // stok_adi is static and keeps the last tapped name, so a reopened page first
                // shows only the rows whose names contain it.
                var s = stoklar.Where(x => x.StokAdi.ToLower().Contains(stok_adi.ToLower())).ToList();
      
                Listeye_gelen_Stok.ItemsSource = s;

            }
            catch (Exception hata)
            {
                // Any failure is shown as an alert, including missing settings, a network error or
                // bad JSON.
                await DisplayAlert("UYARI", hata.Message, "TAMAM");
            }
        }

        private async void Listeye_gelen_Stok_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            var eksi = e.Item as StokListesi;
            birim_fiyat = eksi.BirimFiyat;
            stok_adi = eksi.StokAdi;
            stok_kodu = eksi.StokBarkod;
            barkod_kodu = eksi.StokBarkod;

            try
            {
                // Clears the caller marker before leaving, so the previous page sees a fresh
                // selection.
                gelen_sayfa_adi = "";
                await Navigation.PopAsync();
            }
            catch (Exception hata)
            {

                await DisplayAlert("UYARI", hata.Message, "OK");
            }
           
        }
    }

}
