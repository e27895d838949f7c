/*
 * Code-behind for a stock-status report page. It fetches the report rows from an HTTP endpoint
 * whose host, port and login come from the first locally stored settings row, then keeps them in
 * StokAlimDetayliRaporuModelListesi. Every view of the data, whether sorted, filtered or reset, is
 * built from that shared list and assigned to listView.ItemsSource. Each column handler flips its
 * own isAscending flag, so the next tap on that column reverses the order. On appearing, the page
 * checks connectivity and whether another device has taken over the account. Separately, it sets a
 * quick-access icon for this page.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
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
namespace DranoTor.Rapor.Rapor
{
    public partial class StokDurumu : ContentPage
    {
        /// <summary>
        /// Sorts the full fetched list rather than the current view, so an active search filter is
        /// dropped. It uses whichever direction the flag holds, then flips the flag for the next
        /// tap.
        /// </summary>
        private async void KategoriTapped(object sender, EventArgs e)
        {
            if (isAscendingKategori)
            {
                // ToList gives ItemsSource a new list, so the shared source list keeps its own
                // order.
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Kategori).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Kategori).ToList();
            }
            isAscendingKategori = !isAscendingKategori;
        }
        /// <summary>
        /// Uses the same toggle pattern as KategoriTapped, keyed on Özel.
        /// </summary>
        private async void ÖzelTapped(object sender, EventArgs e)
        {
            if (isAscendingÖzel)
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Özel).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Özel).ToList();
            }
            isAscendingÖzel = !isAscendingÖzel;
        }
        private async void BirimTapped(object sender, EventArgs e)
        {
            if (isAscendingBirim)
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.Birim).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.Birim).ToList();
            }
            isAscendingBirim = !isAscendingBirim;
        }
        /// <summary>
        /// Orders by the property's own comparison, so the order follows that property's type.
        /// </summary>
        private async void SatışFiyatıTapped(object sender, EventArgs e)
        {
            if (isAscendingSatışFiyatı)
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.SatışFiyatı).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.SatışFiyatı).ToList();
            }
            isAscendingSatışFiyatı = !isAscendingSatışFiyatı;
        }
        private async void ParaBirimiTapped(object sender, EventArgs e)
        {
            if (isAscendingParaBirimi)
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.ParaBirimi).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.ParaBirimi).ToList();
            }
            isAscendingParaBirimi = !isAscendingParaBirimi;
        }
        /// <summary>
        /// This is the last column toggle, and it follows the same pattern as the others.
        /// </summary>
        private async void TümDepolarTapped(object sender, EventArgs e)
        {
            if (isAscendingTümDepolar)
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderBy(x => x.TümDepolar).ToList();
            }
            else
            {
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi.OrderByDescending(x => x.TümDepolar).ToList();
            }
            isAscendingTümDepolar = !isAscendingTümDepolar;
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's enum name as the key to look up.
            SetHizliErisim(SAYFALAR.MOBIL_RAPOR_StokDurumu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Asks the first modal page, taken as MasterDetail, for its quick-access entries. The
            // match is made against this page's constant, not the parameter, and sonuc stays null
            // when no entry matches.
            string sonuc = (await (Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_RAPOR_StokDurumu.ToString()).FirstOrDefault();
            if (sonuc != null)
            {
                // The image and ClassId are set together, so both always show the same filled or
                // empty state.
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

            // Colours only cells whose background is still default. isRowEven flips on every
            // appearance, so stripes follow the order cells appear in, not the row index. For
            // example, if the flag is true, the first cell becomes White and the next Azure.
            ViewCell cell = (ViewCell)sender;
            if (cell.View != null)
            {
                if (cell.View.BackgroundColor == default(Color))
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

            isRowEven = !isRowEven;

        }
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                // Matches case-insensitively as a substring of the stock code or the name. For
                // example, typing "ab" keeps a row coded "XAB-1". Null or empty text restores the
                // full list.
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = StokAlimDetayliRaporuModelListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    listView.ItemsSource = StokAlimDetayliRaporuModelListesi;
                }
            }
            else
            {
                // When nothing is bound yet, the full list is still assigned, whatever the text.
                listView.ItemsSource = StokAlimDetayliRaporuModelListesi;
            }
        }
        protected async override void OnAppearing()
        {
            // Kontrol is async void and not awaited, so base.OnAppearing runs before the check
            // finishes.
            Kontrol();
            base.OnAppearing();
        }
        private async void Kontrol()
        {
            // With no connection, the page shows an alert and skips the session check entirely.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }
            try
            {
            // Uses only the first settings row. An empty table makes First throw, which lands in
            // the catch alert.
            List<Ayar> ayar = await App.Database.VerileriGetirAsync();
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // Host and port are stored encrypted and decrypted here, while the login name and
            // password are appended to the query as stored.
            var url = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre;
            var response = await client.GetStringAsync(url);
            KullaniciModel kullanici = JsonConvert.DeserializeObject<KullaniciModel>(response);
            var bl = Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu);

            // The session check is skipped when the decrypted host equals this fixed address.
            // Otherwise, an OnlineKod that differs from the stored one is treated as a login from
            // another device: the page alerts, then ends the process.
            if (bl!= "203.0.113.10")
            {
                if (kullanici.OnlineKod != ayar.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    var ac = Process.GetCurrentProcess();
                    ac.Kill();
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
                List<Ayar> ayar = await App.Database.VerileriGetirAsync();
                // The date is today in eight-digit yyyyMMdd form. The group, depot and type
                // filters are sent empty, and Birim is fixed at 1.
                var url = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/RAPORStokDurumu/?&tarih=" + DateTime.Now.ToString("yyyyMMdd") + "&AnaGrupKodu=&AltGrupKodu=&SeciliDepolar=&CinsKodu=&Birim=1&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre;
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var response = await client.GetStringAsync(url);
                // Replaces the shared list only on success. On failure, the previous list is kept.
                StokAlimDetayliRaporuModelListesi = JsonConvert.DeserializeObject<List<StokAlimDetayliRaporuModel>>(response);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after the catch as well, so a failed fetch rebinds the earlier list, which may
            // be null.
            listView.ItemsSource = StokAlimDetayliRaporuModelListesi;
        }
    }
}
