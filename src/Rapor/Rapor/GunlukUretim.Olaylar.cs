/*
 * Event handlers for the daily production report page. A button loads report rows from a web API
 * into GünlükÜretimModelListesi, and every sort and search handler reads that field before it
 * reassigns listView.ItemsSource. Each column header tap sorts the full list by one property and
 * flips its own direction flag, so repeated taps alternate the order. Typing in the search bar
 * filters the same list by stock code or stock name. When the page appears it checks connectivity
 * and whether the account's online code still matches the stored one, and a quick-access icon
 * shows whether this page is among the saved shortcuts.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class GunlukUretim : ContentPage
    {
        /// <summary>
        /// Sorting starts from the full list, not from the current ItemsSource, so any search
        /// filter in effect is dropped. ToList gives the view a new list. The flag is flipped after
        /// sorting, so the next tap sorts the other way. Every column handler below follows the
        /// same pattern.
        /// </summary>
        async void ÇıkışDepoAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingÇıkışDepoAdı)
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.ÇıkışDepoAdı).ToList();
            }
            else
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.ÇıkışDepoAdı).ToList();
            }
            isAscendingÇıkışDepoAdı = isAscendingÇıkışDepoAdı == false ? true : false;
        }
        async void SorumlulukMerkeziKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingSorumlulukMerkeziKodu)
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.SorumlulukMerkeziKodu).ToList();
            }
            else
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.SorumlulukMerkeziKodu).ToList();
            }
            isAscendingSorumlulukMerkeziKodu = isAscendingSorumlulukMerkeziKodu == false ? true : false;
        }
        async void SorumlulukMerkeziAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingSorumlulukMerkeziAdı)
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.SorumlulukMerkeziAdı).ToList();
            }
            else
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.SorumlulukMerkeziAdı).ToList();
            }
            isAscendingSorumlulukMerkeziAdı = isAscendingSorumlulukMerkeziAdı == false ? true : false;
        }
        async void StokKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingStokKodu)
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.StokKodu).ToList();
            }
            else
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.StokKodu).ToList();
            }
            isAscendingStokKodu = isAscendingStokKodu == false ? true : false;
        }
        async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            isAscendingStokAdı = isAscendingStokAdı == false ? true : false;
        }
        async void GerçekleşenMiktarTapped(object sender, EventArgs e)
        {
            if (isAscendingGerçekleşenMiktar)
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.GerçekleşenMiktar).ToList();
            }
            else
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.GerçekleşenMiktar).ToList();
            }
            isAscendingGerçekleşenMiktar = isAscendingGerçekleşenMiktar == false ? true : false;
        }
        async void PlanlananMiktarTapped(object sender, EventArgs e)
        {
            if (isAscendingPlanlananMiktar)
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.PlanlananMiktar).ToList();
            }
            else
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.PlanlananMiktar).ToList();
            }
            isAscendingPlanlananMiktar = isAscendingPlanlananMiktar == false ? true : false;
        }
        async void FarkTapped(object sender, EventArgs e)
        {
            if (isAscendingFark)
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.Fark).ToList();
            }
            else
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.Fark).ToList();
            }
            isAscendingFark = isAscendingFark == false ? true : false;
        }
        async void BirimTapped(object sender, EventArgs e)
        {
            if (isAscendingBirim)
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderBy(x => x.Birim).ToList();
            }
            else
            {
                listView.ItemsSource = GünlükÜretimModelListesi.OrderByDescending(x => x.Birim).ToList();
            }
            isAscendingBirim = isAscendingBirim == false ? true : false;
        }
        #region Hızlı Erişim
        async private void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's key as text. SetHizliErisim below then refreshes the icon from
            // the stored shortcut list.
            SetHizliErisim(SAYFALAR.MOBIL_RAPOR_GunlukUretim.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Requires the first modal page to be a MasterDetail, because the as-cast yields null
            // for anything else. The returned entries are matched against this page's fixed key
            // rather than against _SAYFALAR, so a non-null hit means this page is saved as a
            // shortcut.
            string rowControl = (await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail)
                    .HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_RAPOR_GunlukUretim.ToString()).FirstOrDefault();

            if (rowControl != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId carries the same DOLU/BOS marker as the image name, so the state can be
                // read without inspecting Source.
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }
        #endregion
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }

        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            // Rows are striped by a page-level toggle that flips on each appearing cell, so the
            // stripe follows the order in which cells appear rather than the item index.
            var c = (ViewCell)sender;

            if (c.View != null)
            {
                // Only cells still on the default background are painted, so a cell that already
                // has a colour keeps it.
                if (c.View.BackgroundColor == Color.Default)
                {
                    if (isRowEven)
                        c.View.BackgroundColor = Color.White;
                    else
                        c.View.BackgroundColor = Color.Azure;
                }
            }
            // The toggle flips even when View is null, so such a cell still uses up one stripe
            // slot.
            isRowEven = !isRowEven;
            return;
        }
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The searchBar field is overwritten with the sender. If the sender is not a
            // SearchBar, the field becomes null and the full list is shown.
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // Does a case-insensitive substring match on stock code or stock name. For
                    // example, the text "ab" matches a StokKodu of "XAB-1". The result is a new
                    // list, so GünlükÜretimModelListesi itself is never narrowed, and clearing the
                    // text restores every row.
                    listView.ItemsSource = GünlükÜretimModelListesi.Where(x => x.StokKodu.ToLower().Contains(searchBar.Text.ToLower())
                    || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                    return;
                }
                listView.ItemsSource = GünlükÜretimModelListesi;
                return;
            }
            // Before anything is shown, ItemsSource is null, so this assigns the list field as it
            // currently stands.
            listView.ItemsSource = GünlükÜretimModelListesi;
        }

        protected override async void OnAppearing()
        {
            // Kontrol is not awaited. base.OnAppearing runs at once while the connectivity and
            // session check continues asynchronously.
            Kontrol();
            base.OnAppearing();
        }
        private async void Kontrol()
        {
            // Without a connection only an alert is shown, and the page stays open.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }
            else
            {
                // Settings come from the local database. The First() calls below expect at least
                // one stored Ayar row.
                List<Ayar> kAdilar = await App.Database.VerileriGetirAsync();

                try
                {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Host and port are stored encoded and are passed through Sifrele.DBTdecrypt to
                // build the address. The user name and password go into the query string as
                // stored.
                var url = "http://" + Sifrele.DBTdecrypt(kAdilar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(kAdilar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" +
                         kAdilar.First().login_kul_adi + "&sifre=" + kAdilar.First().login_sifre;

                var contents = await client.GetStringAsync(url);
                KullaniciModel liste2 = JsonConvert.DeserializeObject<KullaniciModel>(contents);

                // If the server's OnlineKod differs from the locally stored one, the user is told
                // another device has logged in, and the process is then terminated. The comparison
                // is skipped when the host value equals one fixed address.
                if (Sifrele.DBTdecrypt(kAdilar.First().VeriTabaniYolu) != "203.0.113.10" && liste2.OnlineKod != kAdilar.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                else
                {
                    return;
                }
                }
                catch (Exception)
                {
                    // Any failure in the request or parsing lands here, including an empty
                    // settings list.
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }
            }

        }
        private async void Getir()
        {
            try
            {
                List<Ayar> kAdilar = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The date range runs from ten years before now up to today, both in yyyyMMdd
                // form. Birim is sent as a fixed 1 and the other filters are left empty.
                // Credentials are URL-escaped here, with null replaced by an empty string.
                var url = "http://" + Sifrele.DBTdecrypt(kAdilar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(kAdilar.First().Port) + "/api/EkoYeni/RAPORGunlukUretim/?&tarih1=" +
                         DateTime.Now.AddYears(-10).ToString("yyyyMMdd") + "&tarih2=" + DateTime.Now.AddYears(0).ToString("yyyyMMdd") +
                         "&Birim=1&VardiyaKodu=&OperasyonMerkezi=&user=" + Uri.EscapeDataString(kAdilar.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(kAdilar.First().login_sifre ?? "");
                var contents = await client.GetStringAsync(url);
                // The field is replaced only when both the request and the parse succeed. On
                // failure it keeps its previous content.
                GünlükÜretimModelListesi = JsonConvert.DeserializeObject<List<GünlükÜretimModel>>(contents);

            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after both success and failure. The view shows either the new data or whatever
            // the list held before, which may be null on the first load.
            listView.ItemsSource = GünlükÜretimModelListesi;
        }


    }
}
