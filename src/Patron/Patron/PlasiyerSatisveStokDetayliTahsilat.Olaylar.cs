/*
 * Event handlers for a report page of salesperson sales and detailed collections. Getir fetches
 * the whole report from a web API, using the first locally stored settings row with decrypted host
 * and port, and binds it to listView; sorting, filtering and row striping then work on that
 * in-memory list. Each time the page appears, Kontrol checks connectivity and compares the
 * server's session code with the stored one. SetHizliErisim shows a filled or empty quick-access
 * icon. Sort and filter read PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi, not listView's
 * current items, so they act on the last fetched data.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    public partial class PlasiyerSatisveStokDetayliTahsilat : ContentPage
    {
        private async void SatışNetTutarıVergiliTapped(object sender, EventArgs e)
        {
            // The flag's value before the tap picks the order and is flipped afterwards, so
            // repeated taps alternate between ascending and descending; because the full list is
            // re-sorted, any active search filter is dropped.
            if (isAscendingSatışNetTutarıVergili)
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetTutarıVergili).ToList();
            else
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetTutarıVergili).ToList();
            isAscendingSatışNetTutarıVergili = !isAscendingSatışNetTutarıVergili;
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(Enums.SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Expects the master-detail page to be first on the modal stack; if it is not, mster
            // is null and the next call throws.
            var mster = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as DranoTor.MasterPage.MasterDetail;
            var result = mster.HizliErisimGetir(_SAYFALAR);
            // The match uses this report's fixed page key, not the _SAYFALAR argument, and ClassId
            // records the same DOLU/BOS state as the icon.
            var satir = (await result).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu.ToString()).FirstOrDefault();

            if (satir != null)
            {
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }

        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            ViewCell c = (ViewCell)sender;
            if (c.View != null)
            {
                // A cell that already has a non-default background keeps it, so the color is set
                // only once.
                if (c.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                        c.View.BackgroundColor = Color.White;
                    else
                        c.View.BackgroundColor = Color.Azure;
                }
            }
            // The flag flips for every appearing cell, even one already colored, so stripes follow
            // the order cells appear rather than item position.
            isRowEven = !isRowEven;
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            // Before any list is bound, the full list is bound as is, which is null if Getir has
            // not finished.
            if (listView.ItemsSource != null)
            {
                // Case-insensitive substring match on either code or name, so searching "ab" keeps
                // rows whose code or name contains "AB".
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                    listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.Where(x => x.PlasiyerKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.PlasiyerAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                else
                    listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi; // if there is no text on the searchbar then display all records
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi;
            }

        }

        protected override async void OnAppearing()
        {
            // Kontrol is not awaited, so base.OnAppearing runs before the session check finishes.
            Kontrol();
            base.OnAppearing();
        }

        private async void Kontrol()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }

            try
            {
                // Only the first settings row is used; an empty table makes First throw, which
                // lands in the catch and shows the alert.
                List<Ayar> verilerr = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url_ = "http://" + Sifrele.DBTdecrypt(verilerr.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(verilerr.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + verilerr.First().login_kul_adi + "&sifre=" + verilerr.First().login_sifre;
                var content = await client.GetStringAsync(url_);
                KullaniciModel KullaniciModelListesi = JsonConvert.DeserializeObject<KullaniciModel>(content);

                // The session-code comparison is skipped for one fixed decrypted host value.
                if (Sifrele.DBTdecrypt(verilerr.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A different code on the server means another device has logged in with this
                    // account, so the user is warned and the process is ended.
                    if (KullaniciModelListesi.OnlineKod != verilerr.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }


        }

        private async void Getir()
        {
            try
            {
                List<Ayar> veriler = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The empty PlasiyerKodu parameter asks for every salesperson, and the credentials
                // are URL-escaped here, unlike in Kontrol.
                string url_ = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/PATRONPlasiyerSatisveStokDetayliTahsilatRaporu/?&PlasiyerKodu=&user=" + Uri.EscapeDataString(veriler.First().login_kul_adi) + "&sifre=" + Uri.EscapeDataString(veriler.First().login_sifre);
                var content = await client.GetStringAsync(url_);
                PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi = JsonConvert.DeserializeObject<List<PlasiyerSatisveStokDetayliTahsilatRaporuModel>>(content);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after the catch too, so on failure the previous list, or null, is bound again.
            listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi;
        }
    }
}
