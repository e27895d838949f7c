/*
 * Runs a form page where the user enters a customer code and name, a description, a contact
 * person, start and end times, a topic and a contact method, then sends them in one GET request to
 * a server. The server's host and port come, decrypted, from the first record of the local
 * database. Each time the page appears, it fills the customer fields from that record, loads the
 * customer's addresses into a picker and reads the last known device location. Topic and contact
 * method sit in static fields that the picker handlers write and the save handler reads. The
 * quick-access icon is set from a list returned by the master page.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;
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
    public partial class FasondanGirisFisi : ContentPage
    {        
        public string sayfa_adi = "IsBaslat";
        public string gelen_sayfa_adi = "";
        /// <summary>
        /// Filled from the server's JSON in OnAppearing; only the Adres values go into PckrAdres,
        /// so picker index i matches list element i.
        /// </summary>
        private List<ZiyaretAdres> ZiyaretAdresListesi;
        public static string secilen_cari = "";
        public static string secilen_cari_kod = "";
        public static string depoo = "";
        public static string evrakSeri = "";
        public static string evrakNo = "";        
        /// <summary>
        /// Static, so the value outlives this page instance and is shared with any other instance;
        /// written only by the topic picker handler and read by BtnKaydet_Clicked.
        /// </summary>
        public static string GorusmeKonusu = "";
        public static string IletisimSekli = "";
        /// <summary>
        /// Hold the last known coordinates as text; they keep their earlier values when no location
        /// is returned.
        /// </summary>
        public static string Enlem = "";
        public static string Boylam = "";

        TimePicker time_Picker = new TimePicker()
        {
            Time = new TimeSpan(04, 15, 26)
        };
        public FasondanGirisFisi()
        {
            InitializeComponent();
            this.BtnTemizle.Clicked += BtnTemizle_Clicked;
            this.Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            this.BtnCari.Clicked += BtnCari_Clicked;
            this.BtnKaydet.Clicked += BtnKaydet_Clicked;
            Temizle();
            // Passes an empty key, while the tap handler passes this page's key; either way the
            // icon is set from whether the returned list contains this page's key.
            SetHizliErisim("");
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, System.EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_URETIM_FasondanGirisFisi.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The master page is taken as the first entry of the modal stack; the cast yields null
            // if that entry is another page type.
            MasterDetail _MasterDetail = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;

            // The returned list is searched for this page's key whatever key was passed in.
            if ((await _MasterDetail.HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_URETIM_FasondanGirisFisi.ToString()).FirstOrDefault() != null)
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
        private void Temizle()
        {
            EntryCari_Kodu.Text = "";
            EntryCari_Adi.Text = "";
            EntryAciklama.Text = "";
            EntryYetkili.Text = "";
            // Setting index 0 raises the picker change handlers when the index actually changes,
            // which is how the static topic and contact method get their first values.
            PckrGorusmeKonusu.SelectedIndex = 0;
            PckrIletisimSekli.SelectedIndex = 0;
            // Both pickers start at the current time of day, so saving without edits sends
            // identical start and end stamps.
            TimePickerBaslama.Time = DateTime.Now.TimeOfDay;
            TimePickerBitis.Time = DateTime.Now.TimeOfDay;
        }
        async void GetLocation()
        {
            try
            {
                // Reads only the cached fix, which can be null; no fresh location is requested.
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
            // The current code text is handed to the customer list page pushed onto the navigation
            // stack.
            this.Navigation.PushAsync(new Cariler(EntryCari_Kodu.Text));
        }

        private void Btn_Cikis_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PopAsync();
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }
        private void Handle_TimePickerTapped_Baslama(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Unfocusing first lets the following Focus call open the picker again when it
                // already holds focus.
                if (TimePickerBaslama.IsFocused)
                {
                    TimePickerBaslama.Unfocus();//for android
                }

                if (!TimePickerBaslama.IsFocused)
                {
                    TimePickerBaslama.Focus();//for ios
                }
                // hh:mm tt shows a 12-hour time with an AM/PM marker; only the display changes,
                // Time stays a TimeSpan.
                TimePickerBaslama.Format = "hh:mm tt";
            });
        }
        private async void BtnKaydet_Clicked(object sender, EventArgs e)
        {
            // Disabled for the whole request so repeated taps cannot send the same entry twice;
            // every path below, including the catch, re-enables it.
            BtnKaydet.IsEnabled = false;
            try
            {
                String Yetkili = EntryYetkili.Text ?? "";
                // All four text fields must be non-null and non-empty; whitespace-only text
                // passes.
                if (EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text != null && EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null && EntryAciklama.Text != "" && EntryAciklama.Text != null && EntryYetkili.Text != "" && EntryYetkili.Text != null)
                {
                    var Data = await App.Database.VerileriGetirAsync();
                    // Start and end are built on today's date from the pickers' hours and minutes,
                    // with seconds dropped; a start of 14:30 gives today's date followed by 143000
                    // in the yyyyMMddHHmmss stamp.
                    var uri = new Uri("http://" + Sifrele.DBTdecrypt(Data.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Data.First().Port) + "/api/EkoYeni/ZiyaretEkleme/?carikodu="
                        + Uri.EscapeDataString(EntryCari_Kodu.Text) +
                        "&baslamaTarihi=" + DateTime.Today.Date.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(
                                TimePickerBaslama.Time.Minutes).ToString("yyyyMMddHHmmss") +
                        "&bitisTarihi=" + DateTime.Today.Date.AddHours(TimePickerBitis.Time.Hours).AddMinutes(
                                TimePickerBitis.Time.Minutes).ToString("yyyyMMddHHmmss") +
                        "&EntryAciklama=" + Uri.EscapeDataString(EntryAciklama.Text) +
                        "&GorusmeKonusu=" + GorusmeKonusu +
                        "&IletisimSekli=" + IletisimSekli +
                        "&Yetkili=" + Uri.EscapeDataString(Yetkili) +
                        "&user=" + Data.First().login_kul_adi +
                        "&sifre=" + Data.First().login_sifre);

                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    // The response body is not inspected; GetStringAsync throws on a non-success
                    // status, which lands in the catch and shows the exception message instead of
                    // the success alert.
                    var response = await client.GetStringAsync(uri);
                    await DisplayAlert("UYARI", "Kaydedildi", "OK");
                    Temizle();
                }
                else
                {
                    await DisplayAlert("UYARI", "Tüm Alanları Giriniz!", "OK");
                }
                BtnKaydet.IsEnabled = true;
            }
            catch (Exception Ex)
            {
                BtnKaydet.IsEnabled = true;
                await DisplayAlert("UYARI", Ex.Message, "OK");
            }
        }
        private void Handle_TimePickerTapped_Bitis(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (TimePickerBitis.IsFocused)
                {
                    TimePickerBitis.Unfocus();//for android
                }

                if (!TimePickerBitis.IsFocused)
                {
                    TimePickerBitis.Focus();//for ios
                }
                TimePickerBitis.Format = "hh:mm tt";
            });
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returns from pushed pages, so the customer
            // fields are reset to the stored record each time.
            var Data = await App.Database.VerileriGetirAsync();

            EntryCari_Kodu.Text = Data.FirstOrDefault().CariKodu ?? "";
            EntryCari_Adi.Text = Data.FirstOrDefault().CariAdi ?? "";
            try
            {
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // The address request uses the stored customer code, not whatever is typed in
            // EntryCari_Kodu.
            var uri = "http://" + Sifrele.DBTdecrypt(Data.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Data.First().Port) + "/api/EkoYeni/CariAdresleriGetir/?carikod=" + Data.First().CariKodu + "&user=" + Data.First().login_kul_adi + "&sifre=" + Data.First().login_sifre;
            var k = await client.GetStringAsync(uri);
            ZiyaretAdresListesi = JsonConvert.DeserializeObject<List<ZiyaretAdres>>(k);

            PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();
            // Selects the first address only when none is selected and the list is non-empty; an
            // empty list leaves the picker at -1.
            if (PckrAdres.SelectedIndex == -1 && ZiyaretAdresListesi.Count > 0)
            {
                PckrAdres.SelectedIndex = 0;
            }
            }
            catch (Exception)
            {
            }
            // Runs whether or not the address request failed, since that catch swallows its
            // errors; GetLocation is not awaited, so the page may finish appearing before
            // coordinates arrive.
            GetLocation();
        }
        private void SilBtnClick(object sender, EventArgs e)
        {
        }

        private void PckrGorusmeKonusu_SelectedIndexChanged(object sender, EventArgs e)
        {
            var x = PckrGorusmeKonusu.SelectedIndex;
            // An index of -1 means no selection, which leaves the previous static value in place.
            if (x > -1)
            {
                GorusmeKonusu = PckrGorusmeKonusu.Items[x].ToString();
            }
        }

        private void PckrAdres_SelectedIndexChanged(object sender, EventArgs e)
        {
            var Index = PckrAdres.SelectedIndex;
        }

        private void PckrIletisimSekli_SelectedIndexChanged(object sender, EventArgs e)
        {
            var x = PckrIletisimSekli.SelectedIndex;
            if (x > -1)
            {
                IletisimSekli = PckrIletisimSekli.Items[x].ToString();
            }
        }
    }
}
