/*
 * Fetches a per-salesperson sales and detailed-collection report as JSON and shows it in a list
 * view that can be filtered by text. Server host and port come from the first locally stored
 * record, decrypted with Sifrele.DBTdecrypt. On appearing, Kontrol checks connectivity and the
 * account session, ending the process if another device holds the session. Getir fills the shared
 * report list that OnFilterTextChanged filters.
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

namespace DranoTor.Patron.Patron
{
    public partial class PlasiyerSatisveDetayliTahsilat : ContentPage
    {
        /// <summary>
        /// Matching is case-insensitive and a row matches if either its code or its name contains
        /// the text, so "ab" matches a code of "AB12"; a null or empty text restores the full list.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            // If no items are bound yet, the full list is assigned whatever the search text is.
            if(listView.ItemsSource != null)
            {
                if(searchBar != null && searchBar.Text!= null && searchBar.Text != "")
            {
                    listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi.Where(x => (x.PlasiyerKodu.ToLower()).Contains(searchBar.Text.ToLower()) || (x.PlasiyerAdı.ToLower()).Contains(searchBar.Text.ToLower())).ToList();
                return; }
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


        /// <summary>
        /// Kontrol is async void and not awaited, so base.OnAppearing runs before the connectivity
        /// and session check finishes.
        /// </summary>
        protected override async void OnAppearing()
        {
            Kontrol();
            base.OnAppearing();
        }

        #region İnternet-Kotrol
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");        // herhangi bir internet bağlantısı yoksa..    

            }
            else                                // internet bağlantısı varsa..
            {
                try
                {
                // Only the first stored record is used; if the table is empty, First throws and
                // the catch shows the alert.
                var veri = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Null credentials become empty strings, and both are URL-escaped before being put
                // in the query.
                var uri = "http://" + Sifrele.DBTdecrypt(veri.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veri.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Uri.EscapeDataString(veri.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(veri.First().login_sifre ?? "");
                var response = await client.GetStringAsync(uri);
                var kullanicilistesi = JsonConvert.DeserializeObject<KullaniciModel>(response);
                // The session comparison is skipped when the decrypted host equals this one fixed
                // value.
                if (Sifrele.DBTdecrypt(veri.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A differing OnlineKod means the account was signed in elsewhere, so the
                    // process is killed right after the alert.
                    if (kullanicilistesi.OnlineKod != veri.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }
            }
        }
        #endregion


        private async void Getir()
        {
            try
            { 
                var veri = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The PlasiyerKodu parameter is always sent empty, and the credentials are
                // appended as they are stored.
                var uri = "http://" + Sifrele.DBTdecrypt(veri.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veri.First().Port) + "/api/EkoYeni/PATRONPlasiyerSatisveDetayliTahsilatRaporu/?&PlasiyerKodu="+""+"&user=" + veri.First().login_kul_adi + "&sifre=" + veri.First().login_sifre;
                var response = await client.GetStringAsync(uri);
                // Replacing the shared list here changes what later filtering searches.
                PlasiyerSatisveDetayliTahsilatRaporuModelListesi = JsonConvert.DeserializeObject<List<PlasiyerSatisveDetayliTahsilatRaporuModel>>(response);
               
 
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // This runs even after a failure, so the view then shows whatever the list held
            // before, which may be null.
            listView.ItemsSource = PlasiyerSatisveDetayliTahsilatRaporuModelListesi;
        }
    }
}
