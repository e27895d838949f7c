/*
 * Records a customer visit: the user fills in an account code and name, a description, a contact
 * person, a meeting topic, a contact method and start and end times, then sends them to a server
 * in one HTTP GET. Each time the page appears, it loads the first local settings row, fills in the
 * account fields from it, and fetches that account's addresses into a picker. It then starts a
 * read of the device's last known location. The quick-access icon is shown filled or empty
 * depending on whether this page's key is in the list that the master page returns.
 */
using DranoTor.Enums;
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
    public partial class UretimeİadeCikisFisi : ContentPage
    {
        /// <summary>
        /// Filled from the server's JSON in OnAppearing; the address picker shows each item's
        /// Adres, so picker indexes line up with this list.
        /// </summary>
        List<ZiyaretAdres> ZiyaretAdresListesi;
        public UretimeİadeCikisFisi()
        {
            InitializeComponent();
            this.BtnTemizle.Clicked += BtnTemizle_Clicked;
            this.Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            this.BtnCari.Clicked += BtnCari_Clicked;
            this.BtnKaydet.Clicked += BtnKaydet_Clicked;
            // Resets every input before the first SetHizliErisim call, so the pickers and times
            // already have values when the page first appears.
            Temizle();
            SetHizliErisim("");
        }
        public string sayfa_adi = "IsBaslat";
        public string gelen_sayfa_adi = "";

        Xamarin.Forms.TimePicker time_Picker = new Xamarin.Forms.TimePicker
        {
            Time = new TimeSpan(4, 15, 26)
        };
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {

            // Passes this page's own key, whereas the constructor passes an empty string; the icon
            // is then redrawn from whatever list comes back.
            SetHizliErisim(SAYFALAR.MOBIL_URETIM_UretimeIadeCikisFisi.ToString());

        }
        public async void SetHizliErisim(string _SAYFALAR)
        {

            // Takes the first modal page as MasterDetail and looks for this page's key in the
            // returned list; a match means the page is in quick access.
            if ((await (Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_URETIM_UretimeIadeCikisFisi.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId keeps the icon's state as text alongside the image.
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
            // Setting index 0 picks the first item; when this changes the index, the
            // SelectedIndexChanged handlers copy that item into the static topic and method
            // fields.
            PckrGorusmeKonusu.SelectedIndex = 0;
            PckrIletisimSekli.SelectedIndex = 0;
            // Both times start at the current time of day, so a visit saved without edits has the
            // same start and end.
            TimePickerBaslama.Time = DateTime.Now.TimeOfDay;
            TimePickerBitis.Time = DateTime.Now.TimeOfDay;

        }
        /// <summary>
        /// Runs as async void without being awaited; if there is no last known location or any
        /// exception occurs, the latitude and longitude fields keep their previous values.
        /// </summary>
        private async void GetLocation()

        {

            try
            {

                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    // Coordinates are turned into text using the current culture's number format
                    // and kept in the static fields.
                    Enlem = location.Latitude.ToString();
                    Boylam = location.Longitude.ToString();
                    this.EntryPlasiyer_Enlem.Text = Enlem;
                    this.EntryPlasiyer_Boylam.Text = Boylam;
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
            this.Navigation.PushAsync(new Cariler(this.EntryCari_Kodu.Text));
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
            // If the picker already has focus, it is unfocused first so that Focus opens the time
            // dialog again; the display format is then set to 12-hour time with AM/PM.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (TimePickerBaslama.IsFocused)
                    TimePickerBaslama.Unfocus();
                if (!TimePickerBaslama.IsFocused)
                {
                    TimePickerBaslama.Focus();
                }
                TimePickerBaslama.Format = "hh:mm tt";
            });
        }
        /// <summary>
        /// Static, so these values are shared by every instance of the page and stay set across
        /// navigation; GorusmeKonusu and IletisimSekli are written by the picker handlers and read
        /// when saving.
        /// </summary>
        public static string secilen_cari = "";
        public static string secilen_cari_kod = "";
        public static string depoo = "";
        public static string evrakSeri = "";
        public static string evrakNo = "";
        public static string GorusmeKonusu = "";
        public static string IletisimSekli = "";
        public static string Enlem = "";
        public static string Boylam = "";

        private async void BtnKaydet_Clicked(object sender, EventArgs e)
        {
            // Disabled while the request is pending so it cannot be sent twice; both the success
            // path and the catch path turn it back on.
            BtnKaydet.IsEnabled = false;
            try
            {
                string yetkili = EntryYetkili.Text ?? "";
                // All four text fields must be non-null and non-empty; text made only of spaces
                // still passes.
                if (EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text != null && EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null && EntryAciklama.Text != "" && EntryAciklama.Text != null && EntryYetkili.Text != "" && EntryYetkili.Text != null)
                {
                    // The host and port are stored encrypted in the first settings row; if the
                    // table is empty, First throws and the catch block shows the message.
                    List<Ayar> ayar = await App.Database.VerileriGetirAsync();

                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    // Each time is today's date plus the picker's hours and minutes, with seconds
                    // left at zero; for example, 14:30 becomes today's yyyyMMdd followed by
                    // 143000.
                    string url = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/ZiyaretEkleme/?carikodu=" + Uri.EscapeDataString(EntryCari_Kodu.Text) + "&baslamaTarihi=" + DateTime.Today.Date.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes).ToString("yyyyMMddHHmmss") + "&bitisTarihi=" + DateTime.Today.Date.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes).ToString("yyyyMMddHHmmss") + "&EntryAciklama=" + Uri.EscapeDataString(EntryAciklama.Text) + "&GorusmeKonusu=" + GorusmeKonusu + "&IletisimSekli=" + IletisimSekli + "&Yetkili=" + Uri.EscapeDataString(yetkili) + "&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre;




                    // The response body is not used; a non-success status makes GetStringAsync
                    // throw, so the saved alert and the reset are skipped and the catch shows the
                    // error instead.
                    string content = await client.GetStringAsync(url);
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
                {
                    TimePickerBitis.Focus();
                }
                TimePickerBitis.Format = "hh:mm tt";
            });
        }
        /// <summary>
        /// Runs each time the page is shown, including on return from the account list, and
        /// overwrites the code and name with the values saved in settings.
        /// </summary>
        protected async override void OnAppearing()
        {

            base.OnAppearing();
            try
            {
            List<Ayar> ayar = await App.Database.VerileriGetirAsync();
            // If there is no settings row, FirstOrDefault returns null and the access throws; the
            // catch block shows that error.
            this.EntryCari_Kodu.Text = ayar.FirstOrDefault().CariKodu ?? "";
            this.EntryCari_Adi.Text = ayar.FirstOrDefault().CariAdi ?? "";
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // The address query uses the account code stored in settings, not the text currently
            // in the code entry.
            string url = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/CariAdresleriGetir/?carikod=" + ayar.First().CariKodu + "&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre;

            string content = await client.GetStringAsync(url);

            ZiyaretAdresListesi = JsonConvert.DeserializeObject<List<ZiyaretAdres>>(content);
            PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();
            // Selects the first address only when nothing is selected and at least one address
            // came back.
            if (PckrAdres.SelectedIndex == -1 && this.ZiyaretAdresListesi.Count > 0)
            {
                PckrAdres.SelectedIndex = 0;
            }
            // Called without awaiting; it handles its own errors, so location failures never reach
            // this catch.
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
            int index = PckrGorusmeKonusu.SelectedIndex;
            // At index -1 (no selection), the previously stored topic is kept.
            if (index > -1)
            {
                GorusmeKonusu = PckrGorusmeKonusu.Items[index];
            }
        }
        private void PckrAdres_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = PckrAdres.SelectedIndex;

        }
        private void PckrIletisimSekli_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = PckrIletisimSekli.SelectedIndex;
            // At index -1, the previously stored contact method is kept.
            if (index > -1)
            {
                IletisimSekli = PckrIletisimSekli.Items[index];
            }

        }



    }
}
