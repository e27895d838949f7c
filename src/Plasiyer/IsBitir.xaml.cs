/*
 * Records a finished customer visit. It preloads the customer code and name from the first stored
 * settings row, fetches that customer's addresses from a server and fills in device coordinates
 * when a location is cached. On save it sends the customer code, start and end times, description,
 * topic, contact method and contact person to a server endpoint as query-string parameters. The
 * picker handlers copy the chosen topic and contact method into static fields, which the save
 * handler reads later. Because those fields are static, their values carry over between instances
 * of the page.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.Plasiyer;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IsBitir : ContentPage
	{
        /// <summary>
        /// Address records returned by the server, whose Adres values fill the address picker; this
        /// stays null until the request in OnAppearing succeeds.
        /// </summary>
        List<ZiyaretAdres> ZiyaretAdresListesi;
        public string sayfa_adi = "IsBitir";
        public string gelen_sayfa_adi = "";

        /// <summary>
        /// These static fields are shared by every instance of the page: GorusmeKonusu and
        /// IletisimSekli are written by the picker handlers and read by BtnKaydet_Clicked, while
        /// Enlem and Boylam are written by GetLocation.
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

        TimePicker time_Picker = new TimePicker
        {
            Time = new TimeSpan(4, 15, 26)
        };

        /// <summary>
        /// Wires the button handlers, resets the form and calls SetHizliErisim with an empty page
        /// name, whereas the tap handler passes this page's own name.
        /// </summary>
        public IsBitir ()
		{
			InitializeComponent ();

            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;
            BtnKaydet.Clicked += BtnKaydet_Clicked;

            

            Temizle();
            SetHizliErisim("");
        }

        async private void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_PLASIYER_IsBitir.ToString());
        }

        /// <summary>
        /// Takes the first modal page as a MasterDetail and asks its HizliErisimGetir for a page
        /// list; if this page's name is in that list, the icon and ClassId become DOLU, otherwise
        /// BOS. The as-cast yields null when the first modal page is not a MasterDetail.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {

            MasterDetail md = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            List<string> sayfalarList = await md.HizliErisimGetir(_SAYFALAR);

            if (sayfalarList.Where(x => x == SAYFALAR.MOBIL_PLASIYER_IsBitir.ToString()).FirstOrDefault() != null)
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
        /// Empties the four entries, moves both pickers to their first item and sets both time
        /// pickers to the current time of day. When a picker's index actually changes, its
        /// SelectedIndexChanged handler refreshes the matching static field.
        /// </summary>
        void Temizle()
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

        /// <summary>
        /// Reads the last known location instead of requesting a new fix, so the result may be old.
        /// If nothing is cached, or any exception is thrown, the coordinate fields keep their
        /// previous values.
        /// </summary>
        async void GetLocation()
        {
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    // ToString uses the current culture, so the decimal separator follows device
                    // settings, for example 41,01 under a Turkish locale.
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
            // Opens the customer list page and passes it the code currently typed in.
            Navigation.PushAsync(new Cariler(EntryCari_Kodu.Text));
        }


        void Btn_Cikis_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        private void Handle_TimePickerTapped_Baslama(object sender, EventArgs e)
        {
            // Unfocusing first when already focused lets the following Focus call run again on
            // every tap. The format then switches to 12-hour time with an AM/PM marker.
            Device.BeginInvokeOnMainThread(() => {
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

        async void BtnKaydet_Clicked(object sender, EventArgs e)
        {
            // Disabled while the request runs so a second tap cannot send a duplicate visit. It is
            // re-enabled after validation or save, and also in the catch.
            BtnKaydet.IsEnabled = false;

            try
            {
                string yetkili = EntryYetkili.Text ?? "";

                // All four text entries must be non-empty and non-null. The address picker and the
                // coordinates are neither checked nor sent.
                if (EntryCari_Kodu.Text != "" && EntryCari_Kodu.Text != null && EntryCari_Adi.Text != "" && EntryCari_Adi.Text != null && EntryAciklama.Text != "" && EntryAciklama.Text != null && EntryYetkili.Text != "" && EntryYetkili.Text != null)
                {
                    List<DranoTor.Modull.Ayar> ayar = new List<DranoTor.Modull.Ayar>();
                    ayar = await App.Database.VerileriGetirAsync();

                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");   //Gerekliyse
                    // Each time is built as today's date plus the picker's hours and minutes, with
                    // seconds dropped, and formatted as yyyyMMddHHmmss; a start of 14:05 therefore
                    // gives a value ending in 140500. Customer code, description and contact
                    // person are URL-escaped, while topic, contact method and login values are
                    // appended as they are.
                    string url = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/ZiyaretEkleme/?"

                      + "carikodu=" + Uri.EscapeDataString(EntryCari_Kodu.Text)
                      + "&baslamaTarihi=" + (DateTime.Today.Date.AddHours(TimePickerBaslama.Time.Hours).AddMinutes(TimePickerBaslama.Time.Minutes)).ToString("yyyyMMddHHmmss")
                      + "&bitisTarihi=" + (DateTime.Today.Date.AddHours(TimePickerBitis.Time.Hours).AddMinutes(TimePickerBitis.Time.Minutes)).ToString("yyyyMMddHHmmss")
                      + "&EntryAciklama=" + Uri.EscapeDataString(EntryAciklama.Text)
                      + "&GorusmeKonusu=" + GorusmeKonusu
                      + "&IletisimSekli=" + IletisimSekli
                      + "&Yetkili=" + Uri.EscapeDataString(yetkili)
                      + "&user=" + ayar.First().login_kul_adi
                      + "&sifre=" + ayar.First().login_sifre;
                    // Any success status counts as saved. A non-success status makes
                    // GetStringAsync throw, and the catch below shows that message.
                    var content = await client.GetStringAsync(url);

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
            Device.BeginInvokeOnMainThread(() => {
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
        /// Runs every time the page is shown, including on return from the customer list, so the
        /// customer fields are reloaded from the first settings row each time. It then fetches that
        /// customer's addresses; if this request fails, the error is ignored and the location
        /// lookup still runs.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            List<DranoTor.Modull.Ayar> ayar = new List<DranoTor.Modull.Ayar>();
            ayar = await App.Database.VerileriGetirAsync();
            EntryCari_Kodu.Text = ayar.FirstOrDefault().CariKodu ?? "";
            EntryCari_Adi.Text = ayar.FirstOrDefault().CariAdi ?? "";

            try
            {
            HttpClient Adresclient = new HttpClient();
            Adresclient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");   //Gerekliyse
            // Uses the same host, port and login values as the save request, with the customer
            // code taken from the settings row.
            string Adresurl = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/CariAdresleriGetir/?carikod=" + ayar.First().CariKodu + "&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre;
            var Adrescontent = await Adresclient.GetStringAsync(Adresurl);
            ZiyaretAdresListesi = JsonConvert.DeserializeObject<List<ZiyaretAdres>>(Adrescontent);
            PckrAdres.ItemsSource = ZiyaretAdresListesi.Select(x => x.Adres).ToList();

            // Selects the first address only when the picker has no selection and the list is
            // non-empty, since index 0 is invalid on an empty list.
            if (PckrAdres.SelectedIndex == -1 && ZiyaretAdresListesi.Count > 0)
            {
                PckrAdres.SelectedIndex = 0;
            }
            }
            catch (Exception)
            {
            }
            GetLocation();
        }

        void SilBtnClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the chosen item's text into the static field read by the save handler. Index -1,
        /// meaning no selection, leaves the previous value in place.
        /// </summary>
        private void PckrGorusmeKonusu_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = PckrGorusmeKonusu.SelectedIndex;
            if (index > -1)
            {
                GorusmeKonusu = PckrGorusmeKonusu.Items[index];
            }
        }


        private void PckrAdres_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = PckrAdres.SelectedIndex;
        }

        /// <summary>
        /// Same pattern as the topic picker: the chosen contact method goes into IletisimSekli for
        /// the save request.
        /// </summary>
        private void PckrIletisimSekli_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = PckrIletisimSekli.SelectedIndex;
            if (index > -1)
            {
                IletisimSekli = PckrIletisimSekli.Items[index];
            }
        }
    }
}
