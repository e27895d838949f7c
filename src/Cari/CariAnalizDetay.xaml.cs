/*
 * When the page appears, it reads the first stored settings record, takes its account code, and
 * calls a server to fetch balance-aging rows. The server host and port are decrypted from those
 * settings. The returned JSON list is bound to liste_donem_hareket.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Cari
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariAnalizDetay : ContentPage
    {
        public CariAnalizDetay()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
             base.OnAppearing();
             // Runs on every appearance, so the list reloads each time the page is shown.
             Veriler_Toplu();
        }
        private async void Veriler_Toplu()
        {
            try {
                // First() throws on an empty settings table; the catch block absorbs that.
                var ayarlistesi = await App.Database.VerileriGetirAsync();
                UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Black);
                string CariKodu = ayarlistesi.First().CariKodu;

                if (CariKodu == "" || CariKodu == null)
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("UYARI!", "Cari Seçilmedi Lütfen Analiz Kısmından Cari Seçiniz!", "Tamam");
                    return;
                }
                var request = new HttpClient();
                request.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Null credentials become empty strings, and srm_merkezi is always sent empty.
                string url = "http://" + Sifrele.DBTdecrypt(ayarlistesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlistesi.First().Port) + @"/api/EkoYeni/CariBakiyeYaslandirma/?carikod=" + Uri.EscapeDataString(CariKodu) + @"&srm_merkezi=&user=" + Uri.EscapeDataString(ayarlistesi.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(ayarlistesi.First().login_sifre ?? "");

                var http = await request.GetStringAsync(url);

                // The body must be a JSON array of CariAnalizSinif.
                var results = JsonConvert.DeserializeObject<List<CariAnalizSinif>>(http);
                liste_donem_hareket.ItemsSource = results;
                UserDialogs.Instance.HideLoading();

            }
            catch (Exception)
            {
                // Failures show no message and leave the previous list in place.
                UserDialogs.Instance.HideLoading();
            }
        }

       

    }
}
