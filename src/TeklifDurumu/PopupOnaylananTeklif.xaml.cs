/*
 * Shows the lines and total of an approved offer in a popup, loading them each time the page
 * appears. GelenVeriler reads stored connection records from the local database and builds request
 * URLs from the first record and the offer number and series held in OnaylananTeklif's static
 * fields. It then fills liste_popup from one endpoint and LblKalan from another. The close button
 * pops the popup.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.TeklifDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupOnaylananTeklif : PopupPage
    {
        [Obsolete]
        public PopupOnaylananTeklif()
        {
            InitializeComponent();
            BtnKapat.Clicked += BtnKapat_Clicked;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so reopening the popup fetches fresh data.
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

                UserDialogs.Instance.ShowLoading("Detay Getiriliyor...", MaskType.Clear);


                // If this list is empty, First() throws and the catch block only hides the loading
                // indicator.
                var dtTedarikcilerList = await App.Database.VerileriGetirAsync();

                HttpClient client2 = new HttpClient();
                client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");


                // OnaylananTeklif's static fields must be set before this popup is shown, or the
                // request carries stale or null values.
                string uri = "http://" + Sifrele.DBTdecrypt(dtTedarikcilerList.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(dtTedarikcilerList.First().Port) + "/api/EkoYeni/OnaylananPopupTeklif/?evrakno=" + OnaylananTeklif.tiklanan_evrak_no + "&evrakseri=" + OnaylananTeklif.tiklanan_EvrakSeri + "&user=" + dtTedarikcilerList.First().login_kul_adi + "&sifre=" + dtTedarikcilerList.First().login_sifre;
                string jsonCheckingContext2 = await client2.GetStringAsync(uri);
                var EvrakHareket = JsonConvert.DeserializeObject<List<TeklifModel>>(jsonCheckingContext2);

                // Hidden after the first response, so the total request below runs without the
                // indicator.
                UserDialogs.Instance.HideLoading();

                liste_popup.ItemsSource = EvrakHareket;


                string uri2 = "http://" + Sifrele.DBTdecrypt(dtTedarikcilerList.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(dtTedarikcilerList.First().Port) + "/api/EkoYeni/OnaylananPopupToplamTeklif/?evrakno=" + OnaylananTeklif.tiklanan_evrak_no + "&evrakseri=" + OnaylananTeklif.tiklanan_EvrakSeri + "&user=" + dtTedarikcilerList.First().login_kul_adi + "&sifre=" + dtTedarikcilerList.First().login_sifre;
                string jsonCheckingContext3 = await client2.GetStringAsync(uri2);
                double Toplam = JsonConvert.DeserializeObject<double>(jsonCheckingContext3);

                // "{0:N}" gives group separators and two decimals in the current culture, e.g.
                // 1234.5 becomes "1,234.50" under en-US.
                LblKalan.Text = string.Format("{0:N}", Toplam);

            }
            catch (Exception ex)
            {

                // On failure the list and label keep whatever they held before.
                UserDialogs.Instance.HideLoading();
            }
        }





    }
}
