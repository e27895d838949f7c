/*
 * Builds a menu page with up to four image tiles, one for each of four textile pages the user has
 * permission for, and opens the matching page when a tile is tapped. The constructor stores the
 * user model in a static field, collects the granted page names in permission-list order and
 * places each in the first empty tile. Each tap handler passes its tile's ClassId to SayfaAc,
 * which parses it into a SAYFALAR value and pushes a page. Static verilen_siparis is reset on
 * every open and set only for MOBIL_TEKSTIL_AlinanSiparis, so the pushed page can read it.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Tekstil.AlinanSiparisTekstil;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Tekstil
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TektstilMenu : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares it and each new menu overwrites the previous user.
        /// </summary>
        public static KullaniciModel KullaniciModel;
        public TektstilMenu(KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;

            InitializeComponent();

        
            List<string> IconListesi = new List<string>();

            // A granted page listed twice in the permission list is added twice and fills two
            // tiles.
            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                if (item.YetkiVar)
                {
                    if (item.SAYFALAR == SAYFALAR.MOBIL_TEKSTIL_VerilenSiparis.ToString())
                    { IconListesi.Add(SAYFALAR.MOBIL_TEKSTIL_VerilenSiparis.ToString()); }
                    
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_TEKSTIL_PlanliSatis.ToString())
                    { IconListesi.Add(SAYFALAR.MOBIL_TEKSTIL_PlanliSatis.ToString()); }
                    
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_TEKSTIL_AlinanSiparis.ToString())
                    { IconListesi.Add(SAYFALAR.MOBIL_TEKSTIL_AlinanSiparis.ToString()); }
                    
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_TEKSTIL_PlanliAlis.ToString())
                    { IconListesi.Add(SAYFALAR.MOBIL_TEKSTIL_PlanliAlis.ToString()); }

                }
            }

            // Empty sources make every tile count as free for the IsEmpty checks below, and empty
            // ClassIds mark tiles with no page.
            Name_1.Source = ""; Name_1.ClassId = "";
            Name_2.Source = ""; Name_2.ClassId = "";
            Name_3.Source = ""; Name_3.ClassId = "";
            Name_4.Source = ""; Name_4.ClassId = "";

            // Example: granted [VerilenSiparis, PlanliAlis] gives Name_1
            // "MOBIL_TEKSTIL_VerilenSiparis.png" and Name_2 the PlanliAlis image, while Name_3 and
            // Name_4 stay empty; any name after the fourth tile is filled matches no branch and is
            // dropped.
            for (int i = 0; i < IconListesi.Count(); i++)
            {
                if (i < 9)
                {
                    if (Name_1.Source.IsEmpty) { Name_1.Source = IconListesi[i] + ".png"; Name_1.ClassId = IconListesi[i]; }
                    else if (Name_2.Source.IsEmpty) { Name_2.Source = IconListesi[i] + ".png"; Name_2.ClassId = IconListesi[i]; }
                    else if (Name_3.Source.IsEmpty) { Name_3.Source = IconListesi[i] + ".png"; Name_3.ClassId = IconListesi[i]; }
                    else if (Name_4.Source.IsEmpty) { Name_4.Source = IconListesi[i] + ".png"; Name_4.ClassId = IconListesi[i]; }
                }
                
            }

        }

        public static string verilen_siparis = "";


        public void SayfaAc(string ClassId)
        {
            // Fallback for an empty tile: Enum.Parse throws on "", the exception is swallowed, and
            // MOBIL_VERIGUNCELLE reaches the default case, so nothing opens.
            SAYFALAR sayfalar = SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                sayfalar = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception) { }
            verilen_siparis = "";

            switch (sayfalar)
            {
                case SAYFALAR.MOBIL_TEKSTIL_VerilenSiparis:
                    Navigation.PushAsync(new TekstilCari());
                    break;
                case SAYFALAR.MOBIL_TEKSTIL_PlanliSatis:
                    Navigation.PushAsync(new PlanliSts.PlanliSts1());                
                    break;
                case SAYFALAR.MOBIL_TEKSTIL_AlinanSiparis:
                    // Set before the push so the TekstilCari page sees this value when it is
                    // created.
                    verilen_siparis = "Verilen";
                    Navigation.PushAsync(new TekstilCari());
                    break;
                case SAYFALAR.MOBIL_TEKSTIL_PlanliAlis:
                    Navigation.PushAsync(new TekstilCari());
                    break;
                default:
                    break;
            }
        }      

        private void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
        {
            SayfaAc(Name_1.ClassId);
        }

        private void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e)
        {
            SayfaAc(Name_2.ClassId);
        }

        private void TapGestureRecognizer_Tapped_Name_3(object sender, EventArgs e)
        {
            SayfaAc(Name_3.ClassId);
        }

        private void TapGestureRecognizer_Tapped_Name_4(object sender, EventArgs e)
        {
            SayfaAc(Name_4.ClassId);
        }

        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            // Returns to the navigation root, discarding every page above it.
            await Navigation.PopToRootAsync();
        }
    }
}
