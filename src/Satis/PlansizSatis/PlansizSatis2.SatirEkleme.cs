/*
 * Builds the item lines of a sale page from its inputs. Adding a line checks the stock, quantity
 * and unit fields, then computes the line amount and its tax. It fills a Siparis_Model mostly from
 * the first settings record in App.Database, appends it to stok_bilgileri and eklenenler, and
 * clears the form. Tapping a row can delete it and take its tax back out of toplamvergi. A scanned
 * or typed barcode is saved into the settings record before Gelen_Veriler runs, and choosing a
 * unit fills the price from StokDetay.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using DranoTor.QRServis;
using Syncfusion.XForms.ComboBox;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.PlansizSatis
{
    public partial class PlansizSatis2 : ContentPage
    {
        /// <summary>
        /// The checks run in order and the first one that fails shows an alert and returns, so no
        /// line is added.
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
            if (StokDetay == null)
            {
                await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
                return;
            }
            // Tutar_toplam must run first, because Vergi_Top computes tax from the
            // liste_adet_tutar it sets.
            Tutar_toplam();
            Vergi_Top();
            var ayars = await App.Database.VerileriGetirAsync();
            Siparis_Model sipModels = new Siparis_Model();
            // Stock, lot, barcode and customer come from the first settings record rather than the
            // entry fields, and First() throws if that table is empty.
            sipModels.StokKodu = ayars.First().StokKodu;
            sipModels.StokAdi = ayars.First().StokAdi;
            sipModels.PartiKodu = ayars.First().PartiKodu;
             // A null or empty lot number is stored as "0".
             sipModels.LotNo =ayars.First().LotNo == null ? "0" : ayars.First().LotNo==""? "0": ayars.First().LotNo;
            sipModels.Barkod = ayars.First().Barkodu;
            sipModels.BirimFiyati = Entry_Brm_Fiyat.Text;
            sipModels.CariKod = ayars.First().CariKodu;
            sipModels.CariAdi = ayars.First().CariAdi;
            sipModels.KayitTarihi = DateTime.Now.ToString("dd/MM/yyyy");
            sipModels.Tarih = DateTime.Now.ToString("dd/MM/yyyy");
            sipModels.BirimAdi = birim_adi;
            // Birim stores the unit's position "1" to "3" by matching the picked name against
            // StokDetay's three unit names, and if none match it is left unset.
            if (birim_adi == StokDetay.BIRIM_1_AD)
            {
                sipModels.Birim = "1";
            }
            else if (birim_adi == StokDetay.BIRIM_2_AD)
            {
                sipModels.Birim = "2";
            }
            else if (birim_adi == StokDetay.BIRIM_3_AD)
            {
                sipModels.Birim = "3";
            }
            sipModels.BirimFiyati = Entry_Brm_Fiyat.Text;
            sipModels.Miktar = Entry_Miktar.Text;
            // The formatted text goes into one field and the numeric amount into Tutar, which row
            // deletion later reads.
            sipModels.listedeki_satir_sayisi_toplam_tutar = satir_toplami;
            sipModels.Tutar = listedeki_satir_sayisi_toplam_tutar;
            sipModels.VergiOrani = vergi;
            // The same object goes into both lists, and deletion removes it from both by one
            // index, so the two lists must stay in the same order.
            stok_bilgileri.Add(sipModels);
            eklenenler.Add(sipModels);
            // The party code and lot number are cleared in the settings record after the line is
            // added, so the next line does not reuse them.
            var ayar = await App.Database.IDileGetirAsync(ayars.First().ID);
            ayar.PartiKodu = "";
            ayar.LotNo = "";
            await App.Database.KaydetAsync(ayar);

            yenile();
            Temizle();
            EntryBarkodu.Focus();
           
        }
        /// <summary>
        /// The line amount is price times quantity, for example 12.5 × 4 = 50, shown as "50.00"
        /// under a culture whose N format uses two decimals. Any parse error is swallowed and the
        /// earlier values remain.
        /// </summary>
        private void Tutar_toplam()
        {
            try
            {
                string g = Entry_Brm_Fiyat.Text == null ? "0" : Entry_Brm_Fiyat.Text;
                double deger2 = Convert.ToDouble(g.Trim());
                double deger = Convert.ToDouble(Entry_Miktar.Text.Trim());
                liste_adet_tutar = deger2 * double.Parse(Entry_Miktar.Text);
                listedeki_satir_sayisi_toplam_tutar = liste_adet_tutar;
                satir_toplami = String.Format("{0:N}", listedeki_satir_sayisi_toplam_tutar);
            }
            catch (Exception)
            {
            }
        }
        private void Vergi_Top()
        {
                // Turns the tax code in vergi into a percentage: 1→0, 2→1, 3→8, 4→18 and any other
                // value →26. The result overwrites vergi, and Btn_Ekle stores it as VergiOrani.
                vergi = vergi == "1" ? "0" :
                    vergi == "2" ? "1" :
                    vergi == "3" ? "8" :
                    vergi == "4" ? "18" :
                    "26";

                double Brmfiyat = double.Parse(Entry_Brm_Fiyat.Text == null ? "0" : Entry_Brm_Fiyat.Text);
                double Vergi = double.Parse(vergi.ToString());
                // For example, an amount of 50 at 18 gives 9, which is added to the running
                // toplamvergi.
                double VergiSonuc = (liste_adet_tutar * Vergi) / 100;

                liste_satir_vergi = decimal.Parse(VergiSonuc.ToString());
                // Removing a line subtracts its tax again (Liste_stoklar_ItemTapped).
                toplamvergi = toplamvergi + liste_satir_vergi;
        }

        private void BtnListele_StokKodu_Clicked(object sender, EventArgs e)
        {
            // The Stok mode is set before the lookup page opens with the typed code as its search
            // text.
            StokPartiBarkod = StokPartiBarkod.Stok;
            Navigation.PushAsync(new DranoTor.Ortak.Stoklar(EntryStokKodu.Text,""));
        }

        private void BtnListele_StokAdi_Clicked(object sender, EventArgs e)
        {
            StokPartiBarkod = StokPartiBarkod.Stok;
            Navigation.PushAsync(new DranoTor.Ortak.Stoklar(EntryStokAdi.Text, ""));
        }

        private void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
            EntryBarkodu.Focus();
        }

        private async void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Only the "Sil" choice deletes, and "Silme", "Kapat" or dismissing the sheet does
            // nothing.
            var selected = await DisplayActionSheet("Detaylar", "Kapat", null, "Silme", "Sil");
            switch (selected)
            {

                case "Sil":
                    // The row's position in the list view is used as the index into both backing
                    // lists.
                    int index = ((Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>)Liste_stoklar).TemplatedItems.GetGlobalIndexOfItem(e.Item);
                    var stoknesnesi = (Siparis_Model)e.Item;
                    // The tax is recomputed from the stored amount and percentage, for example 50
                    // × 18/100 = 9, which matches what Vergi_Top added.
                    decimal ssatir = decimal.Parse(stoknesnesi.Tutar.ToString()) * (decimal.Parse(stoknesnesi.VergiOrani) / 100);
                    toplamvergi -= ssatir;
                    try
                    {
                         // A failed removal from stok_bilgileri is ignored, but the removal from
                         // eklenenler is not guarded.
                         stok_bilgileri.RemoveAt(index);
                    }
                    catch (Exception)
                    {

                    }
                   eklenenler.RemoveAt(index);
                    yenile();
                    Temizle();
                    break;
                default: break;
            }

        }

        private void yenile()
        {
            // Setting the source to null first makes the ListView redraw from the same collection
            // instance.
            Liste_stoklar.ItemsSource = null;
            Liste_stoklar.ItemsSource = eklenenler;
        }
        private void Temizle()
        {
            EntryBarkodu.Text = "";
            EntryStokKodu.Text = "";
            EntryParti.Text = "";
            Entry_Brm_Fiyat.Text = "";
            EntryStokAdi.Text = "";
            EntryStokKodu.Text = "";
            // Setting the index to -1 raises SelectedIndexChanged, which ignores -1, and clearing
            // the items means the units must be loaded again for the next stock.
            PckrBirim.SelectedIndex = -1;
            PckrBirim.Items.Clear();
            Entry_Miktar.Text = "";
        }


        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The Barkod mode is set before scanning. A null result does nothing, and any
            // exception from the scan or the database shows the "Okunmadı" alert.
            StokPartiBarkod = StokPartiBarkod.Barkod;
            try
            {
                var result = await DependencyService.Get<IQrScanningService>().ScanAsync();
                if (result != null)
                {
                    var ayars = await App.Database.VerileriGetirAsync();
                    // The record is fetched again by the ID of the first one, updated and saved
                    // before Gelen_Veriler runs.
                    var ayar = await App.Database.IDileGetirAsync(ayars.First().ID);
                    ayar.Barkodu = result;
                    await App.Database.KaydetAsync(ayar);
                    EntryBarkodu.Text = result;
                    Barkod = result;
                    Gelen_Veriler();
                }
            }
            catch (System.Exception)
            {
                await DisplayAlert("Barkod", "Okunmadı", "TAMAM");
            }
        }

        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = PckrBirim.SelectedIndex;
            // Runs only for a real selection. The price is the matching unit's price in N format,
            // and a name that matches no unit gives "0".
            if (i > -1)
            {
                birim_adi = PckrBirim.Items[i];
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
                    Entry_Brm_Fiyat.Text = "0";
                }
                birim_adi = PckrBirim.Items[i];
            }
        }
        /// <summary>
        /// Asks before adding a new stock and opens StokEkle1 with the typed stock code only if the
        /// answer is yes.
        /// </summary>
        public async Task StokEklemeKisim()
        {
            var result = await DisplayAlert("UYARI", "Stok Bulunamadı!Yeni Stok Eklemek İstiyor musunuz!", "EVET", "HAYIR");
            if (result)
            {
                await Navigation.PushAsync(new StokEkleme.StokEkle1(EntryStokKodu.Text));
            }
        }




        /// <summary>
        /// Handles a typed barcode the same way as a scanned one, saving it to the settings record
        /// before Gelen_Veriler runs, but without the try/catch.
        /// </summary>
        private async void EntryBarkodu_Completed(object sender, EventArgs e)
        {
            Barkod = EntryBarkodu.Text;
            var ayars = await App.Database.VerileriGetirAsync();
            var ayar = await App.Database.IDileGetirAsync(ayars.First().ID);
            ayar.Barkodu = Barkod;
            await App.Database.KaydetAsync(ayar);
            StokPartiBarkod = StokPartiBarkod.Barkod;
            Gelen_Veriler();
        }
    }
}
