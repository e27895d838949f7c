/*
 * Collects stock lines for one outgoing stock movement and sends them to a web service one line at
 * a time. A stock is chosen from a list page, by a barcode scan, or by typing a code, and the
 * parti page can supply a parti. The quantity and unit come from this page. Btn_Ekle_Clicked
 * builds each line from the first stored settings row. It keeps the line both in the local
 * database and in the eklenenler list that the ListView shows. Btn_Tamamla_Clicked posts every
 * line with the document series and number that EvrakNoSon fetched, and removes each line once it
 * is sent. OnAppearing repeats the session check, the number lookup and the data refresh every
 * time the page is shown again.
 */
using Acr.UserDialogs;
using DranoTor.Depolar;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.QRServis;
using DranoTor.StokEkleme;
using DranoTor.UretimDepo.FireCikisi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.FireCikisi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fire2 : ContentPage
    {
        public List<VeriModel> birimDegerleri = new List<VeriModel>();
        /// <summary>
        /// Date sent as the Tarih parameter in yyyyMMdd form. It starts as today and is replaced
        /// whenever the date picker changes.
        /// </summary>
        public string tarihh = "";
        public string stok_ad = "";
        /// <summary>
        /// Set together with brim_adi to the same picker text.
        /// </summary>
        public string gelen_birim_degeri = "";
        /// <summary>
        /// Holds the constructor argument. It is blanked before the depot, masraf and stock pickers
        /// are opened.
        /// </summary>
        public string gelen_sayfa_adi = "";
        /// <summary>
        /// Set to "kaynak" by both the depot button and the masraf button.
        /// </summary>
        public string giden = "";
        public string depo1 = "";
        public string depoId1 = "";
        /// <summary>
        /// Unit name copied into every line that Btn_Ekle_Clicked adds.
        /// </summary>
        public string brim_adi = "";
        public double birim_miktar;
        public string stk_barcode_stok_adi = "";
        public string barkod_kod = "";
        public string trh = "";

        /// <summary>
        /// Records how the current stock was chosen. Stok is used for the list page and at start,
        /// Parti for the parti page, and Barkod for a scan or a typed code followed by Enter.
        /// </summary>
        public StokPartiBarkod StokPartiBarkod;

        /// <summary>
        /// Pending lines, mirrored by rows saved through IslemStokEkle and removed through
        /// IslemStokSil. The list itself is the ListView source, so a list position equals its
        /// position in the view.
        /// </summary>
        public List<Siparis_Model> eklenenler = new List<Siparis_Model>();
        /// <summary>
        /// Starts as a new instance, so the null check in Btn_Ekle_Clicked only fires if something
        /// later replaces it with null.
        /// </summary>
        public StokDetay StokDetay = new StokDetay();
        /// <summary>
        /// The item template is assigned before the list is reset, and the handlers are wired once
        /// here. Because of that, returning to the page through OnAppearing does not attach them
        /// twice.
        /// </summary>
        public Fire2(string ad)
        {
            this.StokPartiBarkod = StokPartiBarkod.Stok;
            InitializeComponent();
            Liste_stoklar.ItemTemplate = StokSatirSablonu();

            Temizle();

            Liste_stoklar.ItemsSource = null;
            gelen_sayfa_adi = ad;

            Entry_kodu.Focus();

            Btn_Stok_Sec.Clicked += Btn_Stok_Sec_Clicked;

            Btn_Ekle.Clicked += Btn_Ekle_Clicked;

            Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;

            Btn_temizle.Clicked += Btn_temizle_Clicked;

            this.BtnKaynakDepo.Clicked += BtnKaynakDepo_Clicked;
            this.BtnMasraf.Clicked += BtnMasraf_Clicked;

            this.Btn_PartiKodu.Clicked += Btn_PartiKodu_Clicked;
            this.Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            // tarihh is set directly as well, so it holds today's date even if the user never
            // touches the picker.
            Pckr_Tarih.Date = DateTime.Now;
            tarihh = System.DateTime.Now.Date.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Only the "Temizle" choice clears anything. After clearing, the list is reloaded from
        /// storage and filtered to FireCikisi rows, so the view shows exactly what storage still
        /// holds.
        /// </summary>
        private async void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            string action = await DisplayActionSheet("Temizleme", "Kapat", null, "Vazgeç", "Temizle");

            switch (action)
            {
                case "Temizle":
                    eklenenler = new List<Siparis_Model>();
                    Temizle();
                    VeritabaniTemizle();
                    await StoklariSil();
                    Liste_stoklar.ItemsSource = null;
                    var eklenen = await App.Database.IslemStoklariniGetir();

                    eklenenler = eklenen.Where(x => x.EkleyenSayfa == EkleyenSayfa.FireCikisi).ToList();
                    Liste_stoklar.ItemsSource = eklenenler;

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// First() requires at least one stored settings row. The stock code passed to the parti
        /// page comes from that row, not from the entry field.
        /// </summary>
        private async void Btn_PartiKodu_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Parti;
            List<Ayar> ayar = await App.Database.VerileriGetirAsync();
            await Navigation.PushAsync(new Partiler(EntryPartiKodu.Text, ayar.First().StokKodu));
        }

        /// <summary>
        /// The selected depot is not returned here. EvrakNoSon reads the depot name back from the
        /// settings row when this page reappears.
        /// </summary>
        private void BtnKaynakDepo_Clicked(object sender, EventArgs e)
        {
            giden = "kaynak";
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depolar.Depos());
        }
        /// <summary>
        /// Works like the depot button. EntryMasraf is filled from the settings row on the next
        /// OnAppearing.
        /// </summary>
        private void BtnMasraf_Clicked(object sender, EventArgs e)
        {
            giden = "kaynak";
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depolar.Masraf());
        }

        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        /// <summary>
        /// Ends the app if the account is signed in elsewhere. The server reports the account's
        /// current OnlineKod, and it is compared with the one stored on the device. With no
        /// connection the check is skipped after an alert, and any request or parse error only
        /// shows its message.
        /// </summary>
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }

            try
            {
                var liste = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var uri = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";//web servise filtre göndermek için

                var json = await client.GetStringAsync(uri);

                var KullaniciModel = JsonConvert.DeserializeObject<KullaniciModel>(json);
                // The OnlineKod comparison is skipped when the decrypted host equals this one
                // fixed address.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (KullaniciModel.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }

        /// <summary>
        /// This runs on the first display and again after every pushed picker page is popped.
        /// Kontrol and EvrakNoSon are async void, so they are not awaited and run alongside
        /// Gelen_Veriler. The unit picker is emptied before Gelen_Veriler runs.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            Kontrol();

            Entry_kodu.Focus();

            EvrakNoSon();
            PckrBirim.Items.Clear();

            Gelen_Veriler();
        }

        public string terminal_serisi = "";

        /// <summary>
        /// Fetches the last document number for tip 1, evrakTip 0 and this terminal's series, and
        /// shows it. A missing TerminalSeri is sent as an empty series.
        /// </summary>
        private async void EvrakNoSon()
        {
            var liste = await App.Database.VerileriGetirAsync();

            terminal_serisi = liste.First().TerminalSeri==null? "":liste.First().TerminalSeri;
            try
            {
                var tip = "1";
                var evrakTip = "0";
                
                EntryEvrakTip.Text = terminal_serisi;
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var uri2 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNoSarf/?tip=" + tip + "&evrakTip=" + evrakTip + "&evraknoSeri=" + terminal_serisi + "&evraknoSira=&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var json2 = await client.GetStringAsync(uri2);

                // The service returns a JSON string, so the quotes are replaced by spaces. For
                // example, "42" in quotes becomes " 42 ", which Convert.ToInt32 still accepts
                // because surrounding whitespace is allowed.
                var SonEvrakNo = json2.ToString().Replace('"', ' ');

                EntryEvrakNo.Text = SonEvrakNo;
                EntryEvrakTip.Text = terminal_serisi;

                // Depot and masraf names come from the settings row, which is where the picker
                // pages' choices show up on this page.
                EntryKaynak.Text = liste.First().depoAdi == null ? "" : liste.First().depoAdi;

                EntryMasraf.Text = liste.First().MasrafAdi == null ? "" : liste.First().MasrafAdi;
            }
            catch (Exception ex)
            {
               await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }

        /// <summary>
        /// Keeps tarihh in the same yyyyMMdd form the constructor uses.
        /// </summary>
        private void Pckr_Tarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            tarihh = e.NewDate.Date.ToString("yyyyMMdd");
          
        }

        /// <summary>
        /// Validation happens before the button is disabled. That way an empty list, or a missing
        /// depot or masraf, returns without locking the button.
        /// </summary>
        private async void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {
            try
            {

                var liste = await App.Database.VerileriGetirAsync();

                if (eklenenler == null || eklenenler.Count== 0)
                {
                    await DisplayAlert("UYARI", "Lütfen Stok Seçiniz.", "TAMAM");
                    return;
                }

                if (EntryKaynak.Text == null || EntryKaynak.Text == "")
                {
                    await DisplayAlert("UYARI", "Lütfen Depo Seçiniz.", "TAMAM");
                    return;
                }

                if(EntryMasraf.Text==null||EntryMasraf.Text== "")
                {
                    await DisplayAlert("UYARI", "Lütfen Masraf Seçiniz.", "TAMAM");
                    return;
                }

                Btn_Tamamla.IsEnabled = false;

                var WebSer = liste.First().WebService;
                var depo_id = liste.First().depoID;
                var depo_id2 = liste.First().depoID2;

                // The loop runs over a copy because each sent line is removed from eklenenler
                // inside it. If a request fails partway, the lines already sent are gone from both
                // the list and the database. The catch then redraws only the unsent ones.
                foreach (var item in eklenenler.ToList())
                {


                    UserDialogs.Instance.ShowLoading("Sevk İşlemi Yapılıyor...", MaskType.Gradient);


                    // Empty or non-numeric document-number text makes this throw before the
                    // request, which ends in the failure alert.
                    var evrak_no = Convert.ToInt32(EntryEvrakNo.Text).ToString();

                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // A missing or empty LotNo is sent as "0". BelgeNo is escaped, and a null
                    // belge becomes an empty value.
                    var uri22 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokHareketEkle/?&PartiKodu=" + item.PartiKodu + "&LotNo=" + ((item.LotNo != null && item.LotNo != "") ? item.LotNo : "0") + "&StokKod=" + item.StokKodu + "&Miktar=" +
                    item.Miktar + "&Birim=" + item.BirimAdi + "&EvrakNoSeri=" + EntryEvrakTip.Text + "&EvrakNoSira=" + EntryEvrakNo.Text + "&GirisDepoNo=" + depo_id + "" + "&CikisDepoNo=" + depo_id + "&Tarih=" + tarihh + "" + "&BelgeNo=" +
                    Uri.EscapeDataString(EntryBelge.Text ?? "") + "&Evraktip=0&Tip=1&Cins=4&OdemeOP=0&NormalIade=0&PlasiyerKodu=&ProjeKodu=&SrmMerkezi=&CariKodu=&MasrafKodu=" + liste.First().MasrafKodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";

                    var json22 = await client.GetStringAsync(uri22);

                    eklenenler.Remove(item);
                    await App.Database.IslemStokSil(item);


                }

                // Runs only after every line has been sent. The remaining local rows are then
                // cleared and the app returns to the root page.
                await DisplayAlert("Uyarı", "Kaydedildi", "TAMAM");

                eklenenler.Clear();
                VeritabaniTemizle();
                UserDialogs.Instance.HideLoading();
                await Navigation.PopToRootAsync();
                Btn_Tamamla.IsEnabled = true;

            }
            catch (Exception)
            {
                Btn_Tamamla.IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                yenile();
                await DisplayAlert("Uyarı", "Kayıt İşlemi Başarısız!", "TAMAM");
            }

        }

        /// <summary>
        /// Rejects the line if the quantity is empty, no unit is selected, or the stock needs parti
        /// tracking and no parti is stored. Stock code, name, parti and lot are read from the first
        /// settings row, so the line holds whatever was stored there last. The quantity is kept as
        /// the raw entry text.
        /// </summary>
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            var veri = await App.Database.VerileriGetirAsync();

            if (Entry_Miktar.Text == "")
            {
                await DisplayAlert("UYARI", "Lütfen Miktar Giriniz", "TAMAM");
                return;
            }

            if (PckrBirim.SelectedIndex == -1)
            {
                await DisplayAlert("UYARI", "Birim Seçiniz", "TAMAM");
                return;
            }

            if (StokDetay == null)
            {
                await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
                return;
            }

            if(StokDetay.PartiDetayTakibiVar == true)
            {
                if (veri.First().PartiKodu == null || veri.First().PartiKodu == "")
                {
                    await DisplayAlert("UYARI", "Lütfen Parti Seçiniz.", "TAMAM");
                    return;
                }
            }

            Siparis_Model siparis_Model = new Siparis_Model();

            siparis_Model.PartiKodu = (veri.First().PartiKodu != null && veri.First().PartiKodu != "") ? veri.First().PartiKodu : "";
            siparis_Model.LotNo = (veri.First().LotNo != null && veri.First().LotNo != "") ? veri.First().LotNo : "";
            siparis_Model.StokAdi = veri.First().StokAdi;
            siparis_Model.StokKodu = veri.First().StokKodu;
            siparis_Model.Miktar = Entry_Miktar.Text;
            siparis_Model.BirimAdi = brim_adi;
            siparis_Model.EkleyenSayfa = EkleyenSayfa.FireCikisi;
           
            // Saved to the local database before it is added to the list, so the two stay in step
            // when the add succeeds.
            await App.Database.IslemStokEkle(siparis_Model);
            eklenenler.Add(siparis_Model);
            yenile();

            Temizle();
            Entry_kodu.Focus();

            await App.Database.IslemStoklariniGetir();
        }

        /// <summary>
        /// The typed code is passed to the stock list page, and the mode is reset to Stok.
        /// </summary>
        private void Btn_Stok_Sec_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Ortak.Stoklar(Entry_kodu.Text,""));
        }

        /// <summary>
        /// Only "Sil" deletes. The index is looked up from the tapped item, and since eklenenler is
        /// the source list, that index removes the matching entry. The tapped object itself is
        /// deleted from the database.
        /// </summary>
        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            string action = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");

            switch (action)
            {
                case "Sil":
                    int index = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);

                    Siparis_Model listedenGelen = e.Item as Siparis_Model;

                    eklenenler.RemoveAt(index);

                    await App.Database.IslemStokSil(listedenGelen);

                    yenile();

                    Temizle();

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The unit picker is emptied before scanning. A null result, such as a cancelled scan,
        /// leaves the page unchanged, while any exception shows the "not read" alert.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                PckrBirim.Items.Clear();
                var veri = await App.Database.VerileriGetirAsync();

                var scanPage = DependencyService.Get<IQrScanningService>();
                var result = await scanPage.ScanAsync();

                if (result != null)
                {
                    Entry_kodu.Text = result;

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
        /// Returns a Task so callers can await the question. Answering yes opens the new-stock page
        /// with the current code.
        /// </summary>
        public async Task StokEklemeKisim()
        {
            bool cevap = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");
            if (cevap)
            {
                await Navigation.PushAsync(new StokEkle1(Entry_kodu.Text));
            }

        }

        /// <summary>
        /// SelectedIndex is -1 after the items are cleared, so the fields keep their previous unit
        /// until a real choice is made.
        /// </summary>
        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            int picker_id = PckrBirim.SelectedIndex;
            if (picker_id > -1)
            {
                gelen_birim_degeri = PckrBirim.Items[picker_id];
                brim_adi = PckrBirim.Items[picker_id];
            }
        }

        /// <summary>
        /// Pressing Enter in the code field runs the same lookup as a scan, in Barkod mode.
        /// </summary>
        private async void Entry_kodu_Completed(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Barkod;
            Gelen_Veriler();
        }
        /// <summary>
        /// The source is set to null first because List does not raise change notifications.
        /// Re-assigning the same instance alone would not redraw the rows.
        /// </summary>
        private void yenile()
        {
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = eklenenler;
        }
    }
}
