/*
 * A Xamarin.Forms page that records a visit and sends it to a server as a GET request. The
 * server's host and port come from the first row that App.Database returns, decrypted with
 * Sifrele.DBTdecrypt. Each time the page appears, it refills the account code and name from that
 * row, loads the account's addresses into PckrAdres and reads the device's last known location.
 * The picker handlers copy the chosen text into static fields that the save request reads.
 * SetHizliErisim switches an icon according to whether this page's SAYFALAR key is in the list
 * that MasterDetail.HizliErisimGetir returns.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using DranoTor.Enums;
using DranoTor.MasterPage;
using System.Collections.Generic;
using DranoTor.Modull;
using System.Net.Http;
using System.Linq;
using Acr.UserDialogs;
using Newtonsoft.Json;

namespace DranoTor.Uretim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FasondanIadeGirisFisi : ContentPage
    {
        /// <summary>
        /// Filled by OnAppearing from the address response; only each entry's Adres text goes into
        /// PckrAdres.
        /// </summary>
        List<ZiyaretAdres> ZiyaretAdresListesi { get; set; }
        Xamarin.Forms.TimePicker time_Picker = new Xamarin.Forms.TimePicker { Time = new System.TimeSpan(4, 15, 26) };

        /// <summary>
        /// These fields are static, so their values are shared by every instance of the page and
        /// stay after it closes.
        /// </summary>
        public static string secilen_cari = "";
        public static string secilen_cari_kod = "";
        public static string depoo = "";
        public static string evrakSeri = "";
        public static string evrakNo = "";
        /// <summary>
        /// Set only by the picker change handlers and sent unchanged as query values in the save
        /// URL.
        /// </summary>
        public static string GorusmeKonusu = "";
        public static string IletisimSekli = "";

        public string sayfa_adi = "IsBaslat";
        public string gelen_sayfa_adi = "";
        /// <summary>
        /// Written by GetLocation as culture-formatted strings through double.ToString.
        /// </summary>
        public static string Enlem = "";
        public static string Boylam = "";
        public FasondanIadeGirisFisi()
        {
            InitializeComponent();
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;
            BtnKaydet.Clicked += BtnKaydet_Clicked;

            // Temizle sets both pickers to index 0, so the form opens with the first item of each
            // picker selected.
            Temizle();
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Unlike the constructor, which passes an empty string, this call passes the page's
            // own key to HizliErisimGetir.
            SetHizliErisim(SAYFALAR.MOBIL_URETIM_FasondanIadeGirisFisi.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The `as` cast gives null when the first modal page is not a MasterDetail.
            var MainPage = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var hizliErisim = await MainPage.HizliErisimGetir(_SAYFALAR);
            var result = hizliErisim.Where(x => x == SAYFALAR.MOBIL_URETIM_FasondanIadeGirisFisi.ToString()).FirstOrDefault();
            // A match shows DOLU.png, and no match shows BOS.png. ClassId records which of the two
            // states is shown.
            if (result != null)
            {
                HizliErisim.Source = ImageSource.FromFile("DOLU.png");
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = ImageSource.FromFile("BOS.png");
                HizliErisim.ClassId = "BOS";
            }
        }

        /// <summary>
        /// Empties the four entries, selects the first item of each picker, and sets both times to
        /// the current time of day.
        /// </summary>
        private void Temizle()
        {
            EntryCari_Kodu.Text = "";
            EntryCari_Adi.Text = "";
            EntryAciklama.Text = "";
            EntryYetkili.Text = "";
            PckrGorusmeKonusu.SelectedIndex = 0;
            PckrIletisimSekli.SelectedIndex = 0;
            TimePickerBaslama.Time = DateTime.Now.TimeOfDay;
            TimePickerBitis.Time = DateTime.Now.TimeOfDay;
        }


        private async void GetLocation()
        {
            try
            {
                // Uses the cached last known fix, not a new reading. When this is null, the fields
                // and entries keep their earlier values.
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    Enlem = location.Latitude.ToString();
                    Boylam = location.Longitude.ToString();
                    EntryPlasiyer_Enlem.Text = Enlem;
                    EntryPlasiyer_Boylam.Text = Boylam;
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {

            }
            catch (FeatureNotEnabledException fneEx)
            {

            }
            catch (PermissionException pEx)
            {

            }
            catch (Exception ex)
            {
                // Unable to get location
            }
        }

        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            // When this page shows again, OnAppearing overwrites the code and name entries from
            // the stored row.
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

        void Handle_TimePickerTapped_Baslama(object sender, EventArgs e)
        {
            // Runs on the main thread. If the picker already has focus, it is unfocused and then
            // focused again, so each tap ends with it focused.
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

                // Shows the time in 12-hour form with an AM/PM marker.
                TimePickerBaslama.Format = "hh:mm tt"; 

            });
        }

        private async void BtnKaydet_Clicked(object sender, EventArgs e)
        {
            // Disabled while the request runs to block repeat taps. It is enabled again on the
            // success, validation and error paths.
            BtnKaydet.IsEnabled = false;
            try
            {
                // The interpolation turns a null Text into "", so yetkili is never null.
                var yetkili = $"{EntryYetkili.Text}" ?? "";
                // All four text entries must hold something; otherwise only the warning is shown.
                if (EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text != null && EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null && EntryAciklama.Text != "" && EntryAciklama.Text != null && EntryYetkili.Text != "" && EntryYetkili.Text != null)
                {
                    var list = await App.Database.VerileriGetirAsync();
                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    // Each time is today's date plus the picker's hour and minute, with seconds
                    // always 00. For example, a start of 14:05 ends in 140500. Free-text values
                    // are passed through Uri.EscapeDataString.
                    string URL = $"http://{Sifrele.DBTdecrypt(list.First().VeriTabaniYolu)}:{Sifrele.DBTdecrypt(list.First().Port)}/api/EkoYeni/ZiyaretEkleme/?carikodu={Uri.EscapeDataString(EntryCari_Kodu.Text)}" +
                        $"&baslamaTarihi={DateTime.Today.Date.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes).ToString("yyyyMMddHHmmss")}" +
                        $"&bitisTarihi={DateTime.Today.Date.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes).ToString("yyyyMMddHHmmss")}" +
                        $"&EntryAciklama={Uri.EscapeDataString(EntryAciklama.Text)}" +
                        $"&GorusmeKonusu={GorusmeKonusu}" +
                        $"&IletisimSekli={IletisimSekli}" +
                        $"&Yetkili={Uri.EscapeDataString(yetkili)}" +
                        $"&user={list.First().login_kul_adi}" +
                        $"&sifre={list.First().login_sifre}";

                    // GetStringAsync throws on a non-success status. The catch below then shows
                    // the message and leaves the form filled. The response body is not used.
                    var veri = await client.GetStringAsync(URL);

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

        /// <summary>
        /// Same focus toggle as the start picker, applied to the end picker.
        /// </summary>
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
            // Runs on every appearance, including a return from the Cariler page, so the stored
            // account replaces whatever was typed.
            var list = await App.Database.VerileriGetirAsync();
            EntryCari_Kodu.Text = list.FirstOrDefault().CariKodu ?? "";
            EntryCari_Adi.Text = list.FirstOrDefault().CariAdi ?? "";
            try
            {
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            string URL = $"http://{Sifrele.DBTdecrypt(list.First().VeriTabaniYolu)}:{Sifrele.DBTdecrypt(list.First().Port)}/api/EkoYeni/CariAdresleriGetir/?carikod={list.First().CariKodu}&user={list.First().login_kul_adi}&sifre={list.First().login_sifre}";

            // Any failure in the address request or parsing is swallowed, and PckrAdres keeps its
            // previous items.
            var veri = await client.GetStringAsync(URL);

            ZiyaretAdresListesi = JsonConvert.DeserializeObject<List<ZiyaretAdres>>(veri);

            PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();
            // The first address is selected only when nothing is selected yet and at least one
            // address came back.
            if (PckrAdres.SelectedIndex == -1 && ZiyaretAdresListesi.Count > 0)
            {
                PckrAdres.SelectedIndex = 0;
            }
            }
            catch (Exception)
            {
            }

            // Not awaited. Location reading continues after OnAppearing returns.
            GetLocation();
        }


        void SilBtnClick(object sender, System.EventArgs e)
        {
            
        }

        void PckrGorusmeKonusu_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            var item = PckrGorusmeKonusu.SelectedIndex;
            // An index of -1 means no selection, and in that case the earlier GorusmeKonusu value
            // is kept.
            if (item > -1)
            {
                GorusmeKonusu = PckrGorusmeKonusu.Items[item];
            }
        }

        void PckrAdres_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            var item = PckrAdres.SelectedIndex;
        }

        void PckrIletisimSekli_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            var item = PckrIletisimSekli.SelectedIndex;
            // Same rule as the topic picker: -1 leaves IletisimSekli unchanged.
            if (item > -1)
            {
                IletisimSekli = PckrIletisimSekli.Items[item];
            }
        }
    }
}
