/*
 * Records a consumption stock exit. The user picks or scans a stock, chooses a unit and quantity,
 * and optionally a party (parti) or lot. Each line is saved to the local database through
 * App.Database and also kept in the in-memory list eklenenler, which the list view shows.
 * Completing sends every line as its own HTTP GET to a server whose address and port are decrypted
 * from the first local settings record, which also supplies credentials, depot and cost data.
 * OnAppearing reruns the session check, the document-number fetch and Gelen_Veriler each time the
 * page shows, including after returning from the pushed selection pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DranoTor.Depolar;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.QRServis;
using DranoTor.StokEkleme;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using Newtonsoft.Json;
using Acr.UserDialogs;

namespace DranoTor.UretimDepo.SarfCikisi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sarf2 : ContentPage
    {
        public double birim_miktar;
        /// <summary>
        /// Records which route last set the stock: Stok for the list picker, Parti for the party
        /// page, Barkod for typed or scanned codes. The constructor starts it at Stok.
        /// </summary>
        public StokPartiBarkod StokPartiBarkod;

        /// <summary>
        /// The ad value is kept in gelen_sayfa_adi until a selection button resets it to an empty
        /// string before navigating.
        /// </summary>
        public Sarf2(string ad)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            InitializeComponent();
            // The inputs are reset and the list view unbound before any lines exist, so the page
            // opens empty.
            Temizle();
            Liste_stoklar.ItemsSource = null;
            gelen_sayfa_adi = ad;
            Entry_kodu.Focus();
            Btn_Stok_Sec.Clicked += Btn_Stok_Sec_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;
            Btn_temizle.Clicked += Btn_temizle_Clicked;
            BtnKaynakDepo.Clicked += BtnKaynakDepo_Clicked;
            BtnMasraf.Clicked += BtnMasraf_Clicked;
            Btn_PartiKodu.Clicked += Btn_PartiKodu_Clicked;
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            Pckr_Tarih.Date= DateTime.Now;
            // tarihh holds the chosen date as eight digits (year, month, day) with no separators,
            // and it is sent as the Tarih parameter on completion.
            tarihh = DateTime.Now.Date.ToString("yyyyMMdd");
        }

        private async void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            // DisplayActionSheet returns the text of the pressed button, so only "Temizle"
            // proceeds; "Vazgeç" and "Kapat" leave everything as is.
            string wtf =await  DisplayActionSheet("Temizleme", "Kapat", null,"Vazgeç", "Temizle");
            if(wtf == "Temizle")
            {
                eklenenler = new List<Siparis_Model>();
                Temizle();
                VeritabaniTemizle();
                await StoklariSil();
                Liste_stoklar.ItemsSource =  null;
                // After the clearing calls, the list is rebuilt from database rows tagged
                // SarfCikisi, so it shows what the local store still holds for this page instead
                // of assuming it is empty.
                var liste = await App.Database.IslemStoklariniGetir();
                eklenenler = liste.Where(x=>x.EkleyenSayfa== EkleyenSayfa.SarfCikisi).ToList();
                Liste_stoklar.ItemsSource = eklenenler;
      
            }

        }

        private async void Btn_PartiKodu_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Parti;
            var liste = await App.Database.VerileriGetirAsync();
            // Opens the party picker with the typed party code and the stock code from the first
            // settings record. First throws if there are no records.
            await Navigation.PushAsync(new Partiler(EntryPartiKodu.Text, liste.First().StokKodu));
        }

        private void BtnKaynakDepo_Clicked(object sender, EventArgs e)
        {
            // Both the depot and cost buttons set giden to "kaynak" before pushing their page.
            giden = "kaynak";
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depos());
        }

        private void BtnMasraf_Clicked(object sender, EventArgs e)
        {
            giden = "kaynak";
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Masraf());
        }

        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        /// <summary>
        /// This is async void and OnAppearing calls it without awaiting, so it runs alongside
        /// EvrakNoSon. Errors are caught here and shown as an alert.
        /// </summary>
        private async void Kontrol()
        {
            try
            {
            if (CrossConnectivity.Current.IsConnected)
            {
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient http = new HttpClient();
                http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string link = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" +
                Sifrele.DBTdecrypt(liste.First().Port) +
                "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi +
                "&sifre=" + liste.First().login_sifre;
                string api = await http.GetStringAsync(link);
                var result = JsonConvert.DeserializeObject<KullaniciModel>(api);
                // The session comparison is skipped for one fixed server address. For any other
                // address, an OnlineKod from the server that differs from the stored one ends the
                // process after the alert.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (result.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();

                    }
                }

            }
            else
            {
                // Without a connection the user only gets an alert and the page stays usable.
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            }
            catch (Exception hata)
            {
                await DisplayAlert("UYARI", hata.Message, "TAMAM");
            }

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Kontrol();
            Entry_kodu.Focus();
            EvrakNoSon();
            // Unit items are cleared before Gelen_Veriler so the picker is refilled rather than
            // appended to each time the page reappears.
            PckrBirim.Items.Clear();
            Gelen_Veriler();
        }

        /// <summary>
        /// Fetches the next document number for this terminal's series (tip 1, evrakTip 0) and
        /// fills the series, number, depot and cost fields.
        /// </summary>
        async void EvrakNoSon()
        {
            var liste = await App.Database.VerileriGetirAsync();
            terminal_serisi = liste.First().TerminalSeri ?? "";
            try
            {
                string tip = "1";
                string evrakTip = "0";
                EntryEvrakTip.Text = terminal_serisi;
                HttpClient http = new HttpClient();
                http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string link = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" +
                    Sifrele.DBTdecrypt(liste.First().Port) +
                    "/api/EkoYeni/StokHareketleriSonEvrakNoSarf/?tip=" +
                    tip + "&evrakTip="+evrakTip+"&evraknoSeri=" + terminal_serisi +
                    "&evraknoSira=" +
                     "&user=" + liste.First().login_kul_adi +
                    "&sifre=" + liste.First().login_sifre;
                string api = await http.GetStringAsync(link);
                // Quotes in the response become spaces, so "42" in quotes turns into " 42 ".
                // Convert.ToInt32 on completion accepts the surrounding whitespace and yields 42.
                var evrakNo = api.ToString().Replace('"', ' ');
                EntryEvrakNo.Text =  evrakNo;
                EntryEvrakTip.Text = terminal_serisi;
                // These depot and cost names are what Btn_Tamamla_Clicked checks for emptiness
                // before sending.
                EntryKaynak.Text = liste.First().depoAdi ?? "";
                EntryMasraf.Text = liste.First().MasrafAdi ?? "";

            }
            catch (Exception hata)
            {

                await DisplayAlert("UYARI", hata.Message, "TAMAM");
            }


        }



        private void Pckr_Tarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            tarihh = e.NewDate.Date.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Validates the lines, depot and cost, then posts each line in turn. A line leaves memory
        /// and the database only after its request succeeds, so if one fails midway the unsent
        /// lines stay in both and the catch refreshes the list.
        /// </summary>
        private async void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {
            try
            {
                var liste = await App.Database.VerileriGetirAsync();
                if (eklenenler == null || eklenenler.Count == 0)
                {
                    await DisplayAlert("UYARI", "Lütfen Stok Seçiniz.", "TAMAM");
                    return;
                }
                if (EntryKaynak.Text == null || EntryKaynak.Text == "")
                {
                    await DisplayAlert("UYARI", "Lütfen Depo Seçiniz.", "TAMAM");
                    return;
                }
                if (EntryMasraf.Text == null || EntryMasraf.Text == "")
                {
                    await DisplayAlert("UYARI", "Lütfen Masraf Seçiniz.", "TAMAM");
                    return;
                }
                // Disabling the button stops a second tap from submitting the same lines again
                // while requests run.
                Btn_Tamamla.IsEnabled = false;
                var webser_master_mi = liste.First().WebService;
                var giris_depo = liste.First().depoID;
                var cikis_depo = liste.First().depoID2;
                // The loop runs over a copy so that removing each item from eklenenler inside it
                // does not break enumeration.
                foreach (var item in eklenenler.ToList())
                {
                    Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Sevk İşlemi Yapılıyor...", MaskType.Clear);
                    // A non-numeric document number throws here, before this line's request, and
                    // lands in the catch.
                    var aa = Convert.ToInt32(EntryEvrakNo.Text).ToString();
                    HttpClient http = new HttpClient();
                    http.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    string link = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) +
                                "/api/EkoYeni/StokHareketEkle/?" +
                                "&PartiKodu=" + item.PartiKodu + "&LotNo=" + (item.LotNo != null && item.LotNo != "" ? item.LotNo : "0") +
                                "&StokKod=" + item.StokKodu +
                                "&Miktar=" + item.Miktar +
                                "&Birim=" + item.BirimAdi +
                                "&EvrakNoSeri=" + EntryEvrakTip.Text +
                                "&EvrakNoSira=" + EntryEvrakNo.Text +
                                "&GirisDepoNo=" + giris_depo +
                                "&CikisDepoNo=" + giris_depo +
                                "&Tarih=" + tarihh +
                                "&BelgeNo=" + Uri.EscapeDataString(EntryBelge.Text ?? "") +
                                "&Evraktip=0" +
                                "&Tip=1" +
                                "&Cins=5" +
                                "&OdemeOP=0" +
                                "&NormalIade=0" +
                                "&PlasiyerKodu=" +
                                "&ProjeKodu=" +
                                "&SrmMerkezi=" +
                                "&CariKodu=" +
                                "&MasrafKodu=" + liste.First().MasrafKodu +
                                "&user=" + liste.First().login_kul_adi +
                                "&sifre=" + liste.First().login_sifre;
                    await http.GetStringAsync(link);
                    eklenenler.Remove(item);
                    await App.Database.IslemStokSil(item);
                }

                await DisplayAlert("Uyarı", "Kaydedildi", "TAMAM");
                // Once every line is sent, the local state is cleared and the app returns to the
                // root page.
                eklenenler.Clear();
                VeritabaniTemizle();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await Navigation.PopToRootAsync();
                Btn_Tamamla.IsEnabled = true;
            }
            catch
            {
                Btn_Tamamla.IsEnabled = true;
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                yenile();
                await DisplayAlert("Uyarı", "Kayıt İşlemi Başarısız!", "TAMAM");
            }

        }

        /// <summary>
        /// Requires a non-empty quantity, a selected unit and a stock. If the stock tracks party
        /// details, a party code must also exist in the settings record.
        /// </summary>
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            var liste = await App.Database.VerileriGetirAsync();

            if (Entry_Miktar.Text == "")
            {
                await DisplayAlert("UYARI", "Lütfen Miktar Giriniz", "TAMAM");
            }
            else
            {
                if (PckrBirim.SelectedIndex == -1)
                {
                    await DisplayAlert("UYARI", "Birim Seçiniz", "TAMAM");
                }
                else
                {
                    // StokDetay starts as a new instance, so this check only fires once something
                    // assigns null to it.
                    if (StokDetay == null)
                    {

                        await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
                    }
                    else
                    {
                        if (StokDetay.PartiDetayTakibiVar)
                            if (liste.First().PartiKodu == null || liste.First().PartiKodu == "")
                            {
                                await DisplayAlert("UYARI", "Lütfen Parti Seçiniz.", "TAMAM");
                                return;
                            }

                        // Stock name, code, party and lot come from the first settings record, not
                        // from the entry fields. A null party or lot is stored as an empty string.
                        var ekle = new Siparis_Model();
                        ekle.PartiKodu = liste.First().PartiKodu != null && liste.First().PartiKodu != "" ? liste.First().PartiKodu : "";
                        ekle.LotNo = liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "";
                        ekle.StokAdi = liste.First().StokAdi;
                        ekle.StokKodu = liste.First().StokKodu;
                        ekle.Miktar = Entry_Miktar.Text;
                        ekle.BirimAdi = brim_adi;
                        ekle.EkleyenSayfa = EkleyenSayfa.SarfCikisi;
                        // The line is saved to the database first and tagged SarfCikisi, so the
                        // reload in Btn_Temizle_Clicked finds it.
                        await App.Database.IslemStokEkle(ekle);
                        eklenenler.Add(ekle);
                        yenile();
                        Temizle();
                        Entry_kodu.Focus();
                        var liste2 = await App.Database.IslemStoklariniGetir();


                    }
                }
            }
        }


        private void Btn_Stok_Sec_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            gelen_sayfa_adi = "";
            // Opens the stock list with the current code text as its first argument.
            Navigation.PushAsync(new Ortak.Stoklar(Entry_kodu.Text, ""));
        }


        /// <summary>
        /// Only "Sil" deletes. The templated index matches the position in eklenenler because that
        /// list is the ItemsSource.
        /// </summary>
        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var sec = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");
            if (sec == "Sil")
            {
                var position = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                Siparis_Model sipariss = e.Item as Siparis_Model;
                eklenenler.RemoveAt(position);
                await App.Database.IslemStokSil(sipariss);
                yenile();
                Temizle();

            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                PckrBirim.Items.Clear();
                await App.Database.VerileriGetirAsync();
                // A null result means nothing was scanned, and the page stays unchanged. A scanner
                // exception shows "Okunmadı".
                var scannedCode = await DependencyService.Get<IQrScanningService>().ScanAsync();

                if (scannedCode != null)
                {
                    Entry_kodu.Text = scannedCode;
                    // A scanned code is handled the same way as a typed one: mode Barkod, then
                    // Gelen_Veriler.
                    StokPartiBarkod = StokPartiBarkod.Barkod;
                    Gelen_Veriler();
                }
            }
            catch
            {
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }
        /// <summary>
        /// Asks whether to create the missing stock and, on "EVET", opens StokEkle1 with the
        /// current code. It returns a Task so callers can await the answer.
        /// </summary>
        public async Task StokEklemeKisim()
        {
            var secenek = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");
            if (secenek == true)
            {
                await Navigation.PushAsync(new StokEkle1(Entry_kodu.Text));
            }
        }

        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the items are cleared, and that case is ignored. Otherwise
            // the unit text goes into brim_adi, which Btn_Ekle_Clicked puts on the new line.
            int secilen = PckrBirim.SelectedIndex;
            if (secilen > -1)
            {
                gelen_birim_degeri = PckrBirim.Items[secilen];
                brim_adi = PckrBirim.Items[secilen];
            }

        }

        public List<VeriModel> birimDegerleri = new List<VeriModel>();
        public string tarihh = "";
        public string stok_ad = "";
        public string gelen_birim_degeri = "";
        public string gelen_sayfa_adi = "";
        public string giden = "";
        public string depo1 = "";
        public string depoId1 = "";
        public string brim_adi = "";
        public string stk_barcode_stok_adi = "";
        public string terminal_serisi = "";
        public string barkod_kod = "";
        public string trh = "";
        /// <summary>
        /// The lines added on this page; the list view binds to this list directly.
        /// </summary>
        public List<Siparis_Model> eklenenler = new List<Siparis_Model>();
        public StokDetay StokDetay = new StokDetay();

        /// <summary>
        /// Pressing Enter in the code field runs the same lookup as a scan.
        /// </summary>
        private async void Entry_kodu_Completed(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Barkod;
            Gelen_Veriler();
        }
        void yenile()
        {
            // Setting ItemsSource to null and back forces a redraw, since a plain List raises no
            // change notifications.
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = eklenenler;
        }
    }

}
