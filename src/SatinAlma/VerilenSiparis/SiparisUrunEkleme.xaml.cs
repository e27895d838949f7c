/*
 * Builds the line list of a purchase order on a Xamarin.Forms page, using customer, cost-centre,
 * salesperson, payment-plan and stock values read from the first record returned by
 * App.Database.VerileriGetirAsync. Each time the page appears it refreshes those entries and runs
 * a session check against a web API. Btn_Ekle validates the input, computes the line amount and
 * tax through Tutar_toplam and then Vergi_Top, and appends a Siparis_Model to stok_bilgileri plus
 * a CustomerPdf to customerDetails. Removing a tapped row takes the same index from both lists.
 * Completing the order clears the stored stock selection and passes both lists to SiparisSonOnay.
 */
using DranoTor.Depolar;
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Stoklar = DranoTor.Ortak.Stoklar;
using DranoTor.Enums;
using System.Linq;

namespace DranoTor.SatinAlma.VerilenSiparis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiparisUrunEkleme : ContentPage
    {
        /// <summary>
        /// Btn_Ekle compares birim_adi against this object's three unit names to pick unit number
        /// 1, 2 or 3. It starts null, so it must be assigned before a line is added.
        /// </summary>
        StokDetay StokDetay = null;
        CariDetay CariDetay = null;
        StokPartiBarkod StokPartiBarkod;
        List<DepoMiktarModel> DepoMiktarModelListesi = new List<DepoMiktarModel>();
        StokBilgisiModel StokBilgisiModel = new StokBilgisiModel();
        List<OdemePlani> OdemePlaniListesi = null;
        public String depo_adi;
        /// <summary>
        /// Kept index-aligned with stok_bilgileri: both lists get one add per line and one RemoveAt
        /// at the same index per delete.
        /// </summary>
        List<CustomerPdf> customerDetails = new List<CustomerPdf>();
        /// <summary>
        /// Holds only the amount of the last computed line, because Tutar_toplam overwrites it
        /// rather than adding to it.
        /// </summary>
        public double listedeki_satir_sayisi_toplam_tutar = 0.0;
        public List<VeriModel> birimDegerleri = new List<VeriModel>();
        public string birim_adi = "";
        /// <summary>
        /// Comes in as a tax code, and Vergi_Top replaces it in place with the percentage string
        /// that is stored on the line.
        /// </summary>
        public string vergi = "";
        public string satir_toplami = "";
        public string trh = "";
        string fatura_tip = "a";

        public SiparisUrunEkleme()
        {
            InitializeComponent();

            Entry_kodu.Focus();
            stok_bilgileri.Clear();
            Temizle();
            Btn_temizle.Clicked += Btn_temizle_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Stok_Sec.Clicked += Btn_Stok_Sec_Clicked;
            BtnSiparis_Tamamla.Clicked += BtnSiparis_Tamamla_Clicked;
            BtnListele_CariAdi.Clicked += BtnListele_CariAdi_Clicked;
            BtnListele_Plasiyer.Clicked += BtnListele_Plasiyer_Clicked;
            BtnListele_SrmMerkezi.Clicked += BtnListele_SrmMerkezi_Clicked;
            BtnListele_OdemePlani.Clicked += BtnListele_OdemePlani_Clicked;
            // Passes an empty key, so the icon is set from the current quick-access list. The tap
            // handler passes this page's key instead.
            SetHizliErisim("");
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, System.EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_SATINALMA_VerilenSiparis.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The icon shows DOLU when the list returned for the first modal page contains this
            // page's key, otherwise BOS. ClassId mirrors the same state.
            if ((await ((Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault()) as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_SATINALMA_VerilenSiparis.ToString()).FirstOrDefault() != null)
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
        private void BtnListele_OdemePlani_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new OdmP());
        }
        private void BtnListele_SrmMerkezi_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SorM(EntrySrmMerkezi.Text));
        }

        private void BtnListele_Plasiyer_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Personeller());
        }
        private void BtnListele_CariAdi_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Ortak.Cariler(EntryCariAdi.Text));
        }
        /// <summary>
        /// Runs again whenever the page returns to view, for example after a picker page is popped,
        /// so the entries are reloaded from the stored record. The async void helpers start without
        /// being awaited and may finish in any order.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Kontrol();
            Gelen_Veriler();
            Entry_kodu.Focus();
            PckrBirim.Items.Clear();
            Gelen_Stok_Degerleri();
        }
        private async void Gelen_Stok_Degerleri()
        {
            // Rebinds the list first, so the rows show even if reading the stored record fails
            // below.
            Liste_stoklar.ItemsSource = stok_bilgileri;
            try
            {
                PckrBirim.Items.Clear();
                List<Ayar> Ayarlisttemp = await App.Database.VerileriGetirAsync();

                // On an empty record list FirstOrDefault gives null, and the resulting exception
                // is swallowed by the empty catch, leaving the entries as they were.
                string Birim = Ayarlisttemp.FirstOrDefault().BirimFiyati;
                EntryStokAdi.Text = (Ayarlisttemp.FirstOrDefault().StokAdi != null ? Ayarlisttemp.FirstOrDefault().StokAdi : "").ToString();
                // Clearing Barkod and PartiKodu while setting StokKodu makes the detail lookup go
                // by stock code. The barcode handler does the reverse.
                Barkod = null;
                PartiKodu = null;
                StokKodu = (Ayarlisttemp.FirstOrDefault().StokKodu != null ? Ayarlisttemp.FirstOrDefault().StokKodu : "").ToString();
                StokDetayGetir(StokPartiBarkod.Stok);
            }
            catch { }
        }
        private async void Gelen_Veriler()
        {
            try
            {
                List<Ayar> Ayarlisttemp = await App.Database.VerileriGetirAsync();
                // First throws on an empty record list, and the catch below silently ignores it.
                EntryCariAdi.Text = Ayarlisttemp.First().CariAdi;
                EntryPlasiyer.Text = Ayarlisttemp.First().TemsilciAdi;
                EntrySrmMerkezi.Text = Ayarlisttemp.First().SorM_Adi;
                // Assigned after TemsilciAdi, so Personel_Adi is what the salesperson entry shows.
                EntryPlasiyer.Text = Ayarlisttemp.First().Personel_Adi;
                EntryOdemePlani.Text = Ayarlisttemp.First().OdemePlaniKodu == null ? "" : Ayarlisttemp.First().OdemePlaniKodu;
                StokDetayGetir(StokPartiBarkod.Stok);
            }
            catch { }
        }
        private async void Kontrol()
        {
            // When the device is offline, only an alert is shown and the session check is skipped.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The host and port are stored encrypted and decrypted here. The stored login name
                // and password go into the query string.
                var yolu = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                string json;
                try
                {
                    json = await client.GetStringAsync(yolu);
                }
                catch (Exception)
                {
                    // Any request failure ends the check silently, so the session is not verified.
                    return;
                }
                KullaniciModel kullaniciModel = JsonConvert.DeserializeObject<KullaniciModel>(json);

                // The check is skipped when the decrypted host equals one fixed address. Otherwise
                // an OnlineKod from the server that differs from the stored one means another
                // device logged in, and the process is ended after the alert.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && kullaniciModel.OnlineKod != liste.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();

                }
            }
        }
        private async void Btn_Stok_Sec_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Stoklar(EntryStokAdi.Text, ""));
        }
        private void Tutar_toplam()
        {
            try
            {
                // A null price counts as "0". Both values are parsed with the current culture, the
                // same culture used by the TryParse checks in Btn_Ekle.
                var liste_adet_fiyat = System.Convert.ToDouble((Entry_Brm_Fiyat.Text == null ? "0" : Entry_Brm_Fiyat.Text).Trim());
                var miktar = System.Convert.ToDouble(Entry_Miktar.Text.Trim());
                // Example: price "12.5" and quantity "4" give 50, which the "N" format turns into
                // "50.00" under a culture that uses a dot as the decimal separator. A parse
                // failure is swallowed and leaves the previous values in place.
                liste_adet_tutar = liste_adet_fiyat * double.Parse(Entry_Miktar.Text);
                listedeki_satir_sayisi_toplam_tutar = liste_adet_tutar;
                satir_toplami = string.Format("{0:N}", listedeki_satir_sayisi_toplam_tutar);
            }
            catch { }
        }
        private void Vergi_Top()
        {
            // Tax code mapping: "1" becomes 0, "2" becomes 1, "3" becomes 8 and "4" becomes 18
            // percent. Any other value, including an empty string, becomes 26.
            vergi = vergi == "1" ? "0" : vergi == "2" ? "1" : vergi == "3" ? "8" : vergi == "4" ? "18" : "26";
            var total1 = liste_adet_tutar;
            var total2 = double.Parse(vergi.ToString());
            // Example: a line amount of 50 at rate 18 gives 9, which is added to toplamvergi. The
            // row delete handler subtracts the same amount.
            double total = (total1 * total2 / 100);
            liste_satir_vergi = decimal.Parse(total.ToString());

            toplamvergi = toplamvergi + liste_satir_vergi;

        }

        private async void BtnSiparis_Tamamla_Clicked(object sender, EventArgs e)
        {
            // Requires at least one line and non-empty customer, cost-centre, payment-plan and
            // salesperson entries.
            if (stok_bilgileri.Count != 0 && EntryCariAdi.Text != "" && EntryCariAdi.Text != null && EntrySrmMerkezi.Text != "" && EntrySrmMerkezi.Text != null && EntryOdemePlani.Text != "" && EntryOdemePlani.Text != null && EntryPlasiyer.Text != "" && EntryPlasiyer.Text != null)
            {


                var liste1 = await App.Database.VerileriGetirAsync();
                var cek = await App.Database.IDileGetirAsync(liste1.First().ID);
                // Blanks the stock fields of the stored record and saves it before navigating, so
                // the next visit does not preload the last stock.
                cek.StokAdi = "";
                cek.StokKodu = "";
                cek.Birim = "";
                cek.BirimFiyati = "";
                await App.Database.KaydetAsync(cek);
                await Navigation.PushAsync(new SiparisSonOnay(stok_bilgileri, customerDetails));
            }
            else
            {
                await DisplayAlert("UYARI", "Tüm Alanları Giriniz!", "OK");

            }

        }
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            var liste1 = await App.Database.VerileriGetirAsync();
            // Whether a stock is chosen is judged from the stored record, not from the stock entry
            // on screen.
            if (liste1.First().StokKodu == "" || liste1.First().StokKodu == null)
            {
                await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
            }
            else
            {
                if (Entry_Miktar.Text == "")
                {
                    await DisplayAlert("UYARI", "Lütfen Miktar Giriniz", "TAMAM");
                }
                else if (PckrBirim.SelectedIndex == -1)
                {
                    await DisplayAlert("UYARI", "Birim Seçiniz", "TAMAM");
                }
                else if (!double.TryParse(Entry_Miktar.Text, out _) || !double.TryParse(Entry_Brm_Fiyat.Text == null ? "0" : Entry_Brm_Fiyat.Text, out _))
                {
                    await DisplayAlert("UYARI", "Lütfen Geçerli Miktar ve Fiyat Giriniz", "TAMAM");
                }
                else
                {
                    // The order matters: Tutar_toplam sets liste_adet_tutar, which Vergi_Top then
                    // reads.
                    Tutar_toplam();
                    Vergi_Top();

                    Siparis_Model cl = new Siparis_Model();
                    cl.StokAdi = EntryStokAdi.Text;
                    cl.StokKodu = liste1.First().StokKodu;
                    cl.BirimFiyati = Entry_Brm_Fiyat.Text;
                    cl.VergiOrani = vergi;
                    // The warehouse number is fixed at "1" for every line.
                    cl.DepoNumarasi = "1";
                    cl.MusteriKod = liste1.First().CariKodu;
                    cl.KayitTarihi = trh;
                    cl.Tarih = trh;
                    cl.BirimAdi = birim_adi;

                    // If birim_adi matches none of the three unit names, cl.Birim stays unset.
                    if (birim_adi == StokDetay.BIRIM_1_AD)
                    {
                        cl.Birim = "1";
                    }
                    else if (birim_adi == StokDetay.BIRIM_2_AD)
                    {
                        cl.Birim = "2";
                    }
                    else if (birim_adi == StokDetay.BIRIM_3_AD)
                    {
                        cl.Birim = "3";
                    }
                    cl.Miktar = Entry_Miktar.Text;
                    // KullaniciAdi receives the stored customer name.
                    cl.KullaniciAdi = liste1.First().CariAdi;
                    cl.Tutar = liste_adet_tutar;
                    cl.listedeki_satir_sayisi_toplam_tutar = satir_toplami;
                    stok_bilgileri.Add(cl);
                    CustomerPdf customerPdf = new CustomerPdf();
                    customerPdf.StokAdi = EntryStokAdi.Text;
                    customerPdf.Miktar = Entry_Miktar.Text;
                    customerPdf.Tutar = satir_toplami;
                    customerDetails.Add(customerPdf);
                    // Rebinds the list so the new row appears, then clears the input fields for
                    // the next line.
                    yenile();
                    Temizle();
                }
            }
        }

        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }
        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var action = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");
            // Only the "Sil" choice deletes. "Silme" and "Kapat" both leave the list unchanged.
            if (action == "Sil")
            {
                int selectedCellObject = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                Siparis_Model model = (e.Item as Siparis_Model);
                double liste_adet_tutar1 = model.Tutar;
                // Recomputes the line tax from the stored amount and the percentage saved in
                // VergiOrani. For example, 50 × 18 / 100 = 9, which is taken back out of
                // toplamvergi.
                var liste_satir_vergi1 = decimal.Parse(liste_adet_tutar1.ToString()) * (decimal.Parse(model.VergiOrani) / 100);

                toplamvergi = toplamvergi - liste_satir_vergi1;

                // The same index is used for both lists, which keeps them aligned with each other.
                stok_bilgileri.RemoveAt(selectedCellObject);
                customerDetails.RemoveAt(selectedCellObject);
                yenile();
                Temizle();
            }
        }
        private void Temizle()
        {
            Entry_kodu.Text = "";
            // The price is reset to "0", not left empty. The unit picker is emptied and loses its
            // selection, so a unit must be chosen again before the next add.
            Entry_Brm_Fiyat.Text = "0";
            PckrBirim.SelectedIndex = -1;
            PckrBirim.Items.Clear();
            Entry_Miktar.Text = "";
            EntryStokAdi.Text = "";
            Entry_kodu.Focus();

        }
        private void yenile()
        {
            // Setting the source to null before reassigning the same list makes the ListView
            // rebuild its rows.
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = stok_bilgileri;
        }
        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                string okunanBarkod = await DependencyService.Get<DranoTor.QRServis.IQrScanningService>().ScanAsync();
                // A null result leaves the current selection unchanged. Otherwise the barcode is
                // set and the stock and lot codes are cleared, so the lookup goes by barcode.
                if (okunanBarkod != null)
                {
                    Barkod = okunanBarkod;
                    StokKodu = null;
                    PartiKodu = null;
                    StokDetayGetir(StokPartiBarkod.Barkod);
                }
            }
            catch (Exception ex)
            {
                // Any failure of the scanner service or of the lookup shows the same "not read"
                // alert.
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }
    }
}
