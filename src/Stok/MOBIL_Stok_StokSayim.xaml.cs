/*
 * Runs a stock-count page that takes a SayimaDevam holding the count's date, document number and
 * depot number, and lets the user pick stock, depot or parti on separate pages or scan and type a
 * barcode. A scanned or typed barcode is saved into the settings record in the local database
 * before Gelen_Veriler is called. On each appearance the page calls Kontrol and Gelen_Veriler; the
 * date picker is set up only on the first one. Count lines come from a server over HTTP, with host
 * and port decrypted from the first settings row, and a tapped line can be deleted there and the
 * list reloaded. The clear routines reset the stored record fields and the on-screen entries
 * together.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.StokEkleme;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Stok
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MOBIL_Stok_StokSayim : ContentPage
    {
        /// <summary>
        /// Records which lookup the page last started (Stok, Parti or Barkod); it is set before a
        /// picker page is pushed or Gelen_Veriler is called.
        /// </summary>
        public StokPartiBarkod StokPartiBarkod;
        public string Barkod = "";
        public StokDetay StokDetay = new StokDetay();
        public List<Sayim> SayimListesi = new List<Sayim>();
        /// <summary>
        /// The count being continued; TumEkraniTemizle replaces it with an empty one, which lets
        /// Tarih1 and the date handler treat the date as freely selectable.
        /// </summary>
        SayimaDevam SayimaDevam = new SayimaDevam();
        public MOBIL_Stok_StokSayim(SayimaDevam _SayimaDevam)
        {
            SayimaDevam = new SayimaDevam();
            SayimListesi = new List<Sayim>();       
            InitializeComponent();
            // Stock lookup is the default mode before the user starts any lookup.
            StokPartiBarkod = StokPartiBarkod.Stok;       
            SayimaDevam = _SayimaDevam;        
            Btn_temizle.Clicked += Btn_temizle_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            Btn_Kaydet.Clicked += Btn_Kaydet_Clicked;
            BtnListele_StokKodu.Clicked += BtnListele_StokKodu_Clicked;
            BtnListele_StokAdi.Clicked += BtnListele_StokAdi_Clicked;
            BtnListele_Depo.Clicked += BtnListele_Depo_Clicked;
            BtnListele_Parti.Clicked += BtnListele_Parti_Clicked;
            SetHizliErisim("");
        }
        /// <summary>
        /// The count date as text: today's date in dd/MM/yyyy, or the continued count's Tarih
        /// copied as it is, so a value in dd.MM.yyyy form stays in that form here.
        /// </summary>
        public string trh1 = "";
        /// <summary>
        /// A continued count with a date locks the picker to that date, accepting dot, dash or
        /// slash separators with the invariant culture; ParseExact throws FormatException on any
        /// other form. Otherwise the picker allows from three years back up to tomorrow and starts
        /// at today.
        /// </summary>
        void Tarih1()
        {

            if (SayimaDevam.Tarih != null && SayimaDevam.Tarih != "")
            {
                PickerTarihilk.IsEnabled = false;
                PickerTarihilk.Date = DateTime.ParseExact(SayimaDevam.Tarih, new string[3] { "dd.MM.yyyy", "dd-MM-yyyy", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
                PickerTarihilk.Format = "dd/MM/yyyy";
                trh1 = SayimaDevam.Tarih;
            }
            else
            {
                PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-3);
                // Convert.ToDateTime on a DateTime returns the same value, so the maximum is
                // simply now plus one day.
                PickerTarihilk.MaximumDate = Convert.ToDateTime(DateTime.Now.AddDays(1));
                PickerTarihilk.Date = DateTime.Now;
                PickerTarihilk.Format = "dd/MM/yyyy";
                trh1 = DateTime.Now.ToString("dd/MM/yyyy");
            }
        }
        /// <summary>
        /// Tapping a count line offers only "Sil"; choosing it deletes that line on the server by
        /// its guid and then reloads the list.
        /// </summary>
        async private void Liste_Sayimlar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var answer = await DisplayActionSheet("Sil", "Kapat", null, "Sil");
            if (answer == "Sil")
            {
                try
                {
                Sayim Sayim = e.Item as Sayim;
                List<Ayar> source = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(source.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(source.First().Port) + "/api/EkoYeni/SayimSil/?guid=" + Sayim.guid + "&user=" + source.First().login_kul_adi + "&sifre=" + source.First().login_sifre;               
                // The server replies with a JSON string literal, so it is deserialized to string
                // rather than read raw.
                string result = JsonConvert.DeserializeObject<string>(await httpClient.GetStringAsync(url));
                // Not awaited: the reload finishes after this handler returns and reports its own
                // failures with its own alert.
                SayimListesiGetir();
                }
                catch (Exception ex)
                {
                    var x = ex;
                    await DisplayAlert("Sil", "Silinemedi", "TAMAM");
                }
            }
        }
        private async void EntryBarkodu_TextChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Switches to parti mode and passes the current parti text and stock code to the parti
        /// picker.
        /// </summary>
        private async void BtnListele_Parti_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Parti;
            await Navigation.PushAsync(new DranoTor.Ortak.Partiler(EntryParti.Text, EntryStokKodu.Text));
        }
        private async void BtnListele_StokKodu_Clicked(object sender, EventArgs e)
        {
            // Switching to stock lookup by code drops any barcode held from an earlier scan.
            StokPartiBarkod = StokPartiBarkod.Stok;
            Barkod = "";
            await Navigation.PushAsync(new DranoTor.Ortak.Stoklar(EntryStokKodu.Text, ""));
        }
        private async void BtnListele_StokAdi_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            Barkod = "";
            await Navigation.PushAsync(new DranoTor.Ortak.Stoklar(EntryStokAdi.Text, ""));
        }
        private async void BtnListele_Depo_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DranoTor.Depolar.Depos());
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The mode is set to Barkod even if the scan is cancelled or fails.
            StokPartiBarkod = StokPartiBarkod.Barkod;
            try
            {
                // The scanner comes from the platform's DependencyService registration; a null
                // result means nothing was read, and the page then stays as it was.
                var result = await DependencyService.Get<DranoTor.QRServis.IQrScanningService>().ScanAsync();
                if (result != null)
                {
                    var ayarlar = await App.Database.VerileriGetirAsync();
                    var source = await App.Database.IDileGetirAsync(ayarlar.First().ID);

                    // The barcode is written into the stored settings record before Gelen_Veriler
                    // runs.
                    source.Barkodu = result;
                    await App.Database.KaydetAsync(source);
                    EntryBarkodu.Text = result;
                    Barkod = result;
                    Gelen_Veriler();
                }
            }
            catch (Exception ex)
            {
                var x = ex;
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }
        /// <summary>
        /// The same path as a scan, but it takes the typed text when the user finishes the entry.
        /// </summary>
        private async void EntryBarkodu_Completed(object sender, EventArgs e)
        {

            Barkod = EntryBarkodu.Text;
            var ayarlar = await App.Database.VerileriGetirAsync();
            var source = await App.Database.IDileGetirAsync(ayarlar.First().ID);
            source.Barkodu = Barkod;
            await App.Database.KaydetAsync(source);
            StokPartiBarkod = StokPartiBarkod.Barkod;
            Gelen_Veriler();
        }
        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            // With a continued count's date, any pick is set back to that date and both date
            // controls are disabled; otherwise trh1 follows the picked date.
            if (SayimaDevam.Tarih != null && SayimaDevam.Tarih != "")
            {
                Tarihilk.IsEnabled = false;
                PickerTarihilk.IsEnabled = false;
                PickerTarihilk.Date = DateTime.ParseExact(SayimaDevam.Tarih, new string[3] { "dd.MM.yyyy", "dd-MM-yyyy", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
                PickerTarihilk.Format = "dd/MM/yyyy";
            }
            else
            {
                Tarihilk.IsEnabled = true;
                PickerTarihilk.IsEnabled = true;
                trh1 = e.NewDate.ToString("dd/MM/yyyy");
            }            
        }
        /// <summary>
        /// Asks whether to add a new stock and, on yes, opens the add-stock page with the current
        /// barcode text.
        /// </summary>
        public async Task StokEklemeKisim()
        {
            bool Cevap = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");
            if (Cevap == true)
            {
                await Navigation.PushAsync(new StokEkleme.StokEkle1(EntryBarkodu.Text));      
            }
        }
        /// <summary>
        /// Clears only item-level data (stock, barcode, parti, lot, quantity, unit, price and the
        /// cari fields) in the stored record and the entries. Depot, date and the continued count
        /// are kept, and focus returns to the barcode entry for the next item.
        /// </summary>
        async void UstEkraniTemizle()
        {
            var ayarlar = await App.Database.VerileriGetirAsync();
            var source = await App.Database.IDileGetirAsync(ayarlar.First().ID);
            source.CariAdi = "";
            source.CariKodu = "";
            source.CariBakiye = "";
            source.CariTelefon = "";
            source.StokAdi = "";
            source.StokKodu = "";
            source.Barkodu = "";
            source.Birim = "";
            source.BirimFiyati = "";                    
            source.PartiKodu = "";
            source.LotNo = "";
            source.Miktar = "";
            source.Birim = "";  
            await App.Database.KaydetAsync(source);
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";
            EntryBarkodu.Text = "";
            EntryParti.Text = "";
            EntryMiktar.Text = "";
            EntryBarkodu.Focus();
        }
        /// <summary>
        /// A full reset: it also clears depot, department, staff, tax and page name, drops the
        /// continued count, re-enables the depot and date controls, and restores the same date
        /// window as Tarih1's new-count branch.
        /// </summary>
        async void TumEkraniTemizle()
        {
            EntryDepo.IsEnabled = true;
            BtnListele_Depo.IsEnabled = true;
            Tarihilk.IsEnabled = true;
            PickerTarihilk.IsEnabled = true;
            var ayarlar = await App.Database.VerileriGetirAsync();
            var source = await App.Database.IDileGetirAsync(ayarlar.First().ID);
            source.CariAdi = "";
            source.CariKodu = "";
            source.CariBakiye = "";
            source.CariTelefon = "";
            source.StokAdi = "";
            source.StokKodu = "";
            source.Birim = "";
            source.BirimFiyati = "";
            source.SorM_Adi = "";
            source.SorM_Kodu = "";
            source.Personel_Adi = "";
            source.Personel_Kodu = "";
            source.sayfa_adi = "";
            source.Vergi = 0;
            source.PartiKodu = "";
            source.LotNo = "";
            source.Barkodu = "";
            source.Miktar = "";
            source.Birim = "";
            source.depoAdi = "";
            source.depoID = null;
            // Being async void, callers continue before this save completes; the entry fields
            // below are cleared only after it.
            await App.Database.KaydetAsync(source);
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";
            EntryBarkodu.Text = "";
            EntryParti.Text = "";
            EntryMiktar.Text = "";
            EntryDepo.Text = "";
            SayimaDevam = new SayimaDevam();
            trh1 = "";
            PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-3);
            PickerTarihilk.MaximumDate = Convert.ToDateTime(DateTime.Now.AddDays(1));
            PickerTarihilk.Date = DateTime.Now;
            PickerTarihilk.Format = "dd/MM/yyyy";
            trh1 = DateTime.Now.ToString("dd/MM/yyyy");
            Liste_Sayimlar.ItemsSource = null;
            // The unit picker is emptied so units from the previous stock do not remain
            // selectable.
            PckrBirim.Items.Clear();
        }
        private async void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            bool Cevap = await DisplayAlert("UYARI", "Ekranı Temizlemek İstiyor musunuz!", "EVET", "HAYIR");
            if (Cevap == true)
            {
                EntryBarkodu.Text = "";
                EntryBarkodu.Focus();
                Liste_Sayimlar.ItemsSource = null;
                // Not awaited, so the barcode entry and list are cleared at once and the rest
                // follows after the database round trip.
                TumEkraniTemizle();
            }
        }
        private async void Btn_Kaydet_Clicked(object sender, EventArgs e)
        {
            bool Cevap = await DisplayAlert("UYARI", "Kaydetmek İstiyor musunuz!", "EVET", "HAYIR");
            if (Cevap == true)
            {


                // On confirmation the page is reset to an empty new count through
                // TumEkraniTemizle.
                Liste_Sayimlar.ItemsSource = null;
                TumEkraniTemizle();
                
            }
        }
        /// <summary>
        /// Keeps Tarih1 to the first appearance, so coming back from the stock, depot or parti
        /// pages does not overwrite the date the user chose.
        /// </summary>
        bool tarihlerAyarlandi;
        protected override void OnAppearing()
            {               
                base.OnAppearing();
                if (!tarihlerAyarlandi)
                {
                    tarihlerAyarlandi = true;
                    Tarih1();
                }
                // These run on every appearance, including the return from a picker page.
                Kontrol();
                Gelen_Veriler();
            }
        /// <summary>
        /// Fetches the count's lines by EvrakNo and DepoNo and replaces SayimListesi as a whole,
        /// then binds it to the list view. A JSON body of null deserializes to null, which leaves
        /// the list empty.
        /// </summary>
        public async void SayimListesiGetir()
        {
            try
            {
            var source = await App.Database.VerileriGetirAsync();
            HttpClient httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            string url = "http://" + Sifrele.DBTdecrypt(source.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(source.First().Port) + "/api/EkoYeni/SayimDetaylariGetir/?sym_evrakno=" + SayimaDevam.EvrakNo + "&sym_depono=" + SayimaDevam.DepoNo + "&user=" + source.First().login_kul_adi + "&sifre=" + source.First().login_sifre;
            var result = await httpClient.GetStringAsync(url);            
            SayimListesi = JsonConvert.DeserializeObject<List<Sayim>>(result);           
            Liste_Sayimlar.ItemsSource = SayimListesi;
            }
            catch (Exception ex)
            {
                var x = ex;
                await DisplayAlert("Sayım", "Liste alınamadı", "TAMAM");
            }
        }
    }
}
