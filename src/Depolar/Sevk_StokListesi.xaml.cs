/*
 * Shows a searchable list of stock items fetched over HTTP from a server whose address, port and
 * login come from the first settings row in the local database, and writes the tapped item back
 * into that row. The constructor starts the first load and wires the search bar and buttons, and
 * both loaders fill the shared stoklar list that FilterItem later filters. Because Stoklar_Listesi
 * is async void, the constructor returns before the rows arrive. Tapping a row saves its price,
 * name and code, sets barkod_kodu and pops the page.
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
    public partial class Sevk_StokListesi : ContentPage
    {
        /// <summary>
        /// Static fields belong to the type, so their values outlive this page and are shared by
        /// every instance of it.
        /// </summary>
        public static object birim_fiyat =0;
        public static object barkod_kodu =0;
        public static string stok_adi = "";
        public static string stok_kodu = "";
        public static string birim = "";
        public static string gelen_sayfa_adi = "";
        public static string sayfa_ad = "Sevk_StokListesi";
        public static int vergii = 0;

      public List<VeriModel> veriler ;
        #region KullanılanDeğişkenler
        ArrayList gelenListe = new ArrayList();
        /// <summary>
        /// Backing list for both loaders and for FilterItem; a search never removes rows from it,
        /// so clearing the search brings back every loaded item.
        /// </summary>
        List<StokListesi> stoklar = new List<StokListesi>();
   

        /// <summary>
        /// One display row per VeriModel: STOKISIM becomes StokAdi, STOKKODU becomes StokBarkod,
        /// BIRIMFIYAT becomes BirimFiyat, and the ID is stored as a string.
        /// </summary>
        private class StokListesi
        {
            public string StokAdi { get; set; }
            public string StokBarkod { get; set; }
            public double BirimFiyat { get; set; }
            public string ID { get; set; }
        }

        #endregion
        public Sevk_StokListesi(string ad)
        {
            InitializeComponent();
            // Not awaited, so rows appear only when the request completes, and any error is shown
            // as an alert inside that method.
            Stoklar_Listesi();
            Arama_Yapma();
            BtnCik.Clicked += BtnCik_Clicked;
            BtnTumunuGetir.Clicked += BtnTumunuGetir_Clicked;
        }

        private async void BtnTumunuGetir_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Both the ListView and stoklar are emptied before reloading, so pressing the
                // button again does not add the same rows twice.
                Listeye_gelen_Stok.ItemsSource = null;
                stoklar.Clear();
                List<Ayar> ayar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Every query value is taken from ayar.First(), which throws when no settings row
                // exists; the catch below then shows that message.
                var url = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/SevkStokListesi/?deger=&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre;
                var obje = JsonConvert.DeserializeObject<List<VeriModel>>(await client.GetStringAsync(url));



                foreach (var getir in obje)
                {
                 
                    StokListesi sl = new StokListesi();
                    sl.StokAdi = getir.STOKISIM;
                    sl.StokBarkod = getir.STOKKODU;
                    sl.BirimFiyat = getir.BIRIMFIYAT;
                    sl.ID = getir.ID.ToString();
                    stoklar.Add(sl);
                }
                Listeye_gelen_Stok.ItemsSource = stoklar;
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
           
        }

        private async void BtnCik_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        #region Arama
        /// <summary>
        /// ARAMA YAPMA
        /// </summary>
        private void Arama_Yapma()
        {
            // Typing and pressing the search button both run the same filter on the current text.
            Stok_search.TextChanged += (s, e) => FilterItem(Stok_search.Text);
            this.Stok_search.SearchButtonPressed += (s, e) => FilterItem(Stok_search.Text);
        }

        private void FilterItem(string filter)
        {
            Listeye_gelen_Stok.BeginRefresh();

            // Empty or whitespace-only text shows the full list again.
            if (string.IsNullOrWhiteSpace(filter))
            {
                Listeye_gelen_Stok.ItemsSource = stoklar;
            }
            else
            {
                // The match is case-insensitive and substring-based, so "vida" matches "Celik VIDA
                // 8mm"; every row needs a non-null StokAdi. The Where result is lazy and is
                // evaluated only when the list reads it.
                Listeye_gelen_Stok.ItemsSource = stoklar.Where(x => x.StokAdi.ToLower().Contains(filter.ToLower()));
            }

            Listeye_gelen_Stok.EndRefresh();

        }
        #endregion
        private async void Stoklar_Listesi()
        {
            try
            {
                List<Ayar> ayar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/SevkStokListesi/?deger=&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre;
                var obje = JsonConvert.DeserializeObject<List<VeriModel>>(await client.GetStringAsync(url));

               foreach (var getir in obje)
                {
                    StokListesi sl = new StokListesi();
                    sl.StokAdi = getir.STOKISIM;
                    sl.StokBarkod = getir.STOKKODU;
                    sl.BirimFiyat = getir.BIRIMFIYAT;
                    sl.ID = getir.ID.ToString();
                    stoklar.Add(sl);
                
                }
                // The first display is filtered by the static stok_adi; with its default "",
                // Contains("") is true, so every row is shown.
                var yeni_stok = stoklar.Where(x => x.StokAdi.ToLower().Contains(stok_adi.ToLower())).ToList();
                Listeye_gelen_Stok.ItemsSource = yeni_stok;
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
           
        }

        private async void Listeye_gelen_Stok_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            StokListesi veri = e.Item as StokListesi;


            // The first settings row is read, loaded again by its ID, updated with the tapped
            // item's price (as text), name and code, and then saved.
            List<Ayar> gelenDeger = await App.Database.VerileriGetirAsync();
            Ayar gelen = await App.Database.IDileGetirAsync(gelenDeger.First().ID);
            gelen.BirimFiyati = veri.BirimFiyat.ToString();
            gelen.StokAdi = veri.StokAdi;
            gelen.StokKodu = veri.StokBarkod;
            await App.Database.KaydetAsync(gelen);

            if (birim_fiyat == null)
            {
                birim_fiyat = 0;
            }
            if(barkod_kodu == null)
            {
                barkod_kodu = 0;
            }
            // barkod_kodu ends up holding the tapped item's StokBarkod.
            barkod_kodu = veri.StokBarkod;
            try
            {
                // gelen_sayfa_adi is cleared before the page is popped, and a failed pop is shown
                // in an alert.
                gelen_sayfa_adi = "";
                await Navigation.PopAsync();

            }
            catch (Exception ex)
            {
                await this.DisplayAlert("UYARI", ex.Message, "OK");
            }

        }
    }
}
