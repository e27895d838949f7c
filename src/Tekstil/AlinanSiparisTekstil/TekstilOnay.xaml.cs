/*
 * Shows a confirmation page for a textile order and submits it to a web service. On construction
 * it totals the line amounts in TekstilUrunEkle.stok_bilgileri with the accumulated tax from
 * TekstilUrunEkle.toplamvergi to fill the subtotal, tax and grand-total fields. A discount entry
 * recomputes the grand total as a percentage off. Confirming reads connection settings from the
 * local database and fetches the last document number. It then sends each line in the passed list
 * one request at a time, and afterwards resets shared static state.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Tekstil.AlinanSiparisTekstil
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TekstilOnay : ContentPage
    {

        public List<Siparis_Model> veriler;
        /// <summary>
        /// Static, so it is shared by every instance of this page; it is cleared after a successful
        /// submit.
        /// </summary>
        public static List<UrunEklemeClass> urunListesi = new List<UrunEklemeClass>();
        public string donen_guid_degeri = "";
        public static string yenisiparis;
        /// <summary>
        /// Discount text read on confirm and sent unchanged with every line request.
        /// </summary>
        public static string Iskontor;
        public double top_tutar;
        public static string yeniurun;
        public static string sayfa_adii = "";
        public static string gelen_sayfa_adi = "";
        /// <summary>
        /// Subtotal plus tax, set by Hesaplama; the discount handler applies its percentage to this
        /// value.
        /// </summary>
        public decimal? gnlToplam = 0;
        /// <summary>
        /// Holds the same ArrayList the caller passed in, not a copy, so clearing it also empties
        /// the caller's list.
        /// </summary>
        public ArrayList _veriler = new ArrayList();
        public ArrayList stoklar = new ArrayList();
        public TekstilOnay(ArrayList array)
        {
            InitializeComponent();
            _veriler = array;
            BtnIptal.Clicked += BtnIptal_Clicked;
            BtnCikiss.Clicked += BtnCikiss_Clicked;
            BtnOnay.Clicked += BtnOnay_Clicked;

            // Runs after InitializeComponent because it writes to the entry fields that call
            // creates.
            Hesaplama();
        }

        private async void BtnOnay_Clicked(object sender, EventArgs e)
        {
            var liste = await App.Database.VerileriGetirAsync();
            var NetworkIP = liste.First().WebService;

            // Hesaplama formats a zero subtotal with N, which gives this text under a
            // comma-decimal culture, so an empty order stops here.
            if (Entry_Ara_Toplam.Text == "0,00")
            {
                await DisplayAlert("UYARI", "Lütfen Stok Ekleyin", "TAMAM");
                return;
            }

            Iskontor = Entry_Iskonto.Text?.Trim() ?? "0";


            int evraksirano = 0;


            // "a" is the default order type; "v" is used only when TektstilMenu.verilen_siparis is
            // "Verilen".
            string siparis_tipi = "a";
            if ((TektstilMenu.verilen_siparis ?? "") == "Verilen")
            {
                siparis_tipi = "v";
            }


            try
            {

                HttpClient client23 = new HttpClient();
                client23.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string URL_Sira = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/sonEvrakNo/?evrakNo=DBTW&siparisTipi=" + siparis_tipi + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var uri23 = new Uri(string.Format(URL_Sira));
                // The body is wrapped as a JSON string, then quotes and backslashes become spaces;
                // int.Parse accepts the surrounding whitespace. For example, a body of 41 becomes
                // " 41 ", so the new number is 42. Text that does not parse throws into the catch
                // below.
                string json23 = JsonConvert.SerializeObject(await client23.GetStringAsync(uri23));
                json23 = json23.ToString().Replace('"', ' ').Replace("\\", " ");
                evraksirano = int.Parse(json23) + 1;

                // Starts empty, so the first line is sent without an order GUID; each response
                // body becomes the GUID for the next line.
                string SipGuid = "";
                string plasiyer_kod = TekstilCari.plasiyer_kodu ?? "";
                if (plasiyer_kod == "")
                {
                    plasiyer_kod = "1";
                }


                // Zero-based row number sent with each line.
                int satir = 0;
                foreach (Siparis_Model model in _veriler)
                {
                    var client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    string json;
                    {
                        string URL = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/UrunListEkle/?SiparisGuid=" + SipGuid + "&BirimFiyat=" + model.BirimFiyati + "&KullaniciAdi=" + model.KullaniciAdi + "&Tutar=" + model.listedeki_satir_sayisi_toplam_tutar + "&MusteriKod=" + model.MusteriKod + "&StokKodu=" + model.StokKodu + "&KayitTarihi=" + model.KayitTarihi + "&Tarih=" + model.Tarih + "&Birim=" + model.Birim + "&UrunAdi=" + model.StokAdi + "&Miktar=" + model.Miktar + "&Fiyat=23&BirimAdi=" + model.BirimAdi + "&VergiOrani=" + model.VergiOrani + "&EvrakSeri=DBTW&Iskonto=" + Iskontor + "&EvrakSira=" + evraksirano + "&BelgeNo=25&SatirNo=" + satir + "&PlasiyerKodu=" + plasiyer_kod + "&SiparisTutar=35&DepoNumarasi=67&SiparisTipi=" + siparis_tipi + "&Barkod=23&ID=35&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                        var uri = new Uri(string.Format(URL));
                        json = await client.GetStringAsync(uri);


                        SipGuid = json;

                    }

                    satir = satir + 1;
                }
                // Reached only after every line was sent. If a request throws midway, earlier
                // lines are already posted and none of this cleanup runs.
                urunListesi.Clear();
                TekstilUrunEkle.toplamvergi = 0;

                await DisplayAlert("UYARI", "Siparişiniz Eklendi", "OK");

                yenisiparis = "1";
                yeniurun = "1";
                _veriler.Clear();

                await Navigation.PushAsync(new TekstilCari());

            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "OK");
            }
        }

        private async void BtnCikiss_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }

        /// <summary>
        /// Treats the entry as a percentage of gnlToplam. For example, 200 with "10" gives 200 - 20
        /// = 180. Text that does not convert under the current culture throws, and the exception is
        /// ignored, so the last shown total stays.
        /// </summary>
        private void Entry_Iskonto_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (Entry_Iskonto.Text != "0" && Entry_Iskonto.Text != "")
                {
                    decimal cevir = Convert.ToDecimal(Entry_Iskonto.Text) / 100;

                    decimal? iskonto = gnlToplam * cevir;

                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam - iskonto);
                }
                else
                {
                    Entry_Genel_Toplam.Text = string.Format("{0:N}", gnlToplam.ToString());
                }
            }
            catch
            {

            }

        }

        private void BtnIptal_Clicked(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Clears the lines and leaves the page only if the user answers EVET.
        /// </summary>
        public async Task BackButtonPressed()
        {

            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
            {
                _veriler.Clear();
                await Navigation.PopAsync();
            }
        }
        /// <summary>
        /// Each line total is parsed with the current culture. For example, lines of 100 and 50
        /// with tax 27 give a subtotal of 150 and a grand total of 177. A value that does not parse
        /// throws out of the constructor.
        /// </summary>
        private void Hesaplama()
        {
            decimal? aratoplam = 0;
            foreach (Siparis_Model stok in TekstilUrunEkle.stok_bilgileri)
            {


                string isim = stok.StokAdi;

                decimal? tutar = decimal.Parse(stok.listedeki_satir_sayisi_toplam_tutar);

                aratoplam = aratoplam + tutar;

            }


            Entry_Ara_Toplam.Text = string.Format("{0:N}", aratoplam);
            Entry_KDV.Text = string.Format("{0:N}", TekstilUrunEkle.toplamvergi);
            Entry_Genel_Toplam.Text = string.Format("{0:N}", aratoplam + TekstilUrunEkle.toplamvergi);

            gnlToplam = aratoplam + TekstilUrunEkle.toplamvergi;

        }
    }
}
