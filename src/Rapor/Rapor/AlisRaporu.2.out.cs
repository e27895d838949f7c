/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML at build time. The
 * constructor builds that layout, and the event handlers the markup binds to run afterwards on the
 * UI thread. Tapping a list row only clears its selection. Tapping the quick-access gesture opens
 * the main-menu quick-access view asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using DranoTor.DataContext.Siparis;
using DranoTor.Model.MainClass;
using DranoTor.Model.SiparisClass;
using DranoTor.Model.StokClass;
using DranoTor.Siparis.ClassData;
using DranoTor.View.SiparisView;
using DranoTor.GlobalClass;
using DranoTor.UserControl;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlisRaporu : ContentPage
    {

        #region Variables

        #region Integer
        #endregion Integer

        #region Bool
        bool GetirTapped = false;
        bool FireBelgeNoTapped = false;
        bool MebalgTapped = false;
        #endregion Bool

        #region String
        string Islem;
        #endregion String

        #region List
        #endregion List

        #region DateTime
        #endregion DateTime

        #region Decimal
        #endregion Decimal

        #region Double
        #endregion Double

        #region Floot
        #endregion Floot

        #region Object
        GridSortIconDisplayMode model = GridSortIconDisplayMode.OnHover;



        public Command LoadMoreCommand { get; set; }
        public List<string> dizi { get; private set; }


        #endregion Object


        #region NonPrimitive

        #endregion NonPrimitive

        #endregion Variables
        public AlisRaporu()
        {
            // Builds the elements declared in the XAML, so any named control is null until this
            // call has run.
            InitializeComponent();
        }

        #region Methods

        #region ClientMethods

        private void BelgeNoTapped(object sender, EventArgs e)
        {

        }

        private void SeriTapped(object sender, EventArgs e)
        {

        }

        private void SiraTapped(object sender, EventArgs e)
        {

        }

        private void CariKoduTapped(object sender, EventArgs e)
        {

        }

        private void CariAdiTapped(object sender, EventArgs e)
        {

        }

        private void MeblagTapped(object sender, EventArgs e)
        {

        }

        private void ParaBirimiTapped(object sender, EventArgs e)
        {

        }

        private void TarihTapped(object sender, EventArgs e)
        {

        }

        private void VadeTarihiTapped(object sender, EventArgs e)
        {

        }

        #endregion ClientMethods

        #region ServerMethods

        #endregion ServerMethods

        #region NavigationMethods

        #endregion NavigationMethods

        void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Returns early when the tap carries no item, so only a real row tap reaches the
            // deselect step.
            if (e.Item == null)
                return;

            ((ListView)sender).SelectedItem = null;
        }
        /// <summary>
        /// The handler is async void because event handlers must return void. Any exception from
        /// Show is therefore raised on the UI synchronization context instead of being returned to
        /// the caller.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Awaiting Show keeps the rest of the handler from running until the quick-access
            // view's task completes.
            await new AnaMenuUcell.HizliErisim().Show();
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
        }

        #endregion Methods
    }
   
}
