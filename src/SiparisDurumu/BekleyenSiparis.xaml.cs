/*
 * Shows a page listing orders of the "Bekleyen" kind for a stored customer code and a chosen date
 * range, fetched as JSON from a server whose host and port come decrypted from the first locally
 * stored record. Each appearance reloads the stored customer name, runs a connectivity and session
 * check alongside, and fetches the list again. Tapping a row copies its series, number and
 * customer into static fields and opens a popup. A star-like icon shows whether this page's key is
 * among the list returned by the master page.
 */
using Acr.UserDialogs;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using DranoTor.Enums;

namespace DranoTor.SiparisDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BekleyenSiparis : ContentPage
    {
        /// <summary>
        /// Dates kept as dd/MM/yyyy text, inserted as-is into the query string by SiparisGetir.
        /// </summary>
        public string trh1 = "";
        public string trh2 = "";
        private List<VeriModel> lst = new List<VeriModel>();
        public BekleyenSiparis()
        {
            InitializeComponent();

            BtnCari.Clicked += BtnCari_Clicked;
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;

            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_SIPARISDURUMU_Bekleyen.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Assumes the first modal page is the MasterDetail; any other page there gives null
            // here.
            MasterDetail MasterPageSayfa = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;

            List<string> items = await MasterPageSayfa.HizliErisimGetir(_SAYFALAR);
            // The icon is marked filled only when this page's own key is in the returned list;
            // otherwise it is marked empty, with ClassId mirroring the image.
            string isDataExist = items.Where(x => x == SAYFALAR.MOBIL_SIPARISDURUMU_Bekleyen.ToString()).FirstOrDefault();
            if (isDataExist != null)
            {
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }


        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // Blanks the stored customer name and code; VeritabaniTemizle is not awaited, so the
            // entry is cleared before the save finishes.
            VeritabaniTemizle();
            EntryCari.Text = "";
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            SiparisGetir();
        }

        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Cariler(EntryCari.Text));
        }

        async void Kontrol()
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                // Without a connection only the alert is shown and the session check is skipped.
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var bilgiSorgulama = await App.Database.VerileriGetirAsync();
                HttpClient web = new HttpClient();
                web.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string url = "http://" + Sifrele.DBTdecrypt(bilgiSorgulama.First().VeriTabaniYolu)
                + ":" + Sifrele.DBTdecrypt(bilgiSorgulama.First().Port) +
                "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + bilgiSorgulama.First().login_kul_adi + "&sifre=" + bilgiSorgulama.First().login_sifre;
                var content = await web.GetStringAsync(url);
                KullaniciModel list = JsonConvert.DeserializeObject<KullaniciModel>(content);

                // For one specific decrypted host the comparison is skipped; elsewhere a server
                // OnlineKod that differs from the stored one ends the process after the alert.
                if (Sifrele.DBTdecrypt(bilgiSorgulama.First().VeriTabaniYolu) != "203.0.113.10" && list.OnlineKod != bilgiSorgulama.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                }
                catch (Exception)
                {
                }

            }
        }
        /// <summary>
        /// Set once so the pickers get their defaults only on the first appearance; later
        /// appearances keep the dates the user picked.
        /// </summary>
        bool tarihlerAyarlandi;
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Not awaited, so the session check runs alongside the order fetch below.
            Kontrol();
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                Tarih1();
                Tarih2();
            }
            var bilgiSorgulama = await App.Database.VerileriGetirAsync();
            // Read on every appearance, so a customer stored while another page was open shows up
            // when returning here.
            EntryCari.Text = bilgiSorgulama.First().CariAdi ?? "";
            SiparisGetir();

        }
        private async void SiparisGetir()
        {
            try
            {
                var bilgiSorgulama = await App.Database.VerileriGetirAsync();
                // A null stored code becomes empty text, which is still sent as the CariKod
                // parameter.
                string cariKod = "";
                cariKod = bilgiSorgulama.First().CariKodu ?? "";
                // Cleared before the request so a failed fetch leaves an empty list rather than
                // the previous results.
                liste_stokayrintisi.ItemsSource = null;
                UserDialogs.Instance.ShowLoading("Sipariş Raporu Getiriliyor...", MaskType.Gradient);

                HttpClient web = new HttpClient();
                web.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string url = "http://" + Sifrele.DBTdecrypt(bilgiSorgulama.First().VeriTabaniYolu)
                            + ":" + Sifrele.DBTdecrypt(bilgiSorgulama.First().Port)
                            + "/api/EkoYeni/SiparisDurumuGetirOnaylananBekleyenTamamlanan/?CariKod=" + Uri.EscapeDataString(cariKod)
                            + "&BaslamaTarihi=" + trh1 + "&BitisTarihi=" + trh2 + "&SiparisTuru=Bekleyen&user=" + Uri.EscapeDataString(bilgiSorgulama.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(bilgiSorgulama.First().login_sifre ?? "") + "";

                var content = await web.GetStringAsync(url);
                List<SiparisModel> list = JsonConvert.DeserializeObject<List<SiparisModel>>(content);

                UserDialogs.Instance.HideLoading();

                liste_stokayrintisi.ItemsSource = list;
            }


            catch
            {
                // On any error the spinner is hidden and the list stays empty, with no message.
                UserDialogs.Instance.HideLoading();
            }
        }



        private void Tarih1()
        {
            // The picker allows five years back through tomorrow and defaults to one year before
            // today.
            PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-5).Date;
            PickerTarihilk.MaximumDate = DateTime.Now.AddDays(1).Date;
            PickerTarihilk.Date = DateTime.Now.AddYears(-1).Date;
            PickerTarihilk.Format = "dd/MM/yyyy";

            // Written here because the value is needed for the first fetch before any DateSelected
            // event.
            trh1 = PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");

        }
        private void Tarih2()
        {
            PickerTarihSon.MinimumDate = DateTime.Now.AddYears(-5).Date;
            PickerTarihSon.MaximumDate = DateTime.Now.AddDays(1).Date;
            PickerTarihSon.Date = DateTime.Now.Date;
            PickerTarihSon.Format = "dd/MM/yyyy";

            trh2 = PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");

        }

        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            // A new date only takes effect on the next Getir tap or page appearance.
            trh1 = PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");
        }
        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            trh2 = PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");
        }


        /// <summary>
        /// Static, so the values outlive this page instance and are overwritten on each row tap.
        /// </summary>
        public static string tiklanan_evrak_no = "";
        public static string tiklanan_EvrakSeri = "";
        public static string tiklanan_cari = "";

        [Obsolete]
        private async void liste_stokayrintisi_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            SiparisModel seciliSiparis = e.Item as SiparisModel;
            tiklanan_EvrakSeri = seciliSiparis.EvrakSeri;
            // The numeric sequence is kept as text in the static field.
            tiklanan_evrak_no = seciliSiparis.EvrakSıra.ToString();
            tiklanan_cari = seciliSiparis.CariKodu;

            await PopupNavigation.PushAsync(new PopupBekleyenSiparis());
        }
        private async void VeritabaniTemizle()
        {
            var bilgiSorgulama = await App.Database.VerileriGetirAsync();

            // Loads the record again by the first record's ID, clears the customer fields and
            // saves it, so the next fetch sends an empty CariKod.
            var user = await App.Database.IDileGetirAsync(bilgiSorgulama.First().ID);

            user.CariAdi = "";
            user.CariKodu = "";

            await App.Database.KaydetAsync(user);

        }



    }
}
