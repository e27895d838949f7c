/*
 * Each time the page appears, it reads the locally stored settings from App.Database and builds a
 * server address from the first record's VeriTabaniYolu and Port, each passed through
 * Sifrele.DBTdecrypt. It then fetches a JSON list of KasaListe items filtered by
 * Finans.Tahsilat.tipi and shows that list in liste_bilgi. Tapping an item copies its name, code
 * and currency into the settings record that has the first record's ID, saves it and returns to
 * the previous page. Any exception in either step is shown to the user as an alert.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Kasalar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Kasa : ContentPage
    {
        public static string kasa_adi = "";
        public static string doviz_kur = "";
        public static string kasa_kodu = "";



        public static string sayfa_adi = "kasalar";
        public static string gelen_sayfa = "";

        public Kasa()
        {
            InitializeComponent();
           
        }

        private List<KasaListe> veriler;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page fetches the list again.
            Gelen();
        }

     

        private async void Gelen()
        {
            try
            {
                // First() throws if no settings record exists, and the catch below shows that
                // exception's message.
                var Ayar_bilgisi = await App.Database.VerileriGetirAsync();
                string tipi = Finans.Tahsilat.tipi;
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Each query value is URL-escaped, and a null value becomes an empty string first
                // because EscapeDataString needs a string.
                string liste = await httpClient.GetStringAsync("http://" + Sifrele.DBTdecrypt(Ayar_bilgisi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Ayar_bilgisi.First().Port) + $"/api/EkoYeni/KasaListesi/?kasatip={Uri.EscapeDataString(tipi ?? "")}&user={Uri.EscapeDataString(Ayar_bilgisi.First().login_kul_adi ?? "")}&sifre={Uri.EscapeDataString(Ayar_bilgisi.First().login_sifre ?? "")}");
                veriler = JsonConvert.DeserializeObject<List<KasaListe>>(liste);
                liste_bilgi.ItemsSource = veriler;
    
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }
        private async void Liste_bilgi_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tapped item that is not a KasaListe becomes null here, so the first property
                // access below throws into the catch.
                KasaListe verimodel = e.Item as KasaListe;
                var Ayar_bilgisi = await App.Database.VerileriGetirAsync();
                var secilen = await App.Database.IDileGetirAsync(Ayar_bilgisi.First().ID);
                secilen.Kasa_Adi = verimodel.kas_isim;
                secilen.Kasa_Kodu= verimodel.kas_kod;
                secilen.DovizKur = verimodel.kas_doviz_cinsi.ToString();

                await App.Database.KaydetAsync(secilen);
                // The page is popped only after the save completes.
                await Navigation.PopAsync();

            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "OK");
            }
        }
    }
}
