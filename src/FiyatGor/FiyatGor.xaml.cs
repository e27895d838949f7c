/*
 * Looks up a stock item by barcode or code against a remote HTTP API, shows its name and code, and
 * lists its per-warehouse, price or lot rows. The API host, port and login come from the first row
 * of the local settings database. A query runs Stok_Sorgulama, which fills the entries and then
 * starts DetayGetir. DetayGetir loads StokBilgisiModel and switches to the warehouse tab, and the
 * three tab methods rebind the shared list from that model. Failed or empty lookups offer to
 * create a stock item. Clearing or leaving blanks the stock code stored in the settings row, which
 * OnAppearing otherwise uses to re-run a lookup.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.QRServis;
using DranoTor.StokEkleme;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.FiyatGor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FiyatGor : ContentPage
    {
        /// <summary>
        /// Detail data of the last successful detail request, set by DetayGetir. It is null until
        /// then, and a later failed request leaves the previous value in place.
        /// </summary>
        public StokBilgisiModel StokBilgisiModel;
        public string sayfa_adi = "FiyatGor";
        public string gelen_sayfa_adi = "";
        public string barkod_degeri = "";
        public static string text_arama_degeri = "";
        /// <summary>
        /// Kontrol is not awaited, so the session check runs while the handlers are still being
        /// wired. The ad argument is only kept in gelen_sayfa_adi.
        /// </summary>
        public FiyatGor(string ad)
        {
            InitializeComponent();
            Kontrol();
            EntryBarkod.Focus();
            gelen_sayfa_adi = ad;
            EntryBarkod.Focus();
            BtnCikis.Clicked += BtnCikis_Clicked;
            BtnSorgula.Clicked += BtnSorgula_Clicked;
            BtnListe.Clicked += BtnListe_Clicked;
            BtnResim.Clicked += BtnResim_Clicked;
            Btn_Depolar.Clicked += BtnDepolar_Clicked;
            Btn_Fiyatlar.Clicked += BtnFiyatlar_Clicked;
            Btn_Partiler.Clicked += BtnPartiler_Clicked;
            BtnTemizleee.Clicked += BtnTemizleee_Clicked;
            Btn_Depolar.FontAttributes = FontAttributes.None;
            Btn_Fiyatlar.FontAttributes = FontAttributes.None;
            Btn_Partiler.FontAttributes = FontAttributes.None;
            SetHizliErisim("");
        }
       
        /// <summary>
        /// Unlike the constructor's empty-name call, this passes the stock-info page name, and the
        /// icon is then recomputed from the returned list.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_STOK_StokBilgisi.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Treats the first modal page as the MasterDetail that holds the quick-access list of
            // page names.
            var list_hizlierisim = await (Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR);
            var _name_ = list_hizlierisim.Where(x => x == SAYFALAR.MOBIL_STOK_StokBilgisi.ToString()).FirstOrDefault();
            // The icon shows DOLU when that list contains the stock-info page name and BOS
            // otherwise. ClassId carries the same state as plain text.
            if (_name_ != null)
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
        /// Checks that the stored login still belongs to this device before the page is used.
        /// </summary>
        private async void Kontrol()
        {
            // With no connection the user is warned and the session check is skipped entirely.
            if (CrossConnectivity.Current.IsConnected == false)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }
            var _data = await App.Database.VerileriGetirAsync();
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            KullaniciModel kullaniciModel;
            try
            {
                // Host and port are stored encrypted and decrypted on every use. Any failure in
                // the request or the JSON parsing ends the check silently.
                var url15 = "http://" + Sifrele.DBTdecrypt(_data.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(_data.First().Port) + "/api/PrileTo/YetkiKisimVeritabani3/?user=" + _data.First().login_kul_adi + "&sifre=" + _data.First().login_sifre + "";
                kullaniciModel = JsonConvert.DeserializeObject<KullaniciModel>(await client.GetStringAsync(url15));
            }
            catch (Exception)
            {
                return;
            }
            // When the server's OnlineKod differs from the locally stored one, the app alerts and
            // kills its own process. For example, a stored code A against a server code B exits.
            // The check is skipped when the decrypted host equals the fixed address in the
            // condition.
            if (Sifrele.DBTdecrypt(_data.First().VeriTabaniYolu) != "203.0.113.10" && kullaniciModel.OnlineKod != _data.First().OnlineKod)
            {
                await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                Process.GetCurrentProcess().Kill();
                return;
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            EntryBarkod.Focus();
            // Only runs with an empty barcode entry. It re-queries the stock code saved in the
            // first settings row, and a blank StokKodu, as VeritabaniTemizle leaves it, skips the
            // lookup.
            if (EntryBarkod.Text == "" || EntryBarkod.Text == null)
            {
                var liste_adet = await App.Database.VerileriGetirAsync();
                if (liste_adet.First().StokKodu != null && liste_adet.First().StokKodu != "")
                {
                    Stok_Sorgulama(liste_adet.First().StokKodu);
                }
            }
        }
        /// <summary>
        /// Activates the warehouse tab with black bold text. Liste_ItemTapped uses that black color
        /// to tell that this tab is shown. A null model leaves the list without a source.
        /// </summary>
        public void DepolarClicked()
        {
            Btn_Depolar.TextColor = Color.Black;
            Btn_Fiyatlar.TextColor = Color.White;
            Btn_Partiler.TextColor = Color.White;
            Btn_Depolar.FontAttributes = FontAttributes.Bold;
            Btn_Fiyatlar.FontAttributes = FontAttributes.None;
            Btn_Partiler.FontAttributes = FontAttributes.None;
            column_1.Text = "Depo Adı";
            column_2.Text = "Miktar";
            Liste.ItemsSource = StokBilgisiModel?.StokBilgisiModel_Depolar;
        }
        /// <summary>
        /// Same pattern as DepolarClicked, binding the price list with name and price headers.
        /// </summary>
        public void FiyatlarClicked()
        {
            Btn_Depolar.TextColor = Color.White;
            Btn_Fiyatlar.TextColor = Color.Black;
            Btn_Partiler.TextColor = Color.White;
            Btn_Depolar.FontAttributes = FontAttributes.None;
            Btn_Fiyatlar.FontAttributes = FontAttributes.Bold;
            Btn_Partiler.FontAttributes = FontAttributes.None;
            column_1.Text = "Fiyat Adı";
            column_2.Text = "Fiyat";
            Liste.ItemsSource = StokBilgisiModel?.StokBilgisiModel_Fiyatlar;
        }
        /// <summary>
        /// Same pattern again for the lot list, with lot and quantity headers.
        /// </summary>
        public void PartilerClicked()
        {
            Btn_Depolar.TextColor = Color.White;
            Btn_Fiyatlar.TextColor = Color.White;
            Btn_Partiler.TextColor = Color.Black;
            Btn_Depolar.FontAttributes = FontAttributes.None;
            Btn_Fiyatlar.FontAttributes = FontAttributes.None;
            Btn_Partiler.FontAttributes = FontAttributes.Bold;
            column_1.Text = "Parti-Lot";
            column_2.Text = "Miktar";
            Liste.ItemsSource = StokBilgisiModel?.StokBilgisiModel_Partiler;
        }

        private void BtnDepolar_Clicked(object sender, EventArgs e)
        {
            DepolarClicked();
        }
        private void BtnFiyatlar_Clicked(object sender, EventArgs e)
        {
            FiyatlarClicked();
        }
        private void BtnPartiler_Clicked(object sender, EventArgs e)
        {
            PartilerClicked();
        }

        /// <summary>
        /// Clears both the stored selection and the visible fields, then returns focus to the
        /// barcode entry for the next scan.
        /// </summary>
        private void BtnTemizleee_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            EntryBarkod.Text = "";
            EntryStokAd.Text = "";
            EntryStokKodu.Text = "";
            EntryBarkod.Focus();

        }

        /// <summary>
        /// Opens the product image page only after a detail request has produced a model with Data.
        /// </summary>
        private void BtnResim_Clicked(object sender, EventArgs e)
        {
            if (StokBilgisiModel != null)
            {
                if (StokBilgisiModel.Data != null)
                {
                    Navigation.PushAsync(new UrunResmi(StokBilgisiModel.Data));
                }
            }
        }

        /// <summary>
        /// Opens the stock list filtered by the current stock code, clearing the barcode first.
        /// </summary>
        private void BtnListe_Clicked(object sender, EventArgs e)
        {
            EntryBarkod.Text = "";
            Navigation.PushAsync(new Ortak.Stoklar(EntryStokKodu.Text, ""));
        }

        /// <summary>
        /// Only an empty string is rejected here. A null Text passes through, and Stok_Sorgulama
        /// escapes it as an empty code.
        /// </summary>
        private async void BtnSorgula_Clicked(object sender, EventArgs e)
        {
            if (EntryBarkod.Text == "")
            {
                await DisplayAlert("Uyarı", "Lütfen Barkod Numarası Girin!", "ÇIKIŞ");
                return;
            }
            Stok_Sorgulama(EntryBarkod.Text);
            var liste_adet = await App.Database.VerileriGetirAsync();
        }

        private async void BtnCikis_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }
        /// <summary>
        /// Only a confirmed exit clears the stored selection and returns to the root page.
        /// Declining leaves everything as it was.
        /// </summary>
        public async Task BackButtonPressed()
        {
            var secenek = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
            switch (secenek)
            {
                case true:
                    VeritabaniTemizle();
                    await Navigation.PopToRootAsync();
                    break;
                case false:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows a loading overlay and runs the main lookup. The first request resolves the code to
        /// barcode, name and stock code, and the detail request then uses the returned stock code,
        /// not the typed value.
        /// </summary>
        public async void Stok_Sorgulama(string gelen)
        {
            UserDialogs.Instance.ShowLoading("Stok Bilgisi Getiriliyor...", MaskType.Gradient);

            HttpClient client = new HttpClient();
            var liste_adres = await App.Database.VerileriGetirAsync();
            var json_web_address_1 = liste_adres.First().WebService;
            try
            {
                var url_var = Sifrele.DBTdecrypt(liste_adres.First().VeriTabaniYolu);
                var url_port_var = Sifrele.DBTdecrypt(liste_adres.First().Port);
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + url_var + ":" + url_port_var + "/api/PrileTo/Getir/?code=" + Uri.EscapeDataString(gelen ?? "") + "&user=" + liste_adres.First().login_kul_adi + "&sifre=" + liste_adres.First().login_sifre + "";
                VeriModel veriModel = JsonConvert.DeserializeObject<VeriModel>(await client.GetStringAsync(url));
                // A null deserialization result means the server found no item, so the overlay is
                // hidden and the user is offered a new stock entry.
                if (veriModel != null)
                {
                    EntryBarkod.Text = veriModel.STOKBARKODNO;
                    EntryStokAd.Text = veriModel.STOKISMI;
                    EntryStokKodu.Text = veriModel.STOKKODU;
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    var url2 = "http://" + url_var + ":" + url_port_var + "/api/PrileTo/StokAdetFiyati/?stokKodu=" + Uri.EscapeDataString(EntryStokKodu.Text ?? "") + "&user=" + liste_adres.First().login_kul_adi + "&sifre=" + liste_adres.First().login_sifre + "";
                    string veriURL = await client.GetStringAsync(url2);
                    veriURL = veriURL.Replace('"', ' ');
                    veriURL = veriURL.Replace('"', ' ');
                    // DetayGetir is not awaited, so the overlay hides while the detail request may
                    // still be running.
                    DetayGetir();
                    UserDialogs.Instance.HideLoading();

                }
                else
                {
                    UserDialogs.Instance.HideLoading();

                    await StokEklemeKisim();
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();

                await StokEklemeKisim();
            }
        }



        /// <summary>
        /// Passes EntryBarkod to the new-stock page. That entry still holds the queried value,
        /// because it is only overwritten on success. After a lookup started from OnAppearing's
        /// stored code, the entry is empty.
        /// </summary>
        public async Task StokEklemeKisim()
        {
            var secenek = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");
            switch (secenek)
            {
                case true:
                    await Navigation.PushAsync(new StokEkle1(EntryBarkod.Text));
                    break;
                case false:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Drill-down only applies to warehouse rows. For those, Col3 of the tapped row and the
        /// stock code open the size breakdown page.
        /// </summary>
        private async void Liste_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (Btn_Depolar.TextColor == Color.Black)
            {
                StokBilgisiModel_Detay obje = e.Item as StokBilgisiModel_Detay;
                await Navigation.PushAsync(new BedenKirilim(obje.Col3,EntryStokKodu.Text));
            }
        }

        /// <summary>
        /// Scans with the platform QR service. A null result does nothing, and a thrown error shows
        /// a "not read" alert.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                var result = await DependencyService.Get<IQrScanningService>().ScanAsync();
                if (result != null)
                {
                    EntryBarkod.Text = result;
                    Stok_Sorgulama(EntryBarkod.Text);
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }

        /// <summary>
        /// Fetches the per-warehouse, price and lot detail for the current stock code and shows the
        /// warehouse tab. Errors are swallowed, which leaves the list and the model unchanged.
        /// </summary>
        private async void DetayGetir()
        {
            try
            {
                var liste_1 = await App.Database.VerileriGetirAsync();
                HttpClient client_2 = new HttpClient();
                client_2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url_2 = "http://" + Sifrele.DBTdecrypt(liste_1.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste_1.First().Port) + "/api/PrileTo/Getir_2/?code=" + Uri.EscapeDataString(EntryStokKodu.Text ?? "") + "&user=" + liste_1.First().login_kul_adi + "&sifre=" + liste_1.First().login_sifre + "";
                var contents = await client_2.GetStringAsync(url_2);
                StokBilgisiModel = JsonConvert.DeserializeObject<StokBilgisiModel>(contents);
                DepolarClicked();

            }
            catch
            {
            }


        }

        /// <summary>
        /// Opens the stock movement page in exit mode, with the label Çıkış and flag "1". A stock
        /// must be selected first.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_Cikis(object sender, EventArgs e)
        {
            if (EntryStokKodu.Text == "" || EntryStokKodu.Text == null)
            {
                await DisplayAlert("Uyarı", "Lütfen Stok Seçiniz!", "TAMAM");
                return;
            }
            var cikis_mi = "1";
            var _cikis = "Çıkış";
            await Navigation.PushAsync(new StokAyrintisi(_cikis,EntryStokKodu.Text, cikis_mi));
        }

        /// <summary>
        /// Same as the exit tap, but in entry mode with the label Giriş and flag "0".
        /// </summary>
        private async void TapGestureRecognizer_Tapped_giris(object sender, EventArgs e)
        {
            if (EntryStokKodu.Text == "" || EntryStokKodu.Text == null)
            {
                await DisplayAlert("Uyarı", "Lütfen Stok Seçiniz!", "TAMAM");
                return;
            }
            var cikis_mi = "0";
            var _cikis = "Giriş";
            await Navigation.PushAsync(new StokAyrintisi(_cikis,EntryStokKodu.Text, cikis_mi));
        }

        /// <summary>
        /// Pressing enter in the barcode entry runs the same lookup as the query button, without
        /// its empty check.
        /// </summary>
        private async void EntryBarkod_Completed(object sender, EventArgs e)
        {
            try
            {
                Stok_Sorgulama(EntryBarkod.Text);
            }
            catch (Exception)
            {
                await DisplayAlert("Uyarı", "Ürün Bulunamadı!", "TAMAM");
                return;
            }
        }

        /// <summary>
        /// Loads the first settings row by its ID and blanks the customer, stock, unit, staff and
        /// barcode fields, with Vergi set to 0. It saves the row, then clears the three entries.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            var _data = await App.Database.VerileriGetirAsync();
            Ayar ayars = new Ayar();
            ayars = await App.Database.IDileGetirAsync(_data.First().ID);
            ayars.CariAdi = "";
            ayars.CariKodu = "";
            ayars.CariBakiye = "";
            ayars.CariTelefon = "";
            ayars.StokAdi = "";
            ayars.StokKodu = "";
            ayars.Birim = "";
            ayars.BirimFiyati = "";
            ayars.SorM_Adi = "";
            ayars.SorM_Kodu = "";
            ayars.Personel_Adi = "";
            ayars.Personel_Kodu = "";
            ayars.Barkodu = "";
            ayars.sayfa_adi = "";
            ayars.Vergi = 0;
            await App.Database.KaydetAsync(ayars);
            EntryBarkod.Text = "";
            EntryStokKodu.Text = "";
            EntryStokAd.Text = "";
        }
    }
}
