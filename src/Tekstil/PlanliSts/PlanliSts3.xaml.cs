/*
 * Loads the planned stock lines of one document from a web API into stokList and shows them in
 * Liste_stoklar. It also lets the user record delivered quantities and unit prices against those
 * lines. The document series and number are read from PlanliSts1's static fields when the page is
 * built. The stock chosen on the SevkStok_Renk page comes back through that page's static fields,
 * which are copied into the entries each time this page appears. Adding a line resolves colour and
 * size from the barcode, finds the matching list entry, checks the quantity and adds to the shared
 * tax total. Completing passes that total to PlanliSatis3 and the edited list to PlanliSatis4.
 */
using DranoTor.Depolar;
using DranoTor.Modull;
using DranoTor.Satis.PlanliSatis;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DranoTor.Tekstil.PlanliSts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliSts3 : ContentPage
    {
        /// <summary>
        /// Tax percentage as text, set by the code mapping in Btn_Ekle_Clicked and read by
        /// Vergi_Top.
        /// </summary>
        public string vergi = "";
        public string satir_toplami = "";
        public static string gelen_birim_degeri = "";
        public string barkod_kod = "";
        public string trh = "";
        /// <summary>
        /// Static, so it is shared by every instance of this page; the constructor clears it, and
        /// yenile binds it to the list.
        /// </summary>
        public static System.Collections.ArrayList stok_bilgileri = new System.Collections.ArrayList();
        public static string sayfa_adiii = "PlanliSts3";
        public System.Collections.ArrayList onceki_Sayfa_bilgileri = new System.Collections.ArrayList();
        //Toplam Tutar
        public static double liste_adet_tutar = 0.00;
        public double listedeki_satir_sayisi_toplam_tutar;
        /// <summary>
        /// Running tax total for the whole document. It is reset to 0 in the constructor, grows by
        /// one line's tax on each successful add, and is copied to PlanliSatis3 on completion.
        /// </summary>
        public static decimal? toplamvergi = new decimal();
        public static decimal? liste_satir_vergi = new decimal();
        public bool irsaliyemi;
        public double stokMiktari;
        //Sipariş global değerler String olarak
        private string gelenStokKodu = "";
        private string gelenMiktar = "";
        /// <summary>
        /// Stock code of the item picked on SevkStok_Renk; Btn_Ekle_Clicked uses it to find the
        /// barcode.
        /// </summary>
        private string p_stokKodu = "";
        public object gelenBirimFiyat = "";
        private string p_stokBarkod = "";
        /// <summary>
        /// Barcode of the first stokList entry whose kod equals p_stokKodu, or null when none
        /// matches.
        /// </summary>
        private string barkodd = "";
        public string gelenEvrakNo = "";
        public string gelenEvrakSeri = "";
        /// <summary>
        /// Filled once by Secilen_Stoklar and updated in place by each add, so PlanliSatis4
        /// receives the same objects with their accumulated amounts.
        /// </summary>
        public List<Stoklar> stokList = new List<Stoklar>();
        public PlanliSts3()
        {
            InitializeComponent();
            // Temizle touches the entry controls, so it must run after InitializeComponent.
            Temizle();
            Liste_stoklar.ItemsSource = null;

            stok_bilgileri.Clear();
            toplamvergi = 0;

            // This async void call is not awaited, so the constructor returns before stokList is
            // loaded; an add made before the load finishes finds no matching line.
            Secilen_Stoklar();

            Btn_Temizle.Clicked += Btn_Temizle_Clicked;
            Btn_Stok_Sec.Clicked += Btn_Stok_Sec_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Tamamla.Clicked += Btn_Tamamla_Clicked;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            Tarih();
            // Stok_Listesi runs next and overwrites both entries with SevkStok_Renk's values, so
            // those values are the ones that remain.
            Entry_kodu.Text = ("" + Sevk_StokListesi.stok_kodu).ToString();
            EntryStokAdi.Text = ("" + Sevk_StokListesi.stok_adi).ToString();

            Stok_Listesi();
            // Runs on every appearance, including the return from SevkStok_Renk, so both pickers
            // are reloaded and set back to their first item.
            Combobox_Doldur();
        }
        private async void Combobox_Doldur()
        {
            // First() throws when no login row is stored, and this call sits outside the try
            // block.
            var LoginYapilmis = await App.Database.VerileriGetirAsync();
            var islemYapilacakSatir = LoginYapilmis.First();

            string wsbind = islemYapilacakSatir.WebService;
            try
            {
                HttpClient WebServisBilgileriClient3 = new HttpClient();
                WebServisBilgileriClient3.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string URI3 = "http://" + Sifrele.DBTdecrypt(islemYapilacakSatir.VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islemYapilacakSatir.Port) + "/api/EkoYeni/RenkIsimleri/?user=" + islemYapilacakSatir.login_kul_adi + "&sifre=" + islemYapilacakSatir.login_sifre;
                var json3 = await WebServisBilgileriClient3.GetStringAsync(URI3);
                var modell = JsonConvert.DeserializeObject<List<SprModell>>(json3);
                PickerRenk.Items.Clear();
                foreach (var item in modell)
                {
                    // Blank names are skipped. Btn_Ekle_Clicked turns a picker position into a
                    // number as index + 1, so the position of each name matters.
                    if (item.Adi.Trim() != "")
                    {
                        PickerRenk.Items.Add(item.Adi);
                    }
                }
                PickerRenk.SelectedIndex = 0;

                string URI32 = "http://" + Sifrele.DBTdecrypt(islemYapilacakSatir.VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islemYapilacakSatir.Port) + "/api/EkoYeni/BedenIsimleri/?user=" + islemYapilacakSatir.login_kul_adi + "&sifre=" + islemYapilacakSatir.login_sifre;
                var json32 = await WebServisBilgileriClient3.GetStringAsync(URI32);
                var modell2 = JsonConvert.DeserializeObject<List<SprModell>>(json32);
                PickerBeden.Items.Clear();
                foreach (var item in modell2)
                {
                    if (item.Adi.Trim() != "")
                    {
                        PickerBeden.Items.Add(item.Adi);
                    }
                }
                PickerBeden.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // Any failure in either request or in parsing ends up here; if only the size
                // request fails, the colour picker stays filled.
                await DisplayAlert("UYARI", "Tanımlı renk veya beden bulunamamıştır.", "TAMAM");
            }
        }
        async void Btn_Tamamla_Clicked(object sender, EventArgs e)
        {
            PlanliSatis3.toplamvergi = toplamvergi;
            await Navigation.PushAsync(new PlanliSatis4(stokList));
        }
        async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            var LoginYapilmis = await App.Database.VerileriGetirAsync();
            var islemYapilacakSatir = LoginYapilmis.First();

            string wsbind = islemYapilacakSatir.WebService;

            // An empty quantity and the literal "0" are rejected here; other text reaches
            // Double.Parse further down.
            if (Entry_Miktar.Text.Trim() == "" || Entry_Miktar.Text.Trim() == "0")
            {
                await DisplayAlert("UYARI", "Miktar giriniz.", "TAMAM");
                return;
            }
            barkodd = stokList.FirstOrDefault(x => x.kod == p_stokKodu)?.Barkod;
            try
            {
                HttpClient WebServisBilgileriClient13 = new HttpClient();
                WebServisBilgileriClient13.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Both barcode lookups overwrite the pickers. For example, the reply "\"3\""
                // becomes " 3 ", which Convert.ToInt32 reads as 3, so index 2 is selected. The
                // empty catch swallows network or parse failures and keeps the user's current
                // picks.
                string URI31 = "http://" + Sifrele.DBTdecrypt(islemYapilacakSatir.VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islemYapilacakSatir.Port) + "/api/EkoYeni/BarkodRenkNoGetir/?barkod=" + Uri.EscapeDataString(barkodd ?? "") + "&user=" + islemYapilacakSatir.login_kul_adi + "&sifre=" + islemYapilacakSatir.login_sifre;
                var json31 = await WebServisBilgileriClient13.GetStringAsync(URI31);
                string renkno = json31;
                renkno = renkno.Replace('\"', ' ');

                string URI32 = "http://" + Sifrele.DBTdecrypt(islemYapilacakSatir.VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islemYapilacakSatir.Port) + "/api/EkoYeni/BarkodBedenNoGetir/?barkod=" + Uri.EscapeDataString(barkodd ?? "") + "&user=" + islemYapilacakSatir.login_kul_adi + "&sifre=" + islemYapilacakSatir.login_sifre;
                var json32 = await WebServisBilgileriClient13.GetStringAsync(URI32);
                string bedenno = json32;
                bedenno = bedenno.Replace('\"', ' ');

                PickerRenk.SelectedIndex = System.Convert.ToInt32(renkno) - 1;
                PickerBeden.SelectedIndex = System.Convert.ToInt32(bedenno) - 1;
            }
            catch (Exception ex)
            {

            }

            // This request is outside any try block, so a failure here escapes the async void
            // handler.
            HttpClient WebServisBilgileriClient2 = new HttpClient();
            WebServisBilgileriClient2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            // Sends the picker positions as 1-based numbers; for example, colour index 2 is sent
            // as renk=3.
            string URI2 = "http://" + Sifrele.DBTdecrypt(islemYapilacakSatir.VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islemYapilacakSatir.Port) + "/api/EkoYeni/BedenNoGetir/?renk=" + (PickerRenk.SelectedIndex + 1).ToString() + "&beden=" + (PickerBeden.SelectedIndex + 1).ToString() + "&user=" + islemYapilacakSatir.login_kul_adi + "&sifre=" + islemYapilacakSatir.login_sifre;
            var json2 = await WebServisBilgileriClient2.GetStringAsync(URI2);
            string bedenosrg = json2;
            // Quotes are removed rather than replaced with spaces, so the text can equal
            // BedenNumarasi exactly.
            bedenosrg = bedenosrg.Replace("\"", "");
            // A line matches only when both its size number and its barcode agree.
            Stoklar stokk = stokList.FirstOrDefault(x => x.BedenNumarasi == bedenosrg && x.Barkod == barkodd);
            if (stokk == null)
            {
                await DisplayAlert("UYARI", "Stok listesinde olmayan bir ürün eklenemez.", "TAMAM");
                return;
            }
            else
            {
                // The new quantity is checked against the remaining amount only, not against the
                // planned amount.
                if (stokk.kalanmiktar < Double.Parse(Entry_Miktar.Text.Trim()))
                {
                    await DisplayAlert("UYARI", "Miktar kalan miktardan fazla olamaz.", "TAMAM");
                    return;
                }
                else
                {
                    if (!Double.TryParse(Entry_Brm_Fiyat.Text, out double brmFiyat))
                    {
                        await DisplayAlert("UYARI", "Birim fiyat giriniz.", "TAMAM");
                        return;
                    }
                    string URI4 = "http://" + Sifrele.DBTdecrypt(islemYapilacakSatir.VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islemYapilacakSatir.Port) + "/api/EkoYeni/ToptanVergi/?stokKodu=" + stokk.kod + "&user=" + islemYapilacakSatir.login_kul_adi + "&sifre=" + islemYapilacakSatir.login_sifre;
                    vergi = (await WebServisBilgileriClient2.GetStringAsync(URI4)).Replace('\"', ' ').Trim();
                    // Maps the server's tax code to a percentage: 1→0, 2→1, 3→8, 4→18, and any
                    // other reply →26.
                    vergi = vergi == "1" ? "0" : vergi == "2" ? "1" : vergi == "3" ? "8" : vergi == "4" ? "18" : "26";
                    // Must run before Temizle, because Vergi_Top reads the price and quantity
                    // still held in the entries.
                    Vergi_Top();
                    stokk.birimfiyat = brmFiyat;
                    // Quantities accumulate across repeated adds, and Tutar uses the latest price
                    // on the whole total. For example, with 10 planned, adding 3 at 5 gives 3
                    // done, Tutar 15 and 7 remaining. Adding 2 more at 6 then gives 5 done, Tutar
                    // 30 and 5 remaining.
                    stokk.tamamlananmiktar = stokk.tamamlananmiktar + Double.Parse(Entry_Miktar.Text.Trim());
                    stokk.Tutar = brmFiyat * stokk.tamamlananmiktar;
                    stokk.planlananmiktar = stokk.planlananmiktar;
                    stokk.kalanmiktar = stokk.planlananmiktar - stokk.tamamlananmiktar;
                }
                Liste_stoklar.ItemsSource = null;

                // Assigning a fresh copy makes the ListView redraw; unlike the first load, this
                // copy is not sorted by kod.
                Liste_stoklar.ItemsSource = stokList.ToList();

                // Only the entries are cleared; p_stokKodu and the picker selections are kept for
                // the next add.
                Temizle();
            }
        }
        async void Btn_Stok_Sec_Clicked(object sender, EventArgs e)
        {
            // The chosen stock comes back through SevkStok_Renk's static fields, which OnAppearing
            // reads.
            await Navigation.PushAsync(new SevkStok_Renk(Entry_kodu.Text));
        }
        void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }
        async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
        private void Tarih()
        {
            // Expects a short date whose day, month and year are separated by '.' or '-'. For
            // example, d.m.y becomes y-m-d in trh; with any other separator the split yields too
            // few parts and indexing arr32[2] throws.
            var trhh = DateTime.Now.ToShortDateString();
            string[] arr3;
            arr3 = trhh.Split(' ');
            trhh = arr3[0].ToString();
            trhh = trhh.Replace(".", "-");
            string[] arr32;
            arr32 = trhh.Split('-');
            trh = arr32[2] + '-' + arr32[1] + '-' + arr32[0];
        }
        private void Vergi_Top()
        {
            // One line's tax is price × quantity × percent / 100; for example, 5 × 3 × 18 / 100 =
            // 2.7.
            liste_satir_vergi = Decimal.Parse(Entry_Brm_Fiyat.Text) * Decimal.Parse(Entry_Miktar.Text.Trim()) * Decimal.Parse(vergi.ToString()) / 100;
            toplamvergi += liste_satir_vergi;
        }
        private void Tutar_toplam()
        {
            // The third factor is the static gelen_birim_degeri; if it is not numeric,
            // Double.Parse throws. The product is then formatted with group separators into
            // satir_toplami.
            liste_adet_tutar = Double.Parse(Entry_Brm_Fiyat.Text.Trim()) * Double.Parse(Entry_Miktar.Text.Trim()) * Double.Parse(PlanliSts3.gelen_birim_degeri);
            listedeki_satir_sayisi_toplam_tutar = liste_adet_tutar;
            //format toplam
            satir_toplami = string.Format("{0:N}", (listedeki_satir_sayisi_toplam_tutar));
        }
        private void yenile()
        {
            Liste_stoklar.ItemsSource = null;
            // Binds the static stok_bilgileri list rather than stokList.
            Liste_stoklar.ItemsSource = PlanliSts3.stok_bilgileri;
        }
        private void PickerRenk_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        private void PickerBeden_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        private void Temizle()
        {
            Entry_kodu.Text = "";
            Entry_Brm_Fiyat.Text = "";
            Entry_Miktar.Text = "";
            EntryStokAdi.Text = "";
        }
        private async void Secilen_Stoklar()
        {
            var LoginYapilmis = await App.Database.VerileriGetirAsync();
            var islemYapilacakSatir = LoginYapilmis.First();

            string wsbind = islemYapilacakSatir.WebService;
            // Type and kind are always sent as "0"; the document is identified by series and
            // number.
            string tipp = "0", cinss = "0";
            // PlanliSts1 must hold these values before this page is constructed.
            gelenEvrakNo = PlanliSts1.evrakNo;
            gelenEvrakSeri = PlanliSts1.evrakSeri;
            try
            {
                HttpClient WebServisBilgileriClient = new HttpClient();
                WebServisBilgileriClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string URI = "http://" + Sifrele.DBTdecrypt(islemYapilacakSatir.VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islemYapilacakSatir.Port) + "/api/EkoYeni/SK_StokListesiRenkBeden/?tip=" + tipp + "&cins=" + cinss + "&evrakseri=" + gelenEvrakSeri + "&evraksira=" + gelenEvrakNo + "&user=" + islemYapilacakSatir.login_kul_adi + "&sifre=" + islemYapilacakSatir.login_sifre;
                var json = await WebServisBilgileriClient.GetStringAsync(URI);
                var modell = JsonConvert.DeserializeObject<List<SprModell>>(json);
                foreach (var item in modell)
                {
                    Stoklar sto = new Stoklar();
                    sto.ad = item.STOKADI;
                    sto.kod = item.STOKKOD;
                    // Dots are swapped for commas before conversion, so the result depends on the
                    // current culture's decimal separator.
                    sto.birimfiyat = Convert.ToDouble(item.BIRIMFIYAT.Replace('.', ','));
                    sto.planlananmiktar = double.Parse(item.MIKTAR.ToString());
                    // Completed starts at zero, so the remaining amount equals the planned amount
                    // and Tutar is 0.
                    sto.tamamlananmiktar = double.Parse((0).ToString());
                    sto.kalanmiktar = sto.planlananmiktar - sto.tamamlananmiktar;
                    sto.Tutar = sto.birimfiyat * sto.tamamlananmiktar;
                    sto.Guid = item.SIPARISGUID.ToString();
                    sto.Renk = item.Renk;
                    sto.Beden = item.Beden;
                    sto.Barkod = item.BedenBarkod;
                    sto.BedenNumarasi = item.BedenNumarasi;
                    stokList.Add(sto);
                }
                Liste_stoklar.ItemsSource = null;

                // Items added before an exception stay in stokList but are not shown, because this
                // binding is skipped.
                Liste_stoklar.ItemsSource = stokList.OrderBy(x => x.kod).ToList();


            }
            catch (Exception ex)
            {
                // One generic alert covers network, JSON and number-format failures alike.
                await DisplayAlert("UYARI", "HATA", "TAMAM");
            }
        }
        private async void Stok_Listesi()
        {
            try
            {
                //Stok Adı ve Fiyat Listesinden geliyor.
                EntryStokAdi.Text = ("" + SevkStok_Renk.stok_adi).ToString();
                Entry_kodu.Text = ("" + SevkStok_Renk.stok_kodu).ToString();
                gelenBirimFiyat = "" + SevkStok_Renk.birim_fiyat;
                Entry_Miktar.Text = "";
                // Applying {0:N} to a string leaves it unchanged, so the entry shows birim_fiyat's
                // raw text, which Vergi_Top later parses as a decimal.
                Entry_Brm_Fiyat.Text = string.Format("{0:N}", gelenBirimFiyat.ToString());
                p_stokKodu = ("" + SevkStok_Renk.stok_kodu).ToString();
                gelenMiktar = stokMiktari.ToString();
            }
            catch (Exception ex)
            {
                // Only the exception message is shown; fields set before the failure keep their
                // new values.
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }
    }
}
