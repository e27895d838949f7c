/*
 * Code-behind event handlers for a report page that lists lot entries. A button fetches the rows
 * over HTTP into PartiFoyModelListesi, and every sort and filter handler rebuilds the list view
 * from that shared field. Column-header taps sort by one property, and each column keeps its own
 * direction flag. Showing the page runs a connectivity and session check. A quick-access icon
 * shows whether this page is stored as a shortcut.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Rapor.Rapor;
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
    public partial class PartiFoy : ContentPage
    {
        /// <summary>
        /// Sorts a new list built from the full PartiFoyModelListesi, so any search filter in
        /// effect is dropped. The stored list's own order is left unchanged.
        /// </summary>
        private async void StokAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingStokAdı)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.StokAdı).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.StokAdı).ToList();
            }
            // The flag is flipped after sorting, so repeated taps alternate between ascending and
            // descending; each of the other columns does the same with its own flag.
            isAscendingStokAdı = !isAscendingStokAdı;
        }
        private async void PartiTapped(object sender, EventArgs e)
        {
            if (isAscendingParti)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.Parti).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.Parti).ToList();
            }
            isAscendingParti = !isAscendingParti;
        }
        private async void LotTapped(object sender, EventArgs e)
        {
            if (isAscendingLot)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.Lot).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.Lot).ToList();
            }
            isAscendingLot = !isAscendingLot;
        }
        private async void GirenMiktarTapped(object sender, EventArgs e)
        {
            if (isAscendingGirenMiktar)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.GirenMiktar).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.GirenMiktar).ToList();
            }
            isAscendingGirenMiktar = !isAscendingGirenMiktar;
        }
        private async void ÇıkanMiktarTapped(object sender, EventArgs e)
        {
            if (isAscendingÇıkanMiktar)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.ÇıkanMiktar).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.ÇıkanMiktar).ToList();
            }
            isAscendingÇıkanMiktar = !isAscendingÇıkanMiktar;
        }
        private async void MiktarTapped(object sender, EventArgs e)
        {
            if (isAscendingMiktar)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.Miktar).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.Miktar).ToList();
            }
            isAscendingMiktar = !isAscendingMiktar;
        }
        private async void BirimTapped(object sender, EventArgs e)
        {
            if (isAscendingBirim)
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderBy(x => x.Birim).ToList();
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi.OrderByDescending(x => x.Birim).ToList();
            }
            isAscendingBirim = !isAscendingBirim;
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes the page's own enum name as the shortcut key.
            SetHizliErisim(SAYFALAR.MOBIL_RAPOR_PartiFoy.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Requires a MasterDetail as the first page on the modal stack. Whatever key is passed
            // in, only a returned entry equal to this page's key counts as a match.
            var _HizliErisim = (await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_RAPOR_PartiFoy.ToString()).FirstOrDefault();
            if (_HizliErisim != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId carries the same filled or empty state as a string, alongside the icon.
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
            ViewCell cell = (ViewCell)sender;
            // Stripes rows using one isRowEven flag shared by all cells, so a row's colour follows
            // the order in which cells appear, not its index in the list.
            if (cell.View != null)
            {
                // Only a cell still at the default background gets coloured, so a cell that
                // appears again keeps the colour it was first given.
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
            // The flag flips for every appearing cell, including ones whose colour was left
            // unchanged.
            isRowEven = !isRowEven;
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Overwrites the searchBar field with whichever SearchBar raised the event.
            searchBar = sender as SearchBar;

            if (listView.ItemsSource != null)
            {
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // Case-insensitive substring match on Tarih or Zaman only. For example, typing
                    // "03" keeps rows whose date or time text contains "03".
                    listView.ItemsSource = PartiFoyModelListesi.Where(x => x.Tarih.ToLower().Contains(searchBar.Text.ToLower()) || x.Zaman.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                }
                else
                {
                    // Null or empty text restores the full list; the current sort order is not
                    // kept.
                    listView.ItemsSource = PartiFoyModelListesi;
                }
            }
            else
            {
                listView.ItemsSource = PartiFoyModelListesi;
            }

        }

        protected override async void OnAppearing()
        {
            // Kontrol is async void and not awaited, so base.OnAppearing runs without waiting for
            // the check to finish.
            Kontrol();
            base.OnAppearing();
        }

        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                // Without a connection, the user sees an alert and no request is made.
                return;
            }
            else
            {
                try
                {
                var liste = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The first locally stored record supplies the decrypted host and port and the
                // login name and password sent in the query string.
                var ReaProUrl = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                KullaniciModel ReaProjesi = JsonConvert.DeserializeObject<KullaniciModel>(await client.GetStringAsync(ReaProUrl));
                // Compares the server's OnlineKod with the stored one and ends the process if they
                // differ. The comparison is skipped when the decrypted host equals that one
                // literal value.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && ReaProjesi.OnlineKod != liste.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    Process.GetCurrentProcess().Kill();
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
                var liste = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // StokKodu and PartiKodu are sent empty and LotNo is fixed at 1. The date range
                // runs from ten years before today (tarih1) to today (tarih2), both formatted as
                // yyyyMMdd.
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/RAPORPartiFoy/?&StokKodu=&PartiKodu=&LotNo=1&tarih1=" + DateTime.Now.AddYears(-10).ToString("yyyyMMdd") + "&tarih2=" + DateTime.Now.AddYears(0).ToString("yyyyMMdd") + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var R = await client.GetStringAsync(url);
                // The shared list is replaced only when the download and deserialization both
                // succeed; on failure the earlier contents stay.
                PartiFoyModelListesi = JsonConvert.DeserializeObject<List<PartiFoyModel>>(R);
            }
            catch (Exception EX)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after success or failure, so a failed fetch rebinds whatever list was already
            // held, which may be null.
            listView.ItemsSource = PartiFoyModelListesi;
        }
    }
}
