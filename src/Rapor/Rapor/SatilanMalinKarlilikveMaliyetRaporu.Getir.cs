/*
 * Two handlers of a report page call an HTTP API at a server address and port decrypted from the
 * first stored settings record. Kontrol runs only when the device is online: it fetches the user's
 * session record and ends the app if its online code differs from the stored one. That comparison
 * is skipped for one fixed server address. Getir requests the profitability and cost report for
 * sold goods over the picked date range and depot, then binds the list to the view. Both methods
 * show a warning alert on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using DranoTor.Modull;

namespace DranoTor.Rapor.Rapor
{
    public partial class SatilanMalinKarlilikveMaliyetRaporu : ContentPage
    {
        private async void Kontrol()
        {
            // When offline, only an alert is shown and no request is made.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                // First() throws if no settings record exists, and the catch below turns that into
                // the generic warning.
                List<Ayar> dbayar = await App.Database.VerileriGetirAsync();

                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                //adres bilgisi okunuyor.
                var url = "http://" + Sifrele.DBTdecrypt(dbayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(dbayar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + dbayar.First().login_kul_adi + "&sifre=" + dbayar.First().login_sifre + "";
                //veriler json olarak çekilip değerlendirildi.
                var contents = await httpClient.GetStringAsync(url);
                var contento = JsonConvert.DeserializeObject<KullaniciModel>(contents);

                // The decrypted address is compared as a plain string, so the session check runs
                // for every other address.
                if (Sifrele.DBTdecrypt(dbayar.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (contento.OnlineKod != dbayar.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        // The whole process is ended once the user dismisses the alert.
                        var processes = System.Diagnostics.Process.GetCurrentProcess();
                        processes.Kill();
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
                List<Ayar> dbayar = await App.Database.VerileriGetirAsync();

                var httpClient = new HttpClient();
                // Both dates go into the query as eight digits (yyyyMMdd), and a null depot is
                // sent as 0.
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                //adres bilgisi okunuyor.
                var url = "http://" + Sifrele.DBTdecrypt(dbayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(dbayar.First().Port) + "/api/EkoYeni/RAPORSatilanMalinKarlilikveMaliyetRaporu/?&tarih1=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&tarih2=" + PickerBitis.Date.ToString("yyyyMMdd") + "&DepoNo=" + depoID.GetValueOrDefault().ToString() + "&user=" + dbayar.First().login_kul_adi + "&sifre=" + dbayar.First().login_sifre + "";

                //veriler json olarak çekilip değerlendirildi.
                var contents = await httpClient.GetStringAsync(url);
                // The shared list field is replaced only after a successful download and parse.
                SatilanMalinKarlilikveMaliyetRaporuModelListesi = JsonConvert.DeserializeObject<List<SatilanMalinKarlilikveMaliyetRaporuModel>>(contents);

            }
            catch (Exception)
            {
                // After a failure the field keeps its previous value, and the binding below still
                // assigns it.
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }

            //Veritabanından çekilen bilgileri view'e ekliyor.
            listView.ItemsSource = SatilanMalinKarlilikveMaliyetRaporuModelListesi;
        }
    }
}
