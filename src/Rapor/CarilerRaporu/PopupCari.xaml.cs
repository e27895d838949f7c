/*
 * Shows a popup with the detail rows and one text result for the document last clicked in
 * Cariler1. Each time the page appears, GelenVeriler reads the first saved Ayar record and
 * decrypts its host and port. It then sends two GET requests with Cariler1's static document type
 * and number and the stored login, filling liste_popup and then LblKalan.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.Net.Http;

namespace DranoTor.Rapor.CarilerRaporu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupCari : PopupPage
    {
        [Obsolete]
        public PopupCari()
        {
            InitializeComponent();
            BtnKapat.Clicked += BtnKapat_Clicked;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so reopening the popup fetches again; the call is not
            // awaited, so the page shows before data arrives.
            GelenVeriler();
        }

        [Obsolete]
        private async void BtnKapat_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync();
        }

        private async void GelenVeriler()
        {
            try
            {
                // If no settings are saved, First() throws and the catch leaves both list and
                // label unfilled.
                List<Ayar> VeriListesi = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var url = "http://" + Sifrele.DBTdecrypt(VeriListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(VeriListesi.First().Port) + "/api/EkoYeni/CarilerRaporuPopup2Yeni/?" + "tip=" + Cariler1.tiklanan_EvrakTip + "&EvrakSira=" + Cariler1.tiklanan_evrak_no + "&user=" + VeriListesi.First().login_kul_adi + "&sifre=" + VeriListesi.First().login_sifre + "";

                string result = await client.GetStringAsync(url);
                var data = JsonConvert.DeserializeObject<List<VeriModel>>(result);
              
                liste_popup.ItemsSource = data;

                var url2 = "http://" + Sifrele.DBTdecrypt(VeriListesi.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(VeriListesi.First().Port) + "/api/EkoYeni/CarilerRaporuPopupToplam/?" + "tip=" + Cariler1.tiklanan_EvrakTip + "&EvrakSira=" + Cariler1.tiklanan_evrak_no + "&user=" + VeriListesi.First().login_kul_adi + "&sifre=" + VeriListesi.First().login_sifre + "";

                // If only this request fails, the list is already filled but LblKalan keeps its
                // old text.
                string result2 = await client.GetStringAsync(url2);
                // The endpoint returns a JSON string literal, so deserializing strips its quotes.
                string data2 = JsonConvert.DeserializeObject<string>(result2);


                LblKalan.Text = data2;
            }
            catch (Exception)
            {

            }
        }
    }
}
