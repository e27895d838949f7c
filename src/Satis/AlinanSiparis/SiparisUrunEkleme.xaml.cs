/*
 * Builds an order on a Xamarin.Forms page from header fields (EntryCariAdi, EntryPlasiyer,
 * EntrySrmMerkezi, EntryOdemePlani) and a selected stock, whose values are read back from the
 * first record of App.Database. Each validated line is priced, taxed and appended to
 * stok_bilgileri, with a matching entry at the same index in customerDetails, and both lists are
 * handed to SiparisSonOnay. Every time the page appears it checks the session against a remote API
 * and reloads the header fields and stock name from the stored record. Tutar_toplam must run
 * before Vergi_Top because the tax is computed from the line amount the first one leaves behind.
 */
using Plugin.Connectivity;
using Syncfusion.XForms.Buttons;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using DranoTor.Depolar;
using DranoTor.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Ortak;
using DranoTor.QRServis;

namespace DranoTor.Satis.AlinanSiparis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiparisUrunEkleme : ContentPage
    {
        /// <summary>
        /// Must be non-null before Btn_Ekle accepts a line; its three unit names decide the unit
        /// number written to each line, and it also supplies the line's barcode.
        /// </summary>
        private StokDetay StokDetay;
        private CariDetay CariDetay;
        private StokPartiBarkod StokPartiBarkod;
        private List<OdemePlani> OdemePlaniListesi;
        private List<DepoMiktarModel> DepoMiktarModelListesi = new List<DepoMiktarModel>();
        StokBilgisiModel StokBilgisiModel = new StokBilgisiModel();
        /// <summary>
        /// Kept index-aligned with stok_bilgileri, because each add appends to both lists and each
        /// delete removes the same index from both.
        /// </summary>
        List<CustomerPdf> customerDetails = new List<CustomerPdf>();
        public string depo_adi;
        public double listedeki_satir_sayisi_toplam_tutar;
        public List<VeriModel> birimDegerleri = new List<VeriModel>();
        public string birim_adi = "";
        public string vergi = "";
        public string satir_toplami = "";
        /// <summary>
        /// Formatted once in the constructor as yyyy-MM-dd and used as both KayitTarihi and Tarih
        /// of every line, so a page left open past midnight still stamps the earlier day.
        /// </summary>
        public string trh = "";
        public SiparisUrunEkleme()
        {
            // Sets a static value shared outside this page before anything else runs.
            SatisCariBilgi.fatura_tip = "v";
            trh = DateTime.Now.ToString("yyyy-MM-dd");
            InitializeComponent();
            Entry_kodu.Focus();
            // Clearing the line list here means every newly constructed page starts with no order
            // lines.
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
            // Called with an empty argument on construction; the icon state comes only from
            // whether the returned names include this page's name.
            SetHizliErisim("");
        }

        /// <summary>
        /// Passes this page's own name instead of the empty string used at construction; the icon
        /// is then refreshed from the returned list.
        /// </summary>
        async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim((SAYFALAR.MOBIL_SATIS_AlinanSiparis.ToString()));
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Assumes the first modal page is a MasterDetail; any other page, or an empty modal
            // stack, makes the `as` cast null and the call throws.
            var navigasyon = (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR);
            // Searches the awaited name list for this page's name; FirstOrDefault gives null when
            // it is absent, which selects the empty icon.
            string prm = (await navigasyon).Where(x => x == SAYFALAR.MOBIL_SATIS_AlinanSiparis.ToString()).FirstOrDefault();
            if (prm != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId mirrors the icon so other code can read the state without comparing
                // image sources.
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
            // The current text of EntrySrmMerkezi is passed to the pushed page, as EntryCariAdi's
            // text is for Cariler.
            Navigation.PushAsync(new SorM(EntrySrmMerkezi.Text));
        }

        private void BtnListele_Plasiyer_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Personeller());
        }


        private void BtnListele_CariAdi_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Cariler(EntryCariAdi.Text));
        }

        /// <summary>
        /// Runs on first display and again on each return from a pushed lookup page, so the header
        /// fields are refreshed from whatever the stored record holds at that moment.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

           
            // Kontrol, Gelen_Veriler and Gelen_Stok_Degerleri are async void, so each runs only up
            // to its first await here and the three then finish in no fixed order.
            Kontrol();
            Gelen_Veriler();
            Entry_kodu.Focus();
            PckrBirim.Items.Clear();
            Gelen_Stok_Degerleri();
            decimal c = new decimal(0);
            // With no lines the running tax is forced back to zero; otherwise the existing total
            // is kept across reappearances.
            if (stok_bilgileri.Count == 0)
                toplamvergi = c;
        }

        /// <summary>
        /// Rebinds the list view, shows the stored stock name and reloads stock details for it. An
        /// empty record list makes FirstOrDefault return null; the resulting exception is swallowed
        /// by the bare catch and the remaining fields are left unchanged.
        /// </summary>
        private async void Gelen_Stok_Degerleri()
        {
            Liste_stoklar.ItemsSource = stok_bilgileri;
            try
            {
                PckrBirim.Items.Clear();
                var liste = await App.Database.VerileriGetirAsync();
                var birim_tipi = liste.FirstOrDefault().BirimFiyati;
                EntryStokAdi.Text = (liste.FirstOrDefault().StokAdi ?? "").ToString();
                StokDetayGetir(StokPartiBarkod.Stok);
            }
            catch
            {
                return;
            }
        }
        /// <summary>
        /// Copies the header values from the first stored record into the entries. First() throws
        /// on an empty table, and that exception is swallowed, leaving the entries as they were.
        /// </summary>
        private async void Gelen_Veriler()
        {
            try
            {
                var liste = await App.Database.VerileriGetirAsync();
                EntryCariAdi.Text = liste.First().CariAdi;
                EntryPlasiyer.Text = liste.First().TemsilciAdi;
                EntrySrmMerkezi.Text = liste.First().SorM_Adi;
                // EntryPlasiyer is assigned twice, so it ends up holding Personel_Adi rather than
                // TemsilciAdi.
                EntryPlasiyer.Text = liste.First().Personel_Adi;
                // A null payment plan code becomes "" so the empty-field checks in Btn_Ekle and
                // BtnSiparis_Tamamla treat it as unselected.
                EntryOdemePlani.Text = liste.First().OdemePlaniKodu ?? "";
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// With no connection it only alerts. Otherwise it asks the API for the account's data and
        /// compares OnlineKod with the stored one; a mismatch ends the process unless the decrypted
        /// host equals the one fixed address exempted below.
        /// </summary>
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                var list = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted and decrypted per request; the user name and
                // password travel unencoded in the query string.
                var Path = ("http://" + Sifrele.DBTdecrypt(list.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(list.First().Port)
                 + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + list.First().login_kul_adi + "&sifre=" + list.First().login_sifre);
                KullaniciModel kul;
                try
                {
                    kul = JsonConvert.DeserializeObject<KullaniciModel>(await client.GetStringAsync(Path));
                }
                catch (Exception)
                {
                    // Any network or JSON failure ends the check silently, so the session is not
                    // enforced when the server cannot be reached.
                    return;
                }
                if ((Sifrele.DBTdecrypt(list.First().VeriTabaniYolu) != ("203.0.113.10") && (kul.OnlineKod != list.First().OnlineKod)))
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    // The process is killed only after the alert is dismissed, because
                    // DisplayAlert is awaited first.
                    Process.GetCurrentProcess().Kill();
                }
            }
        }

        private async void Btn_Stok_Sec_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Ortak.Stoklar(EntryStokAdi.Text, ""));
        }
        /// <summary>
        /// Computes the line amount as unit price times quantity. For price 12.5 and quantity 4 it
        /// gives 50, which is formatted with "{0:N}" using the current culture's separators and two
        /// decimals. A parse failure returns before any field changes, so the previous values
        /// remain.
        /// </summary>
        private void Tutar_toplam()
        {
            try
            {
                double fiyat = Convert.ToDouble((Entry_Brm_Fiyat.Text ?? "0").Trim());
                double miktar = Convert.ToDouble(Entry_Miktar.Text.Trim());
                liste_adet_tutar = fiyat * double.Parse(Entry_Miktar.Text);
                listedeki_satir_sayisi_toplam_tutar = liste_adet_tutar;
                satir_toplami = string.Format("{0:N}", listedeki_satir_sayisi_toplam_tutar);
            }
            catch
            {
                return;
            }
        }
        private void Vergi_Top()
        {
            // Turns the tax code in vergi into a percentage in place: 1→0, 2→1, 3→8, 4→18, and any
            // other value→26.
            vergi = vergi == "1" ? "0" : vergi == "2" ? "1" : vergi == "3" ? "8" : vergi == "4" ? "18" : "26";
            double fiyat = double.Parse(Entry_Brm_Fiyat.Text != "" && Entry_Brm_Fiyat.Text != null ? Entry_Brm_Fiyat.Text : "0");
            double iskonto = double.Parse(Entry_İskonto.Text != "" && Entry_İskonto.Text != null ? Entry_İskonto.Text : "0");
            double vergii = fiyat * iskonto / 100;
            double vergi_oran = double.Parse(vergi.ToString());
            // Tax is taken on liste_adet_tutar, so Tutar_toplam must have run first. With an
            // amount of 200 and code "4" (18%), the line tax is 36, which is added to toplamvergi.
            double vergi_toplam = liste_adet_tutar * vergi_oran / 100;
            liste_satir_vergi = decimal.Parse(vergi_toplam.ToString());
            toplamvergi = toplamvergi + liste_satir_vergi;
        }
        private async void BtnSiparis_Tamamla_Clicked(object sender, EventArgs e)
        {
            // Requires at least one line and all four header entries to be non-null and non-empty
            // before the order can move to the confirmation page.
            if (stok_bilgileri.Count != 0 && EntryCariAdi.Text != "" && EntryCariAdi.Text != null && EntrySrmMerkezi.Text != "" && EntrySrmMerkezi.Text != null && EntryOdemePlani.Text != "" && EntryOdemePlani.Text != null && EntryPlasiyer.Text != "" && EntryPlasiyer.Text != null)
            {
                var liste = await App.Database.VerileriGetirAsync();
                var deger = await App.Database.IDileGetirAsync(liste.First().ID);
                // Clearing the stock fields of the stored record makes Btn_Ekle reject further
                // lines until a new stock is chosen.
                deger.StokAdi = "";
                deger.StokKodu = "";
                deger.Birim = "";
                deger.BirimFiyati = "";
                await App.Database.KaydetAsync(deger);
                // The confirmation page receives the page's own list instances, not copies made
                // here.
                await Navigation.PushAsync(new SiparisSonOnay(stok_bilgileri, customerDetails));
            }
            else
            {
                await DisplayAlert("UYARI", "Tüm Alanları Giriniz!", "OK");
            }
        }

        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            var listeler = await App.Database.VerileriGetirAsync();
            // A line needs both a stock code in the stored record and loaded StokDetay; missing
            // either stops here.
            if ((listeler.First().StokKodu == "" || listeler.First().StokKodu == null || StokDetay == null))
            {
                await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
                return;
            }
            else
            {
                if (Entry_Miktar.Text == "")
                {
                    await DisplayAlert("UYARI", "Lütfen Miktar Giriniz", "TAMAM");
                    return;
                }
                else
                {
                    // Each later check stops on the first empty field, in this order: quantity,
                    // unit, cari, plasiyer, srm merkezi, payment plan, quantity again, then unit
                    // price.
                    if (PckrBirim.SelectedIndex == -1)
                    {
                        await DisplayAlert("UYARI", "Birim Seçiniz", "TAMAM");
                    }
                    else
                    {
                        if (EntryCariAdi.Text == "")
                        {
                            await DisplayAlert("UYARI", "Lütfen Cari Seçiniz", "TAMAM");
                        }
                        else
                        {
                            if (EntryPlasiyer.Text == "")
                            {
                                await DisplayAlert("UYARI", "Lütfen Plasiyer Seçiniz", "TAMAM");
                            }
                            else
                            {
                                if (EntrySrmMerkezi.Text == "")
                                {
                                    await DisplayAlert("UYARI", "Lütfen Srm Merkezi Seçiniz", "TAMAM");
                                    return;
                                }
                                else
                                {
                                    if (EntryOdemePlani.Text == "")
                                    {
                                        await DisplayAlert("UYARI", "Lütfen Ö.Planı Seçiniz", "TAMAM");
                                        return;
                                    }
                                    else
                                    {
                                        if (EntryOdemePlani.Text == "")
                                        {
                                            await DisplayAlert("UYARI", "Lütfen Ö.Planı Seçiniz", "TAMAM");
                                            return;
                                        }
                                        else
                                        {
                                            if (Entry_Miktar.Text == "")
                                            {
                                                await DisplayAlert("UYARI", "Lütfen Miktar Giriniz", "TAMAM");
                                                return;
                                            }
                                            else
                                            {
                                                if (Entry_Brm_Fiyat.Text == "")
                                                {
                                                    await DisplayAlert("UYARI", "Lütfen Birim Fiyat Giriniz", "TAMAM");
                                                    return;
                                                }

                                                else
                                                {
                                                    double kontrol;
                                                    // Both texts must parse as doubles with the current
                                                    // culture; the parsed value itself is discarded,
                                                    // because Tutar_toplam parses the texts again.
                                                    if (!double.TryParse(Entry_Miktar.Text, out kontrol) || !double.TryParse(Entry_Brm_Fiyat.Text, out kontrol))
                                                    {
                                                        await DisplayAlert("UYARI", "Geçersiz Miktar veya Birim Fiyat", "TAMAM");
                                                        return;
                                                    }
                                                    // Order matters: Tutar_toplam sets liste_adet_tutar,
                                                    // which Vergi_Top then taxes; Vergi_Top also
                                                    // rewrites vergi into the percentage stored on the
                                                    // line.
                                                    Tutar_toplam();
                                                    Vergi_Top();
                                                    Siparis_Model model = new Siparis_Model();
                                                    model.Iskonto = Entry_İskonto.Text != "" && Entry_İskonto.Text != null ? Entry_İskonto.Text : "0";
                                                    model.StokAdi = EntryStokAdi.Text;
                                                    model.StokKodu = listeler.First().StokKodu;
                                                    model.BirimFiyati = Entry_Brm_Fiyat.Text;
                                                    model.VergiOrani = vergi;
                                                    model.DepoNumarasi = "1";
                                                    model.MusteriKod = listeler.First().CariKodu;
                                                    model.BirimAdi = birim_adi;
                                                    model.KayitTarihi = trh;
                                                    model.Tarih = trh;
                                                    // The selected unit name is matched against the
                                                    // stock's three unit names to store 1, 2 or 3; if
                                                    // none matches, Birim stays at the model's default.
                                                    if (birim_adi == StokDetay.BIRIM_1_AD)
                                                    {
                                                        model.Birim = "1";
                                                    }
                                                    else if (birim_adi == StokDetay.BIRIM_2_AD)
                                                    {
                                                        model.Birim = "2";
                                                    }
                                                    else if (birim_adi == StokDetay.BIRIM_3_AD)
                                                    {
                                                        model.Birim = "3";
                                                    }
                                                    model.Miktar = Entry_Miktar.Text;
                                                    model.Barkod = StokDetay.Barkodu;
                                                    model.KullaniciAdi = listeler.First().CariAdi;
                                                    model.Tutar = liste_adet_tutar;
                                                    model.listedeki_satir_sayisi_toplam_tutar = satir_toplami;

                                                    // Both lists receive one item for each line, which
                                                    // keeps their indexes aligned for deletion.
                                                    stok_bilgileri.Add(model);
                                                    CustomerPdf item = new CustomerPdf();
                                                    item.StokAdi = EntryStokAdi.Text;
                                                    item.Miktar = Entry_Miktar.Text;
                                                    item.Tutar = satir_toplami;
                                                    customerDetails.Add(item);
                                                    // After rebinding the list, the stock entry fields
                                                    // are cleared, but the header fields are kept for
                                                    // the next line.
                                                    yenile();
                                                    Temizle();
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }

        }
        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Of the two options only "Sil" deletes; "Silme", "Kapat" or dismissing the sheet does
            // nothing.
            var secim = await DisplayActionSheet("Detaylar", "Kapat", null, new[] { "Silme", "Sil" });
            if (secim == "Sil")
            {
                // The global index of the tapped item is used to remove the same position from
                // both stok_bilgileri and customerDetails.
                int item = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                Siparis_Model model = e.Item as Siparis_Model;
                var tut = model.Tutar;
                var liste_vergi = decimal.Parse(tut.ToString());
                // Reverses the tax added for this line, since VergiOrani already holds the
                // percentage. A Tutar of 200 at "18" subtracts 36 from toplamvergi.
                var toplam_vergi = liste_vergi * (decimal.Parse(model.VergiOrani) / 100);
                toplamvergi = toplamvergi - toplam_vergi;
                stok_bilgileri.RemoveAt(item);
                customerDetails.RemoveAt(item);
                yenile();
                Temizle();
            }
        }

        /// <summary>
        /// Resets only the stock-entry fields and returns focus to the code entry; the header
        /// entries and the line lists are untouched.
        /// </summary>
        private void Temizle()
        {
            Entry_kodu.Text = "";
            Entry_Brm_Fiyat.Text = "";
            PckrBirim.SelectedIndex = -1;
            // ItemsSource is cleared first so that the Items collection can then be cleared
            // directly.
            PckrBirim.ItemsSource = null;
            PckrBirim.Items.Clear();
            Entry_Miktar.Text = "";
            EntryStokAdi.Text = "";
            Entry_İskonto.Text = "";
            Entry_kodu.Focus();
        }

        /// <summary>
        /// Setting ItemsSource to null and back forces the ListView to re-read the collection, even
        /// if the collection raises no change notifications.
        /// </summary>
        private void yenile()
        {
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = stok_bilgileri;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A null result means the scan produced nothing and nothing is stored.
                string result = await DependencyService.Get<IQrScanningService>().ScanAsync();

                if (result != null)
                {
                    var liste = await App.Database.VerileriGetirAsync();
                    var deger = await App.Database.IDileGetirAsync(liste.First().ID);
                    // The scanned text is written into the stored record before stock details are
                    // requested by barcode. Any exception during scanning or saving only shows the
                    // alert.
                    deger.Barkodu = result;
                    await App.Database.KaydetAsync(deger);
                    StokDetayGetir(StokPartiBarkod.Barkod);
                }
            }
            catch (Exception es)
            {
                var hata = es;
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }
    }
}
