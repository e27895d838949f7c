/*
 * Handles barcode entry and the line calculations for the Iade2 page. EntryBarkodu_Completed saves
 * the typed barcode to the first settings row and starts Gelen_Veriler in barcode mode.
 * Gelen_Stok_Degerleri loads the saved StokKodu, StokAdi and BirimFiyati into the form and fills
 * PckrBirim from the StokListesiBirimTipdnz response. Vergi_Top and Tutar_toplam turn
 * Entry_Brm_Fiyat and birim_miktar into the line tax and total. Tarih writes trh as
 * year-month-day, and VeritabaniTemizle blanks several of the row's saved fields.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.Iade
{
    public partial class Iade2 : ContentPage
    {
        /// <summary>
        /// The barcode is stored in the row before Gelen_Veriler runs, and Gelen_Veriler is not
        /// awaited.
        /// </summary>
        private async void EntryBarkodu_Completed(object sender, EventArgs e)
        {
            Barkod = EntryBarkodu.Text;
            List<Ayar> _ayarT = await App.Database.VerileriGetirAsync();
            Ayar ayariGuncelle = await App.Database.IDileGetirAsync(_ayarT.First().ID);

            ayariGuncelle.Barkodu = Barkod;
            await App.Database.KaydetAsync(ayariGuncelle);
            StokPartiBarkod = StokPartiBarkod.Barkod;
            Gelen_Veriler();
        }
        private void Vergi_Top()
        {
            // Turns the stored code into a percentage, e.g. "4" becomes "18", and writes it back
            // into vergi, so a repeat call reads "18" as a code and gets 26. The tax is price ×
            // birim_miktar × rate / 100, e.g. 10 × 3 × 18 / 100 = 5.4, and it is added to
            // toplamvergi.
            vergi = vergi == "1" ? "0" : vergi == "2" ? "1" : vergi == "3" ? "8" : vergi == "4" ? "18" : "26";
            liste_satir_vergi = decimal.Parse(Entry_Brm_Fiyat.Text) * (decimal)birim_miktar * decimal.Parse(vergi.ToString()) / 100;
            toplamvergi = toplamvergi + liste_satir_vergi;
        }

        private void Tutar_toplam()
        {
            try
            {
                // The total is the unit price times birim_miktar, e.g. 12.5 × 4 = 50. A parse
                // failure leaves the previous totals and satir_toplami in place.
                double brmFiyat = Convert.ToDouble(Entry_Brm_Fiyat.Text.Trim());
                double adet1 = Convert.ToDouble(Entry_Miktar.Text.Trim());
                liste_adet_tutar = brmFiyat * birim_miktar;
                listedeki_satir_sayisi_toplam_tutar = liste_adet_tutar;
                satir_toplami = string.Format("{0:N}", listedeki_satir_sayisi_toplam_tutar);
            }
            catch { }

        }
        private void Tarih()
        {
            // With a slash-separated short date, trh uses the invariant yyyy-MM-dd format
            // directly. Otherwise the dot-separated parts are reversed, so day.month.year becomes
            // year-month-day.
            string tarih = DateTime.Now.ToShortDateString().Split(' ')[0];
            string tarih1 = "";
            if (tarih.Contains("/"))
            {
                tarih1 = tarih.ToString().Replace("/", "-");
                string[] Arr = tarih1.Split('-');
                trh = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

            }
            else
            {
                tarih1 = tarih.ToString().Replace(".", "-");
                string[] Arr = tarih1.Split('-');
                trh = Arr[2] + "-" + Arr[1] + "-" + Arr[0];

            }
        }
        private async void Gelen_Stok_Degerleri()
        {
            Liste_stoklar.ItemsSource = stok_bilgileri;

            try
            {
                // PckrBirim is emptied first so units from the previously loaded record do not
                // remain.
                PckrBirim.Items.Clear();
                List<Ayar> _ayarT = await App.Database.VerileriGetirAsync();
                string _birimFyt = _ayarT.FirstOrDefault().BirimFiyati ?? "";
                EntryStokKodu.Text = (_ayarT.FirstOrDefault().StokKodu ?? "").ToString();
                Entry_Miktar.Text = "";
                // An empty saved price is shown as 0,00.
                if (_birimFyt == "")
                {
                    Entry_Brm_Fiyat.Text = "0,00";
                }
                else
                {
                    Entry_Brm_Fiyat.Text = string.Format("{0:N}", _birimFyt);
                }
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(_ayarT.First().VeriTabaniYolu) + ":" +
                    Sifrele.DBTdecrypt(_ayarT.First().Port) +
                    "/api/EkoYeni/StokListesiBirimTipdnz/?code=" +
                    EntryStokKodu.Text +
                    "&user=" + _ayarT.First().login_kul_adi +
                    "&sifre=" + _ayarT.First().login_sifre;

                var content = await client.GetStringAsync(url);
                List<VeriModel> posts = JsonConvert.DeserializeObject<List<VeriModel>>(content);
                // birimDegerleri is rebuilt in the same order as posts. Each entry adds
                // STOKBIRIM1AD always and units 2 to 4 only when they are not "", so one entry can
                // add up to four names.
                birimDegerleri.Clear();
                if (posts != null)
                {
                    foreach (var item in posts)
                    {
                        birimDegerleri.Add(item);
                        PckrBirim.Items.Add(item.STOKBIRIM1AD);
                        if (item.STOKBIRIM2AD != "")
                        {
                            PckrBirim.Items.Add(item.STOKBIRIM2AD);
                        }
                        if (item.STOKBIRIM3AD != "")
                        {
                            PckrBirim.Items.Add(item.STOKBIRIM3AD);
                        }
                        if (item.STOKBIRIM4AD != "")
                        {
                            PckrBirim.Items.Add(item.STOKBIRIM4AD);
                        }
                    }
                    PckrBirim.SelectedIndex = 0;
                }
                // If StokDetay is null here, the exception ends the method and EntryStokAdi is not
                // updated.
                vergi = StokDetay.PerakendeVergi.ToString();
                Entry_Miktar.Text = "";
                Liste_stoklar.ItemsSource = stok_bilgileri;
                stok_ad = (_ayarT.FirstOrDefault().StokAdi ?? "").ToString();
                EntryStokAdi.Text = stok_ad;
            }
            catch { }
        }

        /// <summary>
        /// Clears only StokAdi, StokKodu, Birim, BirimFiyati, PartiKodu and LotNo. Other saved
        /// fields such as Barkodu stay.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> _ayarT = await App.Database.VerileriGetirAsync();
            Ayar ayariGuncelle = await App.Database.IDileGetirAsync(_ayarT.First().ID);
            ayariGuncelle.StokAdi = "";
            ayariGuncelle.StokKodu = "";
            ayariGuncelle.Birim = "";
            ayariGuncelle.BirimFiyati = "";
            ayariGuncelle.PartiKodu = "";
            ayariGuncelle.LotNo = "";
            await App.Database.KaydetAsync(ayariGuncelle);
        }
    }
}
