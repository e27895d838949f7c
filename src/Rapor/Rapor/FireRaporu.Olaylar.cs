/*
 * Event handlers for a report page that loads a list of records from a server, shows them in a
 * list view, and lets the user sort, filter and toggle a quick-access marker. Getir reads the
 * first stored settings row, decrypts host and port with Sifrele.DBTdecrypt, and stores the JSON
 * result in SarfFireGetirModelListesi. The sort and filter handlers read that field but never
 * reassign it; each one binds a new list to the view. On appearing, Kontrol checks connectivity
 * and, for all but one fixed host, compares the server's OnlineKod with the stored one.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.MasterPage;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class FireRaporu : ContentPage
    {
        /// <summary>
        /// Sorting orders the whole loaded list, so any active search filter is replaced. The flag
        /// flips after each sort, so taps alternate directions. Whether the first tap sorts
        /// ascending depends on the flag's starting value.
        /// </summary>
        private async void AçıklamaTapped(object sender, EventArgs e)
        {
            if (isAscendingAçıklama)
            {
                // Needs Getir to have filled SarfFireGetirModelListesi first; OrderBy throws on a
                // null source.
                listView.ItemsSource = SarfFireGetirModelListesi.OrderBy(x => x.Açıklama).ToList();
            }
            else
            {
                listView.ItemsSource = SarfFireGetirModelListesi.OrderByDescending(x => x.Açıklama).ToList();
            }
            isAscendingAçıklama = !isAscendingAçıklama;
        }
        /// <summary>
        /// Each column keeps its own direction flag, so sorting one column never changes the next
        /// direction of another.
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
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_RAPOR_FireRaporu.ToString());
        }
        /// <summary>
        /// Asks the MasterDetail at the front of the modal stack for quick-access entries, then
        /// shows the filled or empty icon. The membership test looks for this report's key, not for
        /// the argument.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The cast gives null if that page is not a MasterDetail.
            List<string> HizliErisimDolu = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR);
            if (HizliErisimDolu.Where(x => x == SAYFALAR.MOBIL_RAPOR_FireRaporu.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId is set to the same state as the icon.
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
        /// <summary>
        /// Row shading follows the order in which cells appear, not their index. The flag flips
        /// even when View is null, and a cell that already has a background keeps it.
        /// </summary>
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            var c = (ViewCell)sender;

            if (c.View != null)
                if (c.View.BackgroundColor == default(Color))
                    if (isRowEven) c.View.BackgroundColor = Color.White;
                    else c.View.BackgroundColor = Color.Azure;

            isRowEven = !isRowEven;
        }
        /// <summary>
        /// Matches StokKodu or StokAdı case-insensitively by lowercasing both sides, so "ab"
        /// matches "XAB1". Null or empty text restores the full list.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    this.listView.ItemsSource = SarfFireGetirModelListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower())
                    || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    this.listView.ItemsSource = SarfFireGetirModelListesi;
                }
            }
            else
            {
                this.listView.ItemsSource = SarfFireGetirModelListesi;
            }
        }
        /// <summary>
        /// Kontrol is not awaited, so base.OnAppearing runs before the check finishes.
        /// </summary>
        protected override async void OnAppearing()
        {

            Kontrol();
            base.OnAppearing();
        }
        private async void Kontrol()
        {
            // This condition is true only when the device reports no connection.
            if (!CrossConnectivity.Current.IsConnected == true)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                var client2 = new System.Net.Http.HttpClient();
                client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var uri1 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var content1 = await client2.GetStringAsync(uri1);
                KullaniciModel KullaniciModelListesi = JsonConvert.DeserializeObject<KullaniciModel>(content1);
                // For any other host, an OnlineKod that differs from the stored value shows the
                // alert and then kills the process.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (KullaniciModelListesi.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception ex)
                {
                    // Failures, including an empty settings table where First throws, are only
                    // written to debug output.
                    Debug.WriteLine(ex);
                }
            }
        }
        private async void Getir()
        {
            try
            {
                List<Ayar> AyarModelListesi = await App.Database.VerileriGetirAsync();
                var client = new System.Net.Http.HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The date range runs from ten years before today to today, in yyyyMMdd form. The
                // stock code filter is sent empty.
                var uri = "http://" + Sifrele.DBTdecrypt(AyarModelListesi.First().VeriTabaniYolu) + ":" +Sifrele.DBTdecrypt(AyarModelListesi.First().Port) + "/api/EkoYeni/RAPORFireRaporu/?&tarih1=" + DateTime.Now.AddYears(-10).ToString("yyyyMMdd") + "&tarih2=" + DateTime.Now.AddYears(0).ToString("yyyyMMdd") + "&StokKoduListesi=" + "" + "&user=" + AyarModelListesi.First().login_kul_adi + "&sifre=" + AyarModelListesi.First().login_sifre;
                var content = await client.GetStringAsync(uri);
                this.SarfFireGetirModelListesi = JsonConvert.DeserializeObject<List<SarfFireGetirModel>>(content);
            }
            catch (Exception)
            {
                // On failure the field keeps its previous value, which may be null, and the line
                // below still binds it.
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            this.listView.ItemsSource = SarfFireGetirModelListesi;
        }
    }
}
