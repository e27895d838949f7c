/*
 * Lets the user record a visit to a customer account and send it to a remote HTTP API. The
 * constructor wires up the buttons, resets the form and sets the quick-access icon. OnAppearing
 * then refills the customer code and name from the first locally stored record, loads that
 * customer's addresses into PckrAdres and starts a location lookup. The two topic pickers copy
 * their selections into static fields, and BtnKaydet_Clicked reads those fields, the entries and
 * the time pickers to build one GET request. Server address, port and login come from the same
 * stored record on each call.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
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

    public partial class UretimdenİadeGirisFisi : ContentPage
    {
        public UretimdenİadeGirisFisi()
        {
            InitializeComponent();
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;
            BtnKaydet.Clicked += BtnKaydet_Clicked;

            // Temizle runs before SetHizliErisim, so the pickers hold their first items and the
            // static topic fields are filled before the page is shown.
            Temizle();
            // An empty key is passed here, so the icon only reflects the current list; the tap
            // handler passes this page's own key instead.
            SetHizliErisim("");
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_URETIM_UretimdenIadeGirisFisi.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // This requires the first modal page to be a MasterDetail, since the result of the
            // cast is used without a check.
            var masterDetail = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var SAYFALAR = await masterDetail.HizliErisimGetir(_SAYFALAR);

            // The icon shows filled only when the returned list contains this page's own SAYFALAR
            // key.
            var sonuc = SAYFALAR.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_UretimdenIadeGirisFisi.ToString()).FirstOrDefault();

            if (sonuc != null)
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
        void Temizle()
        {
            EntryCari_Kodu.Text = "";
            EntryCari_Adi.Text = "";
            EntryAciklama.Text = "";
            EntryYetkili.Text = "";

            // Changing SelectedIndex raises the SelectedIndexChanged handlers below, which copy
            // the first item into GorusmeKonusu and IletisimSekli. The initial call moves the
            // index off -1, so the handlers run then too.
            PckrGorusmeKonusu.SelectedIndex = 0;
            PckrIletisimSekli.SelectedIndex = 0;

            // Both times reset to the current time of day, so an unchanged form sends a start and
            // end that are equal.
            TimePickerBaslama.Time=DateTime.Now.TimeOfDay;
            TimePickerBitis.Time = DateTime.Now.TimeOfDay;

        }
        /// <summary>
        /// These static fields are shared by every instance of this page and are kept after the
        /// page closes.
        /// </summary>
        public static string secilen_cari = "";
        public static string secilen_cari_kod = "";
        public string sayfa_adi = "IsBaslat";
        public string gelen_sayfa_adi = "";
        public static string depoo = "";
       
        public static string evrakSeri = "";
        public static string evrakNo = "";
        private TimePicker time_Picker = new TimePicker
        {
            Time = new TimeSpan(4, 15, 26)
        };
        public static string GorusmeKonusu = "";
        public static string IletisimSekli = "";
        public static string Enlem = "";
        public static string Boylam = "";
        /// <summary>
        /// Uses only the last cached position and does not request a new fix. When it returns null
        /// or any exception is caught, Enlem and Boylam keep their previous values and no message
        /// is shown.
        /// </summary>
        private async void GetLocation()
        {
            try
            {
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
            // The entered customer code is passed to the Cariler page.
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
        /// <summary>
        /// Unfocusing first and then focusing makes a tap open the picker even when it already has
        /// focus. The format is then switched to 12-hour with AM/PM.
        /// </summary>
        void Handle_TimePickerTapped_Baslama(object sender, EventArgs e)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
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
            // The button stays disabled until the request finishes, so a second tap cannot send
            // the visit twice. It is re-enabled on both the success path and the error path.
            BtnKaydet.IsEnabled = false;
            try
            {
                string yetkili = EntryYetkili.Text ?? "";
                // Only null or empty is rejected, so an entry that holds just spaces passes this
                // check.
                if (EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text != null &&
                    EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null &&
                    EntryAciklama.Text != "" && EntryAciklama.Text != null &&
                    EntryYetkili.Text != "" && EntryYetkili.Text != null)
                {
                    // If no record is stored, First() throws and the catch below shows the
                    // exception message.
                    var deger = await App.Database.VerileriGetirAsync();
                    System.Net.Http.HttpClient client = new System.Net.Http.HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Each timestamp is today's date plus the picker's hours and minutes, with
                    // seconds dropped. For example, 14:30:45 gives a value that ends in "143000".
                    var url = $"http://{Sifrele.DBTdecrypt(deger.First().VeriTabaniYolu)}:{Sifrele.DBTdecrypt(deger.First().Port)}/api/EkoYeni/ZiyaretEkleme/?carikodu={Uri.EscapeDataString(EntryCari_Kodu.Text)}&baslamaTarihi={DateTime.Today.Date.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes).ToString("yyyyMMddHHmmss")}&bitisTarihi={DateTime.Today.Date.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes).ToString("yyyyMMddHHmmss")}&EntryAciklama={Uri.EscapeDataString(EntryAciklama.Text)}&GorusmeKonusu={GorusmeKonusu}&IletisimSekli={IletisimSekli}&Yetkili={Uri.EscapeDataString(yetkili)}&user={Uri.EscapeDataString(deger.First().login_kul_adi ?? "")}&sifre={Uri.EscapeDataString(deger.First().login_sifre ?? "")}";
                    // GetStringAsync throws on a non-success status, which leads to the catch. The
                    // response body is not read, so any successful response counts as saved.
                    var json = await client.GetStringAsync(url);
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
        void Handle_TimePickerTapped_Bitis(object sender, EventArgs e)
        {

            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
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
        /// <summary>
        /// This runs on every appearance, including the return from Cariler, so the customer fields
        /// are overwritten from the stored record each time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
            var deger = await App.Database.VerileriGetirAsync();

            // FirstOrDefault returns null when the table is empty, and the property access then
            // throws into the catch below.
            EntryCari_Kodu.Text = deger.FirstOrDefault().CariKodu ?? "";
            EntryCari_Adi.Text = deger.FirstOrDefault().CariAdi ?? "";

            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            var url = $"http://{Sifrele.DBTdecrypt(deger.First().VeriTabaniYolu)}:{Sifrele.DBTdecrypt(deger.First().Port)}/api/EkoYeni/CariAdresleriGetir/?carikod=" + deger.First().CariKodu + "&user=" + Uri.EscapeDataString(deger.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(deger.First().login_sifre ?? "");
            var json = await client.GetStringAsync(url);
            ZiyaretAdresListesi = JsonConvert.DeserializeObject<List<ZiyaretAdres>>(json);
            PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();

            // The first address is selected only when nothing is selected yet, so a choice made
            // earlier survives a reload of the list.
            if (PckrAdres.SelectedIndex == -1 && ZiyaretAdresListesi.Count > 0)
            {
                PckrAdres.SelectedIndex = 0;
            }
            // GetLocation is async void and is not awaited, so the location entries may fill in
            // after this method returns.
            GetLocation();
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Stays null until OnAppearing loads it from the address endpoint.
        /// </summary>
        List<ZiyaretAdres> ZiyaretAdresListesi;
        private void SilBtnClick(object sender, EventArgs e)
        {

        }
        private void PckrGorusmeKonusu_SelectedIndexChanged(object sender, EventArgs e)
        {
            var indexShow = PckrGorusmeKonusu.SelectedIndex;
            if (indexShow > -1)
            {
                // The item text itself is stored, and BtnKaydet_Clicked sends it as GorusmeKonusu.
                GorusmeKonusu = PckrGorusmeKonusu.Items[indexShow];
            }
        }
        private void PckrAdres_SelectedIndexChanged(object sender, EventArgs e)
        {
            var indexShow = PckrAdres.SelectedIndex;
        }
        private void PckrIletisimSekli_SelectedIndexChanged(object sender, EventArgs e)
        {
            var indexShow = PckrIletisimSekli.SelectedIndex;
            if (indexShow > -1)
            {
                // Stores the item text, which BtnKaydet_Clicked sends as the IletisimSekli value.
                IletisimSekli = PckrIletisimSekli.Items[indexShow];
            }
        }

    }
}
