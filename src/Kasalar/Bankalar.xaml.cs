/*
 * Shows a list of banks fetched from a remote API and saves the one the user taps into the locally
 * stored settings record. Each time the page appears, Gelen builds the request URL from the first
 * stored settings row, decrypting its host and port and escaping the user name and password, then
 * binds the deserialized list to liste_bilgi. Tapping an item reloads that settings row by ID,
 * copies the bank's name, code and currency type into it, saves it and pops back to the previous
 * page. An exception in either step is shown as an alert.
 */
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
    public partial class Bankalar : ContentPage
    {
        public static string kasa_adi = "";
        public static string doviz_kur = "";
        public static string kasa_kodu = "";
        public static string sayfa_adi = "bankalar";

        public static string gelen_sayfa = "";

        /// <summary>
        /// Holds the most recently fetched list and is replaced on each Gelen call.
        /// </summary>
        List<Modull.KasaListe> veriler;//GELEN KASALAR
        public Bankalar()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the list is fetched again whenever the user returns to
            // this page.
            Gelen();
        }

        async void Gelen()
        {
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                List<Modull.Ayar> DurumBilgisi = await App.Database.VerileriGetirAsync();
                // A null login name or password becomes an empty string before escaping, so the
                // query still carries empty user= and sifre= values.
                string DovizTuru = await client.GetStringAsync("http://" + Modull.Sifrele.DBTdecrypt(DurumBilgisi.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(DurumBilgisi.First().Port) + "/api/EkoYeni/BankaListesi/?user=" + Uri.EscapeDataString(DurumBilgisi.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(DurumBilgisi.First().login_sifre ?? ""));

                veriler = JsonConvert.DeserializeObject<List<Modull.KasaListe>>(DovizTuru);

                liste_bilgi.ItemsSource = veriler;
            }
            catch (Exception hata)
            {
                await DisplayAlert("UYARI", hata.Message, "TAMAM");
            }
        }

        private async void Liste_bilgi_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                Modull.KasaListe verimodel = e.Item as Modull.KasaListe;

                List<Modull.Ayar> DurumBilgisi = await App.Database.VerileriGetirAsync();
                Modull.Ayar VeriYenile = await App.Database.IDileGetirAsync(DurumBilgisi.First().ID);

                VeriYenile.Banka_Adi = verimodel.ban_ismi;
                VeriYenile.Banka_Kodu = verimodel.ban_kod;
                VeriYenile.Banka_DovizKur = verimodel.ban_doviz_cinsi.ToString();

                await App.Database.KaydetAsync(VeriYenile);

                await Navigation.PopAsync();
            }
            catch (Exception hata)
            {
                await DisplayAlert("UYARI", hata.Message, "OK");
            }

        }
    }
}
