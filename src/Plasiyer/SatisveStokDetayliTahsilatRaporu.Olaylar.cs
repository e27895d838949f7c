/*
 * Event handlers for a report page of sales, stock and collections, per salesperson. The page
 * downloads report rows from a web API whose host, port and login come from the first locally
 * stored settings record, and shows them in a list view. Users can sort the rows by net taxed
 * sales, filter them by salesperson code or name, and toggle a quick-access icon. Each time the
 * page appears it checks connectivity and compares the server's online code with the stored one.
 * The shared report list, filled by Getir, is the base for every sort and filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using DranoTor.Enums;
using DranoTor.MasterPage;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Modull;

namespace DranoTor.Plasiyer
{
    public partial class SatisveStokDetayliTahsilatRaporu : ContentPage
    {
        private async void SatışNetTutarıVergiliTapped(object sender, EventArgs e)
        {
            // The flag flips after every tap, so taps alternate between ascending and descending
            // order. Only ItemsSource gets the sorted copy; the underlying list stays unsorted, so
            // a later filter starts from the original order.
            if (isAscendingSatışNetTutarıVergili)
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderBy(x => x.SatışNetTutarıVergili).ToList();
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.OrderByDescending(x => x.SatışNetTutarıVergili).ToList();
            }
            isAscendingSatışNetTutarıVergili = isAscendingSatışNetTutarıVergili ? false : true;
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {

            // The first modal page is taken to be the MasterDetail that owns the quick-access list
            // of page names.
            var masterPage = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var liste = await masterPage.HizliErisimGetir(_SAYFALAR);
            // The icon shows filled when this page's name appears in the returned list, and empty
            // otherwise. ClassId is set to match the icon so the current state can be read back.
            var item = liste.Where(x => x == SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu.ToString()).FirstOrDefault();

            if (item != null)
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
            var cell = (ViewCell)sender;
            if (cell.View != null)
            {
                // Only cells still on the default background are colored, so a reused cell keeps
                // the color it got first.
                if (cell.View.BackgroundColor == default(Color))
                {
                    if (this.isRowEven)
                        cell.View.BackgroundColor = Color.White;
                    else
                        cell.View.BackgroundColor = Color.Azure;
                }
            }
            // The flag flips for every appearing cell, even one with no view, which keeps the
            // colors alternating in order of appearance.
            this.isRowEven = !isRowEven;
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            this.searchBar = sender as SearchBar;

            if (listView.ItemsSource != null)
            {
                // Matching ignores case and checks both code and name; null or empty text restores
                // the full list.
                if (this.searchBar != null && this.searchBar.Text != null && this.searchBar.Text != "")
                {
                    this.listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi.Where(x => x.PlasiyerKodu.ToLower().Contains(this.searchBar.Text.ToLower()) || x.PlasiyerAdı.ToLower().Contains(this.searchBar.Text.ToLower())).ToList();

                }
                else
                {
                    this.listView.ItemsSource = this.PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi;
                }
            }
            else
            {
                this.listView.ItemsSource = this.PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi;
            }
        }
        protected override async void OnAppearing()
        {
            // Kontrol is not awaited, so base.OnAppearing runs while the network check is still in
            // progress.
            Kontrol(); base.OnAppearing();
        }
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client1 = new HttpClient();
                client1.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted and decrypted here; only the first stored
                // record is used.
                var url1 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var responseContent1 = await client1.GetStringAsync(url1);
                var model1 = JsonConvert.DeserializeObject<KullaniciModel>(responseContent1);
                // The check is skipped when the decrypted host equals this one address. Otherwise,
                // a different online code means another device logged in, so an alert is shown and
                // the process is ended.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && model1.OnlineKod != liste.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                }
                catch (Exception)
                {
                }
            }
        }

        private async void Getir()
        {
            try
            {
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/PLASIYERPlasiyerSatisveStokDetayliTahsilatRaporu/?&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var responseContent = await client.GetStringAsync(url);
                // If any step fails, the list keeps its previous value and an alert is shown
                // instead.
                this.PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi = JsonConvert.DeserializeObject<List<PlasiyerSatisveStokDetayliTahsilatRaporuModel>>(responseContent);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }

            // This runs on both paths, so after a failure the view shows the previous data, or
            // nothing if no fetch has succeeded yet.
            listView.ItemsSource = PlasiyerSatisveStokDetayliTahsilatRaporuModelListesi;
        }
    }
}
