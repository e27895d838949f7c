/*
 * Lists open planned sales orders fetched over HTTP from the server in the local settings and lets
 * the user open one in PlanliSatis2. Filters come from the order-type picker index, the customer
 * code and depot stored in the first settings record, the yyyyMMdd range in trh1/trh2, and a
 * sequence number typed or scanned. GetirAsync builds the query, maps each PlanliClass result to a
 * numbered SprModell and binds the list to Liste_Cariler. Tapping a row copies its fields into the
 * static fields, saves the customer into the settings record and pushes PlanliSatis2. OnAppearing
 * runs the session check, resets the date range and refills the customer and depot entries from
 * settings.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.QRServis;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.PlanliSatis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliSatis1 : ContentPage
    {
        /// <summary>
        /// Static, so the last tapped order's customer, depot and document series and number
        /// outlive this page instance; only Liste_Cariler_ItemTapped assigns them here.
        /// </summary>
        public static string secilen_cari = "";
        /// <summary>
        /// Start and end of the listing range as yyyyMMdd strings; Tarih1 and Tarih2 reset them on
        /// every OnAppearing, and the DateSelected handlers overwrite them.
        /// </summary>
        public static string trh1 = "";
        public static string trh2 = "";
        public static string secilen_cari_kod = "";
        public static string depoo = "";
        public static string evrakSeri = "";
        public static string evrakNo = "";

        /// <summary>
        /// Passed to PlanliSatis2 when a row is tapped.
        /// </summary>
        public string sayfa_adi = "PlanliSatis";
        public string gelen_sayfa_adi = "";
        public ArrayList giden_veriler = new ArrayList();
        /// <summary>
        /// Rows bound to Liste_Cariler; GetirAsync builds a new ArrayList on each run rather than
        /// clearing this one.
        /// </summary>
        public ArrayList eklenen = new ArrayList();

        public PlanliSatis1(string ad)
        {
            InitializeComponent();
            gelen_sayfa_adi = ad;
            // Blanks the entries; OnAppearing later refills customer and depot from the settings
            // record.
            Temizle();
            PickerPlanlisatis.SelectedIndex = 0;
            eklenen.Clear();
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            BtnListele.Clicked += BtnListele_Clicked;

            BtnDepo.Clicked += BtnDepo_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;

            BtnTemizle.Clicked += BtnTemizle_Clicked;
            BtnCikis.Clicked += BtnCikis_Clicked;

            SetHizliErisim("");
        }
        /// <summary>
        /// Passes this page's SAYFALAR name to HizliErisimGetir, then updates the icon from the
        /// returned list.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_SATIS_PlanliSatis.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Takes the first page on the modal stack as the MasterDetail; the icon shows DOLU.png
            // and ClassId "DOLU" only when the returned list holds this page's SAYFALAR name, and
            // BOS otherwise.
            MasterDetail masterPage = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            if ((await masterPage.HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_SATIS_PlanliSatis.ToString()).FirstOrDefault() != null)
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
        private async void EntrySiraNo_Completed(object sender, EventArgs e)
        {
            try
            {
                String Cari = "";
                String depo = "";
                // Searches from ten years back to today with empty customer and depot, so only the
                // sequence number narrows the result.
                String tarihh = DateTime.Now.Date.AddYears(-10).ToString("yyyyMMdd");
                String tarihh2 = DateTime.Now.Date.ToString("yyyyMMdd");

                GetirAsync(Cari, depo, tarihh, tarihh2, EntrySiraNo.Text);

            }
            catch (Exception)
            {
                await DisplayAlert("Uyarı", "Ürün Bulunamadı!", "TAMAM");
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                String Cari = "";
                String depo = "";
                String tarihh = DateTime.Now.Date.AddYears(-10).ToString("yyyyMMdd");
                String tarihh2 = DateTime.Now.Date.ToString("yyyyMMdd");
                IQrScanningService scanner = DependencyService.Get<IQrScanningService>();
                // A null scan result leaves the entry and the list unchanged.
                String result = await scanner.ScanAsync();

                if (result != null)
                {
                    EntrySiraNo.Text = result;
                    GetirAsync(Cari, depo, tarihh, tarihh2, result);
                }
            }
            catch (Exception q)
            {
                q.ToString();
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }

        private void Tarih1()
        {
            // The picker accepts dates from three years back to tomorrow and defaults to one year
            // back; trh1 gets the same date, so listing without touching the picker uses it.
            PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-3);
            PickerTarihilk.MaximumDate = Convert.ToDateTime(DateTime.Now.AddDays(1));
            PickerTarihilk.Date = DateTime.Now.Date.AddYears(-1).Date;
            PickerTarihilk.Format = "dd/MM/yyy";
            trh1 = DateTime.Now.Date.AddYears(-1).ToString("yyyyMMdd");
        }
        private void Tarih2()
        {
            // Same bounds as Tarih1, but the default and trh2 are today.
            PickerTarihSon.MinimumDate = DateTime.Now.AddYears(-3);
            PickerTarihSon.MaximumDate = Convert.ToDateTime(DateTime.Now.AddDays(1));
            PickerTarihSon.Date = DateTime.Now.Date.AddYears(0).Date;
            PickerTarihSon.Format = "dd/MM/yyy";
            trh2 = DateTime.Now.Date.ToString("yyyyMMdd");
        }
        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            Tarihilk.IsEnabled = true;
            PickerTarihilk.IsEnabled = true;
            // Stored in the yyyyMMdd form sent as BaslamaTarihi.
            trh1 = e.NewDate.ToString("yyyyMMdd");
        }

        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            TarihSon.IsEnabled = true;
            PickerTarihSon.IsEnabled = true;
            trh2 = e.NewDate.ToString("yyyyMMdd");
        }

        private void BtnCikis_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private async void Kontrol()
        {
            // Without a connection the user is only warned; no server check runs.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                    var ayarlar = await App.Database.VerileriGetirAsync();
                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    // Host and port come from the first settings record through
                    // Sifrele.DBTdecrypt, and the login name and password are sent as query
                    // parameters.
                    var url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;

                    var modeller = JsonConvert.DeserializeObject<KullaniciModel>(await client.GetStringAsync(url));

                    // A server OnlineKod different from the stored one means another device signed
                    // in with this account, so the process is killed after the alert; the check is
                    // skipped when the host equals the fixed address.
                    if (Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) != "203.0.113.10" && modeller.OnlineKod != ayarlar.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void BtnListele_Clicked(object sender, EventArgs e)
        {
            Listele();
        }
        public async void GetirAsync(string CariKodu, String DepoNo, String tarih1, String tarih2, String SiraNo)
        {
            try
            {
            int sayac = 1;
            // A new list is filled so the list view is only handed complete data.
            eklenen = new ArrayList();
            var ayarlar = await App.Database.VerileriGetirAsync();

            HttpClient client = new HttpClient();


            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // sip_tip is fixed at 0, sip_cins is the picker index, only orders marked "Açık" are
            // requested, and EvrakSeri and BelgeNo are sent empty.
            var url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/SiparisListesiGetir_Yeni/?sip_tip=0&sip_cins="
          + PickerPlanlisatis.SelectedIndex + "&AcikmiKapalimi=Açık" + "&MusteriKodu=" + CariKodu + "&DepoNo=" + DepoNo + "&BaslamaTarihi=" + tarih1 + "&BitisTarihi=" + tarih2 + "&EvrakSeri=" + "&EvrakSira=" + SiraNo + "&BelgeNo=" + "&user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;
            var modeller = JsonConvert.DeserializeObject<List<PlanliClass>>(await client.GetStringAsync(url));

            foreach (var item in modeller)
            {
                SprModell tMdl = new SprModell();
                tMdl.EvrakSira = item.EvrakSira;
                tMdl.CariKod = item.MusteriKodu;
                tMdl.CariUnvan = item.CariAdi;
                tMdl.EvrakSeri = item.EvrakSeri;
                tMdl.DovizCinsi = item.DovizCinsi.ToString();
                tMdl.DovizKuru = item.DovizKuru.ToString();
                // Payment plan 0 shows "Peşin"; any other value shows "Ödemeli".
                tMdl.OdemePlani = item.OdemePlani == 0 ? "Peşin" : "Ödemeli";
                tMdl.DepoAdi = item.DepoAdi;
                tMdl.DepoId = item.DepoNumarasi.ToString();
                // The order date goes through a string and DateTime.Parse before being shown as
                // dd.MM.yyyy, so parsing follows the current culture.
                tMdl.Tarih = DateTime.Parse(item.SiparisTarihi.ToString()).ToString("dd.MM.yyyy");
                tMdl.FirmaAdi = item.FirmaAdi;
                tMdl.FirmaNo = item.FirmaNo.ToString();
                tMdl.SiparisToplami = item.SiparisTutari.ToString();
                // EklemeID numbers the rows from 1 in the order the server returned them; three
                // orders get 1, 2 and 3.
                tMdl.EklemeID = sayac;
                sayac = sayac + 1;

                eklenen.Add(tMdl);
            }

            // Hides the loading dialog opened by Listele.
            UserDialogs.Instance.HideLoading();
            // Setting the source to null first makes the list view redraw even when it receives a
            // list it already showed.
            Liste_Cariler.ItemsSource = null;
            Liste_Cariler.ItemsSource = eklenen;
            }
            catch (Exception eq)
            {
                // Network, JSON and date-parse failures all close the loading dialog and show the
                // exception message.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("UYARI", eq.Message, "TAMAM");
            }
        }



        private async void Listele()
        {
            // The dialog opens before the settings read; GetirAsync closes it when the search
            // ends.
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Listeleniyor...", MaskType.Gradient);
            var ayarlar = await App.Database.VerileriGetirAsync();


            try
            {
                // Customer and depot come from the settings record, not from the entry text;
                // depoID?.ToString() yields null when no depot is stored.
                GetirAsync(ayarlar.First().CariKodu, ayarlar.First().depoID?.ToString(), trh1, trh2, EntrySiraNo.Text);
            }
            catch (Exception eq)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("UYARI", eq.Message, "TAMAM");
            }


        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Kontrol is not awaited, so the session check runs alongside the rest of OnAppearing.
            Kontrol();
            // Runs on every appearance, so returning from another page resets the date range to
            // one year back through today.
            Tarih1();
            Tarih2();
            try
            {
                var ayarlar = await App.Database.VerileriGetirAsync();
                // With no settings record, FirstOrDefault returns null and the empty catch leaves
                // the entries as they were; null names become empty text.
                EntryCari.Text = ayarlar.FirstOrDefault().CariAdi ?? "";
                EntryDepo.Text = ayarlar.FirstOrDefault().depoAdi ?? "";
            }
            catch
            {
            }
        }



        private void PickerPlanlisatis_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void EntryDepo_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void EntryCari_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private async void Liste_Cariler_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Copies the tapped order into the static fields before saving the customer to
            // settings.
            var item = e.Item as SprModell;
            secilen_cari = item.CariUnvan;
            secilen_cari_kod = item.CariKod;
            depoo = item.DepoAdi;
            evrakSeri = item.EvrakSeri;
            evrakNo = item.EvrakSira.ToString();

            // Saving the customer code and name to the settings record lets Listele and
            // OnAppearing read them later.
            var ayarlar = await App.Database.VerileriGetirAsync();
            var modeller = await App.Database.IDileGetirAsync(ayarlar.First().ID);
            modeller.CariKodu = secilen_cari_kod;
            modeller.CariAdi = secilen_cari;
            await App.Database.KaydetAsync(modeller);
            await Navigation.PushAsync(new PlanliSatis2(sayfa_adi));
        }

        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            // Opens Cariler with the current customer text; when this page reappears, OnAppearing
            // reads the customer name back from settings.
            Navigation.PushAsync(new Cariler(EntryCari.Text));
        }

        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depolar.Depos());
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // Temizle clears the screen, and VeritabaniTemizle clears the stored selections so
            // OnAppearing does not bring them back.
            Temizle();
            VeritabaniTemizle();

        }
        private void Temizle()
        {
            PickerPlanlisatis.SelectedIndex = 0;
            EntryDepo.Text = "";
            EntryCari.Text = "";
            EntrySiraNo.Text = "";
        }
        private async void VeritabaniTemizle()
        {
            // Loads the settings record by the first record's ID, blanks the stored depot,
            // customer, stock, unit, price, SorM and personnel fields, and saves it.
            var ayarlar = await App.Database.VerileriGetirAsync();
            var modeller = await App.Database.IDileGetirAsync(ayarlar.First().ID);
            modeller.depoAdi = "";
            modeller.CariAdi = "";
            modeller.CariKodu = "";
            modeller.DepoNo = "";
            modeller.StokAdi = "";
            modeller.StokKodu = "";
            modeller.Birim = "";
            modeller.BirimFiyati = "";
            modeller.SorM_Adi = "";
            modeller.SorM_Kodu = "";
            modeller.Personel_Adi = "";
            modeller.Personel_Kodu = "";
            await App.Database.KaydetAsync(modeller);
        }
    }
}
