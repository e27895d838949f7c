/*
 * Adds and removes lines on the PlansizMalKabul2 page. A stock is chosen by typed or scanned
 * barcode or from list pages, and the unit picker fills in the unit price. The add button first
 * runs Tutar_toplam and Vergi_Top so the amount and rate fields are current, then builds a
 * Siparis_Model from the entry fields and the first Ayar record. It appends the model to both
 * stok_bilgileri and eklenenler, which keeps the two lists in the same order. Tapping a listed
 * line removes it from both at one index and subtracts its tax from toplamvergi. StokPartiBarkod
 * is set before each lookup to record which path started it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.QRServis;
using Syncfusion.Data;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;

namespace DranoTor.SatinAlma.PlansizMalKabul
{
    public partial class PlansizMalKabul2 : ContentPage
    {
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            // Only an exact empty string stops here; a null text passes, and the StokDetay check
            // further down still catches a stock that was never loaded.
            if (EntryStokKodu.Text=="")
            {
                await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
            }
            else
            {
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
                // Tutar_toplam swallows parse errors. If the quantity or price text cannot be
                // parsed, liste_adet_tutar and satir_toplami keep the values from the previous
                // line.
                Tutar_toplam();
                Vergi_Top();

                // Stock, parti, lot, barcode and cari data are read from the first Ayar record, so
                // at least one record must exist or First() throws.
                List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();

                Siparis_Model dönüsteklendi = new Siparis_Model
                {
                    StokKodu = ayarlar.First().StokKodu,
                    StokAdi = ayarlar.First().StokAdi,
                    PartiKodu = ayarlar.First().PartiKodu,
                    LotNo = ayarlar.First().LotNo != null && ayarlar.First().LotNo != "" ? ayarlar.First().LotNo : "0",
                    Barkod = ayarlar.First().Barkodu,
                    BirimFiyati = Entry_Brm_Fiyat.Text,
                    Tutar = liste_adet_tutar,
                    VergiOrani = vergi,
                    CariKod = ayarlar.First().CariKodu,
                    CariAdi = ayarlar.First().CariAdi,
                    KayitTarihi = System.DateTime.Now.ToString("dd/MM/yyyy"),
                    Tarih = System.DateTime.Now.ToString("dd/MM/yyyy"),
                };

                    dönüsteklendi.BirimAdi = birim_adi;
                    // Birim becomes the index (1 to 3) of the StokDetay unit whose name matches
                    // the picked unit. If no name matches, Birim is left unset.
                    if (birim_adi == StokDetay.BIRIM_1_AD)
                    {
                        dönüsteklendi.Birim = "1";
                    }
                    else if (birim_adi == StokDetay.BIRIM_2_AD)
                    {
                        dönüsteklendi.Birim = "2";
                    }
                    else if (birim_adi == StokDetay.BIRIM_3_AD)
                    {
                        dönüsteklendi.Birim = "3";
                    }
               
                dönüsteklendi.BirimFiyati = Entry_Brm_Fiyat.Text;               
                dönüsteklendi.Miktar = Entry_Miktar.Text;
                dönüsteklendi.listedeki_satir_sayisi_toplam_tutar = satir_toplami;

                stok_bilgileri.Add(dönüsteklendi);
                eklenenler.Add(dönüsteklendi);
                // Parti and lot are cleared in the stored Ayar record after the line is added, so
                // the next line does not inherit them.
                var ayar = await App.Database.IDileGetirAsync(ayarlar.First().ID);
                ayar.PartiKodu = "";
                ayar.LotNo = "";
                await App.Database.KaydetAsync(ayar);
                // The list is refreshed before Temizle empties the fields.
                yenile();
                Temizle();
                EntryBarkodu.Focus();
            }           
        }

        void Tutar_toplam()
        {
            try
            {
                double brm_Fyat = Convert.ToDouble(((Entry_Brm_Fiyat.Text ?? "0")).Trim());
                double mktr = Convert.ToDouble((Entry_Miktar.Text).Trim());
                // Example: a price of 12.5 and a quantity of 4 give liste_adet_tutar 50, and
                // satir_toplami becomes "50.00" in "N" format.
                liste_adet_tutar = brm_Fyat * double.Parse(Entry_Miktar.Text);
                listedeki_satir_sayisi_toplam_tutar = liste_adet_tutar;
                satir_toplami = String.Format("{0:N}", listedeki_satir_sayisi_toplam_tutar);
            }
            catch
            {

            }

        }

        void Vergi_Top()
        {

            // Maps the vergi code to a percent: 1 gives 0, 2 gives 1, 3 gives 8, 4 gives 18, and
            // any other value gives 26. The field is overwritten with the percent, so
            // Siparis_Model.VergiOrani holds the rate itself.
            vergi = vergi == "1" ? "0" : vergi == "2" ? "1" : vergi == "3" ? "8" : vergi == "4" ? "18" : "26";
            double birim_fiyat = double.Parse(((Entry_Brm_Fiyat.Text ?? "0")));
            double vergi_miktari = double.Parse(vergi.ToString());
            // Tax is worked on the line total: 2 at a price of 50 at 18 gives 2 * 50 * 18 / 100 = 18.
            double vergi_toplam = (birim_fiyat * double.Parse(Entry_Miktar.Text) * vergi_miktari) / 100;
            liste_satir_vergi = decimal.Parse((vergi_toplam).ToString());
            // toplamvergi is a running total over every added line; the tap-to-delete handler
            // subtracts each removed line's share again.
            toplamvergi = toplamvergi + liste_satir_vergi;

    }

        private async void BtnListele_Parti_Clicked(object sender, EventArgs e)
        {
            // The mode is set before navigating, so the page that comes back can tell a parti
            // lookup from a stock lookup.
            StokPartiBarkod = StokPartiBarkod.Parti;
            await Navigation.PushAsync(new Ortak.Partiler(EntryParti.Text, EntryStokKodu.Text));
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

        private void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
            EntryBarkodu.Focus();
        }

        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            string sil = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");
            if (sil == "Sil")
            {
                decimal vergi2 = 0;
                // The global index of the tapped item is used for both lists, which is valid
                // because Btn_Ekle appends to them in the same order.
                int itemno = Liste_stoklar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                
                Siparis_Model cs = e.Item as Siparis_Model;
                decimal tutar_hesab = decimal.Parse(cs.Tutar.ToString());
                // VergiOrani already holds the percent written by Vergi_Top, not the original
                // code.
                decimal say = decimal.Parse(cs.VergiOrani);
                // vergi2 is the line amount times the rate as a fraction, e.g. 200 at 18 gives 36.
                vergi2 = tutar_hesab * (say / 100);
                toplamvergi -= vergi2;
                try
                {
                    // An exception here is ignored, but the matching RemoveAt on eklenenler below
                    // is not guarded.
                    stok_bilgileri.RemoveAt(itemno);
                }
                catch
                {

                }
                eklenenler.RemoveAt(itemno);
                yenile();
                Temizle();
            }
        }


        void yenile()
        {
            // Setting ItemsSource to null first makes the list view bind again, because eklenenler
            // is the same list instance each time.
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = eklenenler; 
        }

        void Temizle()
        {
            EntryBarkodu.Text = "";
            EntryStokKodu.Text = "";
            EntryParti.Text = "";
            Entry_Brm_Fiyat.Text = "";
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";
            PckrBirim.SelectedIndex = -1;
            // The picker items are cleared along with the selection, so units must be loaded again
            // when the next stock is chosen.
            PckrBirim.Items.Clear();
            Entry_Miktar.Text = "";
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Barkod;
            try
            {
                // Any exception from the scanner or from the database steps below falls through to
                // the "Okunmadı" alert.
                var scanResult = await DependencyService.Get<IQrScanningService>().ScanAsync();
                if (scanResult != null)
                {
                    // The scanned barcode is saved into the first Ayar record before Gelen_Veriler
                    // is called.
                    List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
                    Ayar eski = await App.Database.IDileGetirAsync(ayarlar.First().ID);
                    eski.Barkodu = scanResult;
                    await App.Database.KaydetAsync(eski);

                    EntryBarkodu.Text = scanResult;
                    Barkod = scanResult;
                    Gelen_Veriler();
                }
            }
            catch
            {
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }

        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            int bul = PckrBirim.SelectedIndex;
            // The event also fires with -1 when Temizle resets the picker; that case is skipped
            // here.
            if (bul > -1)
            {
                birim_adi = PckrBirim.Items[bul];
                if (StokDetay.BIRIM_1_AD == birim_adi)
                {
                    Entry_Brm_Fiyat.Text = String.Format("{0:N}", StokDetay.BIRIM_1_FIYAT);
                }
                else if (StokDetay.BIRIM_2_AD == birim_adi)
                {
                    Entry_Brm_Fiyat.Text = String.Format("{0:N}", StokDetay.BIRIM_2_FIYAT);
                }
                else if (StokDetay.BIRIM_3_AD == birim_adi)
                {
                    Entry_Brm_Fiyat.Text = String.Format("{0:N}", StokDetay.BIRIM_3_FIYAT);
                }
                else
                {
                    // A unit name that matches none of the three StokDetay names sets the price to
                    // "0".
                    Entry_Brm_Fiyat.Text = "0";
                }
                birim_adi = PckrBirim.Items[bul];
            }
        }

        public async Task StokEklemeKisim()
        {
            bool secenek = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");
            if (secenek)
            {
                // The stock creation page opens with the code that was typed, and only if the user
                // answers EVET.
                await Navigation.PushAsync(new StokEkleme.StokEkle1(EntryStokKodu.Text));

            }

        }

        private async void EntryBarkodu_Completed(object sender, EventArgs e)
        {
            // Does the same as the scan path, but with typed text: the barcode is saved to the
            // first Ayar record, then the barcode mode is set before Gelen_Veriler runs.
            Barkod = EntryBarkodu.Text;
                List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
                Ayar eski = await App.Database.IDileGetirAsync(ayarlar.First().ID);

                eski.Barkodu = Barkod;
                await App.Database.KaydetAsync(eski);


                StokPartiBarkod = StokPartiBarkod.Barkod;
                Gelen_Veriler();
        }
    }
}
