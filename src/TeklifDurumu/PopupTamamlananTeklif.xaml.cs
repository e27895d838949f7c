/*
 * Shows the details of a completed offer in a popup. Each time it appears, it reads the stored
 * settings and builds two GET requests from the first settings row and the document number and
 * series held in static fields of TamamlananTeklif. The first request fills the list with line
 * items, and the second fills the label with a total. Any exception only hides the loading
 * indicator.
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

namespace DranoTor.TeklifDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupTamamlananTeklif : Rg.Plugins.Popup.Pages.PopupPage
    {
        [Obsolete]
        public PopupTamamlananTeklif()
        {
            InitializeComponent();
            BtnKapat.Clicked += BtnKapat_Clicked;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so a reused instance fetches the data again.
            GelenVeriler();
        }

        [Obsolete]
        private async void BtnKapat_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync(true);
        }

        private async void GelenVeriler()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Detay Getiriliyor...", MaskType.Black);
                // First() throws if no settings row exists, and the catch below handles that.
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Host and port are passed through Sifrele.DBTdecrypt, and the query values are
                // concatenated without URL escaping.
                string url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/TamamlananPopupTeklif/?evrakno=" + TamamlananTeklif.tiklanan_evrak_no + "&evrakseri=" + TamamlananTeklif.tiklanan_EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                var json = await client.GetStringAsync(url);
                List<TeklifModel> jsonc = JsonConvert.DeserializeObject<List<TeklifModel>>(json);

                // The loader is hidden before the second request, so the total loads without an
                // indicator.
                UserDialogs.Instance.HideLoading();
                liste_popup.ItemsSource = jsonc;

                string url2 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/TamamlananPopupToplamTeklif/?evrakno=" + TamamlananTeklif.tiklanan_evrak_no + "&evrakseri=" + TamamlananTeklif.tiklanan_EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                var json2 = await client.GetStringAsync(url2);
                // This endpoint returns a bare JSON number.
                var jsonc2 = JsonConvert.DeserializeObject<double>(json2);

                // Under en-US, "{0:N}" turns 1234.5 into 1,234.50.
                LblKalan.Text = string.Format("{0:N}", (jsonc2));
            }
            catch (Exception)
            {
                // The list and label keep whatever they showed before the failure.
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
