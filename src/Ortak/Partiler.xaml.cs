/*
 * Loads the batch quantity records for one stock code from a web service, shows them in a grid and
 * lets the user narrow or pick one. The constructor stores the stock code and search text before
 * calling GetVeriler, which reads them. The fetch is async void, so the search handlers are wired
 * while the request is still pending. Tapping a row copies that row's batch fields into the first
 * stored settings record, saves it and closes the page.
 */
using DranoTor.GridRengi;
using DranoTor.Modull;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Partiler : ContentPage
    {
        public static object barkod_kodu = (Object)0;
        public static string stok_adi = "StokSecme";
        public static string stok_kodu = "";
        public static string birim = "";
        public static string gelen_sayfa_adi = "";
        public static string sayfa_ad = "";
        public static string gelen_arama_degeri = "";
        public static string birim_fiyat = "";
        public static int vergii = 0;
        public List<PartiMiktar> PartiMiktarListesi;
        public static ArrayList gelen_veriler = new ArrayList();

        private List<StokVT> skkulanilanlar_list = new List<StokVT>();
        private List<StokVT> skkulanilanlar_liste2 = new List<StokVT>();

        public Partiler(string _search,string _stokkodu)
        {
            // GetVeriler builds its URL from this static field, so it must be assigned before that
            // call.
            stok_kodu = _stokkodu;
            gelen_arama_degeri = _search;
            InitializeComponent();
            GetVeriler();
            
            // Text changes made before the list arrives reach FilterItem, which ignores them while
            // the list is still null.
            InitSearch();
        }

        private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void DataGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {

        }

        private void DataGrid_QueryCellStyle(object sender, QueryCellStyleEventArgs e)
        {
            
        }

        private async void DataGrid_GridTapped(object sender, GridTappedEventArgs e)
        {

            // Taps that carry no row data leave the page open and change nothing.
            if (e.RowData == null)
            {
                return;
            }
            var stok = e.RowData as PartiMiktar;

            // Only the first settings record is updated, and it is re-read by its ID before being
            // overwritten and saved.
            List<Ayar> verilerim = await App.Database.VerileriGetirAsync();
            var parameter = await App.Database.IDileGetirAsync(verilerim.First().ID);
                   
                parameter.PartiKodu = stok.PartiKodu;
                parameter.LotNo = stok.LotNo;
                parameter.Miktar = stok.Miktar;
                parameter.Birim = stok.Birim;

                await App.Database.KaydetAsync(parameter);

                await Navigation.PopAsync();
        }


        private void InitSearch()
        {
           filterText.TextChanged += (s, e) =>
            {
                FilterItem((s as SearchBar)?.Text);
            };

            filterText.SearchButtonPressed += (s, e) =>
            {
                FilterItem((s as SearchBar)?.Text);
            };
        }

        private async void FilterItem(string filter)
        {
            // Guards against filtering before GetVeriler has filled the list, or after it failed.
            if (PartiMiktarListesi == null)
            {
                return;
            }

            dataGrid.View.Refresh();

            // Blank or whitespace text shows every batch sorted by code. Otherwise the match
            // ignores case, so "ab" matches a code like "LAB-01".
            if (string.IsNullOrWhiteSpace(filter))
            {               
                dataGrid.ItemsSource = PartiMiktarListesi.OrderBy(x => x.PartiKodu);
            }
            else
            {               
                     dataGrid.ItemsSource =  PartiMiktarListesi.Where(x => x.PartiKodu.ToLower().Contains(filter.ToLower())).OrderBy(x => x.PartiKodu);
                    dataGrid.View.RefreshFilter(false);
            }
            dataGrid.View.RefreshFilter(false);
        }

        private async void GetVeriler()
        {
            try
            {
                List<Ayar> verilerim = await App.Database.VerileriGetirAsync();

                        HttpClient client = new HttpClient();
                        client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                        // Host and port come decrypted from the first settings record. The stock
                        // code and login values are added to the query string.
                        var url = "http://" + Sifrele.DBTdecrypt(verilerim.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(verilerim.First().Port) + "/api/EkoYeni/PartiMiktarGetirStokKodunaGore/?StokKodu=" + stok_kodu + "&user=" + verilerim.First().login_kul_adi + "&sifre=" + verilerim.First().login_sifre;

                        var response = await client.GetStringAsync(url);
                PartiMiktarListesi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PartiMiktar>>(response);
               
                dataGrid.ItemsSource = PartiMiktarListesi;
                // Assigning the incoming search text raises TextChanged when it differs from the
                // current text, so the fresh list is filtered at once.
                filterText.Text = gelen_arama_degeri;
            }
            catch (Exception excep)
            {
                // Any failure in reading settings, the request or JSON parsing is shown as an
                // alert, and the grid stays empty.
                await DisplayAlert("UYARI", excep.Message, "TAMAM");
            }
        }

       
    }
}
