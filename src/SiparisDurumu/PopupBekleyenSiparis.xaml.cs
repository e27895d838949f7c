/*
 * Shows a popup with the line items and a remaining total for the order picked on BekleyenSiparis,
 * whose static tiklanan_evrak_no, tiklanan_EvrakSeri and tiklanan_cari fields identify it. Each
 * time the popup appears, GelenVeriler reads the first stored settings record and sends two GET
 * requests to a server built from its address and port, filling the list and the total label.
 * Pressing Onayla asks for confirmation, calls the approval endpoint, starts MailGonder and closes
 * the popup. Kapat just closes it.
 */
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

namespace DranoTor.SiparisDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupBekleyenSiparis : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Replaced by the deserialized response in GelenVeriler and bound as the list's items
        /// source.
        /// </summary>
        public List<SiparisModel> SiparisModel = new List<SiparisModel>();
        public string donen_guid_degeri = "";

        public string textbaslik = "";
        public string text = "";
        public string sontextbaslik = "";

        [Obsolete]
        public PopupBekleyenSiparis()
        {
            InitializeComponent();
            // Handlers are wired in the constructor, so each is attached once per popup instance.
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
            // Runs on every appearance, so the data is fetched again whenever the popup is shown.
            GelenVeriler();
        }

        [Obsolete]
        private async void BtnKapat_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync();
        }

        [Obsolete]
        public async void OnaylaFonksiyonu()
        {
            // Only "Onayla" proceeds. "Hayır", "Kapat" or dismissing the sheet all reach the else
            // branch and leave the popup open.
            var result = await DisplayActionSheet("Detaylar", "Kapat", null, new string[] { "Hayır", "Onayla" });

            if (result == "Onayla")
            {
                // Unlike MailGonder, no empty-list check is made here, and liste.First() expects
                // at least one stored record.
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");


                try
                {
                    // The query carries the series, number and customer code of the tapped order
                    // plus the stored login name and password. The response body is read but not
                    // used.
                    string istek_ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/SiparisOnaylama/?evrakseri=" + BekleyenSiparis.tiklanan_EvrakSeri + "&evrakno=" + BekleyenSiparis.tiklanan_evrak_no + "&carikod=" + BekleyenSiparis.tiklanan_cari + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                    string istek = await client.GetStringAsync(istek_);
                }
                catch (Exception ex)
                {
                    // On any request failure the error text is shown and the method returns, so no
                    // mail is sent and the popup stays open.
                    await DisplayAlert("Hata :", ex.Message, "OK");
                    return;
                }

                // MailGonder is not awaited, so the confirmation alert and PopAsync go ahead while
                // the mail request may still be running. Its errors are reported by its own alert.
                MailGonder();

                await DisplayAlert("Uyarı", "Onaylandı Mail Gönderildi", "Tamam");
                await PopupNavigation.PopAsync();
            }
            else
            {
                return;
            }
        }

        private async void GelenVeriler()
        {
            try
            {
                // The overlay is hidden either after the first response or in the catch, so it
                // does not stay up when a request fails.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Detay Getiriliyor...", Acr.UserDialogs.MaskType.Black);

                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string istek_1 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/BekleyenPopupSiparis/?evrakno=" + BekleyenSiparis.tiklanan_evrak_no + "&evrakseri=" + BekleyenSiparis.tiklanan_EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                string istek_2 = await client.GetStringAsync(istek_1);
                SiparisModel = JsonConvert.DeserializeObject<List<SiparisModel>>(istek_2);
                // Hidden before the total request, so the second call runs without the overlay.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                liste_popup.ItemsSource = SiparisModel;


                string istek_3 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/BekleyenPopupToplamSiparis/?evrakno=" + BekleyenSiparis.tiklanan_evrak_no + "&evrakseri=" + BekleyenSiparis.tiklanan_EvrakSeri + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                string istek_4 = await client.GetStringAsync(istek_3);
                // The body is parsed as a single JSON number. "{0:N}" formats it with group
                // separators and two decimals in the current culture, e.g. 1234.5 becomes
                // "1,234.50" under an English culture.
                double istek_5 = JsonConvert.DeserializeObject<double>(istek_4);
                LblKalan.Text = string.Format("{0:N}", istek_5);
            }
            catch (Exception)
            {
                // Any failure, including a parse error, is swallowed after hiding the overlay,
                // leaving the list and label as they were last set.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        private async void MailGonder()
        {
            var liste = await App.Database.VerileriGetirAsync();
            // Returns silently when no settings record is stored, since the URL needs its address,
            // port and DepocuMail.
            if (liste.Count() == 0)
            {
                return;
            }
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // siparisTipi is fixed to "a", and the recipient comes from the stored DepocuMail
                // value.
                string istek = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/SiparisMail/?evrakNoSeri=" + BekleyenSiparis.tiklanan_EvrakSeri + "&evrakNoSira=" + BekleyenSiparis.tiklanan_evrak_no + "&siparisTipi=a&yoneticiMail=" + liste.First().DepocuMail + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                string istek3 = await client.GetStringAsync(istek);

            }
            catch (Exception ex)
            {
                await DisplayAlert("Hata :", ex.Message, "OK");
            }
        }
    }
}
