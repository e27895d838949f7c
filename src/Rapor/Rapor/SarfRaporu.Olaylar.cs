/*
 * Code-behind events for a report page that loads a list of records from a remote API, shows it in
 * a list view, and lets the user sort, filter, stripe rows and toggle a quick-access marker. Getir
 * fetches the records into SarfFireGetirModelListesi, the shared list that the sorting, filtering
 * and reload handlers all read to rebuild listView.ItemsSource. OnAppearing runs Kontrol, which
 * checks connectivity and compares the stored OnlineKod with the server's, closing the app on a
 * mismatch. The isAscending flags and isRowEven are state kept on the page between events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Diagnostics;
using DranoTor.MasterPage;
using DranoTor.Enums;

namespace DranoTor.Rapor.Rapor
{
    public partial class SarfRaporu : ContentPage
    {
        #region ORDERBY
        
        /// <summary>
        /// The current flag value chooses the direction and is then flipped, so repeated taps on
        /// the same header alternate between ascending and descending order.
        /// </summary>
        private async void AçıklamaTapped(object sender, EventArgs e)
        {
            if (isAscendingAçıklama)
            {
                // Sorting always starts from the full fetched list, so any search filter in effect
                // is replaced by the complete sorted list.
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.Açıklama).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.Açıklama).ToList();
            }
            isAscendingAçıklama = !isAscendingAçıklama;
        }
        
        /// <summary>
        /// Uses the same toggle pattern as AçıklamaTapped, with its own flag, so each column
        /// remembers its own next direction.
        /// </summary>
        private async void MiktarTapped(object sender, EventArgs e)
        {
            if (isAscendingMiktar)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.Miktar).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.Miktar).ToList();
            }
            isAscendingMiktar = !isAscendingMiktar;
        }
        
        private async void BirimTapped(object sender, EventArgs e)
        {
            if (isAscendingBirim)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.Birim).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.Birim).ToList();
            }
            isAscendingBirim = !isAscendingBirim;
        }
        
        /// <summary>
        /// Follows the same toggle pattern, ordering by Tutar.
        /// </summary>
        private async void TutarTapped(object sender, EventArgs e)
        {
            if (isAscendingTutar)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.Tutar).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.Tutar).ToList();
            }
            isAscendingTutar = !isAscendingTutar;
        }
        
        private async void ParaBirimiTapped(object sender, EventArgs e)
        {
            if (isAscendingParaBirimi)
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.ParaBirimi).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.ParaBirimi).ToList();
            }
            isAscendingParaBirimi = !isAscendingParaBirimi;
        }
        
        #endregion ORDERBY

        #region Hızlı Erişim

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's key so the icon reflects whether this report is in the user's
            // quick-access list.
            SetHizliErisim(SAYFALAR.MOBIL_RAPOR_SarfRaporu.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The modal stack's first page is cast to MasterDetail to fetch the saved quick-access
            // keys; the match is made against this page's fixed key, not against the argument.
            if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_RAPOR_SarfRaporu.ToString()).FirstOrDefault() != null)
            {
                // Source and ClassId are kept in step, so ClassId carries the same filled or empty
                // state as the image.
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        #endregion Hızlı Erişim
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            ViewCell cell = (ViewCell)sender;

            if (cell.View != null)
            {
                // Only cells still at the default Color are painted, which keeps a background that
                // was already set from being overwritten.
                if (cell.View.BackgroundColor == new Color())
                {
                    if (isRowEven)
                    {
                        cell.View.BackgroundColor = Color.White;
                    }
                    else
                    {
                        cell.View.BackgroundColor = Color.Azure;
                    }
                }
            }
            // The toggle runs for every appearing cell, even ones not repainted, so the stripes
            // follow the order in which cells appear rather than the item index.
            isRowEven = !isRowEven;
        }

        private void OnFilterTextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Stores the sender in the searchBar field so later handlers can read the current
            // text.
            searchBar = sender as SearchBar;
            if (listView.ItemsSource!=null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // The match is a case-insensitive substring test on either StokKodu or
                    // StokAdı; for example, typing "ab" keeps rows whose code or name contains
                    // "AB" in any case.
                    listView.ItemsSource = SarfFireGetirModelListesi.Where
                        (x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower())
                        || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    // Empty or null text restores the full unfiltered list.
                    listView.ItemsSource = SarfFireGetirModelListesi;
                }
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi;
            }
        }

        protected override async void OnAppearing()
        {
            // Kontrol is not awaited, so base.OnAppearing runs while the server check is still in
            // progress.
            Kontrol();
            base.OnAppearing();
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
                // Only the first stored Ayar row supplies the server address, port and login; an
                // empty table makes First throw, which lands in the catch below.
                List<Ayar> ayar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string uri = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre + "";
                var output = await client.GetStringAsync(uri);
                KullaniciModel Kullanicigetir = JsonConvert.DeserializeObject<KullaniciModel>(output);

                // The session check is skipped when the decrypted server address equals this fixed
                // value.
                if (Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A differing OnlineKod means the server holds a newer login for this account,
                    // so the app warns and then ends its own process.
                    if (Kullanicigetir.OnlineKod != ayar.First().OnlineKod)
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

        private async void Getir()
        {
            try
            {
                List<Ayar> ayar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The query spans from ten years before today to today, both dates formatted as
                // yyyyMMdd, and leaves StokKoduListesi empty.
                string uri = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/RAPORSarfRaporu/?&tarih1=" + DateTime.Now.AddYears(-10).ToString("yyyyMMdd") + "&tarih2=" + DateTime.Now.AddYears(0).ToString("yyyyMMdd") + "&StokKoduListesi=&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre + "";
                var output = await client.GetStringAsync(uri);

                // On any failure this assignment is skipped, so SarfFireGetirModelListesi keeps
                // its previous value.
                SarfFireGetirModelListesi = JsonConvert.DeserializeObject<List<SarfFireGetirModel>>(output);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after both success and failure, showing whatever list is currently held, which
            // may be the old data or null.
            listView.ItemsSource = SarfFireGetirModelListesi;
        }
    }
}
