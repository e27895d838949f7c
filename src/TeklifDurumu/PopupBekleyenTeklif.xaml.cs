/*
 * Shows a popup with the lines and total of the offer picked on the BekleyenTeklif page, and lets
 * the user approve that offer. Every request builds its URL from the first record in App.Database:
 * the host and port pass through Sifrele.DBTdecrypt, and the login name and password are added as
 * query parameters. Approval calls TeklifOnaylama first. Only if that succeeds does it start the
 * mail request and close the popup. Load errors only hide the loading dialog, while approval and
 * mail errors are shown as alerts.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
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
    public partial class PopupBekleyenTeklif : PopupPage
    {
        /// <summary>
        /// Replaced with the server's list on each load and bound to liste_popup.
        /// </summary>
        public List<TeklifModel> TeklifModel = new List<TeklifModel>();
        public string donen_guid_degeri = "";
        public string textbaslik = "";
        public string text = "";
        public string sontextbaslik = "";
        
        [Obsolete]
        public PopupBekleyenTeklif()
        {
            
            InitializeComponent();
            // The handlers are attached after InitializeComponent because the buttons only exist
            // once the XAML has loaded.
            BtnKapat.Clicked += BtnKapat_Clicked;
            BtnOnayla.Clicked += BtnOnayla_Clicked;
        }

        [Obsolete]
        private void BtnOnayla_Clicked(object sender, EventArgs e)
        {
            OnaylaFonksiyonu();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs each time the popup appears, so the lines and total are fetched again every
            // time.
            GelenVeriler();
            
        }

        [Obsolete]
        private async void BtnKapat_Clicked(object sender, EventArgs e)
        {
            // Closes the popup at the top of the Rg.Plugins.Popup stack, which is this page.
            await PopupNavigation.PopAsync();
            
        }
        
        [Obsolete]
        public async void OnaylaFonksiyonu()
        {
            // Returns the text of the button the user chose. Only "Onayla" goes on, while "Hayır"
            // or the "Kapat" cancel button leaves the method doing nothing.
            string a = await DisplayActionSheet("Detaylar", "Kapat", null, "Hayır", "Onayla");
            
            if (a == "Onayla")
            {
                var liste = await App.Database.VerileriGetirAsync();

                HttpClient httpClient = new HttpClient();

                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The offer is identified by the series, number and account code kept in static
                // fields on BekleyenTeklif.
                string apiYolu = ("http://"+ Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port)+ "/api/EkoYeni/TeklifOnaylama/?" +

                    "evrakseri=" + BekleyenTeklif.tiklanan_EvrakSeri +

                    "&evrakno=" + BekleyenTeklif.tiklanan_evrak_no +
                    
                    "&carikod=" + BekleyenTeklif.tiklanan_cari +


                    "&user=" + liste.First().login_kul_adi +

                    "&sifre=" + liste.First().login_sifre);

                try
                {
                    // The body is not used. GetStringAsync throws on a non-success status, so
                    // reaching the next step means the server accepted the approval.
                    var responseBody = await httpClient.GetStringAsync(apiYolu);
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Hata :", ex.Message, "OK");
                    return;
                }


                // MailGonder is not awaited, so the success alert and the closing of the popup go
                // ahead before the mail request finishes. A mail failure shows its own alert.
                MailGonder();
                await DisplayAlert("Uyarı", "Onaylandı Mail Gönderildi", "Tamam");
                await PopupNavigation.PopAsync();
            }

           
        }

        private async void GelenVeriler()
        {
           
            try
            {
                // The loader stays up until the line items arrive. After that, or on any failure,
                // it is hidden.
                UserDialogs.Instance.ShowLoading("Detay Getiriliyor...", MaskType.Black);
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string apiYolu = ("http://"+ Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) +"/api/EkoYeni/" +
                    "BekleyenPopupTeklif/" +
                    "?evrakno=" + BekleyenTeklif.tiklanan_evrak_no +
                    "&evrakseri=" + BekleyenTeklif.tiklanan_EvrakSeri +

                    "&user=" + liste.First().login_kul_adi +

                    "&sifre=" + liste.First().login_sifre);

                var responseBody = await httpClient.GetStringAsync(apiYolu);

                TeklifModel = JsonConvert.DeserializeObject<List<TeklifModel>>(responseBody);
                UserDialogs.Instance.HideLoading();
                liste_popup.ItemsSource = TeklifModel;
                

                string toplamdata = ("http://"+ Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) +"/api/EkoYeni/" +
                    "BekleyenPopupToplamTeklif/" +
                    "?evrakno=" + BekleyenTeklif.tiklanan_evrak_no +
                    "&evrakseri=" + BekleyenTeklif.tiklanan_EvrakSeri +

                    "&user=" + liste.First().login_kul_adi +

                    "&sifre=" + liste.First().login_sifre);


                // The same client is used again. This endpoint returns a single JSON number, the
                // total.
                var tms = await httpClient.GetStringAsync(toplamdata);


                var veriler2 = JsonConvert.DeserializeObject<double>(tms);
                // "{0:N}" adds group separators and two decimals in the current culture, so 1234.5
                // becomes "1,234.50" under en-US.
                LblKalan.Text = string.Format("{0:N}", veriler2);
            }
            catch (Exception)
            {
                // Any failure, whether network, JSON or an empty record list, leaves the list and
                // the label as they were.
                UserDialogs.Instance.HideLoading();
            }
        }

        private async void MailGonder()
        {
            var liste = await App.Database.VerileriGetirAsync();
            // With no stored record there is no server address, so the mail step is skipped.
            if (liste.Count() == 0)
            {
                return;
            }
            try
            {
                HttpClient httpClient = new HttpClient();

                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string apiYolu = ("http://"+ Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) +"/api/EkoYeni/"+
                    "TeklifMail/?" +
                    "evrakNoSeri="+ BekleyenTeklif.tiklanan_EvrakSeri +
                    "&evrakNoSira=" + BekleyenTeklif.tiklanan_evrak_no +
                    "&siparisTipi=a&yoneticiMail="+ liste.First().DepocuMail+ "&user=" + liste.First().login_kul_adi +

                    "&sifre=" + liste.First().login_sifre);

                var responseBody = await httpClient.GetStringAsync(apiYolu);
            }
            catch (Exception e)
            {
                await DisplayAlert("Hata :", e.Message, "OK");
            }
        }

        
    }
}
