/*
 * Records a customer visit. When the page appears, it fills the customer code and name from the
 * first locally stored settings row, loads that customer's addresses from the server into a picker
 * and tries to read the device's last known position. The user chooses a topic, a contact method
 * and start and end times. Saving sends these, with the description and contact person, as query
 * parameters of one HTTP GET built from the decrypted server address and port in the same settings
 * row. The topic and contact method reach that request through static fields set by the picker
 * selection handlers, so all instances of the page share them.
 */
using DranoTor.Enums;
using DranoTor.Modull;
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
    public partial class UrunGirisFisi : ContentPage
    {
        public static string secilen_cari = "", secilen_cari_kod = "", depoo = "", evrakSeri = "", evrakNo = "";
        public string sayfa_adi = "IsBaslat", gelen_sayfa_adi = "";
        /// <summary>
        /// These are static, so their values outlive a single page instance. GorusmeKonusu and
        /// IletisimSekli are written only by the picker handlers below and read when saving. Enlem
        /// and Boylam hold the last position as current-culture strings.
        /// </summary>
        public static string GorusmeKonusu="", IletisimSekli="", Enlem="", Boylam="";
        /// <summary>
        /// Filled in OnAppearing. PckrAdres lists the Adres values in this list's order, so a
        /// picker index is also an index into this list.
        /// </summary>
        private List<ZiyaretAdres> ZiyaretAdresListesi;
        TimePicker time_Picker = new TimePicker
        {
            Time = new TimeSpan(04, 15, 26)
        };

        public UrunGirisFisi()
        {
            InitializeComponent();

            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;
            BtnKaydet.Clicked += BtnKaydet_Clicked;

            // Runs after the handlers are wired. SetHizliErisim is async void, so the constructor
            // returns before the icon is set.
            Temizle();
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_URETIM_UrunGirisFisi.ToString());
        }
        /// <summary>
        /// Treats the first page on the modal stack as the master-detail page and asks it for the
        /// quick-access entries. Sets the icon and ClassId to DOLU when this page's name is among
        /// them, otherwise to BOS. The constructor passes an empty string, while the tap handler
        /// passes this page's name.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {
            var masterdetail = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail;
            var ara = (await masterdetail.HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_URETIM_UrunGirisFisi.ToString()).FirstOrDefault();

            if (ara != null)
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
            // The Picker raises SelectedIndexChanged only when the index actually changes, so the
            // static topic and contact method are refreshed from the first items only in that
            // case.
            PckrGorusmeKonusu.SelectedIndex = 0;
            PckrIletisimSekli.SelectedIndex = 0;
            // Start and end both default to the current time of day.
            TimePickerBaslama.Time = DateTime.Now.TimeOfDay;
            TimePickerBitis.Time = DateTime.Now.TimeOfDay;
            
        }


        private async void GetLocation()
        {
            try
            {
                // Uses the cached position, not a fresh fix. A null result leaves the fields and
                // static values as they were, and every exception is swallowed, so the location
                // may simply stay empty.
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
            // Opens the customer list with the current code passed in.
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

        private void Handle_TimePickerTapped_Baslama(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The two checks run in sequence: a focused picker is unfocused and then, with
                // IsFocused false, focused again, so each tap brings up the time dialog.
                if (TimePickerBaslama.IsFocused) //  Unfocused if it is already focused. 
                {
                    TimePickerBaslama.Unfocus();
                }
                if (!TimePickerBaslama.IsFocused)
                {
                    TimePickerBaslama.Focus();//Focused if it is unfocused.
                }
                // Shows 12-hour time with an AM/PM designator; only the display changes, not the
                // stored Time.
                TimePickerBaslama.Format = "hh:mm tt";
            });
        }

        private async void BtnKaydet_Clicked(object sender, EventArgs e)
        {
            // Kept disabled while the request is pending so repeated taps cannot send a second
            // save. Both the normal path and the catch block re-enable it.
            BtnKaydet.IsEnabled = false;
            try
            {
                string yetkili = EntryYetkili.Text ?? "";
                // Code, name, description and contact person must all be non-null and non-empty.
                // Topic and contact method are not checked here.
                if (EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text != null && EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null && EntryAciklama.Text != "" && EntryAciklama.Text != null && EntryYetkili.Text != "" && EntryYetkili.Text != null)
                {
                    List<Modull.Ayar> ayarlar = await App.Database.VerileriGetirAsync();
                    HttpClient httpClient = new HttpClient();
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Start and end are today's date plus the picked hours and minutes, with
                    // seconds dropped: a start of 14:30:45 becomes today's date followed by
                    // 143000. Code, description and contact person are escaped; topic, contact
                    // method and credentials are appended as they are.
                    string url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/ZiyaretEkleme/?carikodu=" + Uri.EscapeDataString(EntryCari_Kodu.Text) + "&baslamaTarihi=" + (DateTime.Today.Date.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes).ToString("yyyyMMddHHmmss")) + "&bitisTarihi=" + (DateTime.Today.Date.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes).ToString("yyyyMMddHHmmss")) + "&EntryAciklama=" + Uri.EscapeDataString(EntryAciklama.Text) + "&GorusmeKonusu=" + GorusmeKonusu + "&IletisimSekli=" + IletisimSekli + "&Yetkili=" + Uri.EscapeDataString(yetkili) + "&user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;
                    // GetStringAsync throws on a non-success status, which goes to the catch and
                    // shows its message. Any success status is reported as saved.
                    string json = await httpClient.GetStringAsync(url);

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
                // Same focus toggle as the start picker, applied to the end time.
                if (TimePickerBitis.IsFocused) //  Unfocused if it is already focused. 
                {
                    TimePickerBitis.Unfocus();
                }
                if (!TimePickerBitis.IsFocused)
                {
                    TimePickerBitis.Focus();//Focused if it is unfocused.
                }
                TimePickerBitis.Format = "hh:mm tt";
            });
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Settings are read before the try, so the alert below reports only failures of the
            // address request.
            List<Modull.Ayar> ayarlar = await App.Database.VerileriGetirAsync();
            EntryCari_Kodu.Text = (ayarlar.FirstOrDefault().CariKodu ?? "");
            EntryCari_Adi.Text = (ayarlar.FirstOrDefault().CariAdi ?? "");

            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Uses the stored customer code, the same value just copied into EntryCari_Kodu.
                string url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/CariAdresleriGetir/?carikod=" + ayarlar.First().CariKodu + "&user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;
                string json = await httpClient.GetStringAsync(url);
                ZiyaretAdresListesi = JsonConvert.DeserializeObject<List<ZiyaretAdres>>(json);
                PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();
                // Picks the first address when the picker has no selection and the list has
                // entries. An empty list leaves the index at -1.
                if (PckrAdres.SelectedIndex == -1 && ZiyaretAdresListesi.Count > 0)
                {
                    PckrAdres.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "OK");
            }

            // Not awaited: GetLocation is async void, so OnAppearing finishes before the position
            // fills in.
            GetLocation();
        }

        private void SilBtnClick(object sender, EventArgs e)
        {
            
        }

        private void PckrGorusmeKonusu_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = PckrGorusmeKonusu.SelectedIndex;

            // An index of -1 means no selection; the static value then keeps its previous text.
            if (selectedIndex > -1)
            {
                GorusmeKonusu = PckrGorusmeKonusu.Items[selectedIndex];
            }
        }

        private void PckrAdres_SelectedIndexChanged(object sender, EventArgs e)
        {
            _ = PckrAdres.SelectedIndex;
        }

        private void PckrIletisimSekli_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = PckrIletisimSekli.SelectedIndex;

            // As with the topic picker, -1 leaves the previous contact method in place.
            if (selectedIndex > -1)
            {
                IletisimSekli = PckrIletisimSekli.Items[selectedIndex];
            }
        }
    }
}
