/*
 * Keeps a selection code and name in the first stored settings row and ties them to the page
 * controls. On appearing, the page checks the login session against the server, fills the dates
 * and restores the stored name and picker defaults. The clear button blanks those stored fields
 * and the matching controls. Every path reads `SQL_ayar.First()`, so the settings table must hold
 * at least one row, or `First` throws.
 */
using DranoTor.Depolar;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor
{
    public partial class Alacakverecek : ContentPage
    {
        public async Task BackButtonPressed()
        {
            // Only the EVET answer pops to the root page; HAYIR leaves the navigation stack
            // untouched.
            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
            {
                await Navigation.PopToRootAsync();
            }
        }
        async void BtnCikis_Clicked(System.Object sender, System.EventArgs e)
        {
            await BackButtonPressed();
        }
        async void Liste_Anagruplar_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            
        }

        void BtnTemizle_Clicked(System.Object sender, System.EventArgs e)
        {
            VeritabaniTemizle();
        }
        private async void VeritabaniTemizle()
        {
            List<Ayar> SQL_ayar = await App.Database.VerileriGetirAsync();
            Ayar DatabaseAyar = await App.Database.IDileGetirAsync(SQL_ayar.First().ID);

            DatabaseAyar.SorM_Kodu = "";
            DatabaseAyar.SorM_Adi = "";

            EntrySorM.Text = "";
            PckrParaBirimi.SelectedIndex = 0;
            PckrSatır.SelectedIndex = 0;
            Liste_Anagruplar.ItemsSource = null;
            
            // Saving after the reset makes the blanks persist, so `Gelen_Degerler` shows an empty
            // name the next time the page appears.
            await App.Database.KaydetAsync(DatabaseAyar);
        }

        void BtnSorM_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new SorM(EntrySorM.Text));
        }
        async void PckrSatır_SelectedIndexChangedAsync(System.Object sender, System.EventArgs e)
        {
            SatırAdı.Text = PckrSatır.SelectedItem.ToString();
        }
        async void PckrParaBirimi_SelectedIndexChangedAsync(System.Object sender, System.EventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // `Kontrol` and `Gelen_Degerler` are async void and not awaited, so they continue past
            // their first await while the page is already showing.
            Kontrol();
            TarihleriDoldur();
            Gelen_Degerler();
        }
        async void Gelen_Degerler()
        {
            List<Ayar> SQL_ayar = await App.Database.VerileriGetirAsync();
            // An index of -1 means nothing is selected, so the first item becomes the default.
            if (PckrSatır.SelectedIndex == -1)
                PckrSatır.SelectedIndex = 0;
            if (PckrParaBirimi.SelectedIndex == -1)
                PckrParaBirimi.SelectedIndex = 0;
            EntrySorM.Text = SQL_ayar.First().SorM_Adi;
        }

        async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                List<Ayar> SQL_ayar = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string content;
                try
                {
                    // Host and port are stored encrypted and decrypted for each request. User name
                    // and password are escaped so that characters such as & cannot break the query
                    // string, and a null value is sent as empty.
                    var response = "http://" + Sifrele.DBTdecrypt(SQL_ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(SQL_ayar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Uri.EscapeDataString(SQL_ayar.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(SQL_ayar.First().login_sifre ?? "");
                    content = await client.GetStringAsync(response);
                }
                catch (HttpRequestException)
                {
                    return;
                }
                catch (TaskCanceledException)
                {
                    return;
                }

                KullaniciModel AyarModelCagir = JsonConvert.DeserializeObject<KullaniciModel>(content);
                // Only when the decrypted host differs from this fixed address does a differing
                // `OnlineKod` end the process after the alert.
                if (Sifrele.DBTdecrypt(SQL_ayar.First().VeriTabaniYolu) != "203.0.113.10" && AyarModelCagir.OnlineKod != SQL_ayar.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");

                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }

            }
        }
    }
}
