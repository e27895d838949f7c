/*
 * Handles stock entry on the purchase return page. A typed barcode is saved to the first settings
 * record before Gelen_Veriler runs. A stock's stored code, name and price are shown, and its unit
 * names are fetched from the server into the unit picker. Line total and tax are worked from the
 * unit price and birim_miktar into shared fields, and the stored stock selection can be wiped. The
 * async void methods cannot be awaited by callers.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using System.Linq;
using Syncfusion.SfDataGrid.XForms;
using Acr.UserDialogs;
using DranoTor.Modull;
using System.Net.Http;
using Newtonsoft.Json;
using DranoTor.Enums;
using System.Net.NetworkInformation;

namespace DranoTor.SatinAlma.Iade
{
    public partial class SatinIade2 : ContentPage
    {
        private async void EntryBarkodu_Completed(object sender, EventArgs e)
        {
            Barkod = EntryBarkodu.Text;

            List<Ayar> varmi1 = await App.Database.VerileriGetirAsync();

            // The first settings row is reloaded by ID and the barcode is saved on it; First()
            // throws when no row exists, and nothing here catches it.
            var ayarlar1 = await App.Database.IDileGetirAsync(varmi1.First().ID);
            ayarlar1.Barkodu = Barkod;
            await App.Database.KaydetAsync(ayarlar1);
            // Sets the lookup mode to barcode before Gelen_Veriler is called.
            StokPartiBarkod = StokPartiBarkod.Barkod;

            Gelen_Veriler();

        }
        private void Vergi_Top()
        {
            // Tax uses birim_miktar, not the typed quantity, e.g. 50 × 2 × 18 / 100 = 18; a
            // non-numeric price throws here because nothing catches it.
            liste_satir_vergi = (Decimal.Parse(Entry_Brm_Fiyat.Text) * (decimal)birim_miktar * (Decimal.Parse(vergi.ToString())) / 100);
            // Running total; nothing in this method resets it.
            toplamvergi = toplamvergi + liste_satir_vergi;
        }

        private void Tutar_toplam()
        {
            try
            {
                var fiyat = Convert.ToDouble(Entry_Brm_Fiyat.Text.Trim());

                var miktar = Convert.ToDouble(Entry_Miktar.Text.Trim());

                // A blank or malformed price or quantity throws before this line, and the empty
                // catch leaves the previous totals unchanged. For example, 12.5 × 4 = 50 is shown
                // as "50.00" in en-US.
                liste_adet_tutar = fiyat * birim_miktar;
                listedeki_satir_sayisi_toplam_tutar = liste_adet_tutar;
                satir_toplami = string.Format("{0:N}", listedeki_satir_sayisi_toplam_tutar);
            }
            catch{
                
            }
            
        }

        private void Tarih()
        {
            var cikti = System.DateTime.Now.ToShortDateString();
            string[] tarih = cikti.Split(' ');
            var txt1 = tarih[0];
            string d2 = "";
            // With "/" the invariant yyyy-MM-dd form is used directly. Otherwise the dotted day,
            // month and year parts are reversed into year-month-day.
            if (txt1.Contains("/"))
            {
                d2 = txt1.ToString().Replace("/", "-");
                string[] dizi__ = d2.Split('-');

                trh = System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                d2 = txt1.ToString().Replace(".", "-");
                string[] dizi__ = d2.Split('-');
                trh = dizi__[2] + "-" + dizi__[1] + "-" + dizi__[0];
            }
        }
        private async void Gelen_Stok_Degerleri()
        {
            Liste_stoklar.ItemsSource = stok_bilgileri;
            try
            {
                PckrBirim.Items.Clear();
                List<Ayar> varmi1 = await App.Database.VerileriGetirAsync();
                // On an empty settings table the member access on null throws, and the empty catch
                // leaves the picker already cleared.
                var Goster_stok_fiyat = varmi1.FirstOrDefault().BirimFiyati ?? "";
                EntryStokKodu.Text = (varmi1.FirstOrDefault().StokKodu ?? "").ToString();
                Entry_Miktar.Text = "";
                if (Goster_stok_fiyat == "")
                {
                    Entry_Brm_Fiyat.Text = "0,00";
                }
                else
                {
                    // The price is a string, so "{0:N}" shows it exactly as stored.
                    Entry_Brm_Fiyat.Text = string.Format("{0:N}", Goster_stok_fiyat);
                }
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var server_ismi = Sifrele.DBTdecrypt(varmi1.First().VeriTabaniYolu);
                var server_port = Sifrele.DBTdecrypt(varmi1.First().Port);
                // Query values are escaped so spaces or symbols in the code or login do not break
                // the URL.
                var uri = "http://" + server_ismi + ":" + server_port + "/api/EkoYeni/StokListesiBirimTipdnz/?code=" + Uri.EscapeDataString(EntryStokKodu.Text ?? "") + "&user=" + Uri.EscapeDataString(varmi1.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(varmi1.First().login_sifre ?? "");

                string response = await httpClient.GetStringAsync(uri);


                var d = JsonConvert.DeserializeObject<List<VeriModel>>(response);
                // Cleared first so repeated lookups do not pile up units.
                birimDegerleri.Clear();
                if (d != null)
                {
                    foreach (var item in d)
                    {
                        birimDegerleri.Add(item);
                        PckrBirim.Items.Add(item.STOKBIRIM1AD);
                        // Units 2 to 4 are skipped only when they are the empty string.
                        if (item.STOKBIRIM2AD != "") { PckrBirim.Items.Add(item.STOKBIRIM2AD); }
                        if (item.STOKBIRIM3AD != "") { PckrBirim.Items.Add(item.STOKBIRIM3AD); }
                        if (item.STOKBIRIM4AD != "") { PckrBirim.Items.Add(item.STOKBIRIM4AD); }
                    }
                    PckrBirim.SelectedIndex = 0;
                }

                // Maps the tax code to a percentage: 1→0, 2→1, 3→8, 4→18, any other value→26.
                vergi = StokDetay.PerakendeVergi == 1 ? "0" : StokDetay.PerakendeVergi == 2 ? "1" : StokDetay.PerakendeVergi == 3 ? "8" : StokDetay.PerakendeVergi == 4 ? "18" : "26";

                Entry_Miktar.Text = "";
                Liste_stoklar.ItemsSource = stok_bilgileri;
                // The stored name is used only when the user has not typed one.
                if (EntryStokAdi.Text == "")
                {
                    stok_ad = (varmi1.FirstOrDefault().StokAdi ?? "").ToString();
                    EntryStokAdi.Text = stok_ad;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Blanks the stock, unit, price, batch and lot fields on the first settings record, so the
        /// next entry starts empty.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> varmi = await App.Database.VerileriGetirAsync();

            var ayarlar = await App.Database.IDileGetirAsync(varmi.First().ID);
            ayarlar.StokAdi = "";
            ayarlar.StokKodu = "";
            ayarlar.Birim = "";
            ayarlar.BirimFiyati = "";
            ayarlar.PartiKodu = "";
            ayarlar.LotNo = "";
            await App.Database.KaydetAsync(ayarlar);


        }
    }
}
