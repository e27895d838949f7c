/*
 * Handles date-range selection for a report page. Three preset buttons (last month, this month,
 * today) and two date pickers write the chosen start and end dates into the first settings row of
 * the local database, so the range is kept between visits. Each preset handler highlights its own
 * button, computes the range, shows it in the pickers and saves the row. TarihleriDoldur loads the
 * stored range into the pickers, first replacing any date older than twenty years. An icon shows
 * whether this page is on the quick-access list held by the MasterDetail page that is first on the
 * modal stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DranoTor.MasterPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Alacakverecek : ContentPage
    {
        public string tarihh = "";
        public string sayfa_Adi = "Alacakverecek";
        /// <summary>
        /// Static, so its value is shared by every instance of this page.
        /// </summary>
        public static bool irsaliyemi = false;
        public string gelen_sayfa_adi = "";
        public string terminal_serisi = "";
        public string ParaBirimi = "";
        public Alacakverecek(string ad)
        {
            ParaBirimi = "";
            InitializeComponent();
            this.gelen_sayfa_adi = ad;
            // Handlers are attached after InitializeComponent because the buttons are created by
            // it.
            Btn_GecenAy.Clicked += Btn_GecenAy_Clicked;
            Btn_BuAy.Clicked += Btn_BuAy_Clicked;
            Btn_Bugun.Clicked += Btn_Bugun_Clicked;
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnSorM.Clicked += BtnSorM_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;

            // An empty key only reads the quick-access list, so on page open the icon shows whether
            // this page is already on it, before any tap.
            SetHizliErisim("");
        }
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's key to HizliErisimGetir, then the icon is redrawn from the list
            // it returns.
            SetHizliErisim(DranoTor.Enums.SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The first modal page is cast to MasterDetail, and its quick-access call returns a
            // list of page keys.
            var HizliErisimGetir = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR);
            var HE = HizliErisimGetir.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu.ToString()).FirstOrDefault();
            // HE is null when this page's key is not in the returned list.
            if (HE != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId mirrors the image name, so the icon's state can be read without
                // comparing image sources.
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        private async void PickerBaslama_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Reads all settings rows only to get the ID of the first, then reloads that row by ID
            // before changing it. First throws if the table has no rows.
            List<Modull.Ayar> _tablo = await App.Database.VerileriGetirAsync();

            var _ID = _tablo.First().ID;
            var _Ayar = await App.Database.IDileGetirAsync(_ID);

            _Ayar.BaslamaTarihi = e.NewDate;
            await App.Database.KaydetAsync(_Ayar);
        }
        private async void PickerBitis_DateSelected(object sender, DateChangedEventArgs e)
        {
            List<Modull.Ayar> _tablo = await App.Database.VerileriGetirAsync();

            var _ID = _tablo.First().ID;
            var _Ayar = await App.Database.IDileGetirAsync(_ID);

            // Same steps as the start-date handler, but for the end date.
            _Ayar.BitisTarihi = e.NewDate;
            await App.Database.KaydetAsync(_Ayar);
        }
        private async void Btn_GecenAy_Clicked(object sender, EventArgs e)
        {
            // The darker colour marks the active preset, and the other two presets are reset to
            // the lighter one.
            Btn_GecenAy.BackgroundColor = Color.FromRgb(8, 97, 135);
            Btn_BuAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_Bugun.BackgroundColor = Color.FromRgb(3, 150, 212);

            //Picker degerlerini gecen aya gore ayarla.

            List<Modull.Ayar> _tablo = await App.Database.VerileriGetirAsync();

            var _ID = _tablo.First().ID;
            var _Ayar = await App.Database.IDileGetirAsync(_ID);

            // Year and month both come from the shifted date, so in January this gives 1 December
            // of the previous year.
            _Ayar.BaslamaTarihi = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1);
            // One month after the 1st, minus a day, is the last day of that month. For a 1
            // February start this gives 28 February, or 29 in a leap year.
            _Ayar.BitisTarihi = _Ayar.BaslamaTarihi.AddMonths(1).AddDays(-1);

            PickerBaslama.Date = _Ayar.BaslamaTarihi;
            PickerBitis.Date = _Ayar.BitisTarihi;

            await App.Database.KaydetAsync(_Ayar);

        }
        private async void Btn_BuAy_Clicked(object sender, EventArgs e)
        {
            Btn_GecenAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_BuAy.BackgroundColor = Color.FromRgb(8, 97, 135);
            Btn_Bugun.BackgroundColor = Color.FromRgb(3, 150, 212);

            //Picker degerlerini bu aya gore ayarla.

            List<Modull.Ayar> _tablo = await App.Database.VerileriGetirAsync();

            var _ID = _tablo.First().ID;
            var _Ayar = await App.Database.IDileGetirAsync(_ID);

            // On 15 March this gives 1 March, and the next line gives 31 March.
            _Ayar.BaslamaTarihi = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            _Ayar.BitisTarihi = _Ayar.BaslamaTarihi.AddMonths(1).AddDays(-1);

            PickerBaslama.Date = _Ayar.BaslamaTarihi;
            PickerBitis.Date = _Ayar.BitisTarihi;

            await App.Database.KaydetAsync(_Ayar);
        }
        private async void Btn_Bugun_Clicked(object sender, EventArgs e)
        {
            Btn_GecenAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_BuAy.BackgroundColor = Color.FromRgb(3, 150, 212);
            Btn_Bugun.BackgroundColor = Color.FromRgb(8, 97, 135);

            //Picker degerlerini todaysdate.daybegin, todaysdate.dayend'e ayarla.

            List<Modull.Ayar> _tablo = await App.Database.VerileriGetirAsync();

            var _ID = _tablo.First().ID;
            var _Ayar = await App.Database.IDileGetirAsync(_ID);

            _Ayar.BaslamaTarihi = DateTime.Now.Date;
            // Midnight tomorrow minus one second, so the range covers today from 00:00:00 to
            // 23:59:59.
            _Ayar.BitisTarihi = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

            PickerBaslama.Date = _Ayar.BaslamaTarihi;
            PickerBitis.Date = _Ayar.BitisTarihi;

            await App.Database.KaydetAsync(_Ayar);
        }

        private async void BtnGetir_Clicked(object sender, EventArgs e)
        {
            // VerileriGetir is started without being awaited, so this handler returns at once.
            VerileriGetir();
        }
        public async void TarihleriDoldur()
        {
            List<Modull.Ayar> _tablo = await App.Database.VerileriGetirAsync();

            //Eğer baslamatarihi 20 yıl öncesindendse
            var _ID = _tablo.First().ID;
            var _Ayar = await App.Database.IDileGetirAsync(_ID);
            // The checks read the row from the first query but write to _Ayar. This catches unset
            // dates, such as a default DateTime.
            if (_tablo.First().BaslamaTarihi < DateTime.Now.AddYears(-20).Date)
            {
                // This start date is one month before today, not the first day of a month.
                _Ayar.BaslamaTarihi = DateTime.Now.AddMonths(-1).Date;
            }
            if (_tablo.First().BitisTarihi < DateTime.Now.AddYears(-20).Date)
            {
                _Ayar.BitisTarihi = DateTime.Now.Date;
            }
            // The table is read again after saving, so the pickers show the values that were
            // stored.
            await App.Database.KaydetAsync(_Ayar);

            //Tekrar form bilgisi alınır
            _tablo = await App.Database.VerileriGetirAsync();


            //Tarih verilerini doldur.
            PickerBaslama.Date = _tablo.First().BaslamaTarihi;
            // Day/month/year display format for both pickers.
            PickerBaslama.Format = "dd/MM/yyyy";

            PickerBitis.Date = _tablo.First().BitisTarihi;
            PickerBitis.Format = "dd/MM/yyyy";
        }
    }
}
