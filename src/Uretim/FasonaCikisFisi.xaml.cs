/*
 * Builds a visit (ziyaret) record for a customer account and sends it to a web API as a single GET
 * request. On appearing, the page reads the first local settings row to fill the customer fields
 * and the server address, fetches that customer's addresses for PckrAdres, and then reads the
 * device's last known location. The picker handlers copy the chosen topic and contact method into
 * static fields, and BtnKaydet_Clicked later reads those fields when it builds the ZiyaretEkleme
 * query. Every HTTP call builds its URL from the host and port that Sifrele.DBTdecrypt returns for
 * the stored values.
 */
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Uretim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FasonaCikisFisi : ContentPage
    {
        /// <summary>
        /// Filled from the CariAdresleriGetir response in OnAppearing; only each entry's Adres is
        /// shown in PckrAdres.
        /// </summary>
        List<ZiyaretAdres> ZiyaretAdresListesi;
        public static string secilen_cari = "";
        public static string secilen_cari_kod = "";
        public static string depoo = "";
        public static string evrakSeri = "";
        public static string evrakNo = "";
        public string sayfa_adi = "IsBaslat";
        public string gelen_sayfa_adi = "";
        /// <summary>
        /// These four are static, so their values are shared by every instance of the page and stay
        /// set after it closes. GetLocation sets Enlem and Boylam, and the picker handlers set
        /// GorusmeKonusu and IletisimSekli.
        /// </summary>
        public static string GorusmeKonusu = "";
        public static string IletisimSekli = "";
        public static string Enlem = "";
        public static string Boylam = "";
        // TimePickers
        TimePicker time_Picker = new TimePicker() { Time = new TimeSpan(04, 15, 26) };

        public FasonaCikisFisi()
        {
            InitializeComponent();
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;
            BtnKaydet.Clicked += BtnKaydet_Clicked;
            Temizle();
            // An empty key at construction only queries the current quick-access state to pick the
            // icon. A tap passes this page's key instead.
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(DranoTor.Enums.SAYFALAR.MOBIL_URETIM_FasonaCikisFisi.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Takes the first page on the modal stack as the MasterDetail host and asks it for the
            // quick-access list.
            var hizliErisim = await (Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as DranoTor.MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);
            // The icon and ClassId show DOLU only when the returned list contains this page's key,
            // and BOS otherwise.
            if (hizliErisim.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_FasonaCikisFisi.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                this.HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                this.HizliErisim.ClassId = "BOS";
            }
        }
        private void Temizle()
        {
            EntryCari_Kodu.Text = "";
            EntryCari_Adi.Text = "";
            EntryAciklama.Text = "";
            EntryYetkili.Text = "";
            
            // Index 0 is the first preset item of each picker. The selection handlers copy this
            // value into the static fields that the save request sends.
            PckrGorusmeKonusu.SelectedIndex = 0;
            PckrIletisimSekli.SelectedIndex = 0;
            TimePickerBaslama.Time = DateTime.Now.TimeOfDay;
            TimePickerBitis.Time = DateTime.Now.TimeOfDay;
        }
        private async void GetLocation()
        {
            try
            {
                // Uses only the cached last known fix, with no fresh GPS request, so the result
                // can be null. In that case the coordinate fields keep their previous values.
                var location = await Geolocation.GetLastKnownLocationAsync();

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
            // Opens the customer list and passes it the current code.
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

        void Handle_TimePickerTapped_Baslama(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Unfocusing first makes a tap on an already focused picker close it and then
                // focus it again, so the dialog opens on every tap.
                if (TimePickerBaslama.IsFocused)
                {
                    TimePickerBaslama.Unfocus();
                }

                if (!TimePickerBaslama.IsFocused)
                {
                    TimePickerBaslama.Focus();
                }
                // "hh:mm tt" shows 12-hour time with an AM/PM marker. It changes only the display,
                // not the stored Time.
                TimePickerBaslama.Format = "hh:mm tt";
            });
        }

        void Handle_TimePickerTapped_Bitis(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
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
            // All settings values come from the first row only: customer, server host and port,
            // and login.
            var ayarlistesi = await App.Database.VerileriGetirAsync();


            EntryCari_Kodu.Text = ayarlistesi.FirstOrDefault().CariKodu ?? "";
            EntryCari_Adi.Text = ayarlistesi.FirstOrDefault().CariAdi ?? "";
            
            try
            {
            HttpClient httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // The query passes the login name and password as plain parameters, next to the stored
            // customer code.
            var apiurl = "http://" +
                Modull.Sifrele.DBTdecrypt(ayarlistesi.First().VeriTabaniYolu) +
                ":" +
                Modull.Sifrele.DBTdecrypt(ayarlistesi.First().Port) +
                "/api/EkoYeni/CariAdresleriGetir/?" +
                "carikod=" + ayarlistesi.First().CariKodu +
                 "&user=" + ayarlistesi.First().login_kul_adi +
                "&sifre=" + ayarlistesi.First().login_sifre;

            var cariAdresSTR = await httpClient.GetStringAsync(apiurl);
            ZiyaretAdresListesi = JsonConvert.DeserializeObject<List<ZiyaretAdres>>(cariAdresSTR);
            PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();
            // The first address is chosen only when nothing is selected and the list has entries.
            // An empty list leaves the picker with no selection.
            if (PckrAdres.SelectedIndex == -1 && ZiyaretAdresListesi.Count > 0)
                PckrAdres.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
            // Fire-and-forget: this is async void and is not awaited, so the coordinates may fill
            // in after OnAppearing has returned.
            GetLocation();
        }

        private void SilBtnClick(object sender, EventArgs e)
        {
            
        }

        private async void BtnKaydet_Clicked(object sender, EventArgs e)
        {
            // Disabled while the request is pending so repeated taps cannot send duplicate visits.
            // Every path that finishes turns it back on.
            BtnKaydet.IsEnabled = false;
            try
            {
                string yetkili = EntryYetkili.Text??"";


                // Each of the four text fields must be non-null and non-empty. A value of only
                // spaces still passes.
                if (EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text!=null && EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null
                     && EntryAciklama.Text != "" && EntryAciklama.Text != null && EntryYetkili.Text != "" && EntryYetkili.Text != null)
                {

                    var ayarlistesi = await App.Database.VerileriGetirAsync();

                    HttpClient httpClient = new HttpClient();
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Both timestamps are today at midnight plus the picker's hours and minutes,
                    // with the seconds dropped. For example, a picker showing 14:37:52 gives a
                    // value ending in "143700". Free-text fields are escaped with
                    // Uri.EscapeDataString.
                    var response = await httpClient.GetStringAsync("http://"+Sifrele.DBTdecrypt(ayarlistesi.First().VeriTabaniYolu) + ":"+Sifrele.DBTdecrypt(ayarlistesi.First().Port)+"/api/EkoYeni/ZiyaretEkleme/?" +
                        "carikodu=" + Uri.EscapeDataString(EntryCari_Kodu.Text)
                    + "&baslamaTarihi=" + (DateTime.Today.Date.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes)).ToString("yyyyMMddHHmmss") +
                    "&bitisTarihi=" + (DateTime.Today.Date.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes)).ToString("yyyyMMddHHmmss") +
                    "&EntryAciklama=" + Uri.EscapeDataString(EntryAciklama.Text) +
                    "&GorusmeKonusu=" + GorusmeKonusu +
                    "&IletisimSekli=" + IletisimSekli +
                    "&Yetkili=" + Uri.EscapeDataString(yetkili) +
                     "&user=" + ayarlistesi.First().login_kul_adi +
                    "&sifre=" + ayarlistesi.First().login_sifre
                    );
                    // The response body is never read, so any successful status counts as saved.
                    // GetStringAsync throws on an error status, and the catch below shows that
                    // message instead.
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
                // Shows the exception message, which covers network failures, HTTP error statuses
                // and a missing settings row.
                await DisplayAlert("UYARI", ex.Message, "OK");
            }


        }

        void PckrGorusmeKonusu_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var picker = (Picker)sender;
            var selectedIndex = picker.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected. In that case the previous topic is
            // kept.
            if (selectedIndex > -1)
            {
                GorusmeKonusu = PckrGorusmeKonusu.Items[selectedIndex];


            }
        }

        void PckrAdres_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
        }

        void PckrIletisimSekli_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var picker = (Picker)sender;
            var selectedIndex = picker.SelectedIndex;
            if (selectedIndex > -1)
            {
                // Keeps the selected item's text, and that text is what the save request sends as
                // IletisimSekli.
                IletisimSekli = PckrIletisimSekli.Items[selectedIndex];
           
            }
        }
    }
}
