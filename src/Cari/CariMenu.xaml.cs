/*
 * Builds a menu page that shows up to two image tiles for the current user's permitted account
 * pages and opens the matching page when a tile is tapped. The constructor reduces the user's
 * permission list to two known page names and places them in order on the Name_1 and Name_2
 * images. Each image's ClassId holds its page name. The tap handlers first save a page name on the
 * first local database record, then pass the tile's ClassId to SayfaAc, which parses it back into
 * the enum and pushes the page.
 */
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Cari
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariMenu : ContentPage
    {

        /// <summary>
        /// Static, so constructing a new page replaces the user seen by every instance.
        /// </summary>
        public  static KullaniciModel KullaniciModel; 
        public CariMenu( KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;
            InitializeComponent();
            // Only permitted entries that match the two page names are kept, in permission-list
            // order.
            List<string> devam = new List<string>();
            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                if (item.YetkiVar)
                {
                    if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_CARI_CariAnaliz.ToString())
                    {
                        devam.Add(Enums.SAYFALAR.MOBIL_CARI_CariAnaliz.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_CARI_CariEkle.ToString())
                    {
                        devam.Add(Enums.SAYFALAR.MOBIL_CARI_CariEkle.ToString());
                    }
                }
            }

            // Resetting both tiles lets the IsEmpty checks below treat them as free; a tile left
            // unfilled keeps an empty ClassId.
            Name_1.Source = "";
            Name_1.ClassId = "";

            Name_2.Source = "";
            Name_2.ClassId = "";

            // Each name fills the first empty tile, and names beyond two are skipped. For example,
            // devam = [MOBIL_CARI_CariAnaliz, MOBIL_CARI_CariEkle] gives Name_1 the CariAnaliz
            // image and Name_2 the CariEkle image.
            for (int i = 0; i < devam.Count(); i++)
            {
                if (i < 9)
                {
                    if (Name_1.Source.IsEmpty)
                    {
                        Name_1.Source = devam[i] + ".png";
                        Name_1.ClassId = devam[i];
                    }
                    else if (Name_2.Source.IsEmpty)
                    {
                        Name_2.Source = devam[i] + ".png";
                        Name_2.ClassId = devam[i];
                    }
                }
            }
        }

        public void SayfaAc(string ClassId)
        {
            // This default is kept when ClassId does not parse, such as the empty ClassId of an
            // unused tile. It matches no case below, so nothing opens.
            Enums.SAYFALAR sayfalar = Enums.SAYFALAR.MOBIL_VERIGUNCELLE;

            try
            {
                sayfalar = (Enums.SAYFALAR)Enum.Parse(typeof(Enums.SAYFALAR), ClassId);
            }
            catch (Exception)
            {
            }
            switch (sayfalar)
            {
                case Enums.SAYFALAR.MOBIL_CARI_CariEkle:
                    Navigation.PushAsync(new CariEkle());
                    break;
                case Enums.SAYFALAR.MOBIL_CARI_CariAnaliz:
                    Navigation.PushAsync(new CariAnalizV2());
                    break;
            }


        }

        private async void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
        {
            // Takes the ID of the first stored record and saves "EkoMenu" on it before navigating.
            // An empty table makes First throw.
            var ltsDatabase = await App.Database.VerileriGetirAsync();
            var item = await App.Database.IDileGetirAsync(ltsDatabase.First().ID);
            item.sayfa_adi = "EkoMenu";
            await App.Database.KaydetAsync(item);

            SayfaAc(Name_1.ClassId);
        }

        private async void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e)
        {
            var ltsDatabase = await App.Database.VerileriGetirAsync();
            var item = await App.Database.IDileGetirAsync(ltsDatabase.First().ID);
            item.sayfa_adi = "EkoMenu";
            await App.Database.KaydetAsync(item);

            SayfaAc(Name_2.ClassId);
        }

        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {

            await Navigation.PopToRootAsync();
        }

        private void MenuItem1_Clicked(object sender, EventArgs e)
        {

            Navigation.PopAsync();


        }
    }
}
