/*
 * Builds a warehouse-based sales report page: it checks the session, loads a report for a date
 * range and warehouse, and binds it to a list view with search filtering and alternating row
 * colors. OnAppearing starts Kontrol without awaiting it, then takes the warehouse name and id
 * from the first stored record and sets default dates once. Getir sends the dates and depoID to
 * the server, stores the result in DepoBazliSatisRaporuModelListesi and binds it.
 * OnFilterTextChanged always filters that stored list, so clearing the search brings back every
 * row.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace DranoTor.Rapor.Rapor
{
    public partial class SatisRaporuDepoBazli : ContentPage
    {
        /// <summary>
        /// Only views without a background color are painted, but isRowEven flips on every
        /// appearance. The color therefore follows the order in which cells appear, not their
        /// position in the list.
        /// </summary>
        void Cell_OnAppearing(object sender, EventArgs e)
        {

            var cell = (ViewCell)sender;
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
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    // The match ignores case and looks for a substring of either the code or the
                    // name, so "ab" matches the code "XAB1".
                    listView.ItemsSource = DepoBazliSatisRaporuModelListesi.Where(x => x.StokKodu.ToLower().Contains((searchBar.Text.ToLower())) || x.StokAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();

                }
                else
                {
                    listView.ItemsSource = DepoBazliSatisRaporuModelListesi;
                }
            }
            else
            {
                // While nothing is bound yet, the full list is assigned without filtering.
                listView.ItemsSource = DepoBazliSatisRaporuModelListesi;
            }



        }


        /// <summary>
        /// Makes sure the default dates are set only on the first appearance, so dates the user
        /// picked stay when the page reappears.
        /// </summary>
        bool tarihlerAyarlandi;
        protected override async void OnAppearing()
        {
            // Not awaited, so the lines below run while the session check is still going.
            Kontrol();
            base.OnAppearing();

            var zeminSatis = await App.Database.VerileriGetirAsync();
            // An empty store makes First() throw, and nothing in this method catches it.
            EntryDepo.Text = zeminSatis.First().depoAdi;
            depoID = zeminSatis.First().depoID;
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                // The default range runs from one month before today up to today, for example from
                // the 15th of the previous month to the 15th.
                PickerBaslama.Date = DateTime.Now.Date.AddMonths(-1).Date;
                PickerBitis.Date = DateTime.Now.Date;
            }
        }



        private async void Kontrol()
        {
            // When offline, the method shows an alert and returns before sending any request.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }

            try
            {
            var mevcut = await App.Database.VerileriGetirAsync();

            var client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            var uri = "http://" + Sifrele.DBTdecrypt(mevcut.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(mevcut.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/" + "?user=" + mevcut.First().login_kul_adi + "&sifre=" + mevcut.First().login_sifre;
            var content = await client.GetStringAsync(uri);
            var loginModel = JsonConvert.DeserializeObject<KullaniciModel>(content);

            // The session code is compared only when the decrypted host is not this fixed address.
            // A different OnlineKod ends the process.
            if (Sifrele.DBTdecrypt(mevcut.First().VeriTabaniYolu) != "203.0.113.10")
            {
                if (loginModel.OnlineKod != mevcut.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    return;
                }
            }
            }
            catch (Exception)
            {
                // Network and parse errors show a generic alert and do not end the process.
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }



        }


        private async void Getir()
        {
            try
            {
 
                var zeminSatis = await App.Database.VerileriGetirAsync();
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Each date is sent as eight digits, year first. The group codes are sent empty, a
                // null depoID becomes 0, and the user name and password are escaped, with null
                // sent as empty.
                var uri = "http://" + Sifrele.DBTdecrypt(zeminSatis.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(zeminSatis.First().Port) + "/api/EkoYeni/RAPORDepoBazliSatisRaporu/" +
                     "?&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") +
                     "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") +
                     "&AnaGrupKod=" +
                     "&AltGrupKod=" +
                     "&SeciliDepolarKod=" + depoID.GetValueOrDefault() +
                     "&user=" + Uri.EscapeDataString(zeminSatis.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(zeminSatis.First().login_sifre ?? "");


                var content = await client.GetStringAsync(uri);
                DepoBazliSatisRaporuModelListesi = JsonConvert.DeserializeObject<List<DepoBazliSatisRaporuModel>>(content);

            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");

            }
            // This also runs after a failure, so the list then shows whatever list was loaded
            // before, or nothing.
            listView.ItemsSource = DepoBazliSatisRaporuModelListesi;
        }
    }
}
