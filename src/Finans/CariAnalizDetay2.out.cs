/*
 * Each time the page appears, fetches a period-by-period balance list for the account code stored
 * in the first settings record and binds it to the page's list. Host and port from that record
 * pass through Sifrele.DBTdecrypt to build the request URL, and the JSON reply becomes
 * CariAnalizSinif items; an empty code shows an alert instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Finans
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariAnalizDetay2 : ContentPage
    {
        public CariAnalizDetay2()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to the page reloads the data.
            Veriler_Toplu();
        }

        private async void Veriler_Toplu()
        {
            try
            {



                List<Ayar> pair = await App.Database.VerileriGetirAsync();

                UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Gradient);
                // An empty settings list makes First throw; the catch below then hides the loader
                // without any alert.
                string pr = pair.First().CariKodu;

                if (pr == "" || pr == null)
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("UYARI!", "Cari Seçilmedi Lütfen Analiz Kısmından Cari Seçiniz!", "Tamam");

                }
                else
                {
                    HttpClient istemci = new HttpClient();
                    istemci.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    // Null credentials become empty strings before escaping.
                    string link = "http://" + Sifrele.DBTdecrypt(pair.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(pair.First().Port) + "/api/EkoYeni/HesapDonemselBakiye/?carikod=" + Uri.EscapeDataString(pr) + "&user=" + Uri.EscapeDataString(pair.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(pair.First().login_sifre ?? "");
                    string igetir = await istemci.GetStringAsync(link);
                    List<CariAnalizSinif> veri = JsonConvert.DeserializeObject<List<CariAnalizSinif>>(igetir);
                    liste_donem_hareket.ItemsSource = veri;
                    UserDialogs.Instance.HideLoading();
                }
              


            }
            catch (Exception)
            {
                // Any failure only hides the loader, so the list keeps whatever it showed before.
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
