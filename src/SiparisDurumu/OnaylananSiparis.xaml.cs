/*
 * Shows the approved ("Onaylanan") orders for a date range and an optional account, fetched from a
 * web API, and opens a popup for an order the user taps. Each time the page appears, it runs a
 * session check against the same server. The date pickers are set only on the first appearance,
 * and the account entry is filled from the first local database record. That record also holds the
 * encrypted server address and port, which Sifrele.DBTdecrypt turns into plain text, plus the
 * login name and password sent as query parameters. The tapped order's details reach
 * PopupOnaylananSiparis through static fields set just before the popup is pushed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SiparisDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnaylananSiparis : ContentPage
    {
        /// <summary>
        /// Static so the popup page can read the tapped order's number, series and account code.
        /// Each tap overwrites them.
        /// </summary>
        public static string tiklanan_evrak_no = "";
        public static string tiklanan_EvrakSeri = "";
        public static string tiklanan_cari = "";
        /// <summary>
        /// Date bounds sent to the API as dd/MM/yyyy strings. Tarih1, Tarih2 and the DateSelected
        /// handlers keep them in step with the pickers.
        /// </summary>
        public string trh1 = "";
        public string trh2 = "";
        List<VeriModel> lst = new List<VeriModel>();

        public OnaylananSiparis()
        {
            InitializeComponent();
            BtnCari.Clicked += BtnCari_Clicked;
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            // The constructor passes an empty page name, while the tap handler passes this page's
            // name. Either way, the icon is chosen by whether the returned list contains this
            // page's name.
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_SIPARISDURUMU_Onaylanan.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Relies on the first modal page being a MasterDetail. Otherwise the cast gives null
            // and the call throws.
            if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_SIPARISDURUMU_Onaylanan.ToString()).FirstOrDefault() != null)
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
            // With no connection the check is skipped after the alert. Any request or parsing
            // error is swallowed.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var VeriListe = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var restUrl = "http://" + Sifrele.DBTdecrypt(VeriListe.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(VeriListe.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + VeriListe.First().login_kul_adi + "&sifre=" + VeriListe.First().login_sifre;
                var uri = new Uri(restUrl);
                var response = await client.GetStringAsync(uri);
                var ProductsListdata = JsonConvert.DeserializeObject<KullaniciModel>(response);

                // The device-session comparison is skipped when the decrypted server address
                // equals this fixed address.
                if (Sifrele.DBTdecrypt(VeriListe.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // If the server's OnlineKod differs from the one stored locally, the alert is
                    // shown and then the whole process is killed.
                    if (ProductsListdata.OnlineKod != VeriListe.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Set on the first appearance so that dates the user picked survive returning from a
        /// pushed page such as Cariler.
        /// </summary>
        bool tarihlerAyarlandi;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            Kontrol();
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                Tarih1();
                Tarih2();
            }
            var Listem2 = await App.Database.VerileriGetirAsync();
            // Re-read on every appearance, so an account saved to the local record while another
            // page was open shows here. A null name becomes an empty string.
            EntryCari.Text = Listem2.First().CariAdi ?? "";
        }

        async void SiparisGetir()
        {
            try
            {
                var Listem2 = await App.Database.VerileriGetirAsync();
                // Empty when no account is stored, so the request goes out with an empty CariKod
                // parameter.
                string CariKod = Listem2.First().CariKodu ?? "";
                // Cleared before the request so that a failed call leaves the list empty instead
                // of showing the previous result.
                liste_stokayrintisi.ItemsSource = null;
                UserDialogs.Instance.ShowLoading("Sipariş Raporu Getiriliyor...", MaskType.Gradient);
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var restUrl = "http://" + Sifrele.DBTdecrypt(Listem2.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Listem2.First().Port) + "/api/EkoYeni/SiparisDurumuGetirOnaylananBekleyenTamamlanan/?CariKod=" + CariKod + "&BaslamaTarihi=" + trh1 + "&BitisTarihi=" + trh2 + "&SiparisTuru=" + "Onaylanan" + "&user=" + Listem2.First().login_kul_adi + "&sifre=" + Listem2.First().login_sifre;
                var uri = new Uri(restUrl);
                var response = await client.GetStringAsync(uri);
                var ProductsListdata = JsonConvert.DeserializeObject<List<SiparisModel>>(response);
                UserDialogs.Instance.HideLoading();
                liste_stokayrintisi.ItemsSource = ProductsListdata;
            }
            catch
            {
                // Any failure only hides the loading dialog, and no message is shown.
                UserDialogs.Instance.HideLoading();
            }

        }

        void Tarih1()
        {
            PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-5).Date;
            PickerTarihilk.MaximumDate = DateTime.Now.AddDays(1).Date;
            // The start date defaults to one year before today and the end date to today. Both
            // pickers accept dates from five years back up to tomorrow.
            PickerTarihilk.Date = DateTime.Now.AddYears(-1).Date;
            PickerTarihilk.Format = "dd/MM/yyyy";
            trh1 = PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");
        }
        void Tarih2()
        {
            PickerTarihSon.MinimumDate = DateTime.Now.AddYears(-5).Date;
            PickerTarihSon.MaximumDate = DateTime.Now.AddDays(1).Date;
            PickerTarihSon.Date = DateTime.Now.Date;
            PickerTarihSon.Format = "dd/MM/yyyy";
            trh2 = PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");
        }

        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            trh1 = PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");

        }
        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            trh2 = PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");
        }
        [Obsolete]
        private async void liste_stokayrintisi_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var stokay = e.Item as SiparisModel;
            tiklanan_EvrakSeri = stokay.EvrakSeri;
            // EvrakSıra is stored as a string because the popup reads these static string fields.
            tiklanan_evrak_no = stokay.EvrakSıra.ToString();
            tiklanan_cari = stokay.CariKodu;
            await PopupNavigation.PushAsync(new PopupOnaylananSiparis(), true);
        }

        private async void VeritabaniTemizle()
        {
            var VeriListe = await App.Database.VerileriGetirAsync();
            // Fetches the first local record again by its ID, then clears only its CariAdi and
            // CariKodu before saving. BtnTemizle_Clicked does not await this, so the entry is
            // cleared right away.
            var VeriSil = await App.Database.IDileGetirAsync(VeriListe.First().ID);
            VeriSil.CariAdi = "";
            VeriSil.CariKodu = "";
            await App.Database.KaydetAsync(VeriSil);
        }
    }
}
