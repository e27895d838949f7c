using DranoTor.Depolar;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Siparisler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Siparis1 : ContentPage
    {
        SeciliEvrak seciliEvrak;

        public Siparis1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The document supplies the customer code. The other fields of SeciliEvrak are not read
        /// here.
        /// </summary>
        public Siparis1(SeciliEvrak ev)
        {
            InitializeComponent();

            seciliEvrak = ev;

            // Without a customer code on the document, the entry is filled from
            // CariYonetimi.CariGetir instead.
            if (ev.CariKodu == null)
                EntryCari.Text = CariYonetimi.CariGetir;

            // With a code, the entry shows it first. AS_CariGetir then overwrites it only if a
            // matching customer row is found.
            if (ev.CariKodu != null)
            {
                EntryCari.Text = ev.CariKodu;
                AS_CariGetir();
            }

        /// <summary>
        /// Only warns about a future date. The chosen date is kept.
        /// </summary>
        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (DateTime.Now < PickerTarihilk.Date)
                DisplayAlert("Bilgilendirme", "Bu Tarih Sistem Tarihinden Sonra Olamaz...", "Tamam");
        }

        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (DateTime.Now < PickerTarihSon.Date)
                DisplayAlert("Bilgilendirme", "Bu Tarih Sistem Tarihinden Sonra Olamaz...", "Tamam");
        }

        #region Ortak Metodlar

        private void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            try
            {
                // The popup depends on which entry has focus. If neither has focus, nothing opens.
                if (EntryCari.IsFocused == true)
                {
                    PopupNavigation.Instance.PushAsync(new CariContentPage());
                }

                else if (EntryStok.IsFocused == true)
                {
                    PopupNavigation.Instance.PushAsync(new Stoklar.StokContentPage());
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Uyarı", ex.Message, "Tamam");
            }
        }

        /// <summary>Burası Cari Içindir.</summary>
        public void AS_CariGetir()
        {
            // Doubling single quotes keeps a code that contains an apostrophe inside the SQL
            // literal. A null CariKodu gives an empty literal, so no customer row matches and the
            // entry keeps its text.
            string script = "SELECT * FROM CARI_HESAPLAR WHERE CARI_KOD = '" + seciliEvrak.CariKodu?.Replace("'", "''") + "'";
            if (DataAccessLayerX.Cari.Ac4(script) == true)
            {
                if (DataAccessLayerX.Cari.DR.HasRows)
                {
                    DataAccessLayerX.Cari.Oku();
                    EntryCari.Text = DataAccessLayerX.Cari.DR["CARI_KOD"].ToString();
                    DataAccessLayerX.Cari.Kapat();
                }
            }
        }

        #endregion

        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (EntryCari.IsFocused == true)
                {
                    PopupNavigation.Instance.PushAsync(new CariContentPage());
                }

                else if (EntryStok.IsFocused == true)
                {
                    PopupNavigation.Instance.PushAsync(new Stoklar.StokContentPage());
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Uyarı", ex.Message, "Tamam");
            }
        }

        private void BtnStok_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (EntryCari.IsFocused == true)
                {
                    PopupNavigation.Instance.PushAsync(new CariContentPage());
                }

                else if (EntryStok.IsFocused == true)
                {
                    PopupNavigation.Instance.PushAsync(new Stoklar.StokContentPage());
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Uyarı", ex.Message, "Tamam");
            }
        }

        public void BakiyeVeriGetir()
        {
            try
            {
            #region BURASI FARKLI
            DataAccessLayerX.StokHareket.SSSEE_MAMULLER = null;

            string sorgu = string.Empty;

            // The query text is built only when both dates pass these checks against today's date.
            if (PickerTarihilk.Date >= DataAccessLayerX.DataAccess.Bugun() && PickerTarihSon.Date <= DataAccessLayerX.DataAccess.Bugun())
            {
                sorgu = "SELECT * FROM STOK_SATIS_SIPARIS_EMIRLERI_EKSTRE where SS_TERMIN_TARIHI2 >= '" + PickerTarihilk.Date.ToString("yyyy-MM-dd") + "' and SS_TERMIN_TARIHI2 <= '" + PickerTarihSon.Date.ToString("yyyy-MM-dd") + "' order by SS_TERMIN_TARIHI";
            }

            #endregion

            // say counts the rows read and also decides whether balances are computed.
            int say = 0;
            if (DataAccessLayerX.StokHareket.Ac(sorgu) == true)
            {
                if (DataAccessLayerX.StokHareket.DR.HasRows)
                {
                    while (DataAccessLayerX.StokHareket.Oku())
                    {
                        DataAccessLayerX.StokHareket.SSSEE_MAMULLER.Add(new DataAccessLayerX.SSSEE_MAMULLER()
                        {
                            STOK_KODU = DataAccessLayerX.StokHareket.DR["STOK_KODU"].ToString(),
                            STOK_ADI = DataAccessLayerX.StokHareket.DR["STOK_ADI"].ToString(),
                            KALAN_MIKTAR = DataAccessLayerX.StokHareket.DR["SS_MIKTAR"].ToString(),
                            SS_TERTIN_TARIHI = DataAccessLayerX.StokHareket.DR["SS_TERMIN_TARIHI"].ToString(),
                            SS_TERMIN_TARIHI2 = DataAccessLayerX.StokHareket.DR["SS_TERMIN_TARIHI2"].ToString(),
                        });
                        say++;
                    }
                }
            }

            LblKayitSayisi.Text = say.ToString();

            liste_stokayrintisi.ItemsSource = DataAccessLayerX.StokHareket.SSSEE_MAMULLER.ToList();
            // With no rows there is nothing to total, so the balance step is skipped.
            if (say > 0)
            {
                DataAccessLayerX.StokHareket.BakiyeHesapla();
            }

            }
            catch (Exception ex)
            {
                DisplayAlert("Hatalı Tarih Aralığı Seçtiniz!", ex.Message, "Tamam");
            }
        }


        double toplamBakiye;
        /// <summary>
        /// Recomputes the total from zero on every call. Balances are added once per listed row,
        /// not once per distinct product.
        /// </summary>
        void BakiyeHesapla()
        {
            toplamBakiye = 0;

            var satirlar = liste_stokayrintisi.ItemsSource?.Cast<object>().ToList() ?? new List<object>();

            for (int i = 0; i < satirlar.Count; i++)
            {
                // Each row is selected before it is read, so when the loop ends the list is left
                // with its last row selected.
                liste_stokayrintisi.SelectedItem = satirlar[i];
                if (liste_stokayrintisi.SelectedItem != null)
                {
                    string stokKodu = ((DataAccessLayerX.SSSEE_MAMULLER)satirlar[i]).STOK_KODU;

                    // Single quotes in the stock code are doubled for the same reason. The year
                    // filter comes only from the end date, so a range that spans New Year reads
                    // the balances of the later year alone.
                    string SorguHesapla = "Select * From DEPO_BAKIYE where BKD_STOK_KODU = '" + stokKodu?.Replace("'", "''") + "' and BKD_YIL = '" + PickerTarihSon.Date.Year + "'";
                    if (DataAccessLayerX.DepoBakiye.sorguHesapla(SorguHesapla) == true)
                    {
                        while (DataAccessLayerX.DepoBakiye.DR.Read())
                        {
                            string sonuc = DataAccessLayerX.DepoBakiye.DR["BKD_BAKIYE"].ToString();
                            if (sonuc == "") toplamBakiye = toplamBakiye + 0;
                            else toplamBakiye = toplamBakiye + Convert.ToDouble(sonuc);
                        }
                    }
                }
            }

            //Bakiye için yapılır.
            var deneme = liste_stokayrintisi.ItemsSource;
            if (deneme != null)
            {
                // This must run after the loop above, because the difference reads toplamBakiye as
                // the loop left it.
                var fark = yeniDeneme(DataAccessLayerX.StokHareket.SSSEE_MAMULLER);

                LblTeslimAlinan.Text = toplamBakiye.ToString();
                LblKalan.Text = fark.ToString();
            }
        }

        float yeniDeneme(IList<DataAccessLayerX.SSSEE_MAMULLER> items)
        {
            // Remaining quantity is all listed order quantities minus the summed balance. For
            // example, lines of 10 and 5 with a total balance of 12 give 3. The result can go
            // negative when stock exceeds the orders.
            var ss = items.Sum(x => float.Parse(x.KALAN_MIKTAR)) - (float)toplamBakiye;
            return ss;
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            BakiyeVeriGetir();
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            EntryCari.Text = string.Empty;
            EntryStok.Text = string.Empty;
            // Clearing resets the range to a week starting today.
            PickerTarihilk.Date = DataAccessLayerX.DataAccess.Bugun();
            PickerTarihSon.Date = DataAccessLayerX.DataAccess.Bugun().AddDays(7);
        }


        public SeciliEvrak Result { get; private set; }
    }
}
