/*
 * Shows the lines and total of the order picked on the confirmed-orders screen, inside a popup.
 * Each time the popup appears, it reads connection settings from the local database and builds two
 * URLs from the decrypted host and port, the order number and series held in OnaylananSiparis's
 * static fields, and the stored login. It fetches the order lines into liste_popup, then the total
 * into LblKalan. The close button pops the popup.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SiparisDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class PopupOnaylananSiparis : Rg.Plugins.Popup.Pages.PopupPage
    {
        [Obsolete]
        public PopupOnaylananSiparis()
        {
            InitializeComponent();

            BtnKapat.Clicked += BtnKapat_Clicked;
        }

        protected override void OnAppearing()
        {
            
            base.OnAppearing();

            // This is async void, so OnAppearing returns before the data arrives, and the requests
            // run again on every appearance.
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
                UserDialogs.Instance.ShowLoading("Detay Getiriliyor...", MaskType.None);

                var liste = await App.Database.VerileriGetirAsync();

                var client = new HttpClient();

                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The first stored settings row supplies the host, port and login. If the table is
                // empty, First throws and the catch only hides the loader.
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/OnaylananPopupSiparis/?evrakno=" + OnaylananSiparis.tiklanan_evrak_no + "&evrakseri=" + OnaylananSiparis.tiklanan_EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var content = await client.GetStringAsync(url);
                List<SiparisModel> posts = JsonConvert.DeserializeObject<List<SiparisModel>>(content);

                UserDialogs.Instance.HideLoading();

                liste_popup.ItemsSource = posts;

                //LblKalan
                var url2 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/OnaylananPopupToplamSiparis/?evrakno=" + OnaylananSiparis.tiklanan_evrak_no + "&evrakseri=" + OnaylananSiparis.tiklanan_EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var content2 = await client.GetStringAsync(url2);
                // The second endpoint returns a single number. "{0:N}" formats it in the current
                // culture with group separators and two decimals.
                double sonuc = JsonConvert.DeserializeObject<double>(content2);

                LblKalan.Text = string.Format("{0:N}", sonuc);

            }
            catch (Exception)
            {
                // Errors are swallowed, so anything bound before the failure stays on screen.
                UserDialogs.Instance.HideLoading();
            }
        }

    }
}
