/*
 * Loads the salesperson sales and detailed collection report into listView and filters it by
 * search text. Kontrol and Getir both read the first stored settings row, decrypt its server
 * address and port, and call an HTTP API with the stored login name and password. Kontrol runs
 * each time the page appears and checks the connection and the session code. Getir fills
 * PlasiyerSatisveDetayliTahsilatRaporuModelListesi, which OnFilterTextChanged then filters into
 * listView.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    public partial class SatisveDetaylıTahsilatRaporu : ContentPage
    {
        /// <summary>
        /// Matches case-insensitively on code or name as a substring, so text "ah" keeps a row
        /// whose name is "Ahmet". Null or empty text restores the full list. The sender is also
        /// stored in the searchBar field.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            // When listView has no source yet, the full list is assigned without any filtering.
            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi
                        .Where(x => x.PlasiyerKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.PlasiyerAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi;
                }
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi;
            }
        }

        protected override async void OnAppearing()
        {
            Kontrol();
            base.OnAppearing();
        }

        private async void Kontrol()
        {
            // With no connection, only an alert is shown and the session check is skipped.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }

            try
            {
            // First() throws on an empty settings table, and the catch below turns that into the
            // generic alert.
            List<Ayar> item = await App.Database.VerileriGetirAsync();
            HttpClient httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            string url2 = "http://" + Sifrele.DBTdecrypt(item.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(item.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + item.First().login_kul_adi + "&sifre=" + item.First().login_sifre;
            string result2 = await httpClient.GetStringAsync(url2);

            KullaniciModel KullanicilarModeli = JsonConvert.DeserializeObject<KullaniciModel>(result2);

            // A mismatch between the server's OnlineKod and the stored one ends the process,
            // except when the decrypted server address equals this one fixed address.
            if (Sifrele.DBTdecrypt(item.First().VeriTabaniYolu) != "203.0.113.10" && KullanicilarModeli.OnlineKod != item.First().OnlineKod)
            {
                await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                // The process is killed only after the user dismisses the alert.
                Process.GetCurrentProcess().Kill();
            }
            }
            catch (System.Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
        }

        private async void Getir()
        {
            try
            {
                List<Ayar> item = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string url = "http://" + Sifrele.DBTdecrypt(item.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(item.First().Port) + "/api/EkoYeni/PLASIYERPlasiyerSatisveDetayliTahsilatRaporu/?&user=" + item.First().login_kul_adi + "&sifre=" + item.First().login_sifre;
                string result = await httpClient.GetStringAsync(url);

                // If the call or parsing fails, the field keeps its previous value.
                PlasiyerSatisveDetayliTahsilatRaporuModelListesi = JsonConvert.DeserializeObject<List<PlasiyerSatisveDetayliTahsilatRaporuModel>>(result);
            }
            catch (System.Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // This runs after both success and failure, so listView shows whatever list the field
            // holds, which may be the earlier one.
            listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi;
        }
    }
}
