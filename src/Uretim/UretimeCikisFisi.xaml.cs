/*
 * Records a visit to a customer. Each time the page appears, it reads the stored settings, fills
 * the customer code and name from them, loads that customer's addresses from the server into the
 * address picker, and puts the device's last known position into the latitude and longitude
 * entries. The picker handlers copy the chosen topic and contact method into static fields. Saving
 * checks the required entries, sends every value in one GET request, confirms and clears the form.
 * A quick-access icon is filled or empty depending on whether this page is in the master page's
 * quick-access list.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Uretim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UretimeCikisFisi : ContentPage
    {
        public string sayfa_adi = "IsBaslat";
        public string gelen_sayfa_adi = "";

        public static string secilen_cari = "";
        public static string secilen_cari_kod = "";
        public static string depoo = "";
        public static string evrakSeri = "";
        public static string evrakNo = "";
        /// <summary>
        /// These are static, so they outlive the page instance. The picker handlers set them and
        /// the save URL reads them.
        /// </summary>
        public static string GorusmeKonusu = "", IletisimSekli = "";
        /// <summary>
        /// Set by GetLocation as text from the last known fix, and shown in the latitude and
        /// longitude entries.
        /// </summary>
        public static string Enlem = "", Boylam = "";
        private TimePicker time_Picker = new TimePicker { Time = new TimeSpan(04, 15, 26) };
        /// <summary>
        /// Filled from the server's JSON in OnAppearing. The address picker shows only each entry's
        /// Adres text.
        /// </summary>
        private List<ZiyaretAdres> ZiyaretAdresListesi;
        public UretimeCikisFisi()
        {
            InitializeComponent();
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;
            BtnKaydet.Clicked += BtnKaydet_Clicked;
            Temizle();
            // Called with an empty page name, while the tap handler passes this page's name. In
            // both cases the icon follows whether the returned list contains this page's name.
            SetHizliErisim("");
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_URETIM_UretimeCikisFisi.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Requires the first modal page to be the MasterDetail. Otherwise master is null and
            // the next call throws.
            MasterPage.MasterDetail master = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail;
            List<string> list = await master.HizliErisimGetir(_SAYFALAR);
            if (list.Where(x => x == SAYFALAR.MOBIL_URETIM_UretimeCikisFisi.ToString()).FirstOrDefault() != null)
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
        /// <summary>
        /// Does not clear the address picker or the location entries.
        /// </summary>
        private void Temizle()
        {
            EntryCari_Kodu.Text = "";
            EntryCari_Adi.Text = "";

            EntryAciklama.Text = "";
            EntryYetkili.Text = "";
            PckrGorusmeKonusu.SelectedIndex = 0;
            PckrIletisimSekli.SelectedIndex = 0;
            // Both times start at the current time of day, so start and end are equal until the
            // user changes one.
            TimePickerBaslama.Time = DateTime.Now.TimeOfDay;
            TimePickerBitis.Time = DateTime.Now.TimeOfDay;
        }
        private async void GetLocation()
        {
            try
            {
                // Uses the cached last known position, not a fresh fix. A null result leaves the
                // earlier values in place. Every exception is swallowed, so missing permission or
                // disabled location just leaves the fields unchanged.
                Location location = await Geolocation.GetLastKnownLocationAsync();
                if (location != null)
                {
                    Enlem = location.Latitude.ToString();
                    Boylam = location.Longitude.ToString();
                    EntryPlasiyer_Enlem.Text = Enlem;
                    EntryPlasiyer_Boylam.Text = Boylam;
                }
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (FeatureNotEnabledException)
            {
            }
            catch (PermissionException)
            {
            }
            catch (Exception)
            {
            }
        }
        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Cariler(EntryCari_Kodu.Text));
        }
        private void Btn_Cikis_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }
        private void Handle_TimePickerTapped_Baslama(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Unfocusing first and then focusing reopens the picker even when it already has
                // focus. The format switches to 12-hour with an AM/PM designator.
                if (TimePickerBaslama.IsFocused)
                    TimePickerBaslama.Unfocus();
                if (!TimePickerBaslama.IsFocused)
                    TimePickerBaslama.Focus();

                TimePickerBaslama.Format = "hh:mm tt";
            });
        }
        private async void BtnKaydet_Clicked(object sender, EventArgs e)
        {
            // Disabled so a second tap cannot send a duplicate request. It is enabled again on the
            // success, validation and error paths.
            BtnKaydet.IsEnabled = false;
            try
            {

                var YETKILI = EntryYetkili.Text ?? "";
                // Whitespace-only text passes, because only null and "" are rejected.
                if (EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text != null && EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null && EntryAciklama.Text != "" && EntryAciklama.Text != null && EntryYetkili.Text != "" && EntryYetkili.Text != null)
                {
                    var ayarlar = await App.Database.VerileriGetirAsync();
                    HttpClient cl = new HttpClient();

                    cl.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Each time is put on today's date with seconds dropped. For example, a start
                    // of 14:30 gives today's date followed by 143000. An end earlier than the
                    // start is not rejected here. The server host and port come from decrypting
                    // stored settings. If no settings row exists, First throws and the catch shows
                    // the message.
                    string AppUrl = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/ZiyaretEkleme/?carikodu=" + Uri.EscapeDataString(EntryCari_Kodu.Text) + "&baslamaTarihi=" + DateTime.Today.Date.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes).ToString("yyyyMMddHHmmss") + "&bitisTarihi=" + DateTime.Today.Date.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes).ToString("yyyyMMddHHmmss") + "&EntryAciklama=" + Uri.EscapeDataString(EntryAciklama.Text) + "&GorusmeKonusu=" + GorusmeKonusu + "&IletisimSekli=" + IletisimSekli + "&Yetkili=" + Uri.EscapeDataString(YETKILI) + "&user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;
                    // The response body is not checked. A non-success status makes GetStringAsync
                    // throw, and the catch reports it.
                    var cevap = await cl.GetStringAsync(AppUrl);
                    await DisplayAlert("UYARI", "Kaydedildi", "OK");
                    Temizle();
                }
                else
                {
                    await DisplayAlert("UYARI", "Tüm Alanları Giriniz!", "OK");
                }
                BtnKaydet.IsEnabled = true;
            }
            catch (Exception ex)
            {
                BtnKaydet.IsEnabled = true;
                await DisplayAlert("UYARI", ex.Message, "OK");
            }
        }
        private void Handle_TimePickerTapped_Bitis(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (TimePickerBitis.IsFocused)
                    TimePickerBitis.Unfocus();
                if (!TimePickerBitis.IsFocused)
                    TimePickerBitis.Focus();

                TimePickerBitis.Format = "hh:mm tt";
            });
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
            // This runs on every appearance, including the return from the customer list, so the
            // code and name come from the stored settings again.
            var ayarlar = await App.Database.VerileriGetirAsync();

            // An empty settings table makes FirstOrDefault return null. The property access then
            // throws, and the catch shows the message.
            EntryCari_Kodu.Text = ayarlar.FirstOrDefault().CariKodu ?? "";
            EntryCari_Adi.Text = ayarlar.FirstOrDefault().CariAdi ?? "";

            HttpClient cl = new HttpClient();
            cl.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            string AppUrl = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/CariAdresleriGetir/?carikod=" + ayarlar.First().CariKodu + "&user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;
            var cevap = await cl.GetStringAsync(AppUrl);
            ZiyaretAdresListesi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ZiyaretAdres>>(cevap);
            PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();

            // The first address is preselected only when nothing is selected yet. For example,
            // with three addresses and index -1, the index becomes 0.
            if (PckrAdres.SelectedIndex == -1 && ZiyaretAdresListesi.Count > 0)
                PckrAdres.SelectedIndex = 0;
            // Not awaited, so the location fields may fill in after OnAppearing returns.
            GetLocation();
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "OK");
            }
        }
        private void SilBtnClick(object sender, EventArgs e)
        {

        }

        private void PckrGorusmeKonusu_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = PckrGorusmeKonusu.SelectedIndex;
            // An index of -1 means nothing is selected. The guard keeps the earlier static value
            // in that case.
            if (index > -1)
            {
                GorusmeKonusu = PckrGorusmeKonusu.Items[index];
            }
        }

        private void PckrAdres_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = PckrAdres.SelectedIndex;
        }

        private void PckrIletisimSekli_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = PckrIletisimSekli.SelectedIndex;
            if (index > -1)
            {
                IletisimSekli = PckrIletisimSekli.Items[index];
            }
        }
    }
}
