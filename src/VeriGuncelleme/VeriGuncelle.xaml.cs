/*
 * Refreshes the device's local customer and stock tables from a server and then checks that the
 * account's session is still current. A tap calls cariekle or stokekle. Each one reads the first
 * settings row from App.Database, clears the matching local table, and builds the request URL from
 * the decrypted host and port plus the stored login. It then maps each deserialized VeriModel to a
 * local record, saves it, and finishes by calling Kontrol. Tarih runs in OnAppearing and fills
 * suanki_tarih, which cariekle stamps on every customer record.
 */
using Acr.UserDialogs;
using DranoTor.Modull;
using Plugin.Connectivity.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml.Serialization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.Pdf.Parsing;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System.Diagnostics;

namespace DranoTor.VeriGuncelleme
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VeriGuncelle : ContentPage
    {
        /// <summary>
        /// Holds the customer list from the most recent cariekle run; each run replaces it.
        /// </summary>
        public List<VeriModel> veriler;
        /// <summary>
        /// Holds the stock list from the most recent stokekle run.
        /// </summary>
        public List<VeriModel> stklr;
        public VeriGuncelle()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so suanki_tarih is set before any tap can reach cariekle;
            // otherwise records would get the initial empty string.
            Tarih();

        }
        /// <summary>
        /// Declared async void, so callers cannot await it; failures inside the try appear only as
        /// an alert.
        /// </summary>
        public async void cariekle()
        {
            UserDialogs.Instance.ShowLoading("Cariler Güncelleniyor...", MaskType.Black);
            try
            {
                var stoksil = await App.Database.VerileriGetirCariAsync();
                // The table is replaced wholesale, so a failure after this delete leaves it empty
                // or partly filled.
                if (stoksil.Count != 0)
                {
                    await App.Database.SilCariAsync();
                }
                // First() throws InvalidOperationException when no settings row exists; the catch
                // below shows that message.
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient istek2 = new HttpClient();
                istek2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");


                var adres = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariListeleBolge_2/?deger=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                // Waiting through Result wraps HTTP failures in an AggregateException, and that
                // exception's message is what the alert shows.
                var json2 = istek2.GetStringAsync(adres).Result;
                veriler = JsonConvert.DeserializeObject<List<VeriModel>>(json2);

                foreach (var item in veriler)
                {
                    CarilerKayit carilerKayit = new CarilerKayit();

                    // Null strings become empty, so stored text columns never hold null.
                    carilerKayit.CARIADI = item.CARIADI is null ? "" : item.CARIADI;
                    carilerKayit.CARIKODU = item.CARIKODU is null ? "" : item.CARIKODU;
                    carilerKayit.CARITELEFON = item.CARITELEFON is null ? "" : item.CARITELEFON;
                    carilerKayit.CARIIL = item.CARIIL is null ? "" : item.CARIIL;
                    // Combined without null checks: a null CARIIL with district "X" yields " / X",
                    // because string concatenation treats null as empty.
                    carilerKayit.CARIILCE = item.CARIIL + " / " + item.CARIILCE;
                    carilerKayit.BAKIYE = item.BAKIYE is null ? "" : item.BAKIYE;
                    carilerKayit.TL_Bakiye = item.TL_Bakiye is null ? "" : item.TL_Bakiye;
                    carilerKayit.USD_Bakiye = item.USD_Bakiye is null ? "" : item.USD_Bakiye;
                    carilerKayit.EUR_Bakiye = item.EUR_Bakiye is null ? "" : item.EUR_Bakiye;
                    carilerKayit.OdemePlaniOrtGun = item.OdemePlaniOrtGun is null ? "" : item.OdemePlaniOrtGun;
                    carilerKayit.OdemePlaniAdi = item.OdemePlaniAdi is null ? "" : item.OdemePlaniAdi;
                    // A missing payment plan code defaults to "Peşin" rather than to an empty
                    // string.
                    carilerKayit.OdemePlaniKodu = item.OdemePlaniKodu is null ? "Peşin" : item.OdemePlaniKodu;
                    // Copied as-is, so this field may stay null.
                    carilerKayit.CARISATISFIYATKODU = item.CARISATISFIYATKODU;
                    carilerKayit.BolgeAdi = item.BolgeAdi is null ? "" : item.BolgeAdi;
                    carilerKayit.BolgeKodu = item.BolgeKodu is null ? "" : item.BolgeKodu;
                    carilerKayit.TemsilciKodu = item.TemsilciKodu is null ? "" : item.TemsilciKodu;
                    carilerKayit.PersonelAdi = item.PersonelAdi is null ? "" : item.PersonelAdi;
                    carilerKayit.PersonelSoyadi = item.PersonelSoyadi is null ? "" : item.PersonelSoyadi;
                    carilerKayit.Tarih = suanki_tarih;


                    // Each row is a separately awaited insert, so N server rows mean N database
                    // calls.
                    await App.Database.KaydetCariAsync(carilerKayit);

                }
                // Called without await, so the session check finishes after the loading dialog
                // closes, and its exceptions never reach this catch.
                Kontrol();
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
           
            // Reached after both success and the alert, because the catch does not rethrow.
            UserDialogs.Instance.HideLoading();

        }
        public string suanki_tarih = "";
        /// <summary>
        /// With a dot-separated short date, the parts are reordered: "dd.MM.yyyy" becomes
        /// "yyyy-MM-dd".
        /// </summary>
        private void Tarih()
        {
            var donustur = DateTime.Now.ToShortDateString();
            // Keeps only the first space-separated token, in case the short date string carries
            // extra text.
            var saatsiz = donustur.ToString().Split(' ');
            string onay = "";
            if (saatsiz[0].Contains("/"))
            {
                onay = saatsiz[0].ToString().Replace("/", "-");
                suanki_tarih = "07-29-2019";
            }
            else
            {
                onay = saatsiz[0].ToString().Replace(".", "-");
                var son = onay.Split('-');
                // Assumes exactly three parts; fewer would throw IndexOutOfRangeException, and
                // nothing in OnAppearing catches it.
                suanki_tarih = son[2] + "-" + son[1] + "-" + son[0];

            }

        }

        private void TapGestureRecognizer_Tapped_CariRapor(object sender, EventArgs e)
        {
            cariekle();
        }

        private void TapGestureRecognizer_Tapped_StokRapor(object sender, EventArgs e)
        {
            stokekle();
        }



        /// <summary>
        /// Compares the OnlineKod that the server returns for this login with the one stored
        /// locally. A mismatch means the server has a newer login for the account, and the app then
        /// ends.
        /// </summary>
        private async void Kontrol()
        {
            Plugin.Connectivity.Abstractions.IConnectivity connectivity = Plugin.Connectivity.CrossConnectivity.Current; //Get current connectivity implamentation  
            if (connectivity.IsConnected)
            {



                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                HttpClient istek2 = new HttpClient();
                istek2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");


                var adres = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;


                var json2 = await istek2.GetStringAsync(adres);



                KullaniciModel msj = JsonConvert.DeserializeObject<KullaniciModel>(json2);

                // The session comparison is skipped when the decrypted host equals this one fixed
                // value.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (msj.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        // Ending the process only after the awaited alert closes means the user
                        // sees the reason first.
                        Process current = Process.GetCurrentProcess();
                        current.Kill();
                    }
                }




            }
            else
            {
                // When offline, no request is made and the session is not checked.
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");

            }
        }

        /// <summary>
        /// Mirrors cariekle, except that it reads the settings before deleting and awaits the HTTP
        /// call instead of blocking on it.
        /// </summary>
        private async void stokekle()
        {
            UserDialogs.Instance.ShowLoading("Stoklar Günceleniyor...", MaskType.Black);
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                var stoksil = await App.Database.VerileriGetirStoklarAsync();
                if (stoksil.Count != 0)
                {
                    await App.Database.SilStoklarAsync();
                }
                HttpClient istek = new HttpClient();
                istek.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var adres =  "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirPritevioFull/?code=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                var json = await istek.GetStringAsync(adres);
                stklr = JsonConvert.DeserializeObject<List<VeriModel>>(json);

                foreach (var item in stklr)
                {
                    StokVT stokVT = new StokVT();

                    stokVT.StokAdi = item.StokAdi is null ? "" : item.StokAdi;
                    stokVT.StokKodu = item.StokKodu is null ? "" : item.StokKodu;
                    stokVT.Birim = item.Birim is null ? "" : item.Birim;
                    // Vergi is copied without an empty-string substitute, unlike the other fields.
                    stokVT.Vergi = item.Vergi;
                    stokVT.KalanStok = item.KalanStok is null ? "" : item.KalanStok;
                    stokVT.BirimFiyati = item.BirimFiyati is null ? "" : item.BirimFiyati;

                    await App.Database.KaydetStoklarAsync(stokVT);

                }


                // As in cariekle, this is not awaited, so its failures bypass the catch below.
                Kontrol();
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
            
            UserDialogs.Instance.HideLoading();
        }

        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
                // Returns to the first page of the navigation stack, with animation.
                await Navigation.PopToRootAsync(true);
        }
    }
}
