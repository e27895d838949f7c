/*
 * Shows a stock movement report for one stock item whose code, name, server address, port and
 * login are read from the first record of the local database. SiparisGetir builds two GET URLs
 * from that record and the date range held in trh1 and trh2 as yyyy-MM-dd strings. It fills the
 * list with the returned rows after replacing numeric document-type codes with Turkish labels,
 * then shows the remaining quantity from a second call. OnAppearing resets both dates to today,
 * and after that the pickers' DateSelected handlers overwrite them. The clear button blanks the
 * stored stock name and code, and the quick-access icon shows whether this page's name is in the
 * list returned by the MasterDetail page.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Net.Http;
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.StokRaporu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Stoklar1 : ContentPage
    {
        /// <summary>
        /// Flips on every cell appearance, so the row colours depend on the order in which cells
        /// appear, not on their index.
        /// </summary>
        private bool isRowEven = false;
        /// <summary>
        /// Start date sent as tarih1, set by Tarih1 and by PickerTarihilk_DateSelected.
        /// </summary>
        public string trh1 = "";
        public string trh2 = "";
        public Stoklar1()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnStok.Clicked += BtnStok_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            // An empty page name is passed here, so the icon only reflects the list that
            // HizliErisimGetir returns; the tap handler passes this page's own name instead.
            SetHizliErisim("");
        }
        #region HIZLI ERISIM BUTONU    
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        { 
            SetHizliErisim(SAYFALAR.MOBIL_RAPOR_Stoklar.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // This expects a MasterDetail at the bottom of the modal stack; otherwise md is null
            // and the next call throws.
            MasterDetail md = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var query = await md.HizliErisimGetir(_SAYFALAR);
            // Sets the icon and ClassId to DOLU when this page's name is in the returned list, and
            // to BOS otherwise.
            if (query.Where(x => x == SAYFALAR.MOBIL_RAPOR_Stoklar.ToString()).FirstOrDefault() !=null)
            {
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            } 
        }
        #endregion
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            SiparisGetir();
        }
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // VeritabaniTemizle is async void and is not awaited, so the entry clears at once
            // while the save finishes later.
            VeritabaniTemizle();
            EntryStok.Text = "";
        }

        private void BtnStok_Clicked(object sender, EventArgs e)
        {
            // When this page comes back into view, OnAppearing runs again and reloads EntryStok
            // from the first database record.
            Navigation.PushAsync(new Ortak.Stoklar("", "")); 
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Both dates go back to today each time the page appears, which discards earlier
            // picker choices.
            Tarih1();
            Tarih2();
            var liste = await App.Database.VerileriGetirAsync();
            // First() throws if the local table is empty; a null stock name is shown as an empty
            // string.
            EntryStok.Text = liste.First().StokAdi ?? "";
        }
       
        private async void SiparisGetir()
        {
            try
            {
                var liste = await App.Database.VerileriGetirAsync();

                string stokkodu = "";

                stokkodu = liste.First().StokKodu ?? "";
                if (stokkodu == "" || stokkodu is null) { await DisplayAlert("UYARI", "Lütfen Stok Seçiniz!", "Tamam"); return; }
                // Old rows are cleared before the request, so a failed fetch leaves the list
                // empty.
                liste_stokayrintisi.ItemsSource = null;
                UserDialogs.Instance.ShowLoading("Stok Raporu Getiriliyor...", MaskType.Clear);
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are decrypted from the stored record, and the dates, stock code
                // and login are appended without URL encoding.
                string url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StoklarRaporu/?tarih1=" + trh1 + "&tarih2=" + trh2 + "&code=" + stokkodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;

                var contents1 = await client.GetStringAsync(url);
                var tarihler = JsonConvert.DeserializeObject<List<VeriModel>>(contents1);
                List<VeriModel> SiparisT = new List<VeriModel>();
                // Codes not handled below keep their numeric text. "0" is tested in its own if
                // before the chain, and its new label matches no later branch.
                foreach (var item in tarihler)
                {
                    if (item.EvrakTip == "0")
                    {
                        item.EvrakTip = "Depo Çıkış Fişi";
                    }

                    if (item.EvrakTip == "1")
                    {
                        item.EvrakTip = "Çıkış İrsaliyesi";
                    }
                    else if (item.EvrakTip == "2")
                    {
                        item.EvrakTip = "Depo Transfer Fişi";
                    }
                    else if (item.EvrakTip == "3")
                    {
                        item.EvrakTip = "Giriş Faturası";
                    }
                    else if (item.EvrakTip == "4")
                    {
                        item.EvrakTip = "Çıkış Faturası";
                    }
                    else if (item.EvrakTip == "12")
                    {
                        item.EvrakTip = "Depo Giriş Fişi";
                    }
                    else if (item.EvrakTip == "13")
                    {
                        item.EvrakTip = "Giriş İrsaliyesi";
                    }
                    else if (item.EvrakTip == "15")
                    {
                        item.EvrakTip = "Depolar Arası Satış Fişi";
                    }
                    else if (item.EvrakTip == "17")
                    {
                        item.EvrakTip = "Depolar Arası Nakliye Fişi";
                    }

                    SiparisT.Add(item);
                }
                // The loading dialog is hidden before the remaining-stock request, so that second
                // call runs with no indicator.
                UserDialogs.Instance.HideLoading();
                liste_stokayrintisi.ItemsSource = SiparisT;
                

                // This is always true here, because an empty code already returned above.
                if (stokkodu != "")
                {
                    string url1 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirPritevioFull/?code=" + stokkodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                    var contents = await client.GetStringAsync(url1);
                    var tarihler1 = JsonConvert.DeserializeObject<List<VeriModel>>(contents);
                    // Shows KalanStok from the first returned row. An empty list makes First()
                    // throw into the catch below, which leaves LblKalan unchanged.
                    LblKalan.Text = tarihler1.First().KalanStok.ToString();
                }
            }
            catch
            {
                // Any failure, whether network, JSON or an empty result, only hides the loading
                // dialog.
                UserDialogs.Instance.HideLoading();
            }
        }

        private void Tarih1()
        {
            DateTime TarihBitis = DateTime.Now.AddDays(1);
            // The picker allows dates from 2017-01-01 through tomorrow.
            PickerTarihilk.MinimumDate = Convert.ToDateTime("2017-01-01");
            PickerTarihilk.MaximumDate = Convert.ToDateTime(TarihBitis);
            PickerTarihilk.Date = DateTime.Now;
            PickerTarihilk.Format = "dd/MM/yyyy";
            // ToShortDateString follows the current culture, and splitting on a space keeps only
            // the date part.
            String[] TarihFormati = DateTime.Now.ToShortDateString().Split(' ');
            var TarihAyristir = "";
            // For cultures that use slashes, trh1 is formatted directly with the invariant culture
            // instead of being parsed.
            if (TarihFormati[0].Contains("/"))
            {
                TarihAyristir = TarihFormati[0].ToString().Replace("/", "-");
                TarihAyristir.Split('-');
                trh1 = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            else
            {
                // Otherwise the text is read as day.month.year with dots, so parts dd, MM and yyyy
                // are reversed into yyyy-MM-dd.
                TarihAyristir = TarihFormati[0].ToString().Replace(".", "-");
                String[] TrAy = TarihAyristir.Split('-');
                trh1 = TrAy[2] + "-" + TrAy[1] + "-" + TrAy[0];
            }
        }

        private void Tarih2()
        { 
            // Mirrors Tarih1 for the end picker and trh2.
            DateTime TarihBitis = DateTime.Now.AddDays(1);
            PickerTarihSon.MinimumDate = Convert.ToDateTime("2017-01-01");
            PickerTarihSon.MaximumDate = Convert.ToDateTime(TarihBitis);
            PickerTarihSon.Date = DateTime.Now; 
            PickerTarihSon.Format = "dd/MM/yyyy";
            String[] TarihFormati = DateTime.Now.ToShortDateString().Split(' ');
            var TarihAyristir = "";
            if (TarihFormati[0].Contains("/"))
            {
                TarihAyristir = TarihFormati[0].ToString().Replace("/", "-");
                TarihAyristir.Split('-');
                trh2 = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            else
            {
                TarihAyristir = TarihFormati[0].ToString().Replace(".", "-");
                String[] TrAy = TarihAyristir.Split('-');
                trh2 = TrAy[2] + "-" + TrAy[1] + "-" + TrAy[0];
            }
        }

        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            string tarih = e.NewDate.ToString().Replace(".", "-");
            var TarihAyristir = "";
            // Formats with the invariant culture as dd-MM-yyyy, then reverses the three parts into
            // yyyy-MM-dd, the same shape the server gets from Tarih1.
            TarihAyristir = e.NewDate.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
            string[] TrAy = TarihAyristir.Split('.', '/', '-');

            trh1 = TrAy[2] + "-" + TrAy[1] + "-" + TrAy[0];
        }

        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            string tarih = e.NewDate.ToString().Replace(".", "-");
            var TarihAyristir = "";
            // Same conversion as the start picker, stored in trh2 and sent as tarih2.
            TarihAyristir = e.NewDate.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
            string[] TrAy = TarihAyristir.Split('.', '/', '-');

            trh2 = TrAy[2] + "-" + TrAy[1] + "-" + TrAy[0];
        }

        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            var viewCell = (ViewCell)sender;
            if (viewCell.View != null)
            {
                // Only cells with an unset background are coloured, so a cell that already has a
                // colour keeps it.
                if (viewCell.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                        viewCell.View.BackgroundColor = Color.White;
                    else
                        viewCell.View.BackgroundColor = Color.Azure;
                }
            }

            // The flag toggles even when View is null, so such a cell still shifts the
            // alternation.
            isRowEven = !isRowEven;
        }

        private async void VeritabaniTemizle()
        {
            var liste = await App.Database.VerileriGetirAsync();
            // Loads the full record by the ID of the first row so that it can be updated in place.
            var cgf = await App.Database.IDileGetirAsync(liste.First().ID);


            cgf.StokAdi = "";
            cgf.StokKodu = "";


            // After this save, SiparisGetir finds an empty stock code and shows the
            // stock-selection warning.
            await App.Database.KaydetAsync(cgf);
        }
    }
}
