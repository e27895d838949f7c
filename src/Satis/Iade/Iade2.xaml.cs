/*
 * Runs a sales-return entry page. The user picks or scans a stock item, chooses a unit and
 * quantity, and adds lines to a static list that the complete button passes to Iade3.
 * Gelen_Veriler reads the stock, lot and barcode keys from the first Ayar record in App.Database
 * and asks the stock service for details. It then fills the entries and the unit picker and calls
 * BirimiSec to reselect the saved unit. Changing the picker selection runs BirimFiyati, which
 * fetches the unit price. Each server URL joins the decrypted host and port with the stored login
 * name and password as query parameters.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.QRServis;
using DranoTor.StokEkleme;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.Iade {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Iade2 : ContentPage {
        /// <summary>
        /// The lookup mode, which shares its name with its enum type. Gelen_Veriler maps it to the
        /// tur query value, and only Barkod mode copies the server's answer back into the Ayar
        /// record. The list buttons set it before they navigate, and the barcode tap sets it to
        /// Barkod.
        /// </summary>
        public StokPartiBarkod StokPartiBarkod;
        public StokDetay StokDetay = new StokDetay();
        /// <summary>
        /// brm reads coefficients only from the first element, so it must hold an entry before a
        /// non-first unit is used.
        /// </summary>
        public List<VeriModel> birimDegerleri = new List<VeriModel>();
        /// <summary>
        /// Holds the unit coefficient text for the chosen unit. For the first unit it holds the
        /// quantity instead. Btn_Ekle copies it into Siparis_Model.Birim.
        /// </summary>
        public string donenKatsayi = "1";
        public string stok_ad = "";
        public string gelen_birim_degeri = "";
        public string gelen_sayfa_adi = "";
        public string brim_adi = "";
        /// <summary>
        /// The line quantity after unit conversion in brm.
        /// </summary>
        public double birim_miktar;
        public string vergi = "";
        public string satir_toplami = "";
        /// <summary>
        /// Static, so every Iade2 instance shares the same added return lines. Btn_Ekle adds to it,
        /// the delete action removes from it, and Btn_Tamamla passes it on.
        /// </summary>
        public static ArrayList stok_bilgileri;
        public static double liste_adet_tutar;
        public static string Text_stok_degeri;
        public double listedeki_satir_sayisi_toplam_tutar = 0;
        /// <summary>
        /// Nullable running tax total. If it is null, subtracting from it in the delete handler
        /// leaves it null.
        /// </summary>
        public static decimal? toplamvergi;
        public static decimal? liste_satir_vergi;

        public static string StokKodu;
        public static string PartiKodu;
        public static string Barkod;
        public string barkod_kod = "";
        public string trh = "";
        /// <summary>
        /// Of the two Focus calls, the later one on the barcode entry is the one that takes effect.
        /// Each button is wired here once.
        /// </summary>
        public Iade2(string gele_sayfa)
        {
            InitializeComponent();
            EntryStokKodu.Focus();
            StokPartiBarkod = StokPartiBarkod.Stok;
            EntryBarkodu.Focus();
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";

            BtnListele_StokKodu.Clicked += BtnListele_StokKodu_Clicked;
            BtnListele_StokAdi.Clicked += BtnListele_StokAdi_Clicked;
            BtnListele_Parti.Clicked += BtnListele_Parti_Clicked;

            Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;

            Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;
        }
        /// <summary>
        /// Parti mode sends tur 1 when Gelen_Veriler runs again in OnAppearing after this page
        /// returns.
        /// </summary>
        private async void BtnListele_Parti_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Parti;
            await Navigation.PushAsync(new Partiler(EntryParti.Text, EntryStokKodu.Text));
        }
        private void BtnListele_StokKodu_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            Navigation.PushAsync(new Ortak.Stoklar(EntryStokKodu.Text, ""));
        }
        private void BtnListele_StokAdi_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            Navigation.PushAsync(new Ortak.Stoklar(EntryStokAdi.Text, ""));
        }

        /// <summary>
        /// Each time the page shows, it checks the session and reloads the stock data. This also
        /// happens when it comes back from a pushed selection page.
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
        /// Runs only when the saved stock code or the barcode entry is non-empty. Any exception,
        /// including one from First() on an empty settings table, goes to the catch. The catch only
        /// hides the loading dialog, so the entries keep their old values.
        /// </summary>
        private async void Gelen_Veriler()
        {

            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", Acr.UserDialogs.MaskType.Clear);

            try
            {
                List<Ayar> Liste = await App.Database.VerileriGetirAsync();

                if ((Liste.First().StokKodu != null && Liste.First().StokKodu != "") || (EntryBarkodu.Text != null && EntryBarkodu.Text != ""))
                {
                    // Maps the mode to the service's numeric kind: Stok 0, Parti 1, Barkod 2.
                    int tur = 0;
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Stok:
                            tur = 0;
                            break;
                        case StokPartiBarkod.Parti:
                            tur = 1;
                            break;
                        case StokPartiBarkod.Barkod:
                            tur = 2;
                            break;
                        default:
                            break;
                    }

                    // An empty or null lot is sent as "0". Only the barcode is URI-escaped. For
                    // example, PartiKodu "P1" with an empty LotNo gives PartiKodu=P1&LotNo=0.
                    string StokDetayUrl = "http://" + Sifrele.DBTdecrypt(Liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Liste.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu="
                        + Liste.First().StokKodu + "&PartiKodu=" + Liste.First().PartiKodu + "&LotNo=" + (Liste.First().LotNo!=null && Liste.First().LotNo != "" ? Liste.First().LotNo: "0")
                        + "&Barkod=" + Uri.EscapeDataString(Liste.First().Barkodu ?? "") + "&StokPartiBarkod=" + tur + "&user=" + Liste.First().login_kul_adi + "&sifre=" + Liste.First().login_sifre;

                    HttpClient Http_StokBarkodPartiStokKodu = new HttpClient();
                    Http_StokBarkodPartiStokKodu.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    var StokBarkodPartiStokKodu = await Http_StokBarkodPartiStokKodu.GetStringAsync(StokDetayUrl);
                    StokDetay = JsonConvert.DeserializeObject<StokDetay>(StokBarkodPartiStokKodu);

                    // Loads the same settings row by ID, so the changes below are saved over it
                    // instead of creating a new row.
                    var ID = await App.Database.IDileGetirAsync(Liste.First().ID);

                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Stok:
                            break;
                        case StokPartiBarkod.Parti:
                            break;
                        // A scan knows only the barcode, so the server's batch, lot, code, name,
                        // remaining quantity and first unit are written into the settings. A null
                        // field leaves the stored value unchanged.
                        case StokPartiBarkod.Barkod:
                            if (StokDetay.PartiKodu != null)
                            {
                                ID.PartiKodu = StokDetay.PartiKodu;
                            }

                            if (StokDetay.LotNo != null)
                            {
                                ID.LotNo = StokDetay.LotNo;
                            }

                            if (StokDetay.Kodu != null)
                            {
                                ID.StokKodu = StokDetay.Kodu;
                            }

                            if (StokDetay.Adi != null)
                            {
                                ID.StokAdi = StokDetay.Adi;
                            }

                            if (StokDetay.KalanMiktar != null)
                            {
                                ID.Miktar = StokDetay.KalanMiktar.ToString();
                            }

                            if (StokDetay.BIRIM_1_AD != null)
                            {
                                ID.Birim = StokDetay.BIRIM_1_AD;
                            }
                            break;
                        default:
                            break;
                    }

                    await App.Database.KaydetAsync(ID);

                    // Reads the settings again so the entries show what was saved, whatever the
                    // mode was.
                    Liste = await App.Database.VerileriGetirAsync();
                    EntryStokAdi.Text = Liste.First().StokAdi;
                    EntryStokKodu.Text = Liste.First().StokKodu;
                    // Joins batch and lot with a dash even when one is empty. "P1" with an empty
                    // lot shows as "P1-".
                    EntryParti.Text = (Liste.First().PartiKodu != null && Liste.First().PartiKodu != "" ? Liste.First().PartiKodu : "") + "-" + (Liste.First().LotNo != null && Liste.First().LotNo != "" ? Liste.First().LotNo : "");
                    Entry_Miktar.Text = Liste.First().Miktar;

                    if (StokDetay!=null)
                    {
                        if (StokDetay.BIRIM_1_AD != null && StokDetay.BIRIM_1_AD != "")
                        {
                            // Adds each non-empty unit name once. Reloading the same stock does
                            // not duplicate picker items.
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
                    Gelen_Stok_Degerleri();
                }
                // Runs even when no lookup took place, so a saved unit can still be selected in
                // the existing picker items.
                BirimiSec();
            }
            catch
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }

            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            // Clears the barcode entry after every run, so the next scan or reload starts from an
            // empty entry.
            EntryBarkodu.Text = "";
            EntryBarkodu.Focus();
        }

        /// <summary>
        /// Selects the picker item equal to the saved Birim. Setting SelectedIndex raises
        /// PckrBirim_SelectedIndexChanged, which then fetches the price.
        /// </summary>
        public async void BirimiSec()
        {
            List<Ayar> ayardengetirs = await App.Database.VerileriGetirAsync();
            if (ayardengetirs.First().Birim != null && ayardengetirs.First().Birim != "" && PckrBirim.Items != null & PckrBirim.Items.Count > 0 && PckrBirim.Items.IndexOf(ayardengetirs.First().Birim) > -1)
            {
                PckrBirim.SelectedIndex = PckrBirim.Items.IndexOf(ayardengetirs.First().Birim);
            }
        }

        /// <summary>
        /// When there is no connection it only shows an alert and returns. Any failure in the check
        /// itself is swallowed.
        /// </summary>
        private async void Kontrol()
        {
            if (CrossConnectivity.Current.IsConnected != true)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }

            try
            {
            List<Ayar> ID = await App.Database.VerileriGetirAsync();

            HttpClient Http_YetkiKisimVeritabani2Token = new HttpClient();
            Http_YetkiKisimVeritabani2Token.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            string Url_YetkiKisimVeritabani2Token = "http://" + Sifrele.DBTdecrypt(ID.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ID.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + ID.First().login_kul_adi + "&sifre=" + ID.First().login_sifre;
            var YetkiKisimVeritabani2Token = await Http_YetkiKisimVeritabani2Token.GetStringAsync(Url_YetkiKisimVeritabani2Token);
            KullaniciModel yetki = JsonConvert.DeserializeObject<KullaniciModel>(YetkiKisimVeritabani2Token);

            // Unless the decrypted host equals one fixed address, an OnlineKod that differs from
            // the locally stored one means another device has logged in. The process is then
            // killed after the alert.
            if (Sifrele.DBTdecrypt(ID.First().VeriTabaniYolu) != "203.0.113.10" &&
                yetki.OnlineKod != ID.First().OnlineKod)
            {
                await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                Process.GetCurrentProcess().Kill();
            }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the settings before passing the shared line list to Iade3.
        /// </summary>
        private void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();

            Navigation.PushAsync(new Iade3(stok_bilgileri));
        }

        /// <summary>
        /// Each check stops at the first missing input: stock code, then quantity, then unit.
        /// </summary>
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            if (EntryStokKodu.Text == "")
            {
                await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
                return;
            }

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

            // Must run before the model is built, because it sets birim_miktar and donenKatsayi,
            // and for some units brim_adi too.
            brm();

            List<Ayar> ayar = await App.Database.VerileriGetirAsync();

            Tutar_toplam();

            Vergi_Top();

            Siparis_Model element = new Siparis_Model();
            element.StokAdi = EntryStokAdi.Text;
            element.StokKodu = EntryStokKodu.Text;
            element.PartiKodu = ayar.First().PartiKodu;
            element.LotNo = ayar.First().LotNo;
            element.BirimFiyati = Entry_Brm_Fiyat.Text;
            element.VergiOrani = vergi;
            element.DepoNumarasi = "1";
            element.MusteriKod = ayar.First().CariKodu;
            element.BirimAdi = brim_adi;
            element.KayitTarihi = trh;
            element.Tarih = trh;
            // Drops a minus sign from the coefficient text. For example, "-12" becomes "12".
            element.Birim = donenKatsayi.Replace('-', ' ').TrimStart();
            element.Miktar = birim_miktar.ToString();
            element.KullaniciAdi = ayar.First().CariAdi;
            element.Tutar = liste_adet_tutar;
            element.listedeki_satir_sayisi_toplam_tutar = satir_toplami;
            // Adding alone does not change what the ListView shows. yenile rebinds the list
            // afterwards.
            stok_bilgileri.Add(element);

            yenile();
            Temizle();
            VeritabaniTemizle();

            EntryStokKodu.Focus();
        }

        /// <summary>
        /// Converts the entered quantity using the picker index. double.Parse throws on non-numeric
        /// text.
        /// </summary>
        private void brm()
        {
            // Index 0 is the base unit. The quantity stays as entered and is also stored as the
            // coefficient text.
            if (PckrBirim.SelectedIndex == 0)
            {
                birim_miktar = double.Parse(Entry_Miktar.Text);
                donenKatsayi = birim_miktar.ToString();
            }
            if (PckrBirim.SelectedIndex == 1)
            {
                // The coefficient is negated before multiplying. With quantity 5 and
                // STOKBIRIM2KATSAYI -12, birim_miktar is 60.
                birim_miktar = double.Parse(Entry_Miktar.Text) * -birimDegerleri.First().STOKBIRIM2KATSAYI;
                donenKatsayi = birimDegerleri.First().STOKBIRIM2KATSAYI.ToString();
                brim_adi = PckrBirim.Items[0];
            }
            if (PckrBirim.SelectedIndex == 2)
            {
                birim_miktar = double.Parse(Entry_Miktar.Text) * -birimDegerleri.First().STOKBIRIM3KATSAYI;
                donenKatsayi = birimDegerleri.First().STOKBIRIM3KATSAYI.ToString();
                brim_adi = PckrBirim.Items[0];
            }
            if (PckrBirim.SelectedIndex == 3)
            {
                birim_miktar = double.Parse(Entry_Miktar.Text) * -birimDegerleri.First().STOKBIRIM4KATSAYI;
                donenKatsayi = birimDegerleri.First().STOKBIRIM4KATSAYI.ToString();
                brim_adi = PckrBirim.Items[0];
            }
        }

        private void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Temizle();
        }

        /// <summary>
        /// Only the "Sil" choice deletes. "Silme" and "Kapat" fall through and do nothing.
        /// </summary>
        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            string action = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");
            switch (action)
            {
                case "Sil":
                    // The global template index matches the ArrayList position, because
                    // ItemsSource is that same list.
                    int index = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                    Siparis_Model si = e.Item as Siparis_Model;

                    double aa = si.Tutar;
                    // Removes this line's tax from the total. Tutar 200 with VergiOrani "18"
                    // subtracts 36.
                    decimal liste_olusan_vergi = decimal.Parse(aa.ToString()) * (decimal.Parse(si.VergiOrani) / (decimal)100);

                    toplamvergi -= liste_olusan_vergi;

                    stok_bilgileri.RemoveAt(index);

                    yenile();
                    Temizle();
                    break;
            }
        }

        private void yenile()
        {
            // ArrayList sends no change notifications. Setting the property to the same instance
            // again would not refresh the view, so it is set to null first.
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = stok_bilgileri;
        }

        /// <summary>
        /// Clearing the picker items means the next stock's units start fresh. Setting
        /// SelectedIndex to -1 raises the change event, and the handler's guard ignores it.
        /// </summary>
        private void Temizle()
        {
            EntryStokKodu.Text = "";
            Entry_Brm_Fiyat.Text = "";
            EntryStokAdi.Text = "";
            gelen_birim_degeri = "";
            PckrBirim.SelectedIndex = -1;
            PckrBirim.Items.Clear();
            Entry_Miktar.Text = "";
            EntryStokKodu.Focus();
        }

        /// <summary>
        /// The barcode is saved to the settings before Gelen_Veriler runs, because that method
        /// builds its query from the stored Barkodu.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Barkod;
            try
            {
                var scanner = DependencyService.Get<IQrScanningService>();
                var result = await scanner.ScanAsync();
                if (result != null)
                {
                    List<Ayar> ID = await App.Database.VerileriGetirAsync();
                    var ayarID = await App.Database.IDileGetirAsync(ID.First().ID);
                    ayarID.Barkodu = result;
                    await App.Database.KaydetAsync(ayarID);

                    EntryBarkodu.Text = result;

                    Barkod = result;

                    Gelen_Veriler();
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }

        /// <summary>
        /// Both unit fields take the selected name, and BirimFiyati uses brim_adi in its request.
        /// </summary>
        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            int x = PckrBirim.SelectedIndex;
            if (x > -1)
            {
                gelen_birim_degeri = PckrBirim.Items[x];
                brim_adi = PckrBirim.Items[x];
                BirimFiyati();
            }
        }

        /// <summary>
        /// Asks the server for the current stock code's price in the chosen unit. The response is a
        /// JSON string. On any failure the price entry keeps its previous text.
        /// </summary>
        private async void BirimFiyati()
        {
            try
            {
            List<Ayar> ayar = await App.Database.VerileriGetirAsync();

            HttpClient BirimFiyatiToken = new HttpClient();
            BirimFiyatiToken.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            string BirimFiyatiUrl = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/BirimFiyatidnz/?code=" + EntryStokKodu.Text + "&birim=" + brim_adi
                + "&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre;
            string BirimFiyatiSonuc = await BirimFiyatiToken.GetStringAsync(BirimFiyatiUrl);
            string fiyat = JsonConvert.DeserializeObject<string>(BirimFiyatiSonuc);

            Entry_Brm_Fiyat.Text = fiyat.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Asks whether to add a new stock. On yes, it opens StokEkle1 with the current stock code.
        /// </summary>
        public async Task StokEklemeKisim()
        {
            bool kont3 = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");
            if (kont3 == true)
            {
                await Navigation.PushAsync(new StokEkle1(EntryStokKodu.Text));
            }
        }
    }
}
