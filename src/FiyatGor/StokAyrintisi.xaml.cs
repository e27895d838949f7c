/*
 * Shows the stock movements for one stock code between two dates, optionally narrowed to a
 * customer, in a grid. On each appearance the page reloads the rows and the stored customer name,
 * and it sets the date pickers only on its first appearance. StokGetir builds a GET query from the
 * first stored settings row (decrypted host and port, customer code, login) and the trh1/trh2 date
 * strings, which the pickers keep updated. It then relabels document-type codes, trims timestamps
 * to their date part and binds the result. The clear button blanks the stored customer fields.
 */
using System;
using System.Linq;
using System.Net.Http;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Modull;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;

namespace DranoTor.FiyatGor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StokAyrintisi : ContentPage
    {
        /// <summary>
        /// Toggled once per cell that appears, so adjacent cells get alternating background
        /// colours.
        /// </summary>
        bool isRowEven = false;
        /// <summary>
        /// Start and end dates sent to the service; Tarih1/Tarih2 set them as dd/MM/yyyy, while the
        /// picker handlers overwrite them as yyyy-MM-dd.
        /// </summary>
        public string trh1 = "";
        public string trh2 = "";
        public string tp = "";
        public string stkadi = "";
        /// <summary>
        /// ad is used as the stock code and tip is passed through to the query; evrakadi only
        /// appears in the title.
        /// </summary>
        public StokAyrintisi(string evrakadi, string ad, string tip)
        {
            InitializeComponent();
            tp = tip;
            stkadi = ad;
            Title = "Stok Ayrıntısı(" + evrakadi + ")";
            BtnCari.Clicked += BtnCari_Clicked;
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;

        }
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // Started without awaiting, so the entry is blanked before the stored record is saved.
            VeritabaniTemizle();
            EntryCari.Text = "";
        }
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            StokGetir(stkadi, tp);
        }
        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Ortak.Cariler(""));
        }
        bool tarihlerAyarlandi;
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The flag keeps picker defaults from overwriting dates the user chose when the page
            // reappears, for example after returning from the customer list.
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                Tarih1();
                Tarih2();
            }
            // Reloading on every appearance picks up any change to the stored customer.
            StokGetir(stkadi,tp);
            var ayar = await App.Database.VerileriGetirAsync();
            EntryCari.Text = ayar.First().CariAdi ?? "";
        }
        async void StokGetir(string stok_kodu, string tip)
        {
            // A failure anywhere in the try, such as an empty settings list, a network error or
            // bad JSON, leaves the grid as it was.
            try
            {
                var ayar = await App.Database.VerileriGetirAsync();
                var cariKodu = ayar.First().CariKodu ?? "";
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var uri = "http://" + Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/StokAyrintisi/?tarih1=" + trh1 + "&tarih2=" + trh2 + "&carikod=" + Uri.EscapeDataString(cariKodu) + "&stokkodu=" + Uri.EscapeDataString(stok_kodu ?? "") + "&tip=" + Uri.EscapeDataString(tip ?? "") + "&user=" + Uri.EscapeDataString(ayar.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(ayar.First().login_sifre ?? "");
                var json = await client.GetStringAsync(uri);
                List<StokAyrintiClass> liste = JsonConvert.DeserializeObject<List<StokAyrintiClass>>(json);
                List<StokAyrintiClass> list = new List<StokAyrintiClass>();
                // Codes not matched below are shown unchanged.
                foreach (var item in liste)
                {
                    if (item.EvrakTip == "1")
                    {
                        item.EvrakTip = "Çıkış İrsaliyesi";
                    }
                    else if (item.EvrakTip == "13")
                    {
                        item.EvrakTip = "Giriş İrsaliyesi";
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
                    else if (item.EvrakTip == "2")
                    {
                        item.EvrakTip = "Depo Transfer Fişi";
                    }
                    else if (item.EvrakTip == "0")
                    {
                        item.EvrakTip = "Depo Çıkış Fişi";
                    }
                    else if (item.EvrakTip == "15")
                    {
                        item.EvrakTip = "Depolar Arası Satış Fişi";
                    }
                    else if (item.EvrakTip == "17")
                    {
                        item.EvrakTip = "Depolar Arası Nakliye Fişi";
                    }
                    // An ISO timestamp such as yyyy-MM-ddThh:mm:ss keeps only the part before the
                    // T.
                    if (item.Tarih.Contains("T"))
                    {
                        item.Tarih = item.Tarih.Substring(0, (item.Tarih.IndexOf("T")));
                    }
                    list.Add(item);
                }
                liste_stokayrintisi.ItemsSource = list;
            }
            catch
            {
            }
        }
        void Tarih1()
        {
            // Both ends may be chosen from five years back up to tomorrow; the start defaults to
            // one year ago.
            PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-5).Date;
            PickerTarihilk.MaximumDate = DateTime.Now.AddDays(+1).Date;
            PickerTarihilk.Date = DateTime.Now.AddYears(-1).Date;
            PickerTarihilk.Format = "dd/MM/yyyy";
            trh1 = PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");
        }
        void Tarih2()
        {
            // The end date defaults to today.
            PickerTarihSon.MinimumDate = DateTime.Now.AddYears(-5).Date;
            PickerTarihSon.MaximumDate = DateTime.Now.AddDays(+1).Date;
            PickerTarihSon.Date = DateTime.Now.Date;
            PickerTarihSon.Format = "dd/MM/yyyy";
            trh2 = PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");
        }
        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            // For a new date, the invariant format gives "DD.MM.YYYY hh:mm:ss", and replacing dots
            // gives "DD-MM-YYYY hh:mm:ss".
            var deneme = e.NewDate.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture).Replace(".", "-");
            // Dropping the last 9 characters removes " hh:mm:ss", which leaves "DD-MM-YYYY".
            deneme = deneme.Substring(0, deneme.Length - 9);
            string[] ayrisiknot_tarih = deneme.Split('.', '/', '-');
            // The split gives day, month and year, which are joined in reverse as YYYY-MM-DD.
            trh1 = ayrisiknot_tarih[2] + "-" + ayrisiknot_tarih[1] + "-" + ayrisiknot_tarih[0];
        }
        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Same conversion as the start picker, producing YYYY-MM-DD for the end date.
            var deneme = e.NewDate.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture).Replace(".", "-");
            deneme = deneme.Substring(0, deneme.Length - 9);
            string[] ayrisiknot_tarih = deneme.Split('.', '/', '-');
            trh2 = ayrisiknot_tarih[2] + "-" + ayrisiknot_tarih[1] + "-" + ayrisiknot_tarih[0];
        }
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            var itemView = (Xamarin.Forms.ViewCell)sender;
            if (itemView.View != null)
            {
                // Only cells still at the default colour are painted, so a recycled cell keeps its
                // earlier colour.
                if (itemView.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                    {
                        itemView.View.BackgroundColor = Color.White;
                    }
                    else
                    {
                        itemView.View.BackgroundColor = Color.Azure;
                    }
                }
            }
            // The flag flips even when no colour was set, so the parity follows the order in which
            // cells appear.
            isRowEven = !isRowEven;
        }
        async void VeritabaniTemizle()
        {
            var g = await App.Database.VerileriGetirAsync();
            // Reloads the first settings row by its ID, then blanks the customer name and code and
            // saves it back.
            var gcc = await App.Database.IDileGetirAsync(g.First().ID);
            gcc.CariAdi = "";
            gcc.CariKodu = "";
            await App.Database.KaydetAsync(gcc);
        }
    }
}
