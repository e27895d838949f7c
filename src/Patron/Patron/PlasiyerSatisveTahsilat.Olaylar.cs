/*
 * Code-behind for a salesperson sales and collections report page. It builds server URLs from the
 * first stored settings row and fetches report rows over HTTP into
 * PlasiyerSatisveTahsilatRaporuModelListesi, which listView shows. The search filter reads that
 * same list, and the isRowEven flag, shared across cells, alternates row colors. When the page
 * appears, an online-code check can end the app if the account was opened on another device.
 */
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    public partial class PlasiyerSatisveTahsilat : ContentPage
    {
        #region Hızlı Erişim Yıldız
        /// <summary>
        /// The star is shown filled when this report's enum name is among the quick-access entries
        /// that the master-detail page returns for _SAYFALAR. ClassId holds the same DOLU/BOS state
        /// as the image.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {

            // This takes the first modal page; the "as" cast gives null when that page is not a
            // MasterDetail.
            var masterDetail = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var yildiz = (await masterDetail.HizliErisimGetir(_SAYFALAR)).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu.ToString()).FirstOrDefault();

            //YILDIZ DOLMASINI KONTROL ETTİRME
            if (yildiz != null)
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
        #endregion Hızlı Erişim Yıldız

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }

        /// <summary>
        /// The flag flips for every appearing cell, even one with no View or one already colored.
        /// Colors therefore follow the order in which cells appear, not the data order. For
        /// example, with the flag false the first cell becomes Azure and the next White.
        /// </summary>
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            ViewCell _viewCell = (ViewCell)sender;
            if (_viewCell.View != null)
            {
                // Only views that still have the default color are painted, so a colored view
                // keeps its color when it appears again.
                if (_viewCell.View.BackgroundColor == default(Color))
                {
                    if (this.isRowEven)
                    {
                        _viewCell.View.BackgroundColor = Color.White;
                    }
                    else
                    {
                        _viewCell.View.BackgroundColor = Color.Azure;
                    }
                }
            }
            this.isRowEven = !this.isRowEven;
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on code or name, so "ab" matches "AB01".
        /// Null or empty text restores the full list. The full list is also assigned when nothing
        /// has been shown yet.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            this.searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {

                    listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.Where(x => x.PlasiyerKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.PlasiyerAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();

                }
                else
                {
                    listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi;
                }
            }
            else
            {
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi;
            }
        }

        /// <summary>
        /// Kontrol is not awaited, so base.OnAppearing runs before the check finishes.
        /// </summary>
        protected override async void OnAppearing()
        {
            /* EYER KULLANICI BAŞKA BİR YERDE GİRİŞ İSE İÇERDEKİ SAYFADAN ATILIR */
            Kontrol();

            base.OnAppearing();
        }

        /// <summary>
        /// When offline, only an alert is shown. Otherwise the decrypted host and port and the
        /// stored login are sent to the server, and the OnlineKod it returns is compared with the
        /// stored one.
        /// </summary>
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
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var content = await client.GetStringAsync(url);
                KullaniciModel deger = JsonConvert.DeserializeObject<KullaniciModel>(content);

                // The session check is skipped when the decrypted host is one fixed address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (deger.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        // The process ends after the user dismisses the alert.
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }

            }
        }

        private async void Getir()
        {
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
               
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                // PlasiyerKodu is sent empty, the same request as the session check but to the
                // report endpoint.
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/PATRONPlasiyerSatisveTahsilatRaporu/?&PlasiyerKodu=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var content = await client.GetStringAsync(url);
                PlasiyerSatisveTahsilatRaporuModelListesi = JsonConvert.DeserializeObject<List<PlasiyerSatisveTahsilatRaporuModel>>(content);

            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");


            }

            // This also runs after a failure, so the list keeps its previous rows, or null if no
            // fetch has succeeded yet.
            listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi;

        }

    }
}
