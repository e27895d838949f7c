/*
 * Shows a searchable stock list loaded from the local database and lets the user toggle favourites
 * on a server through HTTP GET calls. The server address, port and login used in those calls are
 * read from the first stored settings record, with host and port passed through
 * Sifrele.DBTdecrypt. Search text reloads the stocks and filters them by name, and a separate
 * button swaps the list for the server's favourites. Tapping a row copies that stock's fields into
 * the stored record, sets the static vergii value and closes the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Net.Http;
using DranoTor.Modull;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoklarAlisFiyati : ContentPage
    {
        /// <summary>
        /// Public static fields keep their values across page instances and are reachable from
        /// outside this class.
        /// </summary>
        public  static object barkod_kodu = 0;
        public static string stok_adi = "StokSecme";
        public static string stok_kodu = "";
        public static string birim = "";
        public static string gelen_sayfa_adi = "";
        public static string sayfa_ad = "";
        public static string gelen_arama_degeri = "";
        public static string birim_fiyat = "";
        public static int vergii = 0;
        public List<VeriModel> veriler;
        public List<VeriModel> stklr;
        /// <summary>
        /// Holds the favourites that are bound to the list view; it is replaced on every fetch.
        /// </summary>
        List<VeriModel> skkulanilanlar_list = new List<VeriModel>();
        /// <summary>
        /// Holds the favourites that are checked when deciding whether to add or remove a stock.
        /// </summary>
        List<StokVT2> skkulanilanlar_liste2 = new List<StokVT2>();
        public StoklarAlisFiyati(string deger)
        {
            InitializeComponent();
            gelen_arama_degeri = deger;
            // The list is loaded first, then the search events are hooked. Both calls are async
            // void, so the constructor does not wait for the data to arrive.
            Stoklar_Listesi();
            Arama_Yapma();
            BtnCik.Clicked += BtnCik_Clicked;
            BtnTumunuGetir.Clicked += BtnTumunuGetir_Clicked;
        }

        /// <summary>
        /// The stock code comes from the button's CommandParameter. If there are no favourites, or
        /// the code is not among them, the stock is added. If it is already a favourite, the user
        /// is asked first, and answering no changes nothing.
        /// </summary>
        private async void ButtonSkEkle_Clicked(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            string stk_kodu = btn.CommandParameter.ToString();
            
            try
            {
               
                // First() throws when no settings record exists; the catch below turns that into
                // an alert.
                var liste2 =await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The user name and password travel as plain query parameters, and the code=1
                // request returns the whole favourites list.
                var baglanti_adresi = "http://" + Sifrele.DBTdecrypt(liste2.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste2.First().Port) + "/api/EkoYeni/SKKulanilanStoklar/?code=1&user=" + liste2.First().login_kul_adi + "&sifre=" + liste2.First().login_sifre;
                var icerik = await client.GetStringAsync(baglanti_adresi);
                skkulanilanlar_liste2.Clear();
                skkulanilanlar_liste2 = JsonConvert.DeserializeObject<List<StokVT2>>(icerik);
                if (skkulanilanlar_liste2.Count==0)
                {
                    // The same endpoint both adds and removes: durum=true adds the stock and
                    // durum=false removes it.
                    var baglanti_adresi2 = "http://" + Sifrele.DBTdecrypt(liste2.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste2.First().Port) + "/api/EkoYeni/SKKulanilanStoklarCikarma/?code=" + stk_kodu + "&durum=true&user=" + liste2.First().login_kul_adi + "&sifre=" + liste2.First().login_sifre;
                    var icerik2 = await client.GetStringAsync(baglanti_adresi2);
                    await DisplayAlert("UYARI", "Sık kullanılanlara eklendi!", "TAMAM");
                }
                else
                {
                    List<string> list = new List<string>();
                    foreach (var item in skkulanilanlar_liste2)
                    {
                        list.Add(item.StokKodu);
                    }
                    // The match is exact and case-sensitive on StokKodu.
                    if (list.Contains(stk_kodu))
                    {
                        if (await DisplayAlert("UYARI", "Sık kullanılanlara daha önce eklediniz!! Çıkarmak İstiyorsunuz", "EVET", "HAYIR"))
                        {
                            var baglanti_adresi2 = "http://" + Sifrele.DBTdecrypt(liste2.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste2.First().Port) + "/api/EkoYeni/SKKulanilanStoklarCikarma/?code=" + stk_kodu + "&durum=false&user=" + liste2.First().login_kul_adi + "&sifre=" + liste2.First().login_sifre;
                            var icerik2 = await client.GetStringAsync(baglanti_adresi2);
                            await DisplayAlert("UYARI", "Sık kullanılanlardan Çıkarıldı", "Tamam");
                        }
                    }
                    else
                    {
                        var baglanti_adresi2 = "http://" + Sifrele.DBTdecrypt(liste2.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste2.First().Port) + "/api/EkoYeni/SKKulanilanStoklarCikarma/?code=" + stk_kodu + "&durum=true&user=" + liste2.First().login_kul_adi + "&sifre=" + liste2.First().login_sifre;
                        var icerik2 = await client.GetStringAsync(baglanti_adresi2);
                        await DisplayAlert("UYARI", "Sık kullanılanlara eklendi!", "TAMAM");
                    }


                }
               
               
            }
            catch (Exception hata)
            {
                // Network errors, a missing settings record and bad JSON all end up here as a
                // single alert.
                await DisplayAlert("UYARI", hata.Message, "TAMAM");

            }
          
        }
       
        private async void BtnTumunuGetir_Clicked(object sender, EventArgs e)
        {
           
            try
            {
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var baglanti_adresi = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/SKKulanilanStoklar/?code=1&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var icerik = await client.GetStringAsync(baglanti_adresi);
                skkulanilanlar_list.Clear();
                skkulanilanlar_list = JsonConvert.DeserializeObject<List<VeriModel>>(icerik);
                // Setting the source to null first makes the view rebind even when a list is
                // already shown.
                Listeye_gelen_Stok.ItemsSource = null;
                Listeye_gelen_Stok.ItemsSource = skkulanilanlar_list;
            }
            catch (Exception hata)
            {
                await DisplayAlert("UYARI", hata.Message, "TAMAM");
            }
           
        }

        private void BtnCik_Clicked(object sender, EventArgs e)
        {
            // Instead of leaving the page, this reloads the full local stock list.
            Stoklar_Listesi();
        }

        //Aramayı yapan kod
        void Arama_Yapma()
        {
            // Both typing and the search button run the same filter, so the filter runs on every
            // keystroke.
            Stok_search.TextChanged += (s, e) => FilterItem(Stok_search.Text);
            Stok_search.SearchButtonPressed += (s, e) => FilterItem(Stok_search.Text);
        }
        //Listede aramayı bulup göstermemiz için gerekli olan kod
        private async void FilterItem(string filter)
        {


            // The stocks are read from the database again on each call rather than being cached.
            var a = await App.Database.VerileriGetirStoklarAsync();
            Listeye_gelen_Stok.ItemsSource = a;
            Listeye_gelen_Stok.BeginRefresh();

            if (String.IsNullOrWhiteSpace(filter))
                Listeye_gelen_Stok.ItemsSource = a;
            else
                Listeye_gelen_Stok.ItemsSource = a.Where(x => x.StokAdi.ToLower().Contains(filter.ToLower()));
            Listeye_gelen_Stok.EndRefresh();

        }
        //Listeye gelen Stok
        private async void Stoklar_Listesi()
        {
            try
            {
                var a = await App.Database.VerileriGetirStoklarAsync();
                // An empty table only shows a prompt, and the empty list is still bound below.
                if (a.Count == 0)
                {
                    await DisplayAlert("UYARI", "Lütfen sol menüden verilerinizi güncelleyin!", "TAMAM");
                }
                Listeye_gelen_Stok.ItemsSource = a;
            }
            catch (Exception hata)
            {
              await DisplayAlert("UYARI", hata.Message, "TAMAM");
            }

        }

        //Telefon Geri tuşuyla Çıkmak için
        public async Task BackButtonPressed()
        {
            // Popping to the root only happens after the user confirms; answering no leaves the
            // page open.
            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
            {
                await Navigation.PopToRootAsync();
            }
        }
        //StokKodunu secip StokKartinda ekrana yazdiriyoruz
        private async void Listeye_gelen_Stok_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is read as StokVT2, which is the type the rest of this handler
            // expects.
            var verimodel = e.Item as StokVT2;
            var listem = await App.Database.VerileriGetirAsync();
            // The record to update is found by the ID of the first stored row, so each tap
            // overwrites that same record.
            var a = await App.Database.IDileGetirAsync(listem.First().ID);
            a.BirimFiyatiAlis = verimodel.BirimFiyatiAlis??"";
            a.StokAdi = verimodel.StokAdi??"";
            a.StokKodu = verimodel.StokKodu??"";
            a.Birim = verimodel.Birim.ToString()??"";
            a.Vergi = verimodel.Vergi;
            a.Barkodu = verimodel.Barkodu??"";
            await App.Database.KaydetAsync(a);
            // Maps the item's Vergi code to a number: 1 gives 0, 2 gives 1, 3 gives 8, 4 gives 18,
            // and any other code gives 26.
            vergii = verimodel.Vergi == 1 ? 0 : verimodel.Vergi == 2 ? 1 : verimodel.Vergi == 3 ? 8 : verimodel.Vergi == 4 ? 18 : 26;
            // birim_fiyat is not assigned anywhere in this class, so this only replaces a null
            // value set from outside.
            if (birim_fiyat==null)
            {
                birim_fiyat = "0";
            }
            // gelen_sayfa_adi is cleared before the page is popped.
            gelen_sayfa_adi = "";
            await Navigation.PopAsync();
        }
    }
}
