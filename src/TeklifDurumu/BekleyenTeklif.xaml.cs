/*
 * Shows pending quotes for one customer and date range, fetched from a web API whose host and port
 * are decrypted from the first locally stored settings record. On appearing, the page starts a
 * session check, sets both date pickers the first time only, shows the stored customer name and
 * requests the list. The Get button repeats the request. The pickers keep trh1 and trh2 as
 * dd/MM/yyyy strings that go into the query. Tapping a row copies its keys into static fields
 * before a popup opens, and Clear blanks the stored customer.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.MasterPage;
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;
using Plugin.Connectivity;
using Syncfusion.XForms.Buttons;

namespace DranoTor.TeklifDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BekleyenTeklif : ContentPage
    {
        /// <summary>
        /// Start and end dates sent as BaslamaTarihi and BitisTarihi; written by Tarih1/Tarih2 and
        /// by the picker handlers.
        /// </summary>
        public string trh1 = "";
        public string trh2 = "";
        List<VeriModel> lst = new List<VeriModel>();
        public BekleyenTeklif()
        {
            InitializeComponent();
            BtnCari.Clicked += BtnCari_Clicked;
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            SetHizliErisim("");
        }
        async void TapGestureRecognizer_Tapped_HizliErisim(System.Object sender, System.EventArgs e) { SetHizliErisim(SAYFALAR.MOBIL_TEKLIFDURUMU_Bekleyen.ToString()); }
        /// <summary>
        /// Asks the MasterDetail at the bottom of the modal stack for its quick-access list,
        /// passing the given key. The filled icon and ClassId "DOLU" are shown only when that list
        /// contains this page's key; otherwise "BOS" is used.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR) { if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_TEKLIFDURUMU_Bekleyen.ToString()).FirstOrDefault() != null) { HizliErisim.Source = "DOLU.png"; HizliErisim.ClassId = "DOLU"; } else { HizliErisim.Source = "BOS.png"; HizliErisim.ClassId = "BOS"; } }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // VeritabaniTemizle is async void and not awaited, so the entry is cleared before the
            // stored record is saved.
            VeritabaniTemizle();
            EntryCari.Text = "";
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            TeklifGetir();
        }

        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            // The current entry text is handed to the customer page as its starting value.
            Navigation.PushAsync(new Ortak.Cariler(EntryCari.Text));
        }

        /// <summary>
        /// Without a connection it only alerts. Otherwise it fetches the user record and, except
        /// for one particular host, compares its OnlineKod with the stored one. A mismatch means
        /// another device signed in, so the process is killed after the alert. Any exception is
        /// swallowed.
        /// </summary>
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> listess = await App.Database.VerileriGetirAsync();

                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(listess.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(listess.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + listess.First().login_kul_adi + "&sifre=" + listess.First().login_sifre;
                var content1 = await httpClient.GetStringAsync(url);
                KullaniciModel liste = JsonConvert.DeserializeObject<KullaniciModel>(content1);
                if (Sifrele.DBTdecrypt(listess.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (liste.OnlineKod != listess.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        var process = System.Diagnostics.Process.GetCurrentProcess();
                        process.Kill();
                    }
                }
                }
                catch
                {
                }
            }
        }
        bool tarihlerAyarlandi;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Not awaited, so the quote request below runs while the session check is still
            // pending.
            Kontrol();
            // Defaults are applied only on first appearance, so dates the user picked survive
            // returning to this page.
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                Tarih1();
                Tarih2();
            }
            var list = await App.Database.VerileriGetirAsync();
            this.EntryCari.Text = list.First().CariAdi ?? "";

            TeklifGetir();

        }

        /// <summary>
        /// Sends the stored CariKodu (empty when null) with TeklifTuru=Bekleyen and the two dates,
        /// then binds the returned list. The list is cleared first, so on any failure it stays
        /// empty and only the loading dialog is hidden.
        /// </summary>
        async void TeklifGetir()
        {
            try
            {
                var list = await App.Database.VerileriGetirAsync();
                string cari = "";
                cari = list.First().CariKodu ?? "";
                this.liste_stokayrintisi.ItemsSource = null;
                UserDialogs.Instance.ShowLoading("Sipariş Raporu Getiriliyor...", MaskType.None);
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(list.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(list.First().Port) + "/api/EkoYeni/TeklifDurumuGetirOnaylananBekleyenTamamlanan/?CariKod=" + cari + "&BaslamaTarihi=" + trh1 + "&BitisTarihi=" + trh2 + "&TeklifTuru=Bekleyen&user=" + list.First().login_kul_adi + "&sifre=" + list.First().login_sifre;
                var content1 = await httpClient.GetStringAsync(url);
                List<TeklifModel> liste = JsonConvert.DeserializeObject<List<TeklifModel>>(content1);
                UserDialogs.Instance.HideLoading();
                this.liste_stokayrintisi.ItemsSource = liste;
            }
            catch
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Allows five years back through tomorrow and defaults to one year before today, so the
        /// default query spans the past year up to today.
        /// </summary>
        void Tarih1()
        {
            this.PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-5).Date;
            this.PickerTarihilk.MaximumDate = DateTime.Now.AddDays(+1).Date;
            this.PickerTarihilk.Date = DateTime.Now.AddYears(-1).Date;
            this.PickerTarihilk.Format = "dd/MM/yyyy";
            this.trh1 = this.PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");
        }

        void Tarih2()
        {
            this.PickerTarihSon.MinimumDate = DateTime.Now.AddYears(-5).Date;
            this.PickerTarihSon.MaximumDate = DateTime.Now.AddDays(+1).Date;
            this.PickerTarihSon.Date = DateTime.Now.Date;
            this.PickerTarihSon.Format = "dd/MM/yyyy";
            this.trh2 = this.PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");
        }

        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Only the string changes here; the list refreshes on the next Get tap or appearance.
            this.trh1 =this.PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");
        }

        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            this.trh2 = this.PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");
        }
        /// <summary>
        /// Static, so the tapped row's keys outlive this page instance; overwritten on every tap.
        /// </summary>
        public static string tiklanan_evrak_no = "", tiklanan_EvrakSeri = "", tiklanan_cari = "";
        [Obsolete]
        private async void liste_stokayrintisi_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is expected to be a TeklifModel.
            TeklifModel siparis_numarasi = e.Item as TeklifModel;
            tiklanan_EvrakSeri = siparis_numarasi.EvrakSeri;
            tiklanan_evrak_no = siparis_numarasi.EvrakSıra.ToString();
            tiklanan_cari = siparis_numarasi.CariKodu;
            // Pushed only after the three fields are set.
            await PopupNavigation.PushAsync(new PopupBekleyenTeklif(), true);
        }

        /// <summary>
        /// Loads the full record by the first record's ID and blanks the customer name and code.
        /// After the save, the next TeklifGetir sends an empty CariKodu.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            var useritems = await App.Database.VerileriGetirAsync();
            Ayar ayar = new Ayar();
            ayar = await App.Database.IDileGetirAsync(useritems.First().ID);
            ayar.CariAdi = "";
            ayar.CariKodu = "";

            await App.Database.KaydetAsync(ayar);
        }
    }
}
