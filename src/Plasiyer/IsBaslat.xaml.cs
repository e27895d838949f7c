/*
 * A Xamarin.Forms page that records a visit for a customer account. On appearing, it fills the
 * account code and name from the first record in the local database. It then requests that
 * account's addresses from a server, whose host and port are passed through Sifrele.DBTdecrypt,
 * and reads the device's last known coordinates. Saving checks four text fields and sends one GET
 * request carrying the account, today's start and end times, the description, topic, contact
 * method, contact person and the stored login values. Topic and contact method reach that request
 * only through static fields, which the picker change handlers fill.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.MasterPage;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IsBaslat : ContentPage
    {
        /// <summary>
        /// Filled from the JSON returned in OnAppearing; only each entry's Adres value is shown in
        /// the address picker.
        /// </summary>
        List<ZiyaretAdres> ZiyaretAdresListesi;
        /// <summary>
        /// These are static, so their values are shared by every instance of the page.
        /// GorusmeKonusu and IletisimSekli stay empty until their picker handler runs, and
        /// BtnKaydet_Clicked puts them into the URL as they are.
        /// </summary>
        public static string secilen_cari = "", secilen_cari_kod = "", depoo = "", evrakSeri = "", evrakNo = "", GorusmeKonusu ="", IletisimSekli="";
        public string sayfa_adi = "IsBaslat";
        public string gelen_sayfa_adi = "";
        TimePicker time_Picker = new TimePicker { Time = new System.TimeSpan(04, 15, 26) };
        /// <summary>
        /// Set by GetLocation using double.ToString, so the decimal separator follows the current
        /// culture.
        /// </summary>
        public static string Enlem="", Boylam="";

        public IsBaslat()
        {
            // The named controls exist only after InitializeComponent, so the handlers must be
            // attached after it.
            InitializeComponent();
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;

            BtnKaydet.Clicked += BtnKaydet_Clicked;
            // The empty argument is passed to HizliErisimGetir, while the tap handler passes this
            // page's name. In both cases the returned list decides the icon.
            Temizle();
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_PLASIYER_IsBaslat.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Takes the first modal page. The as cast gives null if that page is not a
            // MasterDetail.
            var DATAAA = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var resultttt = await DATAAA.HizliErisimGetir(_SAYFALAR);
            // The icon image and its ClassId both depend on whether this page's name is in the
            // returned list.
            if (resultttt.Where(x => x == SAYFALAR.MOBIL_PLASIYER_IsBaslat.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png"; HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png"; HizliErisim.ClassId = "BOS";
            }
        }
        private void Temizle()
        {
            EntryCari_Kodu.Text = ""; EntryCari_Adi.Text = ""; EntryAciklama.Text = ""; EntryYetkili.Text = "";
            PckrGorusmeKonusu.SelectedIndex = 0;
            PckrIletisimSekli.SelectedIndex = 0;
            
            // Start and end times are both reset to the current time of day, so an untouched form
            // sends equal times.
            TimePickerBaslama.Time = DateTime.Now.TimeOfDay;
            TimePickerBitis.Time = DateTime.Now.TimeOfDay;
        }

        private async void GetLocation()
        {

            // Any failure (unsupported, not enabled, missing permission or other) is caught and
            // ignored, and the coordinate fields keep their earlier text.
            try
            {
                // Returns a cached fix without requesting a new one, and the result may be null.
                var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    Enlem = location.Latitude.ToString();
                    Boylam = location.Longitude.ToString();
                    EntryPlasiyer_Enlem.Text = Enlem;
                    EntryPlasiyer_Boylam.Text = Boylam;
                }
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException fnsEx)
            {
                
            }
            catch (Xamarin.Essentials.FeatureNotEnabledException fneEx)
            {
               
            }
            catch (Xamarin.Essentials.PermissionException pEx)
            {
                
            }
            catch (Exception ex)
            {
                
            }
        }

        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            // Opens the account list page and passes it the code currently typed in the field.
            Navigation.PushAsync(new Ortak.Cariler(EntryCari_Kodu.Text));
        }

        private void Btn_Cikis_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        private void Handle_TimePickerTapped_Baslama(object sender, System.EventArgs e)
        {
            // Runs on the UI thread. If the picker already has focus, it is unfocused first and
            // then focused again, so a repeat tap still brings up the picker. The display format
            // becomes 12-hour with an AM/PM marker.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (TimePickerBaslama.IsFocused)
                {
                    TimePickerBaslama.Unfocus();
                }
                if (!TimePickerBaslama.IsFocused)
                {
                    TimePickerBaslama.Focus();
                }
                TimePickerBaslama.Format = "hh:mm tt";
            });
        }

        private async void BtnKaydet_Clicked(object sender, EventArgs e)
        {
            // Disabled while the awaits run so it cannot be pressed twice. Both the normal path
            // and the catch turn it back on.
            BtnKaydet.IsEnabled = false;
            try
            {
                var yetkili = EntryYetkili.Text ?? "";
                // Each of the four fields must be non-null and non-empty. Text made only of spaces
                // still passes.
                if ((EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text != null) && (EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null) &&
                    (EntryAciklama.Text != "" && EntryAciklama.Text != null) && (EntryYetkili.Text != "" && EntryYetkili.Text != null))
                {
                    var veriler1 = await App.Database.VerileriGetirAsync();
                    HttpClient httpClient1 = new HttpClient();
                    httpClient1.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Each time is built from today's midnight plus the picker's hours and
                    // minutes, and seconds are dropped. For example, 14:07 becomes today's date
                    // followed by 140700. Only the account code, description and contact person go
                    // through Uri.EscapeDataString.
                    var URI1 = "http://" + Sifrele.DBTdecrypt(veriler1.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler1.First().Port) + "/api/EkoYeni/ZiyaretEkleme/?carikodu=" + Uri.EscapeDataString(EntryCari_Kodu.Text) + "&baslamaTarihi=" +
                   DateTime.Today.Date.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes).ToString("yyyyMMddHHmmss") + "&bitisTarihi=" + DateTime.Today.Date.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes).ToString("yyyyMMddHHmmss")
                    + "&EntryAciklama=" + Uri.EscapeDataString(EntryAciklama.Text) + "&GorusmeKonusu=" + GorusmeKonusu + "&IletisimSekli=" + IletisimSekli + "&Yetkili=" + Uri.EscapeDataString(yetkili) + "&user=" + veriler1.First().login_kul_adi +
                    "&sifre=" + veriler1.First().login_sifre;
                    // The response body is ignored. A non-success status makes GetStringAsync
                    // throw, and the catch below shows the message.
                    await httpClient1.GetStringAsync(URI1);
                    await DisplayAlert("UYARI", "Kaydedildi", "OK");


                    // The form is cleared only after a successful send.
                    Temizle();
                }
                else
                {
                    await DisplayAlert("UYARI", "Tüm Alanları Giriniz!", "OK");
                }
                BtnKaydet.IsEnabled = true;
            }
           
            catch (Exception er)
            {
                BtnKaydet.IsEnabled = true;
                await DisplayAlert("UYARI", er.Message, "OK");
            }
        }
        private void Handle_TimePickerTapped_Bitis(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {


                // Same refocus sequence as the start-time picker, applied to the end-time picker.
                if (TimePickerBitis.IsFocused)
                {
                    TimePickerBitis.Unfocus();
                }
                if (!TimePickerBitis.IsFocused)
                {
                    TimePickerBitis.Focus();
                }
                TimePickerBitis.Format = "hh:mm tt";
            });
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
            var veriler = await App.Database.VerileriGetirAsync();
            // FirstOrDefault returns null on an empty table. Reading a member of null then throws,
            // and the catch shows that message.
            EntryCari_Kodu.Text = veriler.FirstOrDefault().CariKodu ?? "";
            EntryCari_Adi.Text = veriler.FirstOrDefault().CariAdi ?? "";
            HttpClient httpClient = new HttpClient();

            httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // The address request uses the stored CariKodu, not whatever text is currently in
            // EntryCari_Kodu.
            var URI = "http://" + Sifrele.DBTdecrypt(veriler.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veriler.First().Port) + "/api/EkoYeni/CariAdresleriGetir/?carikod=" +
                veriler.First().CariKodu + "&user=" + veriler.First().login_kul_adi +
                    "&sifre=" + veriler.First().login_sifre;
            var content = await httpClient.GetStringAsync(URI);
            ZiyaretAdresListesi = JsonConvert.DeserializeObject<List<ZiyaretAdres>>(content);
            PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();
            // Selects the first address only when nothing is selected yet and at least one address
            // came back.
            if (PckrAdres.SelectedIndex == -1 && ZiyaretAdresListesi.Count > 0) PckrAdres.SelectedIndex = 0;
            // Not awaited, and reached only if the address request and parsing succeeded.
            GetLocation();
            }
            catch (Exception er)
            {
                await DisplayAlert("UYARI", er.Message, "OK");
            }
        }
        private void SilBtnClick(object sender, EventArgs e)
        {
        }

        private void PckrGorusmeKonusu_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedIndex = PckrGorusmeKonusu.SelectedIndex;
            if (selectedIndex > -1)
            {
                // Stores the chosen item's text in the static field that the save request reads.
                GorusmeKonusu = PckrGorusmeKonusu.Items[selectedIndex];
            }
        }
        private void PckrAdres_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedIndex = PckrAdres.SelectedIndex;

        }

        private void PckrIletisimSekli_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedIndex = PckrIletisimSekli.SelectedIndex;
            if (selectedIndex > -1)
            {
                // Stores the chosen item's text in the static field that the save request reads as
                // IletisimSekli.
                IletisimSekli = PckrIletisimSekli.Items[selectedIndex];
            }
        }
    }
}
