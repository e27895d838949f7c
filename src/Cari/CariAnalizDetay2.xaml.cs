/*
 * Loads the period balances for the selected cari code into the page's list each time the page
 * appears. OnAppearing starts Veriler_Toplu without awaiting it. That method reads the first saved
 * settings row and builds a GET request to the HesapDonemselBakiye endpoint from its server
 * address, port, cari code and login fields. It then binds the deserialized CariAnalizSinif list
 * to liste_donem_hareket. Every exit path hides the loading overlay.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Cari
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
            // Runs fire-and-forget on each appearance, so returning to the page reloads the list.
            Veriler_Toplu();
        }
        async void Veriler_Toplu()
        {

            try
            {
                List<Ayar> tumayarlar = await App.Database.VerileriGetirAsync();
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Gradient);
                // Only the first settings row is used; an empty settings list makes First throw,
                // and the catch below absorbs that.
                string cariKod = tumayarlar.First().CariKodu;
                // An empty or null code stops here with an alert instead of querying the server.
                if (cariKod == "" || cariKod == null)
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    await DisplayAlert("UYARI!", "Cari Seçilmedi Lütfen Analiz Kısmından Cari Seçiniz!", "Tamam");
                    return;
                }
                string link = null;
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                List<CariAnalizSinif> icerik = new List<CariAnalizSinif>();
                // Each query value is escaped, and null login fields become empty strings, so the
                // URL stays well-formed.
                link = "http://" + Sifrele.DBTdecrypt(tumayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(tumayarlar.First().Port) + "/api/EkoYeni/HesapDonemselBakiye/?carikod=" + Uri.EscapeDataString(cariKod) + "&user="
                    + Uri.EscapeDataString(tumayarlar.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(tumayarlar.First().login_sifre ?? "");
                string downlodevariable = null;
                downlodevariable = await httpClient.GetStringAsync(link);
                icerik = JsonConvert.DeserializeObject<List<CariAnalizSinif>>(downlodevariable);
                liste_donem_hareket.ItemsSource = icerik;
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                // Any failure, such as network, JSON or missing settings, only hides the overlay;
                // the list keeps its previous contents.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();

            }
        }
    }
}
