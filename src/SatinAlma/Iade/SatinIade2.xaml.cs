/*
 * Drives one step of a purchase-return entry screen: the user picks a stock item by code, name,
 * lot or scanned barcode, chooses a unit, enters a quantity and adds the line to a list before
 * moving on. Selections pass through the first row of the local App.Database settings table: the
 * scan handler and Gelen_Veriler write into it, and OnAppearing re-reads it. Gelen_Veriler queries
 * the server in the current StokPartiBarkod mode and fills the entries and unit picker. Picking a
 * unit fetches its price, Btn_Ekle converts the quantity with brm and builds a Siparis_Model, and
 * Btn_Tamamla hands the collected lines to SatinIade3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.QRServis;
using DranoTor.StokEkleme;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.Iade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatinIade2 : ContentPage
    {
        public StokDetay StokDetay = new StokDetay();
        /// <summary>
        /// Lookup mode shared by the list buttons, the scan handler and Gelen_Veriler; it becomes
        /// the 0/1/2 StokPartiBarkod query value and decides whether server fields are copied into
        /// the stored row.
        /// </summary>
        public StokPartiBarkod StokPartiBarkod;
        public List<VeriModel> birimDegerleri = new List<VeriModel>();
        /// <summary>
        /// Coefficient text set by brm; Btn_Ekle strips its minus sign and stores it as the line's
        /// Birim, so it stays "1" until a quantity is first converted.
        /// </summary>
        public string donenKatsayi = "1";
        /// <summary>
        /// Quantity converted to the base unit by brm and written into the added line's Miktar.
        /// </summary>
        public double birim_miktar;
        public string stok_ad = "";
        /// <summary>
        /// Unit name last chosen in the picker; Temizle resets it to empty.
        /// </summary>
        public string gelen_birim_degeri = "";
        public double listedeki_satir_sayisi_toplam_tutar;
        public string gelen_sayfa_adi = "";
        /// <summary>
        /// Unit name saved on the line; brm overwrites it with the first picker entry whenever a
        /// non-base unit is selected.
        /// </summary>
        public string brim_adi = "";
        public string vergi = "";
        public string satir_toplami = "";

        public string barkod_kod = "";
        public string trh = "";
        public SatinIade2(string gele_sayfa)
        {
            InitializeComponent();
            gelen_sayfa_adi = gele_sayfa;

            // Starting in Stok mode makes the first lookup send StokPartiBarkod=0.
            StokPartiBarkod = StokPartiBarkod.Stok;
            EntryBarkodu.Focus();
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";
            {
                BtnListele_StokKodu.Clicked += BtnListele_StokKodu_Clicked;//Stok Kodu 
                BtnListele_StokAdi.Clicked += BtnListele_StokAdi_Clicked;//Stok Adı 
                BtnListele_Parti.Clicked += BtnListele_Parti_Clicked;//Parti Kodu 
                Btn_Temizle.Clicked += Btn_Temizle_Clicked;
                Btn_Ekle.Clicked += Btn_Ekle_Clicked;
                Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;
            }
        }



        /// <summary>
        /// Switches to lot mode before opening the lot list, so the lookup run when this page
        /// reappears sends StokPartiBarkod=1.
        /// </summary>
        async private void BtnListele_Parti_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Parti;
            await Navigation.PushAsync(new Partiler(EntryParti.Text,EntryStokKodu.Text));
        }

        /// <summary>
        /// The stock-code and stock-name buttons both open the stock list in Stok mode, passing the
        /// typed text as the search value.
        /// </summary>
        private void BtnListele_StokKodu_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            Navigation.PushAsync(new Ortak.Stoklar(EntryStokKodu.Text,""));
        }
        private void BtnListele_StokAdi_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            Navigation.PushAsync(new Ortak.Stoklar(EntryStokAdi.Text,""));
        }
        /// <summary>
        /// Runs on first display and again whenever a pushed page is popped; Gelen_Veriler re-reads
        /// the stored row each time, so any values saved there by those pages appear on return.
        /// Kontrol and Gelen_Veriler are async void and not awaited, so they run side by side.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Kontrol();
            Tarih();
            EntryBarkodu.Focus();
            Gelen_Veriler();
        }
        /// <summary>
        /// Loads the current selection from the stored row, asks the server for stock details in
        /// the current mode, merges the result into the row and shows it. Any failure, including an
        /// empty settings table making First throw, is caught and only hides the loading dialog;
        /// the barcode entry is cleared and refocused in every case.
        /// </summary>
        private async void Gelen_Veriler()
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Clear);
            try
            {

                var liste = await App.Database.VerileriGetirAsync();
                // The server is queried only when the stored row already has a stock code or the
                // barcode entry has text; otherwise only the saved unit is reselected.
                if ((liste.First().StokKodu != null && liste.First().StokKodu != "") ||
                    (EntryBarkodu.Text != null && EntryBarkodu.Text != ""))
                {
                    int sayi = 0;
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Stok:
                            sayi = 0;
                            break;
                        case StokPartiBarkod.Parti:
                            sayi = 1;
                            break;
                        case StokPartiBarkod.Barkod:
                            sayi = 2;
                            break;
                    }

                    var httpClient = new HttpClient();
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // An empty lot number is sent as "0", and only the barcode is URL-escaped.
                    var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/" +
                              "?StokKodu=" + liste.First().StokKodu +
                              "&PartiKodu=" + liste.First().PartiKodu +
                              "&LotNo=" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "0") +
                              "&Barkod=" + Uri.EscapeDataString(liste.First().Barkodu ?? "") +
                              "&StokPartiBarkod=" + sayi +
                              "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                    var content_ = await httpClient.GetStringAsync(url);
                    StokDetay = JsonConvert.DeserializeObject<StokDetay>(content_);
                    var ad = await App.Database.IDileGetirAsync(liste.First().ID);
                    // Only Barkod mode copies server values into the stored row, each one only
                    // when the server returned it; Stok and Parti modes save the row back
                    // unchanged.
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Barkod:
                            if (StokDetay.PartiKodu != null)
                            {
                                ad.PartiKodu = StokDetay.PartiKodu;
                            }

                            if (StokDetay.LotNo != null)
                            {
                                ad.LotNo = StokDetay.LotNo;
                            }

                            if (StokDetay.Kodu != null)
                            {
                                ad.StokKodu = StokDetay.Kodu;
                            }

                            if (StokDetay.Adi != null)
                            {
                                ad.StokAdi = StokDetay.Adi;
                            }

                            if (StokDetay.KalanMiktar != null)
                            {
                                ad.Miktar = StokDetay.KalanMiktar.ToString();
                            }

                            if (StokDetay.BIRIM_1_AD != null)
                            {
                                ad.Birim = StokDetay.BIRIM_1_AD;
                            }

                            break;
                        case StokPartiBarkod.Stok:
                            break;
                        case StokPartiBarkod.Parti:
                            break;
                    }
                    await App.Database.KaydetAsync(ad);
                    // The row is read again after saving so the entries show the merged values;
                    // the lot entry shows lot code and lot number joined by "-", for example
                    // "P01-" when there is no lot number.
                    liste = await App.Database.VerileriGetirAsync();
                    EntryStokAdi.Text = liste.First().StokAdi;
                    EntryStokKodu.Text = liste.First().StokKodu;
                    EntryParti.Text = (liste.First().PartiKodu != null && liste.First().PartiKodu != "" ? liste.First().PartiKodu : "") +
                                      "-" +
                                      (liste.First().LotNo != null && liste.First().LotNo != ""
                                          ? liste.First().LotNo
                                          : "");
                    Entry_Miktar.Text = liste.First().Miktar;

                    if (StokDetay != null)
                    {
                        // Adds each of the up to three unit names once, skipping empty ones and
                        // names already in the picker, so repeated lookups do not duplicate
                        // entries.
                        if (StokDetay.BIRIM_1_AD != null && StokDetay.BIRIM_1_AD != "" &&
                            PckrBirim.Items.Where(x => x == StokDetay.BIRIM_1_AD)
                                .FirstOrDefault() == null)
                        {
                            PckrBirim.Items.Add(StokDetay.BIRIM_1_AD);
                        }
                        if (StokDetay.BIRIM_2_AD != null && StokDetay.BIRIM_2_AD != "" &&
                            PckrBirim.Items.Where(x => x == StokDetay.BIRIM_2_AD)
                                .FirstOrDefault() == null)
                        {
                            PckrBirim.Items.Add(StokDetay.BIRIM_2_AD);
                        }
                        if (StokDetay.BIRIM_3_AD != null && StokDetay.BIRIM_3_AD != "" &&
                            PckrBirim.Items.Where(x => x == StokDetay.BIRIM_3_AD)
                                .FirstOrDefault() == null)
                        {
                            PckrBirim.Items.Add(StokDetay.BIRIM_3_AD);
                        }
                    }
                    Gelen_Stok_Degerleri();

                }
                // Reached even when no lookup ran, so a stored unit is still selected when it is
                // among the picker items.
                BirimiSec();
            }
            catch
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            EntryBarkodu.Text = "";
            EntryBarkodu.Focus();
        }
        /// <summary>
        /// Selects the picker entry equal to the stored row's Birim; nothing changes when the
        /// picker is empty or lacks that name. Setting SelectedIndex triggers
        /// PckrBirim_SelectedIndexChanged and therefore a price request.
        /// </summary>
        public async void BirimiSec()
        {
            var liste = await App.Database.VerileriGetirAsync();
            if ((liste.First().Birim != null && liste.First().Birim != ""))
            {
                if (PckrBirim.Items != null & PckrBirim.Items.Count > 0)
                    if (PckrBirim.Items.IndexOf(liste.First().Birim.ToString()) > -1)
                        PckrBirim.SelectedIndex = PckrBirim.Items.IndexOf(liste.First().Birim.ToString());
            }
        }
        /// <summary>
        /// Without a connection it only warns. Otherwise it asks the server for the account's
        /// current OnlineKod and, unless the decrypted host equals one fixed value, ends the
        /// process after an alert when that code differs from the stored one. Request or parse
        /// failures are ignored.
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
                var Ayarlar2 = await App.Database.VerileriGetirAsync();
                var httpClient2 = new HttpClient();
                httpClient2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url2 = "http://" + Sifrele.DBTdecrypt(Ayarlar2.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Ayarlar2.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/" +
                          "?user=" + Ayarlar2.First().login_kul_adi + "&sifre=" + Ayarlar2.First().login_sifre;
                var content2 = await httpClient2.GetStringAsync(url2);
                var baslikModel = JsonConvert.DeserializeObject<KullaniciModel>(content2);

                if (Sifrele.DBTdecrypt(Ayarlar2.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (baslikModel.OnlineKod != Ayarlar2.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch
                {
                }
            }

        }
        /// <summary>
        /// VeritabaniTemizle runs before the next page is pushed with the accumulated
        /// stok_bilgileri list.
        /// </summary>
        private void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Navigation.PushAsync(new SatinIade3(stok_bilgileri));
        }
        /// <summary>
        /// Checks stock code, quantity and unit in that order and shows only the first missing one.
        /// brm must run before the line is built, because it sets birim_miktar, donenKatsayi and
        /// brim_adi; an unparsable quantity makes double.Parse throw.
        /// </summary>
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            if (EntryStokKodu.Text == "")
            {
                await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
            }
            else if (Entry_Miktar.Text == "")
            {
                await DisplayAlert("UYARI", "Lütfen Miktar Giriniz", "TAMAM");
            }
            else if (PckrBirim.SelectedIndex == -1)
            {
                await DisplayAlert("UYARI", "Birim Seçiniz", "TAMAM");
            }
            else
            {
                brm();
                var liste = await App.Database.VerileriGetirAsync();
                Tutar_toplam();
                Vergi_Top();
                Siparis_Model stok_bilgi = new Siparis_Model();
                stok_bilgi.StokAdi = EntryStokAdi.Text;
                stok_bilgi.StokKodu = EntryStokKodu.Text;
                stok_bilgi.PartiKodu = liste.First().PartiKodu;
                stok_bilgi.LotNo = liste.First().LotNo;
                stok_bilgi.BirimFiyati = Entry_Brm_Fiyat.Text;
                stok_bilgi.VergiOrani = vergi;
                // Every line gets warehouse number "1".
                stok_bilgi.DepoNumarasi = "1";
                stok_bilgi.MusteriKod = liste.First().CariKodu;
                stok_bilgi.BirimAdi = brim_adi;
                stok_bilgi.KayitTarihi = trh;
                stok_bilgi.Tarih = trh;
                // Removes the coefficient's minus sign: "-12" becomes " 12" and then "12".
                stok_bilgi.Birim = donenKatsayi.Replace('-', ' ').TrimStart();
                stok_bilgi.Miktar = birim_miktar.ToString();
                stok_bilgi.KullaniciAdi = liste.First().CariAdi;
                stok_bilgi.Tutar = liste_adet_tutar;
                stok_bilgi.listedeki_satir_sayisi_toplam_tutar = satir_toplami;
                stok_bilgileri.Add(stok_bilgi);
                // After adding, the list is redrawn, the inputs are cleared and VeritabaniTemizle
                // runs so the next item starts empty.
                yenile();
                Temizle();
                VeritabaniTemizle();
                EntryStokKodu.Focus();
            }
        }
        private void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Temizle();
        }

        /// <summary>
        /// Only the "Sil" choice removes the line. Its tax is subtracted from toplamvergi before
        /// removal: Tutar 200 with VergiOrani "18" gives 200 × 0.18 = 36. The position comes from
        /// the list view, which matches stok_bilgileri because yenile binds that list directly.
        /// </summary>
        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var silenecek = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");
            if (silenecek == "Sil")
            {
                var index = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                Siparis_Model selectedItem = e.Item as Siparis_Model;
                var liste_adet_tutar_ = selectedItem.Tutar;
                var satir_vergi_ = decimal.Parse(liste_adet_tutar_.ToString()) * (decimal.Parse(selectedItem.VergiOrani) / 100);
                toplamvergi = toplamvergi - satir_vergi_;
                stok_bilgileri.RemoveAt(index);
                yenile();
                Temizle();
            }

        }
        /// <summary>
        /// Clearing ItemsSource before assigning the same collection again makes the list view
        /// rebuild its rows after items are added or removed.
        /// </summary>
        private void yenile()
        {
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = stok_bilgileri;
        }

        /// <summary>
        /// Clears the item inputs and empties the unit picker so the next lookup fills it afresh;
        /// the lot and barcode entries are left as they are.
        /// </summary>
        private void Temizle()
        {
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";
            Entry_Brm_Fiyat.Text = "";
            gelen_birim_degeri = "";
            PckrBirim.SelectedIndex = -1;
            PckrBirim.Items.Clear();
            Entry_Miktar.Text = "";
            EntryStokKodu.Focus();
        }

        /// <summary>
        /// Switches to barcode mode, scans, stores the code in the first settings row and reruns
        /// the lookup. A null result does nothing further but leaves the mode as Barkod; a scanner
        /// exception shows an alert.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Barkod;
            try
            {
                string fiscalprintResponse = await DependencyService.Get<IQrScanningService>().ScanAsync();
                if (fiscalprintResponse != null)
                {
                    var Ayarlar = await App.Database.VerileriGetirAsync();
                    var ad = await App.Database.IDileGetirAsync(Ayarlar.First().ID);
                    ad.Barkodu = fiscalprintResponse;
                    await App.Database.KaydetAsync(ad);
                    EntryBarkodu.Text = fiscalprintResponse;
                    Barkod = fiscalprintResponse;
                    Gelen_Veriler();
                }
            }
            catch (Exception exception)
            {
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }
        /// <summary>
        /// After a yes answer, opens the new-stock page seeded with the current stock code.
        /// </summary>
        public async System.Threading.Tasks.Task StokEklemeKisim()
        {
            if (await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR"))
            {
                await Navigation.PushAsync(new StokEkle1(EntryStokKodu.Text));
            }
        }
        /// <summary>
        /// Index -1, set by Temizle, is skipped so clearing the picker does not request a price.
        /// </summary>
        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = PckrBirim.SelectedIndex;
            if (selectedIndex > -1)
            {
                gelen_birim_degeri = PckrBirim.Items[selectedIndex];
                brim_adi = PckrBirim.Items[selectedIndex];
                BirimFiyati();
            }
        }

        /// <summary>
        /// Requests the price of the current stock code in the chosen unit and shows the returned
        /// JSON string in the price entry. The URL is built outside the try, but request and parse
        /// failures are swallowed and leave the price unchanged.
        /// </summary>
        async private void BirimFiyati()
        {
            var Ayarlar = await App.Database.VerileriGetirAsync();
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            var url = "http://" + Sifrele.DBTdecrypt(Ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Ayarlar.First().Port) +
                      "/api/EkoYeni/BirimFiyatidnz/" +
                      "?code=" + EntryStokKodu.Text + "&birim=" + brim_adi + "&user=" + Ayarlar.First().login_kul_adi +
                      "&sifre=" + Ayarlar.First().login_sifre;
            try
            {
            var content_ = await httpClient.GetStringAsync(url);
            var degiskene_atilan_deger = JsonConvert.DeserializeObject<string>(content_);
            Entry_Brm_Fiyat.Text = degiskene_atilan_deger.ToString();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Converts the entered quantity according to the picker index: index 0 keeps it, and
        /// indexes 1–3 multiply it by the negated coefficient for units 2–4 from the first
        /// birimDegerleri entry, so quantity 5 with a stored coefficient of -12 yields 60. Indexes
        /// 1–3 need birimDegerleri to be non-empty, otherwise First throws.
        /// </summary>
        private void brm()
        {
            int degisken_sayisi = PckrBirim.SelectedIndex;
            if (degisken_sayisi == 0)
            {
                birim_miktar = double.Parse(Entry_Miktar.Text);
                donenKatsayi = birim_miktar.ToString();
            }
            if (degisken_sayisi == 1)
            {
                birim_miktar = double.Parse(Entry_Miktar.Text) * -birimDegerleri.First().STOKBIRIM2KATSAYI;
                donenKatsayi = birimDegerleri.First().STOKBIRIM2KATSAYI.ToString();
                brim_adi = PckrBirim.Items[0];
            }
            if (degisken_sayisi == 2)
            {
                birim_miktar = double.Parse(Entry_Miktar.Text) * -birimDegerleri.First().STOKBIRIM3KATSAYI;
                donenKatsayi = birimDegerleri.First().STOKBIRIM3KATSAYI.ToString();
                brim_adi = PckrBirim.Items[0];
            }
            if (degisken_sayisi == 3)
            {
                birim_miktar = double.Parse(Entry_Miktar.Text) * -birimDegerleri.First().STOKBIRIM4KATSAYI;
                donenKatsayi = birimDegerleri.First().STOKBIRIM4KATSAYI.ToString();
                brim_adi = PckrBirim.Items[0];
            }
        }
    }
}
