/*
 * Lets the user pick a stock item for an unplanned sale, looks up its details from a remote HTTP
 * API, fills the stock, lot, quantity and unit fields, and passes the collected order lines to the
 * next page. Connection settings, credentials and the current stock, lot and barcode selection
 * come from the first record returned by App.Database.VerileriGetirAsync. The StokPartiBarkod
 * field records how the item was chosen and is sent to the API as 0, 1 or 2. On each appearance
 * the page checks the session, then Gelen_Veriler queries the API, writes barcode-derived values
 * back to the stored record, reloads that record and selects its stored unit. Completing the page
 * clears the selection fields of that record and opens PlansizSatis3 with eklenenler.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.PlansizSatis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlansizSatis2 : ContentPage
    {
        /// <summary>
        /// Selection mode. The constructor sets it to Stok, and BtnListele_Parti_Clicked switches
        /// it to Parti, so the next lookup after returning to the page runs in lot mode.
        /// </summary>
        public StokPartiBarkod StokPartiBarkod;
        /// <summary>
        /// Latest item details from the API. Gelen_Veriler and StokDetayGetir replace it, and the
        /// unit picker is rebuilt from its BIRIM_1_AD to BIRIM_3_AD values.
        /// </summary>
        public StokDetay StokDetay = new StokDetay();
        public List<VeriModel> birimDegerleri = new List<VeriModel>();
        /// <summary>
        /// Order lines read from local storage by VeriKontrolu and handed to PlansizSatis3 when the
        /// sale is completed.
        /// </summary>
        public List<Siparis_Model> eklenenler = new List<Siparis_Model>();
        public string birim_adi = "";
        public string depo_adi;
        /// <summary>
        /// Retail tax of the current item as text, set from StokDetay.PerakendeVergi after each
        /// successful lookup.
        /// </summary>
        public string vergi = "";
        public double listedeki_satir_sayisi_toplam_tutar;
        public string satir_toplami = "";
        public string trh = "";

        /// <summary>
        /// Starts in stock mode and wires the button handlers here so each is attached once. It
        /// then starts loading the stored order lines without awaiting, so eklenenler can still be
        /// the empty initial list right after construction.
        /// </summary>
        public PlansizSatis2(string gele_sayfa, string _ParaBirimi)
        {
            InitializeComponent();

            StokPartiBarkod = StokPartiBarkod.Stok;


            EntryBarkodu.Focus();
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";



            Btn_temizle.Clicked += Btn_temizle_Clicked;
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            BtnListele_StokKodu.Clicked += BtnListele_StokKodu_Clicked;
            BtnListele_StokAdi.Clicked += BtnListele_StokAdi_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;

            BtnListele_Parti.Clicked += BtnListele_Parti_Clicked;

            VeriKontrolu();
        }


        /// <summary>
        /// Lot mode is set before the lot list opens, so when that page is popped, OnAppearing runs
        /// Gelen_Veriler and sends StokPartiBarkod=1. Partiler receives the current lot text and
        /// stock code.
        /// </summary>
        private async void BtnListele_Parti_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Parti;

            await Navigation.PushAsync(new Partiler(EntryParti.Text, EntryStokKodu.Text));
        }
        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();

        }
        /// <summary>
        /// Blanks the customer, stock, barcode, unit, price, lot and quantity fields of the first
        /// stored record and saves it, then clears the entries. The next lookup therefore starts
        /// with no selection. First() needs at least one stored record.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            var veri1 = await App.Database.VerileriGetirAsync();
            // Re-reads the same record by its ID and edits the returned object before saving it
            // back.
            var eklenenID = await App.Database.IDileGetirAsync(veri1.First().ID); //seçili olarak eklenen olan datanın id değeri

            eklenenID.CariAdi = "";
            eklenenID.CariKodu = "";
            eklenenID.CariBakiye = "";
            eklenenID.CariTelefon = "";
            eklenenID.StokAdi = "";
            eklenenID.StokKodu = "";
            eklenenID.Barkodu = "";
            eklenenID.Birim = "";
            eklenenID.BirimFiyati = "";
            eklenenID.PartiKodu = "";
            eklenenID.LotNo = "";
            eklenenID.Miktar = "";
            eklenenID.Birim = "";
            await App.Database.KaydetAsync(eklenenID);
           EntryStokAdi.Text = "";
           EntryStokKodu.Text = "";
            EntryBarkodu.Text = "";
            EntryParti.Text = "";
            Entry_Miktar.Text = "";
            EntryBarkodu.Focus();
        }
        /// <summary>
        /// Replaces eklenenler only when storage returns at least one row. Otherwise the list from
        /// the field initializer is kept.
        /// </summary>
        private async void VeriKontrolu()
        {
            var veri = await App.Database.IslemStoklariniGetir();
            if (veri.Count() > 0)
            {
                eklenenler = veri.ToList();
            }
        }
        /// <summary>
        /// Kontrol and Gelen_Veriler are async void and are not awaited, so the session check and
        /// the stock lookup run at the same time. If Kontrol finds a session mismatch, it can end
        /// the process while the lookup is still running.
        /// </summary>
        protected override void OnAppearing()
        {
            
            base.OnAppearing();
            Kontrol();
            EntryBarkodu.Focus();
            Gelen_Veriler();
        }
        /// <summary>
        /// Copies the stored stock name and code into the entries, clears Barkod and PartiKodu, and
        /// asks StokDetayGetir to look up the item by stock code. Any exception from reading the
        /// stored record is caught and ignored.
        /// </summary>
        private async void Gelen_Stok_Degerleri()
        {
            Liste_stoklar.ItemsSource = stok_bilgileri;
            try
            {
                PckrBirim.Items.Clear();

                var veri = await App.Database.VerileriGetirAsync();
                var fiyat = veri.FirstOrDefault().BirimFiyati;
                EntryStokAdi.Text = (veri.FirstOrDefault().StokAdi ?? "").ToString();
                EntryStokKodu.Text = (veri.FirstOrDefault().StokKodu ?? "").ToString();

                Barkod = null;
                PartiKodu = null;
                StokKodu = (veri.FirstOrDefault().StokKodu ?? "").ToString();
                StokDetayGetir();
            }
            catch
            {

            }

        }
        /// <summary>
        /// Builds the query from the page's StokKodu, PartiKodu and Barkod members. Host, port,
        /// LotNo and credentials come from the first stored record. Unlike Gelen_Veriler, it does
        /// not write the response back to storage.
        /// </summary>
        public async void StokDetayGetir()
        {
            var veri1 = await App.Database.VerileriGetirAsync();
            // Mode is mapped to Stok 0, Parti 1 and Barkod 2. Any other value leaves 0.
            int StokPartiBarkodInt = 0;
            switch (StokPartiBarkod)
            {
                case StokPartiBarkod.Stok:
                    StokPartiBarkodInt = 0;
                    break;
                case StokPartiBarkod.Parti:
                    StokPartiBarkodInt = 1;
                    break;
                case StokPartiBarkod.Barkod:
                    StokPartiBarkodInt = 2;
                    break;
            }
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted and are decrypted with Sifrele.DBTdecrypt. A
                // null or empty stored LotNo is sent as "0".
                string url =
                    "http://" + Sifrele.DBTdecrypt(veri1.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(veri1.First().Port) 
                    + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu=" + StokKodu + "&PartiKodu=" + PartiKodu
                    + "&LotNo=" + ((veri1.First().LotNo != null && veri1.First().LotNo != "" ? veri1.First().LotNo : "0")) + "&Barkod="
                    + Barkod + "&StokPartiBarkod=" + StokPartiBarkodInt
                    +"&user=" + veri1.First().login_kul_adi
                    + "&sifre=" + veri1.First().login_sifre;
                string var2 = await client.GetStringAsync(url);
                StokDetay = JsonConvert.DeserializeObject<StokDetay>(var2);
                if (StokDetay != null)
                {
                    vergi = StokDetay.PerakendeVergi.ToString();
                    #region MIKTAR DOLDURMA
                    // A positive remaining quantity is shown with the N format. For example,
                    // 1234.5 becomes "1,234.50" under an English culture. Otherwise the quantity
                    // entry gets focus so the user can type a value.
                    if (StokDetay.KalanMiktar > 0)
                    {
                        Entry_Miktar.Text = string.Format("{0:N}", StokDetay.KalanMiktar);
                    }
                    else
                    {
                        Entry_Miktar.Focus();
                    }
                    #endregion
                    EntryBarkodu.Text = "";
                    // Lot text is PartiKodu and LotNo joined by a dash. When both are null, the
                    // result is "-".
                    EntryParti.Text = StokDetay.PartiKodu + "-" + StokDetay.LotNo;
                    EntryStokAdi.Text = StokDetay.Adi;
                    EntryStokKodu.Text = StokDetay.Kodu;

                    // Rebuilds the picker from up to three unit names, skipping blank names and
                    // duplicates. For example, units "AD", "KG", "AD" give two items.
                    PckrBirim.Items.Clear();
                    if (StokDetay.BIRIM_1_AD != null && StokDetay.BIRIM_1_AD != "")
                    {
                        if (PckrBirim.Items.Where(x => x == StokDetay.BIRIM_1_AD).FirstOrDefault() == null)
                        {
                            PckrBirim.Items.Add(StokDetay.BIRIM_1_AD);
                        }
                    }
                    if (StokDetay.BIRIM_2_AD != null && StokDetay.BIRIM_2_AD != "")
                    {
                        if (PckrBirim.Items.Where(x => x == StokDetay.BIRIM_2_AD).FirstOrDefault() == null)
                        {
                            PckrBirim.Items.Add(StokDetay.BIRIM_2_AD);
                        }
                    }
                    if (StokDetay.BIRIM_3_AD != null && StokDetay.BIRIM_3_AD != "")
                    {
                        if (PckrBirim.Items.Where(x => x == StokDetay.BIRIM_3_AD).FirstOrDefault() == null)
                        {
                            PckrBirim.Items.Add(StokDetay.BIRIM_3_AD);
                        }
                    }
                    // Selects the preferred unit SecilenBirimAdi when it is in the list. When it
                    // is null or not listed, the first unit is selected.
                    if (PckrBirim.Items.Count > 0)
                    {
                        if (StokDetay.SecilenBirimAdi != null)
                        {
                            if (PckrBirim.Items.Where(x => x == StokDetay.SecilenBirimAdi).FirstOrDefault() != null)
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
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Runs the main lookup only when the stored record has a stock code or the barcode entry
        /// has text. In barcode mode, non-null response values overwrite the stored lot, lot
        /// number, stock code, name, quantity and unit. In stock and lot modes the record is saved
        /// unchanged. The record is then re-read to fill the entries.
        /// </summary>
        private async void Gelen_Veriler()
        {
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Black);
            try
            {

                var liste = await App.Database.VerileriGetirAsync();
                // && binds tighter than ||, so this reads as "stored stock code is non-empty" or
                // "barcode entry is non-empty".
                if (liste.First().StokKodu != null && liste.First().StokKodu != "" || EntryBarkodu.Text != null && EntryBarkodu.Text != "")
                {

                    int StokPartiBarkodInt = 0;
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Stok:
                            StokPartiBarkodInt = 0;
                            break;
                        case StokPartiBarkod.Parti:
                            StokPartiBarkodInt = 1;
                            break;
                        case StokPartiBarkod.Barkod:
                            StokPartiBarkodInt = 2;
                            break;
                    }
                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    string url =
                        "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port)
                        + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu=" + liste.First().StokKodu
                        + "&PartiKodu=" + liste.First().PartiKodu
                        + "&LotNo=" + ((liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "0"))
                        + "&Barkod=" + Uri.EscapeDataString(liste.First().Barkodu ?? "")
                        + "&StokPartiBarkod=" + StokPartiBarkodInt
                        + "&user=" + liste.First().login_kul_adi
                        + "&sifre=" + liste.First().login_sifre;
                    string var = await client.GetStringAsync(url);
                    StokDetay = JsonConvert.DeserializeObject<StokDetay>(var);
                    vergi = StokDetay.PerakendeVergi.ToString();


                    var veri1 = await App.Database.IDileGetirAsync(liste.First().ID);
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Barkod:
                            if (StokDetay.PartiKodu != null)
                            {
                                veri1.PartiKodu = StokDetay.PartiKodu;
                            }
                            if (StokDetay.LotNo != null)
                            {
                                veri1.LotNo = StokDetay.LotNo;
                            }
                            if (StokDetay.Kodu != null)
                            {
                                veri1.StokKodu = StokDetay.Kodu;
                            }
                            if (StokDetay.Adi != null)
                            {
                                veri1.StokAdi = StokDetay.Adi;
                            }
                            if (StokDetay.KalanMiktar != null)
                            {
                                veri1.Miktar = StokDetay.KalanMiktar.ToString();
                            }
                            if (StokDetay.BIRIM_1_AD != null)
                            {
                                // The first unit name becomes the stored unit, which BirimiSec
                                // later selects in the picker.
                                veri1.Birim = StokDetay.BIRIM_1_AD;
                            }
                            break;
                        case StokPartiBarkod.Stok:
                            break;
                        case StokPartiBarkod.Parti:
                            break;
                    }
                    await App.Database.KaydetAsync(veri1);
                    // The record is re-read after saving so the entries show the merged values.
                    liste = await App.Database.VerileriGetirAsync();
                    EntryStokAdi.Text = liste.First().StokAdi;
                    EntryStokKodu.Text = liste.First().StokKodu;
                    // Missing parts become empty strings around the dash. For example, lot "P1"
                    // with no lot number shows "P1-".
                    EntryParti.Text = (liste.First().PartiKodu != null && liste.First().PartiKodu != ""
                       ? liste.First().PartiKodu : "")
                       + "-" + (liste.First().LotNo != null && liste.First().LotNo != ""
                       ? liste.First().LotNo : "");
                    // Quantity is shown as the stored text, without the N formatting used in
                    // StokDetayGetir.
                    Entry_Miktar.Text = liste.First().Miktar;

                    // Same picker rebuild as in StokDetayGetir, but no unit is selected here.
                    // BirimiSec does that from the stored record.
                    if (StokDetay != null)
                    {
                        PckrBirim.Items.Clear();
                        if (StokDetay.BIRIM_1_AD != null && StokDetay.BIRIM_1_AD != "")
                        {
                            if (PckrBirim.Items.Where(x => x == StokDetay.BIRIM_1_AD).FirstOrDefault() == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_1_AD);
                            }
                        }
                        if (StokDetay.BIRIM_2_AD != null && StokDetay.BIRIM_2_AD != "")
                        {
                            if (PckrBirim.Items.Where(x => x == StokDetay.BIRIM_2_AD).FirstOrDefault() == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_2_AD);
                            }
                        }
                        if (StokDetay.BIRIM_3_AD != null && StokDetay.BIRIM_3_AD != "")
                        {
                            if (PckrBirim.Items.Where(x => x == StokDetay.BIRIM_3_AD).FirstOrDefault() == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_3_AD);
                            }
                        }
                    }
                }

                // Also runs when the lookup was skipped. In that case it selects from whatever
                // items the picker already holds.
                BirimiSec();
            }
            catch
            {
                // Hides the loading dialog on failure. The call after the try block runs in both
                // paths, so the dialog is closed either way.
                UserDialogs.Instance.HideLoading();
            }
            UserDialogs.Instance.HideLoading();
            // Clears the barcode entry and gives it focus so the next scan starts from an empty
            // field.
            EntryBarkodu.Text = "";
            EntryBarkodu.Focus();


        }
        /// <summary>
        /// Selects the stored unit only when it is non-empty and present among the picker items.
        /// Otherwise the current selection is left as is.
        /// </summary>
        public async void BirimiSec()
        {
            var veri = await App.Database.VerileriGetirAsync();
            if (veri.First().Birim != null && veri.First().Birim != ""
                && PckrBirim.Items != null && PckrBirim.Items.Count > 0
                && PckrBirim.Items.IndexOf(veri.First().Birim) > -1)
            {
                PckrBirim.SelectedIndex = PckrBirim.Items.IndexOf(veri.First().Birim);
            }
        }
        #region BAĞLANTI KONTROLÜ
        /// <summary>
        /// Session check. It compares the server's OnlineKod for this user with the stored one. A
        /// mismatch shows a warning and ends the process. Errors from storage, the request or
        /// parsing are ignored.
        /// </summary>
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url =
                    "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port)
                    + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi
                    + "&sifre=" + liste.First().login_sifre;
                string var2 = await client.GetStringAsync(url);
                var kullanicilar = JsonConvert.DeserializeObject<KullaniciModel>(var2);
                // The single-device check is skipped when the decrypted host equals one fixed
                // address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (kullanicilar.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion
        /// <summary>
        /// Requires internet access as reported by Xamarin.Essentials, and the alert is not
        /// awaited. VeritabaniTemizle is also not awaited, so PlansizSatis3 can be pushed before
        /// the stored record has been cleared.
        /// </summary>
        private void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                DisplayAlert("UYARI", "İntenet bağlantınızı kontrol edin!", "TAMAM");
                return;
            }
            VeritabaniTemizle();

            Navigation.PushAsync(new PlansizSatis3(eklenenler));
        }
    }
}
