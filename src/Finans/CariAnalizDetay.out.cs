/*
 * Each time the page appears, this loads a customer balance ageing list from a remote API and
 * binds it to liste_donem_hareket. It reads the first stored settings record for the customer
 * code, host, port and login, and builds a GET URL from them. The JSON reply is deserialized into
 * CariAnalizSinif items. A loading dialog covers the work and is hidden on every exit path, and
 * any exception is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using DranoTor.Modull;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DranoTor.Finans
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariAnalizDetay : ContentPage
    {
        public CariAnalizDetay ()
		{
			InitializeComponent ();
		}
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Not awaited, so OnAppearing returns at once and every reappearance starts a fresh
            // reload.
            Veriler_Toplu();
        }
        private async void Veriler_Toplu()
        {
            try
            {
                List<Ayar> Ayar_Gelen = await App.Database.VerileriGetirAsync();
                UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Clear);
                // First() throws when no settings row exists; the catch still hides the loading
                // dialog shown just above.
                var Carikod = Ayar_Gelen.First().CariKodu;
                
                if(Carikod == "" || Carikod == null)
                {
                    // The dialog is hidden first so the alert is not left underneath it.
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("UYARI!", "Cari Seçilmedi Lütfen Analiz Kısmından Cari Seçiniz!", "Tamam");
                    return;
                }

                HttpClient Http = new HttpClient();
                Http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted and are decrypted here. The code and the
                // credentials are URL-escaped, with null credentials sent as empty strings, and
                // srm_merkezi is always empty.
                var Baglan = "http://" + Sifrele.DBTdecrypt(Ayar_Gelen.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Ayar_Gelen.First().Port) + "/api/" + "EkoYeni" + "/" + "CariBakiyeYaslandirma" + "/" + "?carikod=" + Uri.EscapeDataString(Carikod) + "&srm_merkezi=" + "" + "&user=" + Uri.EscapeDataString(Ayar_Gelen.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(Ayar_Gelen.First().login_sifre ?? "");
               
                string veri = await Http.GetStringAsync(Baglan);
                List<CariAnalizSinif> Gelen_Cari_Analiz_Veri = JsonConvert.DeserializeObject<List<CariAnalizSinif>>(veri);
                // Replacing ItemsSource discards the rows from any earlier load.
                liste_donem_hareket.ItemsSource = Gelen_Cari_Analiz_Veri;
                UserDialogs.Instance.HideLoading();
            }
            catch (System.Exception)
            {
                UserDialogs.Instance.HideLoading();
                return;
            }
        }

    }
}
