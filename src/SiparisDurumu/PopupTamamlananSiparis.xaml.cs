/*
 * Shows one completed order's line items and a total in a popup, loading them from a web API each
 * time the popup appears. GelenVeriler reads the first locally stored record for the server host,
 * port and login, then combines them with the document number and series held in static fields of
 * TamamlananSiparis. Those fields must be set before the popup opens.
 */
using Acr.UserDialogs;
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
    public partial class PopupTamamlananSiparis : Rg.Plugins.Popup.Pages.PopupPage
    {
        [Obsolete]
        public PopupTamamlananSiparis()
        {
            InitializeComponent();
            BtnKapat.Clicked += BtnKapat_Clicked;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Because GelenVeriler is async void, OnAppearing returns before any data arrives.
            GelenVeriler(); 
           
        }




        [Obsolete]
        private async void BtnKapat_Clicked(object sender, EventArgs e)
        {
            // Removes the topmost popup from the popup stack.
            await PopupNavigation.PopAsync();
        }

        private async void GelenVeriler()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Detay Getiriliyor...", MaskType.Black);
                // If the stored list is empty, First() throws, and the catch below only hides the
                // loading overlay.
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/TamamlananPopupSiparis/?evrakno=" + TamamlananSiparis.tiklanan_evrak_no + "&evrakseri=" + TamamlananSiparis.tiklanan_EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var VeriAdi = await client.GetStringAsync(url);
                var Siparisler = JsonConvert.DeserializeObject<List<Modull.SiparisModel>>(VeriAdi);
                // The overlay is hidden after the first request, so the total request runs without
                // it.
                UserDialogs.Instance.HideLoading();
                liste_popup.ItemsSource = Siparisler;
                // Toplam Kalan Miktar
                
                var url2 = "http://" + Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/TamamlananPopupToplamSiparis/?evrakno=" + TamamlananSiparis.tiklanan_evrak_no + "&evrakseri=" + TamamlananSiparis.tiklanan_EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var VeriAdi2 = await client.GetStringAsync(url2);
                // The response must be a single JSON number. "{0:N}" adds group separators and two
                // decimals, so 1234.5 shows as "1,234.50" under en-US.
                var TopKalanMiktar = JsonConvert.DeserializeObject<double>(VeriAdi2);
                LblKalan.Text = string.Format("{0:N}", TopKalanMiktar);
            }
            catch (Exception )
            {
                // No message is shown on failure, and anything already bound stays on screen.
                UserDialogs.Instance.HideLoading();
            }
        }

    }
}
