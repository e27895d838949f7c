/*
 * Builds a report menu of eight image slots from the signed-in user's permissions and opens the
 * chosen report page when a slot is tapped. The constructor collects the permitted report page
 * names and writes them into the slots in order, storing each name in the slot's ClassId. The tap
 * handlers pass that ClassId to SayfaAc, which turns it back into an Enums.SAYFALAR value and
 * pushes the matching report page. Slots with no report keep an empty ClassId, so tapping them
 * opens nothing.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaporMenu : ContentPage
    {
        /// <summary>
        /// Static, so every RaporMenu instance shares one value, and each new instance overwrites
        /// it with its own user model.
        /// </summary>
        public static Modull.KullaniciModel KullaniciModel;
        /// <summary>
        /// Fills the menu once, at construction; changing the user's permissions later does not
        /// refresh the slots.
        /// </summary>
        public RaporMenu(Modull.KullaniciModel _KullaniciModel)
        {
            // Stored before InitializeComponent and the permission scan, so the model is set
            // before the slots are filled.
            KullaniciModel = _KullaniciModel;

            InitializeComponent();


            // Permitted report page names, in the same order as the user's permission list; slot
            // order on screen follows this order.
            System.Collections.Generic.List<string> List = new System.Collections.Generic.List<string>();

            // Each matching permission appends its own page name, so a name listed twice in the
            // permissions is added twice and fills two slots.
            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                // Permissions whose YetkiVar is false are skipped, even for report pages.
                if (item.YetkiVar)
                {
                    // Each branch adds exactly the string it compared against, so the chain keeps
                    // only permissions naming one of the eighteen report pages. Pages not listed
                    // here, such as non-report screens, never reach the menu.
                    if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_Cariler.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_Cariler.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_Stoklar.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_Stoklar.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_Siparisler.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_Siparisler.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_PersonelSatis.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_PersonelSatis.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_AlisRaporu.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_AlisRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_CekRaporu.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_CekRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_GunlukUretim.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_GunlukUretim.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_DepoPozisyonu.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_DepoPozisyonu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_SarfRaporu.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_SarfRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_FireRaporu.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_FireRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_PartiFoy.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_PartiFoy.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_RAPOR_StokDurumu.ToString())
                    {
                        List.Add(Enums.SAYFALAR.MOBIL_RAPOR_StokDurumu.ToString());
                    }
                }
            }

            // Every slot starts with an empty source and empty ClassId, so the fill loop below can
            // find free slots by testing Source.IsEmpty.
            Name_1.Source = ""; Name_1.ClassId = "";
            Name_2.Source = ""; Name_2.ClassId = "";
            Name_3.Source = ""; Name_3.ClassId = "";
            Name_4.Source = ""; Name_4.ClassId = "";
            Name_5.Source = ""; Name_5.ClassId = "";
            Name_6.Source = ""; Name_6.ClassId = "";
            Name_7.Source = ""; Name_7.ClassId = "";
            Name_8.Source = ""; Name_8.ClassId = "";

            // Each entry goes into the first slot that is still empty. With three permitted
            // reports, slots 1 to 3 get List[0] to List[2] and slots 4 to 8 stay empty.
            for (int i = 0; i < List.Count; i++)
            {
                // This lets indexes 0 to 8 in, but there are only eight slots. The entry at index
                // 8 finds every slot full and is not placed, and entries from index 9 on are
                // skipped by this test.
                if (i < 9)
                {
                    if (Name_1.Source.IsEmpty)
                    {
                        // The image file name is the page name plus ".png", so each report needs
                        // an image with exactly its enum name. ClassId keeps the bare name for
                        // SayfaAc.
                        Name_1.Source = List[i] + ".png"; Name_1.ClassId = List[i];
                    }
                    else if (Name_2.Source.IsEmpty)
                    {
                        Name_2.Source = List[i] + ".png"; Name_2.ClassId = List[i];
                    }
                    else if (Name_3.Source.IsEmpty)
                    {
                        Name_3.Source = List[i] + ".png"; Name_3.ClassId = List[i];
                    }
                    else if (Name_4.Source.IsEmpty)
                    {
                        Name_4.Source = List[i] + ".png"; Name_4.ClassId = List[i];
                    }
                    else if (Name_5.Source.IsEmpty)
                    {
                        Name_5.Source = List[i] + ".png"; Name_5.ClassId = List[i];
                    }
                    else if (Name_6.Source.IsEmpty)
                    {
                        Name_6.Source = List[i] + ".png"; Name_6.ClassId = List[i];
                    }
                    else if (Name_7.Source.IsEmpty)
                    {
                        Name_7.Source = List[i] + ".png"; Name_7.ClassId = List[i];
                    }
                    else if (Name_8.Source.IsEmpty)
                    {
                        Name_8.Source = List[i] + ".png"; Name_8.ClassId = List[i];
                    }
                }
            }
        }

        /// <summary>
        /// Maps a slot's ClassId to a report page and pushes it onto this page's navigation stack.
        /// For example, "MOBIL_RAPOR_CekRaporu" opens CekRaporu.
        /// </summary>
        public void SayfaAc(string ClassId)
        {
            // MOBIL_VERIGUNCELLE is the fallback value, and it has no case in the switch below. If
            // parsing fails, the call therefore does nothing.
            Enums.SAYFALAR SAYFALAR = Enums.SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                // Throws for an empty ClassId from an unfilled slot, or for a name that is not an
                // enum member. The catch swallows this, so SAYFALAR keeps the fallback value.
                SAYFALAR = (Enums.SAYFALAR)Enum.Parse(typeof(Enums.SAYFALAR), ClassId);
            }
            catch (Exception)
            {
            }
            // Only the eighteen report values have cases, and each pushes a new page instance on
            // every tap. Any other value falls through without navigating.
            switch (SAYFALAR)
            {
                case Enums.SAYFALAR.MOBIL_RAPOR_Cariler:
                    this.Navigation.PushAsync(new CarilerRaporu.Cariler1());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_Stoklar:
                    this.Navigation.PushAsync(new StokRaporu.Stoklar1());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_Siparisler:
                    this.Navigation.PushAsync(new Siparisler.Siparis1());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_PersonelSatis:
                    // PersonelSatisRapor is built with an empty string argument here.
                    this.Navigation.PushAsync(new PersonelRaporu.PersonelSatisRapor(""));
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu:
                    // The HareketAnalizKupu permission opens the Alacakverecek page, the one case
                    // where the page class name differs from the enum name. It also passes an
                    // empty string argument.
                    this.Navigation.PushAsync(new Alacakverecek(""));
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_AlisRaporu:
                    this.Navigation.PushAsync(new Rapor.AlisRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli:
                    this.Navigation.PushAsync(new Rapor.SatisRaporuDepoBazli());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_CekRaporu:
                    this.Navigation.PushAsync(new Rapor.CekRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu:
                    this.Navigation.PushAsync(new Rapor.SatilanMalinKarlilikveMaliyetRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli:
                    this.Navigation.PushAsync(new Rapor.CiroBilgisiDepoBazli());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu:
                    this.Navigation.PushAsync(new Rapor.StokAlimDetayliRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu:
                    this.Navigation.PushAsync(new Rapor.CariBakiyeRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_GunlukUretim:
                    this.Navigation.PushAsync(new Rapor.GunlukUretim());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_DepoPozisyonu:
                    this.Navigation.PushAsync(new Rapor.DepoPozisyonu());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_SarfRaporu:
                    this.Navigation.PushAsync(new Rapor.SarfRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_FireRaporu:
                    this.Navigation.PushAsync(new Rapor.FireRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_PartiFoy:
                    this.Navigation.PushAsync(new Rapor.PartiFoy());
                    break;
                case Enums.SAYFALAR.MOBIL_RAPOR_StokDurumu:
                    this.Navigation.PushAsync(new Rapor.StokDurumu());
                    break;
            }
        }

        /// <summary>
        /// Each of the eight tap handlers passes only its own slot's ClassId. The handlers differ
        /// only in which slot they read.
        /// </summary>
        void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
        {
            SayfaAc(Name_1.ClassId);
        }

        void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e)
        {
            SayfaAc(Name_2.ClassId);
        }

        void TapGestureRecognizer_Tapped_Name_3(object sender, EventArgs e)
        {
            SayfaAc(Name_3.ClassId);
        }

        void TapGestureRecognizer_Tapped_Name_4(object sender, EventArgs e)
        {
            SayfaAc(Name_4.ClassId);
        }

        void TapGestureRecognizer_Tapped_Name_5(object sender, EventArgs e)
        {
            SayfaAc(Name_5.ClassId);
        }

        void TapGestureRecognizer_Tapped_Name_6(object sender, EventArgs e)
        {
            SayfaAc(Name_6.ClassId);
        }

        void TapGestureRecognizer_Tapped_Name_7(object sender, EventArgs e)
        {
            SayfaAc(Name_7.ClassId);
        }

        void TapGestureRecognizer_Tapped_Name_8(object sender, EventArgs e)
        {
            SayfaAc(Name_8.ClassId);
        }

        /// <summary>
        /// Pops every page above the navigation root, returning to the first page on the stack
        /// rather than just the previous one.
        /// </summary>
        async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Pops only this page, going back one step in the navigation stack.
        /// </summary>
        private void MenuItem1_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

    }
}
