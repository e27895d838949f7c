/*
 * Builds a textile order one line at a time. Each time the page appears, it reads the stock item
 * picked on PerakendeStoklar from that page's static fields, and the user then types a quantity.
 * Adding a line computes its amount and tax and appends a Siparis_Model to the static
 * stok_bilgileri list, which is bound to Liste_stoklar. The running tax total toplamvergi goes up
 * when a line is added and down when one is deleted, using the same amount-times-rate formula both
 * ways. Choosing a customer empties the list, and completing the order hands the list to
 * TekstilOnay.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.Tekstil.Stoktekstil;
namespace DranoTor.Tekstil.AlinanSiparisTekstil
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TekstilUrunEkle : ContentPage
    {
        public static string stok_ad = "";
        public static string gelen_birim_degeri = "";
        public static string sayfa_adiii = "TekstilUrunEkle";
        /// <summary>
        /// Static, so the lines outlive any one page instance. It is Liste_stoklar's ItemsSource,
        /// so list positions match the row positions used when deleting.
        /// </summary>
        public static System.Collections.ArrayList stok_bilgileri = new System.Collections.ArrayList();
        public static Double liste_adet_tutar = 0;
        public Double listedeki_satir_sayisi_toplam_tutar;
        public static decimal? toplamvergi = 0;
        public static decimal? liste_satir_vergi = 0;
        public static string Text_stok_degeri = "";
        public string vergi = "";
        public string satir_toplami = "";
        public string barkod_kod = "";
        public string trh = "";

        public TekstilUrunEkle()
        {
            InitializeComponent();
            Btn_temizle.Clicked += Btn_temizle_Clicked;
            Btn_Ekle.Clicked += Btn_Ekle_Clicked;
            Btn_Cari_secim.Clicked += Btn_Cari_secim_Clicked;
            Btn_Stok_Sec.Clicked += Btn_Stok_Sec_Clicked;
            BtnSiparis_Tamamla.Clicked += BtnSiparis_Tamamla_Clicked;
            Temizle();
            // trh is set only here, so every line added on this page carries the date the page was
            // created.
            Tarih();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returns from Cariler and TekstilOnay. It reloads
            // whatever PerakendeStoklar's static fields hold at that moment.
            Gelen_Stok_Degerleri();
        }

        private async void BtnSiparis_Tamamla_Clicked(object sender, EventArgs e)
        {
            if (stok_bilgileri.Count == 0)
            {
                await DisplayAlert("UYARI", "Lütfen Stok Ekleyin", "TAMAM");
            }
            else
            {
                await Navigation.PushAsync(new TekstilOnay(stok_bilgileri));
            }
        }
        private async void Btn_Stok_Sec_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PerakendeStoklar());
        }

        private async void Btn_Cari_secim_Clicked(object sender, EventArgs e)
        {
            Liste_stoklar.ItemsSource = null;
            // Choosing a customer discards every line entered so far, and their tax total.
            stok_bilgileri.Clear();
            toplamvergi = 0;
            await Navigation.PushAsync(new Cariler(Entry_kodu.Text));
        }
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            if (Entry_kodu.Text == "" || Entry_kodu.Text == null)
            {
                await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
            }
            else
            {
                // Must run before Vergi_Top, because Vergi_Top reads the liste_adet_tutar that
                // this call sets.
                Tutar_toplam();
                Vergi_Top();
                // First() throws if the settings table has no rows. The customer code and name
                // come from that first row.
                var ayar = (await App.Database.VerileriGetirAsync()).First();
                Siparis_Model m = new Siparis_Model();
                m.StokAdi = TekstilUrunEkle.stok_ad;
                m.StokKodu = Entry_kodu.Text;
                m.BirimFiyati = Entry_Brm_Fiyat.Text;
                m.VergiOrani = vergi;
                m.DepoNumarasi = "1";
                m.MusteriKod = ayar.CariKodu ?? "";
                m.BirimAdi = "1";
                m.KayitTarihi = trh;
                m.Tarih = trh;
                m.Birim = gelen_birim_degeri;
                m.Miktar = Entry_Miktar.Text;
                m.KullaniciAdi = ayar.CariAdi ?? "";
                m.Tutar = liste_adet_tutar;
                m.listedeki_satir_sayisi_toplam_tutar = satir_toplami;
                stok_bilgileri.Add(m);
                yenile();
                Temizle();
            }
        }

        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var sonuc = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");
            if (sonuc == "Sil")
            {
                // The row index equals the list index because ItemsSource is stok_bilgileri
                // itself.
                int index1 = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                Siparis_Model srs = e.Item as Siparis_Model;
                Double tutar = srs.Tutar;
                // Recomputes exactly what Vergi_Top added for this line. For example, Tutar 200
                // with VergiOrani "18" gives 200 × 0.18 = 36, which is subtracted from
                // toplamvergi.
                decimal bb = decimal.Parse(tutar.ToString()) * (decimal.Parse(srs.VergiOrani) / 100);
                toplamvergi = toplamvergi - bb;
                stok_bilgileri.RemoveAt(index1);
                yenile();
                Temizle();
            }
        }

        private void Temizle()
        {
            Entry_kodu.Text = "";
            Entry_Brm_Fiyat.Text = "";
            Entry_Birim.Text = "";
            Entry_Miktar.Text = "";
        }
        private void yenile()
        {
            // ArrayList raises no change notifications, so the source is nulled first to force the
            // ListView to rebind.
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = stok_bilgileri;
        }

        private void Vergi_Top()
        {
            liste_satir_vergi = ((decimal.Parse(liste_adet_tutar.ToString())) * (decimal.Parse(vergi.ToString())) / 100);
            toplamvergi = toplamvergi + liste_satir_vergi;
        }
        private void Tutar_toplam()
        {
            // gelen_birim_degeri is always "1", so the amount is price × quantity. For example,
            // price 25 and quantity 8 give 200. Empty or non-numeric entries throw here.
            liste_adet_tutar = double.Parse(Entry_Brm_Fiyat.Text.Trim()) * double.Parse(Entry_Miktar.Text.Trim()) * double.Parse(gelen_birim_degeri.ToString());
            listedeki_satir_sayisi_toplam_tutar = liste_adet_tutar;
            // The "N" format gives a culture-formatted number with two decimals, such as 200.00 in
            // the invariant culture.
            satir_toplami = string.Format("{0:N}", listedeki_satir_sayisi_toplam_tutar);
        }

        private void Tarih()
        {
            // Expects a short date made of three parts separated by dots or dashes. In day-first
            // order, dd.MM.yyyy becomes yyyy-MM-dd.
            var bb = DateTime.Now.ToShortDateString().Split(' ')[0];
            var sp = bb.Replace(".", "-");
            string[] dizi = sp.Split('-');
            string ay;
            string yil;
            string gun;
            ay = dizi[2];
            yil = dizi[1];
            gun = dizi[0];
            trh = ay + "-" + yil + "-" + gun;
        }
        private void Gelen_Stok_Degerleri()
        {
            // Any exception is swallowed. Fields assigned before the failure keep their new
            // values.
            try
            {
                // Dots are turned into commas before parsing, so the price text is read with a
                // comma as its decimal separator.
                string tt = (PerakendeStoklar.birim_fiyat ?? "").Replace('.', ',');
                Entry_kodu.Text = (PerakendeStoklar.stok_kodu ?? "").ToString();
                if (tt != "")
                {
                    Entry_Brm_Fiyat.Text = string.Format("{0:N}", decimal.Parse(tt));
                }
                Entry_Miktar.Text = "";
                string tertur = ("1" + "-" + (PerakendeStoklar.birim ?? "").ToString());
                Entry_Birim.Text = tertur;
                // The text always starts with "1-", so this is always "1" whatever the unit is.
                gelen_birim_degeri = tertur.Split('-')[0];
                stok_ad = (PerakendeStoklar.stok_adi ?? "").ToString();
                vergi = (PerakendeStoklar.vergii.ToString() ?? "").ToString();
                Liste_stoklar.ItemsSource = stok_bilgileri;
            }
            catch { }
        }
    }
}
