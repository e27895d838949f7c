/*
 * Shows a customer account analysis page. On each appearance it checks connectivity and this
 * device's online code against a web API, then either blanks the form or loads the stored customer
 * and fills seven amount fields from a second API call. Both calls build an HTTP URL from a
 * decrypted host and port plus the stored login, all read from the first record returned by
 * App.Database.VerileriGetirAsync. That record also carries the customer selection and page name
 * between pages. Every button and the clear path blank those fields and save the record back.
 */
using Syncfusion.XForms.Buttons;
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using DranoTor.Modull;
using Acr.UserDialogs;
using DranoTor.Ortak;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Cari
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariAnaliz : ContentPage
    {
        public string sayfa_adi = "CariAnaliz";
        public string gelen_paket_adi = "";

        /// <summary>
        /// The ad argument is kept in gelen_paket_adi. The three button handlers are attached once
        /// here, so they are not added again each time the page reappears.
        /// </summary>
        public CariAnaliz(string ad)
        {
            InitializeComponent();

            gelen_paket_adi = ad;

            BtnListele.Clicked += BtnListele_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            BtnAnamenu.Clicked += BtnAnamenu_Clicked;
        }


        /// <summary>
        /// Runs on every appearance, including on return from a pushed page. Kontrol is started
        /// without being awaited, so the device check runs alongside the loading below.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            Kontrol();

            var data = await App.Database.VerileriGetirAsync();
            var firstData = data.First();

            // A stored page name of EkoMenu blanks the form instead of loading the stored
            // customer. Any other value, including the empty string written by VeritabaniTemizle,
            // goes on to GelenDegerler.
            if (firstData.sayfa_adi == "EkoMenu")
            {
                Temizle();
                return;
            }

            GelenDegerler();
        }




        private async void Kontrol()
        {
            // With no connection only an alert is shown, and the online-code check is skipped.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var ayar = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add(
                   "User-Agent", "Mozilla");

                // Host and port are stored encrypted and are decrypted for each request. User name
                // and password go through SorguDegeri, so characters such as & or spaces cannot
                // break the query string.
                var url = "http://" +
                          Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" +
                          Sifrele.DBTdecrypt(ayar.First().Port) +
                          "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + SorguDegeri(ayar.First().login_kul_adi) + "&sifre=" +
                          SorguDegeri(ayar.First().login_sifre);

                var json = await httpClient.GetStringAsync(url);
                var kullanicilar = JsonConvert.DeserializeObject<KullaniciModel>(json);

                // Cihaz Kontrolu Online Kodun Sorgulanmasi
                if (Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // When the server's OnlineKod differs from the one saved on this device, the
                    // process is killed after the alert and the app exits. This check is skipped
                    // for one fixed host.
                    if (kullanicilar.OnlineKod != ayar.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI",
                            "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...",
                            "TAMAM");
                        var process = System.Diagnostics.Process.GetCurrentProcess();
                        process.Kill();
                    }
                }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Turns null into an empty string before escaping; for example "a b&amp;c" becomes
        /// "a%20b%26c".
        /// </summary>
        private static string SorguDegeri(string deger)
        {
            return Uri.EscapeDataString(deger ?? "");
        }

        /// <summary>
        /// Clears the stored selection, then returns to the root page.
        /// </summary>
        private void BtnAnamenu_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Navigation.PopToRootAsync();
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Temizle();
        }

        /// <summary>
        /// Passes the typed customer code to the Cariler page after clearing the stored selection.
        /// </summary>
        private void BtnListele_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Navigation.PushAsync(new Cariler(EntryCariKodu.Text));
        }

        /// <summary>
        /// Copies the stored customer code and name into the entries, then queries CariAnalizGetir
        /// with that code. Any failure, such as a network error, bad JSON or an amount that
        /// decimal.Parse rejects, hides the loading dialog and shows a not-found alert.
        /// </summary>
        private async void GelenDegerler()
        {
            try
            {

                var db = await App.Database.VerileriGetirAsync();

                UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Gradient);

                EntryCariKodu.Text = db.First().CariKodu;
                EntryCariAdi.Text = db.First().CariAdi;

                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var url = "http://" +
                    Sifrele.DBTdecrypt(db.First().VeriTabaniYolu) + ":" +
                    Sifrele.DBTdecrypt(db.First().Port) +
                    "/api/EkoYeni/CariAnalizGetir/?deger=" + SorguDegeri(EntryCariKodu.Text) +
                    "&user=" + SorguDegeri(db.First().login_kul_adi) +
                    "&sifre=" + SorguDegeri(db.First().login_sifre);

                var json = await httpClient.GetStringAsync(url);
                var sonuc = JsonConvert.DeserializeObject<CariAnalizSinif>(json);

                // With an empty customer name the response is ignored, and the amount fields keep
                // their current values.
                if (EntryCariAdi.Text == "" || EntryCariAdi == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                //Bakiye
                EntryBakiye.Text = $"{decimal.Parse(sonuc.BakiyeTutari):N}";
                //Bekleyen Siparis
                EntryBekleyenSiparis.Text = $"{decimal.Parse(sonuc.BekleyenSiparisTutari):N}";
                //Faturasisz Irsaliye
                EntryFaturasizIrsaliye.Text = $"{decimal.Parse(sonuc.FaturalanmamisIrsaliyeTutari):N}";
                //Kredi Limiti
                EntryKrediLimiti.Text = $"{decimal.Parse(sonuc.KrediLimitiTutari):N}";
                //Kalan Limit
                EntryKalanLimit.Text = $"{decimal.Parse(sonuc.KalanLimitTutari):N}";
                //Cek
                EntryCek.Text = $"{decimal.Parse(sonuc.CekTutari):N}";
                //Senet
                EntrySenet.Text = $"{decimal.Parse(sonuc.SenetTutari):N}";

                UserDialogs.Instance.HideLoading();

            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Uyarı", "Cari Bilgisi Bulunamadı!", "TAMAM");
            }

        }

        /// <summary>
        /// Blanks the stored selection and every entry on the form.
        /// </summary>
        private void Temizle()
        {
            VeritabaniTemizle();

            EntryCariKodu.Text = "";
            EntryCariAdi.Text = "";

            EntryBakiye.Text = "";
            EntryBekleyenSiparis.Text = "";
            EntryFaturasizIrsaliye.Text = "";
            EntryKrediLimiti.Text = "";
            EntryKalanLimit.Text = "";
            EntryCek.Text = "";
            EntrySenet.Text = "";
        }

        /// <summary>
        /// Loads the record by the ID of the first stored row, blanks its customer, stock, unit,
        /// price, SorM, staff and page-name fields, sets Vergi to 0 and saves it. Because the
        /// method is async void, callers continue before the save finishes.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            var topla = await App.Database.VerileriGetirAsync();
            var veriler = await App.Database.IDileGetirAsync(topla.First().ID);

            veriler.CariAdi = "";
            veriler.CariKodu = "";
            veriler.CariBakiye = "";
            veriler.CariTelefon = "";
            veriler.StokAdi = "";
            veriler.StokKodu = "";
            veriler.Birim = "";
            veriler.BirimFiyati = "";
            veriler.SorM_Adi = "";
            veriler.SorM_Kodu = "";
            veriler.Personel_Adi = "";
            veriler.Personel_Kodu = "";
            veriler.Vergi = 0;
            veriler.sayfa_adi = "";
            await App.Database.KaydetAsync(veriler);

        }
    }
}
