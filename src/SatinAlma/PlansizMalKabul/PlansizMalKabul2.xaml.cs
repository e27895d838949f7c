/*
 * Drives a goods-receipt entry page that looks up one stock item at a time from a remote HTTP API
 * and keeps the current item's fields in the first row of the local settings table (Ayar). When
 * the page appears, it checks the session against the server, loads the stock named by that stored
 * row, fills the name, code, batch and quantity entries, and builds the unit picker from up to
 * three unit names in the reply. The StokPartiBarkod mode, set to Stok in the constructor, decides
 * which lookup the server performs and whether the reply is written back into the settings row.
 * Items already saved for the current operation are loaded into eklenenler at construction and
 * handed to PlansizMalKabul3 on completion, after the stored item fields are blanked.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.PlansizMalKabul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlansizMalKabul2 : ContentPage
    {
        /// <summary>
        /// enum olarak stok-barkod-parti durumları için alınır.
        /// </summary>
        public StokPartiBarkod StokPartiBarkod;
        /// <summary>
        /// Holds the latest deserialized reply from the stock lookup endpoint; StokDetayGetir and
        /// Gelen_Veriler both overwrite it, and later steps read its unit names and tax value from
        /// here.
        /// </summary>
        public StokDetay StokDetay = new StokDetay();
        /// <summary>
        /// bütün birimlerin verileri, birim adı ve birim adetleri- fiyatları vs.
        /// </summary>
        public List<VeriModel> birimDegerleri = new List<VeriModel>();
        /// <summary>
        /// eklenen stokların listeleri alınır
        /// </summary>
        public List<Siparis_Model> eklenenler = new List<Siparis_Model>();
        public string depo_adi;
        /// <summary>
        /// anlık liatdedki stokların tutasrını hesaplamak için
        /// </summary>
        public double listedeki_satir_sayisi_toplam_tutar;
        public string birim_adi = "";
        /// <summary>
        /// Text form of PerakendeVergi from the most recent lookup; it stays empty until a lookup
        /// succeeds.
        /// </summary>
        public string vergi = "";
        public string satir_toplami = "";
        public string trh = "";

        public PlansizMalKabul2(string gele_sayfa)
        {
            this.InitializeComponent();
            // Starting in Stok mode means lookups send StokPartiBarkod=0 and Gelen_Veriler does
            // not copy the reply back into the settings row.
            StokPartiBarkod = StokPartiBarkod.Stok;
            EntryBarkodu.Focus();
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";
            BtnListele_StokKodu.Clicked += BtnListele_StokKodu_Clicked;
            BtnListele_StokAdi.Clicked += BtnListele_StokAdi_Clicked;
            BtnListele_Parti.Clicked += BtnListele_Parti_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;
            Btn_temizle.Clicked += Btn_temizle_Clicked;
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;

            // VeriKontrolu is not awaited, so the constructor returns before any saved stocks have
            // been loaded into eklenenler.
            VeriKontrolu();
        }

        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        /// <summary>
        /// Blanks the customer and stock fields of the first settings row and saves it, so the next
        /// Gelen_Veriler finds no stored StokKodu and skips the server call unless a barcode is
        /// typed; connection and login fields are left untouched. First throws if the settings
        /// table is empty.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
            // The row is read again by its ID so the edited object is the one passed to
            // KaydetAsync.
            Ayar ayar = await App.Database.IDileGetirAsync(ayarlar.First().ID);
            ayar.CariAdi = "";
            ayar.CariKodu = "";
            ayar.CariBakiye = "";
            ayar.CariTelefon = "";
            ayar.StokAdi = "";
            ayar.StokKodu = "";
            ayar.Barkodu = "";
            ayar.Birim = "";
            ayar.BirimFiyati = "";
            ayar.PartiKodu = "";
            ayar.LotNo = "";
            ayar.Miktar = "";
            ayar.Birim = "";
            await App.Database.KaydetAsync(ayar);
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";
            EntryBarkodu.Text = "";
            EntryParti.Text = "";
            Entry_Miktar.Text = "";
            EntryBarkodu.Focus();
        }
        /// <summary>
        /// If the database holds stocks saved for the current operation, they replace eklenenler;
        /// with zero rows the list stays the empty one created with the page.
        /// </summary>
        private async void VeriKontrolu()
        {
            var silinecek = await App.Database.IslemStoklariniGetir();
            if (silinecek.Count() > 0)
            {
                eklenenler = silinecek.ToList();
            }
        }

        /// <summary>
        /// Kontrol and Gelen_Veriler are async void and not awaited, so the stock lookup starts
        /// while the session check may still be running; both run again each time the page
        /// reappears, for example after returning from another page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Kontrol();
            EntryBarkodu.Focus();
            Gelen_Veriler();
        }
        /// <summary>
        /// Refills the name and code entries from the stored settings row, then has StokDetayGetir
        /// look the stock up by code only. Barkod and PartiKodu are cleared first so those query
        /// parameters go out empty. Any exception, including a null row from FirstOrDefault on an
        /// empty table, is swallowed.
        /// </summary>
        private async void Gelen_Stok_Degerleri()
        {
             Liste_stoklar.ItemsSource = stok_bilgileri;
            try
            {
                // The picker is cleared before the lookup, so a failed request leaves it empty.
                PckrBirim.Items.Clear();
                List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
               string fiyati = ayarlar.FirstOrDefault().BirimFiyati;


                EntryStokAdi.Text = (ayarlar.FirstOrDefault().StokAdi ?? "").ToString();
                EntryStokKodu.Text = (ayarlar.FirstOrDefault().StokKodu ?? "").ToString();
               
                    Barkod = null;
                PartiKodu = null;
                StokKodu = (ayarlar.FirstOrDefault().StokKodu ?? "").ToString();
                StokDetayGetir();
            }
            catch
            { }
        }

        /// <summary>
        /// Queries the lookup endpoint with the StokKodu, PartiKodu and Barkod members and the
        /// stored LotNo, then writes the reply into the entries and rebuilds the unit picker.
        /// Unlike Gelen_Veriler it never writes to the settings row, and every exception, network
        /// or parse, is swallowed, leaving the page as it was.
        /// </summary>
        public async void StokDetayGetir()
        {
            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();

            // Maps the mode to the numeric StokPartiBarkod query value: Stok gives 0, Parti 1,
            // Barkod 2; any other value keeps 0.
            int i = 0;
            switch (StokPartiBarkod)
            {
                case StokPartiBarkod.Stok:
                    i = 0;
                    break;
                case StokPartiBarkod.Parti:
                    i = 1;
                    break;
                case StokPartiBarkod.Barkod:
                    i = 2;
                    break;
                default:
                    break;
            }
            try
            {
                HttpClient myHttpClient = new HttpClient();

                myHttpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // LotNo falls back to "0" when the stored value is null or empty, e.g. a stored ""
                // sends LotNo=0; the stored login name and password travel as query parameters.
                string url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu=" + StokKodu + "&PartiKodu=" + PartiKodu + "&LotNo=" + ((ayarlar.First().LotNo != null && ayarlar.First().LotNo != "") == true ? ayarlar.First().LotNo : "0") + "&Barkod=" + Barkod + "&StokPartiBarkod=" + i + "&user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre + "";

                var content = await myHttpClient.GetStringAsync(url);
                StokDetay = JsonConvert.DeserializeObject<StokDetay>(content);
                if (StokDetay != null)
                {
                    vergi = StokDetay.PerakendeVergi.ToString();
                    // Quantity is prefilled only when positive, e.g. 1234.5 shows as "1,234.50"
                    // under an en-US culture with the "N" format; zero or less keeps the current
                    // text and moves focus there for manual input.
                    if (StokDetay.KalanMiktar > 0)
                    {
                        Entry_Miktar.Text = String.Format("{0:N}", StokDetay.KalanMiktar);
                    }
                    else
                    {
                        Entry_Miktar.Focus();
                    }
                    EntryBarkodu.Text = "";
                    // Joins batch and lot with a dash, e.g. PartiKodu "P1" and LotNo "L7" give
                    // "P1-L7"; both null give "-".
                    EntryParti.Text = StokDetay.PartiKodu + "-" + StokDetay.LotNo;
                    EntryStokAdi.Text = StokDetay.Adi;
                    EntryStokKodu.Text = StokDetay.Kodu;
                    // The picker is rebuilt from the three unit names, skipping null or empty
                    // ones; the Where checks stop duplicates, so if units 1 and 2 are both "ADET"
                    // only one item appears.
                    PckrBirim.Items.Clear();
                    if (StokDetay.BIRIM_1_AD != null && StokDetay.BIRIM_1_AD != "")
                    {
                        var result = PckrBirim.Items.Where(x => x == StokDetay.BIRIM_1_AD).FirstOrDefault();
                        if (result == null)
                        {
                            PckrBirim.Items.Add(StokDetay.BIRIM_1_AD);
                        }
                    }
                    if (StokDetay.BIRIM_2_AD != null && StokDetay.BIRIM_2_AD != "")
                    {
                        var result = PckrBirim.Items.Where(x => x == StokDetay.BIRIM_2_AD).FirstOrDefault();
                        if (result == null)
                        {
                            PckrBirim.Items.Add(StokDetay.BIRIM_2_AD);
                        }
                    }
                    if (StokDetay.BIRIM_3_AD != null && StokDetay.BIRIM_3_AD != "")
                    {
                        var result = PckrBirim.Items.Where(x => x == StokDetay.BIRIM_3_AD).FirstOrDefault();

                        if (result == null)
                        {
                            PckrBirim.Items.Add(StokDetay.BIRIM_3_AD);
                        }
                    }
                    // The unit suggested by the server is selected when it is in the list;
                    // otherwise, or when none is suggested, the first unit is chosen.
                    if (PckrBirim.Items.Count > 0)
                    {
                        if (StokDetay.SecilenBirimAdi != null)
                        {
                            var Varmi = PckrBirim.Items.Where(x => x == StokDetay.SecilenBirimAdi).FirstOrDefault();
                            if (Varmi != null)
                            {
                                PckrBirim.SelectedItem = StokDetay.SecilenBirimAdi;
                            }
                            else
                            {
                                PckrBirim.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            PckrBirim.SelectedIndex = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Shows a loading mask, looks up the stock described by the stored settings row and fills
        /// the entries from that row after saving. In Barkod mode the reply's batch, lot, code,
        /// name, quantity and first unit are copied into the row first; in other modes the row is
        /// left as stored. It ends with BirimiSec, then clears and focuses the barcode entry.
        /// </summary>
        private async void Gelen_Veriler()
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", Acr.UserDialogs.MaskType.Black);
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                // The server is called only when a stock code is stored or the barcode entry has
                // text; otherwise the entries keep their values and only BirimiSec runs.
                if ((liste.First().StokKodu != null && liste.First().StokKodu != "") || (EntryBarkodu.Text != null && EntryBarkodu.Text != ""))
                {
                    int i = 0;
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Stok:
                            i = 0;
                            break;
                        case StokPartiBarkod.Parti:
                            i = 1;
                            break;
                        case StokPartiBarkod.Barkod:
                            i = 2;
                            break;
                        default:
                            break;
                    }
                    HttpClient myHttpClient = new HttpClient();

                    myHttpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Only the barcode is URI-escaped, and a null stored barcode is sent as an
                    // empty value; the query reads the stored row, not the page members used by
                    // StokDetayGetir.
                    string url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu=" + liste.First().StokKodu + "&PartiKodu=" + liste.First().PartiKodu + "&LotNo=" + ((liste.First().LotNo != null && liste.First().LotNo != "") == true ? liste.First().LotNo : "0") + "&Barkod=" + Uri.EscapeDataString(liste.First().Barkodu ?? "") + "&StokPartiBarkod=" + i + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                    var content = await myHttpClient.GetStringAsync(url);
                    StokDetay = JsonConvert.DeserializeObject<StokDetay>(content);
                    vergi = StokDetay.PerakendeVergi.ToString();

                    Ayar ayar = await App.Database.IDileGetirAsync(liste.First().ID);
                    // Only Barkod mode writes the reply back, and each field is copied only when
                    // non-null, so a null LotNo in the reply keeps the previously stored lot.
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Barkod:
                            if (StokDetay.PartiKodu != null) { ayar.PartiKodu = StokDetay.PartiKodu; }
                            if (StokDetay.LotNo != null) { ayar.LotNo = StokDetay.LotNo; }
                            if (StokDetay.Kodu != null) { ayar.StokKodu = StokDetay.Kodu; }
                            if (StokDetay.Adi != null) { ayar.StokAdi = StokDetay.Adi; }
                            if (StokDetay.KalanMiktar != null) { ayar.Miktar = StokDetay.KalanMiktar.ToString(); }
                            if (StokDetay.BIRIM_1_AD != null) { ayar.Birim = StokDetay.BIRIM_1_AD; }
                            break;
                        case StokPartiBarkod.Stok:
                            break;
                        case StokPartiBarkod.Parti:
                            break;
                        default:
                            break;
                    }
                    await App.Database.KaydetAsync(ayar);
                    // The row is read back after saving so the entries below show exactly what was
                    // stored.
                    liste = await App.Database.VerileriGetirAsync();
                    EntryStokAdi.Text = liste.First().StokAdi;
                    EntryStokKodu.Text = liste.First().StokKodu;
                    // Empty or null parts become "", so PartiKodu "P1" with no lot shows "P1-".
                    EntryParti.Text = ((liste.First().PartiKodu != null && liste.First().PartiKodu != "") == true ? liste.First().PartiKodu : "") + "-" + ((liste.First().LotNo != null && liste.First().LotNo != "") == true ? liste.First().LotNo : "");
                    Entry_Miktar.Text = liste.First().Miktar;

                    if (StokDetay != null)
                    {
                        // Unlike StokDetayGetir, no picker item is selected here; selection is
                        // left to BirimiSec, which picks the stored unit.
                        PckrBirim.Items.Clear();
                        if (StokDetay.BIRIM_1_AD != null && StokDetay.BIRIM_1_AD != "")
                        {
                            var result = PckrBirim.Items.Where(x => x == StokDetay.BIRIM_1_AD).FirstOrDefault();
                            if (result == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_1_AD);
                            }
                        }
                        if (StokDetay.BIRIM_2_AD != null && StokDetay.BIRIM_2_AD != "")
                        {
                            var result = PckrBirim.Items.Where(x => x == StokDetay.BIRIM_2_AD).FirstOrDefault();
                            if (result == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_2_AD);
                            }
                        }
                        if (StokDetay.BIRIM_3_AD != null && StokDetay.BIRIM_3_AD != "")
                        {
                            var result = PckrBirim.Items.Where(x => x == StokDetay.BIRIM_3_AD).FirstOrDefault();

                            if (result == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_3_AD);
                            }
                        }
                    }
                }
                // Runs whether or not the lookup happened, so a unit saved earlier is reselected
                // against whatever items the picker currently holds.
                BirimiSec();
            }
            catch
            {
                // On failure the mask is hidden here and execution continues below, so the barcode
                // entry is still cleared and focused.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            EntryBarkodu.Text = "";
            EntryBarkodu.Focus();
        }
        /// <summary>
        /// Selects the unit stored in the settings row when the picker contains it; an empty stored
        /// unit, an empty picker or an unknown name leaves the current selection unchanged.
        /// </summary>
        public async void BirimiSec()
        {
            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();

            //Burada sadece birim secılır
            if (ayarlar.First().Birim != null && ayarlar.First().Birim != "" && PckrBirim.Items != null && PckrBirim.Items.Count > 0)
            {
                if (PckrBirim.Items.IndexOf(ayarlar.First().Birim) > -1)
                {
                    PckrBirim.SelectedIndex = PckrBirim.Items.IndexOf(ayarlar.First().Birim);
                }
            }
        }

        /// <summary>
        /// Confirms the session is still valid for this device. With no connection it only alerts.
        /// Otherwise it fetches the user record; on any request or parse failure it returns
        /// silently. If the server's OnlineKod differs from the stored one, the user is told
        /// another device signed in and the process is killed.
        /// </summary>
        private async void Kontrol()
        {
            bool internet = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            if (!internet)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient myHttpClient = new HttpClient();
                myHttpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";

                KullaniciModel GelenVeriler;
                try
                {
                    var content = await myHttpClient.GetStringAsync(url);
                    GelenVeriler = JsonConvert.DeserializeObject<KullaniciModel>(content);
                }
                catch (Exception)
                {
                    return;
                }
                // The OnlineKod comparison is skipped when the decrypted server address equals
                // this fixed address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (GelenVeriler.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        // Killing the current process ends the app immediately after the alert is
                        // dismissed, without navigating back.
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
            }
        }
        /// <summary>
        /// With no internet access it only shows a warning. Otherwise it blanks the stored stock
        /// fields and opens the next step with the current eklenenler list. Neither the alert, the
        /// reset nor the navigation is awaited, so PlansizMalKabul3 is pushed while
        /// VeritabaniTemizle may still be saving.
        /// </summary>
        private void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                DisplayAlert("UYARI", "İntenet bağlantınızı kontrol edin!", "TAMAM");
            }
            else
            {
                VeritabaniTemizle();
                Navigation.PushAsync(new PlansizMalKabul3(eklenenler));
            }
        }
    }
}
