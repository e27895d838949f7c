/*
 * A date-range sales page with group filters. Whenever the page appears or either picker changes,
 * date() re-limits the pickers to keep the start within a month of the end. The buttons read the
 * two picker dates as dd.MM.yyyy text. They pass these, with the main or sub group entry where
 * relevant, to Hepsi, AnaGrupFiltre or AltGrupFiltre.
 */
using DranoTor.Class;
using DranoTor.Entity;
using DranoTor.Interface;
using DranoTor.Messages;
using DranoTor.Patron.Patron1;
using DranoTor.View;
using DranoTor.ViewModels;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisMiktarinaGoreEnAzSatilan : ContentPage
    {

        public SatisMiktarinaGoreEnAzSatilan()
        {
            InitializeComponent();

            // MasterPage.FavIconGlobal is read once here, so the star reflects the favourite state
            // as it was when the page was built.
            HizliErisim.Source = MasterPage.FavIconGlobal == true ? ImageSource.FromResource("DranoTor.icons.StarColored.png") : ImageSource.FromResource("DranoTor.icons.StarNoColor.png");
        }

        protected override void OnAppearing()
        {
            date();

        }

        #region YardımcıMetotlar

        /// <summary>
        /// Whichever branch runs, the end picker cannot go before the start date, and the start
        /// picker cannot go more than a month before the end. Example: start on day 10 and end on
        /// day 20 of one month. The end's minimum becomes day 10, and the start's minimum becomes
        /// day 20 of the previous month.
        /// </summary>
        private void date() //Karşılaştırma için bugünden bir ay geriye doğru
        {
            if (PickerBaslama.Date.ToLongDateString() == DateTime.Now.ToLongDateString() && PickerBitis.Date.ToLongDateString() == DateTime.Now.ToLongDateString())
            {
                PickerBitis.MinimumDate = PickerBaslama.Date;
                PickerBaslama.MinimumDate = PickerBitis.Date.Date.AddMonths(-1);
            }
            else
            {
                PickerBitis.MinimumDate = PickerBaslama.Date;
                PickerBaslama.MinimumDate = PickerBitis.Date.Date.AddMonths(-1);

            }
        }

        #endregion

        private void PickerBaslama_DateSelected(object sender, DateChangedEventArgs e)
        {
            date();

        }

        private void PickerBitis_DateSelected(object sender, DateChangedEventArgs e)
        {
            date();
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            // Day 5 of month 3 becomes "05.03." followed by the four-digit year.
            string baslamaTarihi = PickerBaslama.Date.ToString("dd.MM.yyyy");
            string bitisTarihi = PickerBitis.Date.ToString("dd.MM.yyyy");
            Hepsi(baslamaTarihi, bitisTarihi);
        }

        /// <summary>
        /// Sets both entries to null rather than to an empty string.
        /// </summary>
        private void Btn_Temizle_Clicked(object sender, EventArgs e)
        {
            EntryAnaGrup.Text = null;
            EntryAltGrup.Text = null;
        }

        private void BtnAnaGrup_Clicked(object sender, EventArgs e)
        {
            string baslamaTarihi = PickerBaslama.Date.ToString("dd.MM.yyyy");
            string BitisTarihi = PickerBitis.Date.ToString("dd.MM.yyyy");
            string AnaGrup = EntryAnaGrup.Text;
            // The entry text goes through as is, so it is null if nothing was typed or after
            // Btn_Temizle.
            AnaGrupFiltre(baslamaTarihi, BitisTarihi, AnaGrup);
        }

        private void BtnAltGrup_Clicked(object sender, EventArgs e)
        {
            string baslamaTarihi = PickerBaslama.Date.ToString("dd.MM.yyyy");
            string BitisTarihi = PickerBitis.Date.ToString("dd.MM.yyyy");
            string AltGrup = EntryAltGrup.Text;
            AltGrupFiltre(baslamaTarihi, BitisTarihi, AltGrup);
        }
    }
}
