/*
 * Code-behind for a menu page that stores the signed-in user model and navigates: it opens a
 * report for one known id, returns to the root page, or goes back one page.
 */
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SıkKullanılanlar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SıkKullanılanlarMenu
    {
        /// <summary>
        /// Static, so each new page overwrites the value for every instance.
        /// </summary>
        public static Modull.KullaniciModel KullaniciModel;
        public SıkKullanılanlarMenu(Modull.KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;

            InitializeComponent();
        }
        public  void SayfaAc(string ClassId)
        {
            // Any other id is ignored and nothing opens.
            if (ClassId == "MOBIL_Rapor_PersonelSatis")
            {
                Navigation.PushAsync(new Rapor.PersonelRaporu.PersonelSatisRapor(""));

            }
        }

        async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {

            await Navigation.PopToRootAsync(true);
        }

        void MenuItem1_Clicked(object sender, EventArgs e)
        {
            // Not awaited, so the handler returns before the pop finishes.
            Navigation.PopAsync();
            
        }
    }
}
