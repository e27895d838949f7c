/*
 * Handles sign-in. The button handler checks connectivity and the four entries, then fetches the
 * user's KullaniciModel from the server given by the IP and port entries. Only after a usable
 * reply does it store the connection and login values locally and move on. The static
 * veritabaniAdi passes the returned database name to code that runs after login.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor
{
    /// <summary>
    /// The login page: logs in through YetkiKisimVeritabani3, keeps the one Ayar row that every
    /// other page reads, and opens MasterDetail as the first modal page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Empty until a login succeeds; after that it holds KullaniciModel.DatabaseAdi from the
        /// latest login.
        /// </summary>
        public static string veritabaniAdi = "";

        public MainPage()
        {
            InitializeComponent();
        }

        private async void BtnGiris_Clicked(object sender, EventArgs e)
        {
            // Checked first, so an offline device gets the connectivity message even when fields
            // are empty.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }
            if (string.IsNullOrWhiteSpace(EntryIP.Text) || string.IsNullOrWhiteSpace(EntryPort.Text) ||
                string.IsNullOrWhiteSpace(EntryKullaniciAdi.Text) || string.IsNullOrWhiteSpace(EntrySifre.Text))
            {
                await DisplayAlert("UYARI", "Lütfen tüm alanları doldurunuz.", "TAMAM");
                return;
            }
            // Only IP and port are trimmed; user name and password go into the URL and the saved
            // row as typed.
            string ip = EntryIP.Text.Trim();
            string port = EntryPort.Text.Trim();
            KullaniciModel KullaniciModel;
            try
            {
                UserDialogs.Instance.ShowLoading("Giriş Yapılıyor...", MaskType.Clear);
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + ip + ":" + port + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + EntryKullaniciAdi.Text + "&sifre=" + EntrySifre.Text;
                // Any failure here lands in the catch below and shows a connection message, not a
                // credentials one; this includes a non-success HTTP status, which makes
                // GetStringAsync throw.
                KullaniciModel = JsonConvert.DeserializeObject<KullaniciModel>(await httpClient.GetStringAsync(url));
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("UYARI", "Sunucuya bağlanılamadı. IP ve Port bilgilerini kontrol ediniz.", "TAMAM");
                return;
            }
            UserDialogs.Instance.HideLoading();
            // A reply that parses but has no permission list is treated as a wrong user name or
            // password.
            if (KullaniciModel == null || KullaniciModel.KullaniciYetkiListesi == null)
            {
                await DisplayAlert("UYARI", "Kullanıcı adı veya şifre hatalı!", "TAMAM");
                return;
            }

            List<Ayar> Liste = await App.Database.VerileriGetirAsync();
            // Reusing the first stored row makes every login overwrite the same settings; on an
            // empty table a new Ayar is created.
            Ayar ayar = Liste.FirstOrDefault() ?? new Ayar();
            ayar.VeriTabaniYolu = Sifrele.DBTencrypt(ip);
            ayar.Port = Sifrele.DBTencrypt(port);
            ayar.login_kul_adi = EntryKullaniciAdi.Text;
            ayar.login_sifre = EntrySifre.Text;
            ayar.OnlineKod = KullaniciModel.OnlineKod;
            await App.Database.KaydetAsync(ayar);
            veritabaniAdi = KullaniciModel.DatabaseAdi;

            await Navigation.PushModalAsync(new MasterPage.MasterDetail(KullaniciModel, false));
        }
    }
}
