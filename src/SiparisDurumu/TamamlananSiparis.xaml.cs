/*
 * Shows completed orders for a chosen date range and for the customer stored in the first local
 * database record. When the page appears, it runs a session check against the server, sets both
 * date pickers on the first visit only, and fills the customer entry from the stored record. The
 * fetch button builds a query from that record's decrypted address and port, the customer code,
 * both date strings and the login values, then binds the returned list. Tapping a row saves the
 * order's keys in static fields and opens a popup, and the clear button blanks the stored
 * customer.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SiparisDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TamamlananSiparis : ContentPage
    {
        /// <summary>
        /// These are static so the popup opened from a row tap can read the tapped order, and each
        /// new tap overwrites them.
        /// </summary>
        public static string tiklanan_evrak_no = "";
        public static string tiklanan_EvrakSeri = "";
        public static string tiklanan_cari = "";
        /// <summary>
        /// Both dates are kept as dd/MM/yyyy strings and go into the query unchanged. Tarih1/Tarih2
        /// and the DateSelected handlers keep them in step with the pickers.
        /// </summary>
        public string trh1 = "";
        public string trh2 = "";
        List<SiparisModel> lst = new List<SiparisModel>();
        public TamamlananSiparis()
        {
            InitializeComponent();
            BtnCari.Clicked += BtnCari_Clicked;
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            // The constructor passes an empty key, while the tap handler passes this page's key.
            // In both cases the icon only reflects whether the returned list contains this page's
            // key.
            SetHizliErisim("");
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            EntryCari.Text = "";
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Tamamlanan.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // This expects the first page on the modal stack to be a MasterPage.MasterDetail.
            var ekranlar = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);
            if (ekranlar.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Tamamlanan.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId mirrors the icon state, so the current state can be read from the image
                // itself.
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            SiparisGetir();
        }

        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            // The current entry text goes to the customer list. On return, OnAppearing reloads the
            // name from the database.
            Navigation.PushAsync(new Ortak.Cariler(EntryCari.Text));
        }
        /// <summary>
        /// When offline, this only shows an alert. When online, it fetches the user record and
        /// compares its OnlineKod with the stored one, and a mismatch ends the process. Every
        /// exception is swallowed, so a failed request leaves the page usable.
        /// </summary>
        async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var aycek = await App.Database.VerileriGetirAsync();
                HttpClient client2 = new HttpClient();
                client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url2 = "http://" + Sifrele.DBTdecrypt(aycek.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(aycek.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Uri.EscapeDataString(aycek.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(aycek.First().login_sifre ?? "");
                string uri2 = url2;
                var json = await client2.GetStringAsync(uri2);
                var data11 = JsonConvert.DeserializeObject<KullaniciModel>(json);
                // The device check is skipped only when the decrypted address equals this literal.
                if (Sifrele.DBTdecrypt(aycek.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (data11.OnlineKod != aycek.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// This flag makes the dates get defaults only on the first appearance, so returning from
        /// the customer page keeps the user's chosen range.
        /// </summary>
        bool tarihlerAyarlandi;
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Kontrol is not awaited, so it runs alongside the rest of this method.
            Kontrol();
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                Tarih1();
                Tarih2();
            }
            // The entry is blanked before the await, so an old name is not shown while the record
            // loads. A null CariAdi becomes an empty string.
            EntryCari.Text = "";
            var vr = await App.Database.VerileriGetirAsync();
            EntryCari.Text = vr.First().CariAdi ?? "";
        }
        private async void SiparisGetir()
        {
            try
            {
                var vr = await App.Database.VerileriGetirAsync();
                // A null customer code becomes an empty string and is still sent.
                string cariKodu = vr.First().CariKodu ?? "";
                // The list is cleared first, so on failure it stays empty instead of showing stale
                // results.
                liste_stokayrintisi.ItemsSource = null;
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Sipariş Raporu Getiriliyor...", Acr.UserDialogs.MaskType.Black);
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // SiparisTuru=Tamamlanan selects completed orders, and the range comes from trh1
                // and trh2.
                string url = "http://" + Sifrele.DBTdecrypt(vr.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(vr.First().Port) + "/api/EkoYeni/SiparisDurumuGetirOnaylananBekleyenTamamlanan/?CariKod=" + Uri.EscapeDataString(cariKodu) + "&BaslamaTarihi=" + trh1 + "&BitisTarihi=" + trh2 + "&SiparisTuru=Tamamlanan" + "&user=" + Uri.EscapeDataString(vr.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(vr.First().login_sifre ?? "");
                string uri = url;
                var json = await client.GetStringAsync(uri);
                var data11 = JsonConvert.DeserializeObject<List<SiparisModel>>(json);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                liste_stokayrintisi.ItemsSource = data11;
            }
            catch
            {
                // Any error just removes the loading overlay without showing a message.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }
        private void Tarih1()
        {
            // Both pickers allow dates from five years back up to tomorrow. The start date
            // defaults to one year back, and the end date defaults to today.
            PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-5).Date;
            PickerTarihilk.MaximumDate = DateTime.Now.AddDays(+1).Date;
            PickerTarihilk.Date = DateTime.Now.AddYears(-1).Date;
            PickerTarihilk.Format = "dd/MM/yyyy";
            // trh1 is written here so it holds a value before the user picks anything.
            trh1 = PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");
        }
        private void Tarih2()
        {
            PickerTarihSon.MinimumDate = DateTime.Now.AddYears(-5).Date;
            PickerTarihSon.MaximumDate = DateTime.Now.AddDays(+1).Date;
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
            var tiklanan_veri = e.Item as SiparisModel;
            tiklanan_EvrakSeri = tiklanan_veri.EvrakSeri;
            // The popup receives the sequence number as a string.
            tiklanan_evrak_no = tiklanan_veri.EvrakSıra.ToString();
            tiklanan_cari = tiklanan_veri.CariKodu;
            await PopupNavigation.PushAsync(new PopupTamamlananSiparis(), true);
        }

        private async void VeritabaniTemizle()
        {
            var data = await App.Database.VerileriGetirAsync();
            // The first record is reloaded by its ID before being edited and saved back. After
            // this, fetches send an empty customer code.
            var veri = await App.Database.IDileGetirAsync(data.First().ID);
            veri.CariAdi = "";
            veri.CariKodu = "";
            await App.Database.KaydetAsync(veri);
        }
    }
}
