/*
 * Builds a purchasing menu page with up to four image tiles, one for each purchasing screen the
 * user is permitted to open. The constructor filters the user's permission list into page names.
 * It then fills tiles Name_1 to Name_4 in order, using the name plus ".png" as the image and the
 * bare name as ClassId. Each tile's tap handler passes its ClassId to SayfaAc, which parses it
 * back into SAYFALAR and pushes the matching page. The user model is a static field, so all
 * instances share the user from the most recent construction.
 */
using DranoTor.Modull;
using System;
using DranoTor.Enums;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Net.Http;

namespace DranoTor.SatinAlma
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatinAlmaMenu : ContentPage
    {

        public static KullaniciModel KullaniciModel;
        /// <summary>
        /// Passed to PlanliMalKabul1 in SayfaAc, while the other pages receive the same text as a
        /// literal.
        /// </summary>
        public static string sayfa_adi = "SatinAlmaMenu";
        public SatinAlmaMenu(KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;
            InitializeComponent();
            // Names keep the order of the permission list. Only granted entries matching one of
            // the four purchasing SAYFALAR names are kept, so a duplicate permission entry would
            // be added twice.
            var NameList = new List<string>();
            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                if (item.YetkiVar)
                {
                    if (item.SAYFALAR == SAYFALAR.MOBIL_SATINALMA_PlanliMalKabul.ToString())
                    {
                        NameList.Add(SAYFALAR.MOBIL_SATINALMA_PlanliMalKabul.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_SATINALMA_PlansizMalKabul.ToString())
                    {
                        NameList.Add(SAYFALAR.MOBIL_SATINALMA_PlansizMalKabul.ToString());
                    }
                    else if (item.SAYFALAR ==SAYFALAR.MOBIL_SATINALMA_VerilenSiparis.ToString())
                    {
                        NameList.Add(SAYFALAR.MOBIL_SATINALMA_VerilenSiparis.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_SATINALMA_Iade.ToString())
                    {
                        NameList.Add(SAYFALAR.MOBIL_SATINALMA_Iade.ToString());
                    }
                }
            }
            // Tiles are cleared first so the IsEmpty checks below treat all four as free.
            Name_1.Source = "";
            Name_1.ClassId = "";
            Name_2.Source = "";
            Name_2.ClassId = "";
            Name_3.Source = "";
            Name_3.ClassId = "";
            Name_4.Source = "";
            Name_4.ClassId = "";
            // Each name takes the first tile whose Source is still empty. For example,
            // [PlansizMalKabul, Iade] fills Name_1 and Name_2 and leaves 3 and 4 blank. Names
            // after the fourth tile is taken find no free tile and are ignored.
            for (int i = 0; i < NameList.Count(); i++)
            {
                if (i < 9)
                {
                    if (Name_1.Source.IsEmpty)
                    {
                        Name_1.Source = NameList[i] + ".png";
                        Name_1.ClassId = NameList[i];
                    }
                    else if (Name_2.Source.IsEmpty)
                    {
                        Name_2.Source = NameList[i] + ".png";
                        Name_2.ClassId = NameList[i];
                    }
                    else if (Name_3.Source.IsEmpty)
                    {
                        Name_3.Source = NameList[i] + ".png";
                        Name_3.ClassId = NameList[i];
                    }
                    else if (Name_4.Source.IsEmpty)
                    {
                        Name_4.Source = NameList[i] + ".png";
                        Name_4.ClassId = NameList[i];
                    }
                }
            }
        }

        /// <summary>
        /// Maps a tile's ClassId to a page and pushes it without awaiting.
        /// </summary>
        public void SayfaAc(string ClassId)
        {
            // Fallback value when parsing fails, such as for an unused tile's empty ClassId. The
            // switch has no case for it, so nothing opens.
            var i = SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                i = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception)
            { }
            switch (i)
            {
                case SAYFALAR.MOBIL_SATINALMA_PlanliMalKabul:
                    Navigation.PushAsync(new SatinAlma.PlanliMalKabul.PlanliMalKabul1(sayfa_adi));
                    break;
                case SAYFALAR.MOBIL_SATINALMA_PlansizMalKabul:
                    Navigation.PushAsync(new SatinAlma.PlansizMalKabul.PlansizMalKabul1("SatinAlmaMenu"));
                    break;
                case SAYFALAR.MOBIL_SATINALMA_VerilenSiparis:
                    Navigation.PushAsync(new VerilenSiparis.SiparisUrunEkleme());
                    break;
                case SAYFALAR.MOBIL_SATINALMA_Iade:
                    Navigation.PushAsync(new Iade.SatinIade1("SatinAlmaMenu"));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Marked async but awaits nothing; it only forwards this tile's ClassId.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
        {
            SayfaAc(Name_1.ClassId);
        }

        private async void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e)
        {
            SayfaAc(Name_2.ClassId);
        }

        private async void TapGestureRecognizer_Tapped_Name_3(object sender, EventArgs e)
        {
            SayfaAc(Name_3.ClassId);
        }

        private async void TapGestureRecognizer_Tapped_Name_4(object sender, EventArgs e)
        {
            SayfaAc(Name_4.ClassId);
        }

        /// <summary>
        /// Returns to the root page of the navigation stack, discarding every page above it.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

    }
}
