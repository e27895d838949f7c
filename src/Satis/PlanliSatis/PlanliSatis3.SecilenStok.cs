/*
 * Loads saved records from App.Database and fills the stock name, code and price entries from the
 * first one, then checks that code against stokList: unknown codes get a warning and Temizle
 * clears the form, known ones get the list's price.
 */
using DranoTor.Modull;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.PlanliSatis
{
	public partial class PlanliSatis3 : ContentPage
    {
        private async void Stok_Listesi()
        {
            try
            {

                var ayar = await App.Database.VerileriGetirAsync();

                // This empty catch swallows any error here, such as First() on an empty result, so
                // the outer handler only reports a failed database read.
                try
                {
                    EntryStokAdi.Text = ayar.First().StokAdi;
                    gelenStokKodu = ayar.First().StokKodu;

                    gelenBirimFiyat = ayar.First().BirimFiyati ?? "";

                    Entry_Miktar.Text = "0";
                    Entry_Miktar.Text = "";
                    Entry_Brm_Fiyat.Text = string.Format("{0:N}", gelenBirimFiyat.ToString());


                    p_stokKodu = EntryStokAdi.Text;

                    EntryStokKodu.Text = ayar.First().StokKodu.ToString();
                    gelenMiktar = stokMiktari.ToString();


                    if (stokList.FirstOrDefault(u => u.kod == gelenStokKodu) == null)
                    {
                        await DisplayAlert("UYARI", "Listede olan ürünleri ekleyebilirsiniz!", "TAMAM");
                        Temizle();
                        return;
                    }
                    else
                    {
                        // The list's birimfiyat replaces the saved record's price shown above;
                        // with the N format, 1234.5 displays as "1,234.50" under an en-US culture.
                        double fiyat = stokList.First(x => x.kod == gelenStokKodu).birimfiyat;
                        Entry_Brm_Fiyat.Text = string.Format("{0:N}", decimal.Parse(fiyat.ToString()));
                    }


                }
                catch
                {
                }


            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        }
    }
}
