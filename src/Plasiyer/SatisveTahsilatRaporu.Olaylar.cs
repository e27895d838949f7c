/*
 * Event handlers for a page that shows a sales and collections report. When the page appears, a
 * server check compares the account's online code with the one stored locally, and a mismatch ends
 * the app. The Getir button loads the report list from the server. Both the check and the load
 * read the first stored settings row, decrypt its host and port with Sifrele.DBTdecrypt, and send
 * a GET request with the escaped login name and password in the query string. The loaded list
 * lives in PlasiyerSatisveTahsilatRaporuModelListesi, and the search handler filters it into
 * listView.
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

namespace DranoTor.Plasiyer
{
    public partial class SatisveTahsilatRaporu : ContentPage
    {
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Assumes the first page on the modal stack is the MasterDetail host; if it is not,
            // the as-cast yields null.
            MasterPage.MasterDetail MasterDetail = ((Application.Current.MainPage.Navigation.ModalStack).FirstOrDefault() as MasterPage.MasterDetail);

            // The icon shows as filled only when the list returned for _SAYFALAR contains this
            // page's enum name; ClassId keeps the same state as text.
            if ((await MasterDetail.HizliErisimGetir(_SAYFALAR)).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = ImageSource.FromFile("DOLU.png");
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = ImageSource.FromFile("BOS.png");
                HizliErisim.ClassId = "BOS";
            }
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }

        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            var c = (ViewCell)sender;

            if (c.View != null)
            {
                // Only a cell with no background colour gets one, so a reused cell keeps its
                // colour. isRowEven still flips on every appearing cell, so colours follow the
                // order in which cells appear, not the item index.
                if (c.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                        c.View.BackgroundColor = Color.White;
                    else
                        c.View.BackgroundColor = Color.Azure;

                }
            }
            isRowEven = !isRowEven;
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (listView.ItemsSource != null)
            {
                // Matching is a case-insensitive substring test on code or name, so the text "ab"
                // matches the code "XAB1". Null or empty text restores the full list.
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                    listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi.Where(x => x.PlasiyerKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.PlasiyerAdı.ToLower().Contains(searchBar.Text.ToLower())).ToList();
                else
                    listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi;

            }
            else
            {
                // With no source set yet, the full list is assigned, and it may still be null
                // before Getir has finished.
                listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi;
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
            try
            {
            if (CrossConnectivity.Current.IsConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                // First() throws when no settings row is stored. The catch below only writes the
                // message to debug output.
                List<Modull.Ayar> Plasiyerliste = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var _Plasiyeradres = "http://" + DranoTor.Modull.Sifrele.DBTdecrypt(Plasiyerliste.First().VeriTabaniYolu) + ":" + DranoTor.Modull.Sifrele.DBTdecrypt(Plasiyerliste.First().Port) + @"/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Uri.EscapeDataString(Plasiyerliste.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(Plasiyerliste.First().login_sifre ?? "");
                var Plasiyerjson = await httpClient.GetStringAsync(_Plasiyeradres);


                KullaniciModel KullaniciModell = JsonConvert.DeserializeObject<KullaniciModel>(Plasiyerjson);

                // The online-code comparison is skipped when the decrypted host equals this fixed
                // address.
                if (DranoTor.Modull.Sifrele.DBTdecrypt(Plasiyerliste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A server code that differs from the locally saved one triggers the alert,
                    // and then the process is killed.
                    if (KullaniciModell.OnlineKod != Plasiyerliste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();

                    }
                }
            }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
        private async void Getir()
        {
            try
            {
                List<Modull.Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var adres = "http://" + DranoTor.Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + DranoTor.Modull.Sifrele.DBTdecrypt(liste.First().Port) + @"/api/EkoYeni/PLASIYERPlasiyerSatisveTahsilatRaporu/?&user=" + Uri.EscapeDataString(liste.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(liste.First().login_sifre ?? "");


                var json = await httpClient.GetStringAsync(adres);
                PlasiyerSatisveTahsilatRaporuModelListesi = JsonConvert.DeserializeObject<List<PlasiyerSatisveTahsilatRaporuModel>>(json);


            }
            catch (Exception)
            {
                // On failure the previous list, or null, is kept, and the assignment below still
                // runs.
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Resets listView to the full list, which drops any search filter currently applied.
            listView.ItemsSource = PlasiyerSatisveTahsilatRaporuModelListesi;

        }
    }
}
