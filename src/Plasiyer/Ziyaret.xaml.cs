/*
 * Records a sales rep's visit to a customer account. Each time the page appears it fills the
 * account code and name from the first stored settings row, loads that account's addresses from
 * the web API into a picker and reads the device's last known location. The rep then picks a topic
 * and contact method, which picker events copy into static fields, sets start and end times, and
 * enters a description and contact person. Saving sends all of these as a GET query to the server
 * address held in settings, then shows a confirmation and clears the form.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Syncfusion.SfDataGrid.XForms;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Ziyaret : ContentPage
    {
        /// <summary>
        /// Static fields live for the whole process and are shared by every Ziyaret instance, so
        /// their values carry over between visits to the page.
        /// </summary>
        public static string secilen_cari = "";
        public static string secilen_cari_kod = "";
        public static string depoo = "";
        public static string evrakSeri = "";
        public static string evrakNo = "";
        public string sayfa_adi = "Ziyaret";
        public string gelen_sayfa_adi = "";
        /// <summary>
        /// GorusmeKonusu and IletisimSekli are written only by the pickers' SelectedIndexChanged
        /// handlers, and BtnKaydet_Clicked reads them when it builds the query.
        /// </summary>
        public static string GorusmeKonusu = "";
        public static string IletisimSekli = "";
        /// <summary>
        /// Set only by GetLocation and left unchanged when no location is available; the save
        /// request does not include them.
        /// </summary>
        public static string Enlem = "";
        public static string Boylam = "";
        private TimePicker time_Picker = new TimePicker { Time = new TimeSpan(04, 15, 26) };
        /// <summary>
        /// Filled by OnAppearing from the API's JSON; the address picker shows each entry's Adres
        /// in the same order.
        /// </summary>
        private List<ZiyaretAdres> ZiyaretAdresListesi;
        /// <summary>
        /// The handlers are attached before Temizle runs; SetHizliErisim gets an empty page name
        /// here, while a tap passes this page's name.
        /// </summary>
        public Ziyaret()
        {
            InitializeComponent();

            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;
            BtnKaydet.Clicked += BtnKaydet_Clicked;


            Temizle();
            SetHizliErisim("");
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, System.EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_PLASIYER_Ziyaret.ToString());
        }
        /// <summary>
        /// Requires the first modal page to be a MasterDetail. If the list returned by
        /// HizliErisimGetir contains this page's name, the icon and ClassId become DOLU, otherwise
        /// BOS. Callers do not wait for it to finish.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {
            #region EKO HIZLI ERISIM KONTROLU
            if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_PLASIYER_Ziyaret.ToString())
                .FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
            #endregion
        }
        /// <summary>
        /// Clears the four entries and sets both pickers back to their first item; the address
        /// picker and the coordinates are left as they are.
        /// </summary>
        private void Temizle()
        {
            EntryCari_Kodu.Text = "";
            EntryCari_Adi.Text = "";
            EntryAciklama.Text = "";
            EntryYetkili.Text = "";

            PckrGorusmeKonusu.SelectedIndex = 0;
            PckrIletisimSekli.SelectedIndex = 0;

            // Both times start at the current time, so start and end are equal until the user
            // changes one.
            TimePickerBaslama.Time = DateTime.Now.TimeOfDay;
            TimePickerBitis.Time = DateTime.Now.TimeOfDay;
        }
        /// <summary>
        /// Uses only the cached last known fix and does not ask for a new one. Every exception is
        /// swallowed, so a missing permission or disabled location service just leaves the
        /// coordinate fields as they were.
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
        /// <summary>
        /// When this page appears again, OnAppearing overwrites the code and name from the first
        /// settings row.
        /// </summary>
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
        /// <summary>
        /// An open picker is unfocused and then, being unfocused, is focused again, so it always
        /// ends focused. "hh:mm tt" shows 12-hour time with AM/PM, so 14:05 displays as 02:05 PM.
        /// </summary>
        private void Handle_TimePickerTapped_Baslama(object sender, EventArgs e)
        {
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
        /// <summary>
        /// The button is disabled while the request runs, so it cannot start a second save, and is
        /// re-enabled on success, validation failure and exception. Only null or empty fields count
        /// as missing; whitespace passes.
        /// </summary>
        private async void BtnKaydet_Clicked(object sender, EventArgs e)
        {
            BtnKaydet.IsEnabled = false;
            try
            {
                string yetkili = EntryYetkili.Text ?? "";
                if (EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text != null &&
                    EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null &&
                    EntryAciklama.Text != "" && EntryAciklama.Text != null &&
                    EntryYetkili.Text != "" && EntryYetkili.Text != null)
                {
                    List<Ayar> ayars = await App.Database.VerileriGetirAsync();

                    var http = new HttpClient();
                    http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Each date expression comes down to today's date plus the picker's hours and
                    // minutes with seconds set to 0, because adding under 24 hours to Today keeps
                    // the same date. For example, 09:30 becomes today's yyyyMMdd followed by
                    // 093000. Code, description and contact person are escaped; topic, method and
                    // credentials are added as they are. The end time is not checked against the
                    // start.
                    var url = "http://" + Sifrele.DBTdecrypt(ayars.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayars.First().Port) + "/api/EkoYeni/ZiyaretEkleme/?carikodu=" + Uri.EscapeDataString(EntryCari_Kodu.Text) +
                    #region Tarih Format
                    "&baslamaTarihi=" + new DateTime(DateTime.Today.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes).Date.Year, DateTime.Today.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes).Date.Month, DateTime.Today.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes).Date.Day, TimePickerBaslama.Time.Hours, TimePickerBaslama.Time.Minutes, 0).ToString("yyyyMMddHHmmss") +
                    "&bitisTarihi=" + new DateTime(DateTime.Today.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes).Date.Year, DateTime.Today.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes).Date.Month, DateTime.Today.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes).Date.Day, TimePickerBitis.Time.Hours, TimePickerBitis.Time.Minutes, 0).ToString("yyyyMMddHHmmss") +
                    #endregion
                    "&EntryAciklama=" + Uri.EscapeDataString(EntryAciklama.Text) +
                    "&GorusmeKonusu=" + GorusmeKonusu +
                    "&IletisimSekli=" + IletisimSekli +
                    "&Yetkili=" + Uri.EscapeDataString(yetkili) +
                    "&user=" + ayars.First().login_kul_adi + "&sifre=" + ayars.First().login_sifre;

                    // GetStringAsync throws on a non-success status, and the catch shows that
                    // message. The response body is not inspected, so any success status counts as
                    // saved.
                    var response = await http.GetStringAsync(url);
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
        /// Runs every time the page is shown, including after returning from Cariler. Calling a
        /// member on the result of FirstOrDefault needs at least one settings row. The address
        /// query uses the stored CariKodu, not the text in the entry.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
            List<Ayar> ayars1 = await App.Database.VerileriGetirAsync();

            EntryCari_Kodu.Text = ayars1.FirstOrDefault().CariKodu ?? "";
            EntryCari_Adi.Text = ayars1.FirstOrDefault().CariAdi ?? "";

            var http = new HttpClient();
            http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            var uri = "http://" + Sifrele.DBTdecrypt(ayars1.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayars1.First().Port) + "/api/EkoYeni/CariAdresleriGetir/?carikod="+ayars1.First().CariKodu+"&user=" + ayars1.First().login_kul_adi + "&sifre=" + ayars1.First().login_sifre;

            var responseFiyatlar2 = await http.GetStringAsync(uri);
            ZiyaretAdresListesi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ZiyaretAdres>>(responseFiyatlar2);
            // The picker holds only strings, so a selected index matches ZiyaretAdresListesi by
            // position.
            PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();
            // An empty address list leaves the picker with nothing selected.
            if (PckrAdres.SelectedIndex == -1 && ZiyaretAdresListesi.Count > 0)
            {
                PckrAdres.SelectedIndex = 0;
            }
            // Not awaited; the coordinates may arrive after this method returns.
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

        /// <summary>
        /// An index of -1 keeps the previous GorusmeKonusu instead of clearing it.
        /// </summary>
        private void PckrGorusmeKonusu_SelectedIndexChanged(object sender, EventArgs e)
        {
            var secilen_index = PckrGorusmeKonusu.SelectedIndex;
            if (secilen_index > -1)
            {
                GorusmeKonusu = (string)PckrGorusmeKonusu.Items[secilen_index];
            }
        }
        private void PckrAdres_SelectedIndexChanged(object sender, EventArgs e)
        {
            var secilen_index = PckrAdres.SelectedIndex;
        }
        /// <summary>
        /// Works like the topic handler: an index of -1 keeps the previous IletisimSekli.
        /// </summary>
        private void PckrIletisimSekli_SelectedIndexChanged(object sender, EventArgs e)
        {
            var secilen_index = PckrIletisimSekli.SelectedIndex;
            if (secilen_index > -1)
            {
                IletisimSekli = (string)PckrIletisimSekli.Items[secilen_index];
            }
        }
    }
}
