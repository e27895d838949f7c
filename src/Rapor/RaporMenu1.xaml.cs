/*
 * Builds a report menu page that fills eight image slots from the signed-in user's permissions and
 * opens the matching report page when a slot is tapped. The constructor keeps the user model in a
 * static field and collects the names of permitted report pages into a list. It then clears all
 * eight slots and places list entries from index 8 onward into the free slots, using each name
 * both as the image file name and as the slot's ClassId. The tap handlers read a slot's ClassId
 * back and pass it to SayfaAc, which turns the name into a SAYFALAR value and pushes the matching
 * page. Two more handlers navigate back, one to the navigation root and one by a single page.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Rapor.CarilerRaporu;
using DranoTor.Rapor.PersonelRaporu;
using DranoTor.Rapor.Rapor;
using DranoTor.Rapor.StokRaporu;
using DranoTor.Siparisler;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DranoTor.Rapor
{
    public partial class RaporMenu1 : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares it, and each new RaporMenu1 overwrites it.
        /// </summary>
        public static KullaniciModel KullaniciModel;
        public RaporMenu1(KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;
            InitializeComponent();
            // Holds permitted report page names in the order they appear in KullaniciYetkiListesi.
            // A page granted twice appears twice, and granted permissions for pages outside the
            // report set below are skipped.
            List<string> menublock = new List<string>();

            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                if (item.YetkiVar == true)
                {
                    // Each branch compares the permission's page string exactly with an enum
                    // member's name and adds that same name. The list therefore only ever holds
                    // names of the eighteen report pages that SayfaAc handles.
                    if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_Cariler.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_Cariler.ToString());
                    }


                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_Stoklar.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_Stoklar.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_Siparisler.ToString())
                    {

                        menublock.Add(SAYFALAR.MOBIL_RAPOR_Siparisler.ToString());


                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_PersonelSatis.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_PersonelSatis.ToString());

                    }


                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_AlisRaporu.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_AlisRaporu.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_CekRaporu.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_CekRaporu.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_GunlukUretim.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_GunlukUretim.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_DepoPozisyonu.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_DepoPozisyonu.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_SarfRaporu.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_SarfRaporu.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_FireRaporu.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_FireRaporu.ToString());

                    }

                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_PartiFoy.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_PartiFoy.ToString());

                    }


                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_StokDurumu.ToString())
                    {
                        menublock.Add(SAYFALAR.MOBIL_RAPOR_StokDurumu.ToString());

                    }
                }
            }

            // Resets every slot to an empty source and an empty ClassId. The loop below treats a
            // slot as free while its Source is empty, and a slot that stays unfilled keeps an
            // empty ClassId, which SayfaAc ignores.
            Name_1.Source = "";
            Name_1.ClassId = "";
            Name_2.Source = "";
            Name_2.ClassId = "";
            Name_3.Source = "";
            Name_3.ClassId = "";
            Name_4.Source = "";
            Name_4.ClassId = "";
            Name_5.Source = "";
            Name_5.ClassId = "";
            Name_6.Source = "";
            Name_6.ClassId = "";
            Name_7.Source = "";
            Name_7.ClassId = "";
            Name_8.Source = "";
            Name_8.ClassId = "";


            // Starts at index 8, so the first eight permitted entries are not placed on this page.
            // Each later entry goes into the first free slot, so only indexes 8 to 15 can appear.
            // Entries after that match no branch and are dropped. Example: with 11 permitted
            // pages, slots 1 to 3 get entries 8, 9 and 10, and slots 4 to 8 stay empty. With 8 or
            // fewer, no slot is filled.
            for (int i = 8; i < menublock.Count; i++)
            {
                if (Name_1.Source.IsEmpty)
                {
                    // The page name serves as the image file name (name plus .png) and, through
                    // ClassId, as the key SayfaAc parses when the slot is tapped.
                    Name_1.Source = menublock[i] + ".png";
                    Name_1.ClassId = menublock[i];

                }
                else if (Name_2.Source.IsEmpty)
                {
                    Name_2.Source = menublock[i] + ".png";
                    Name_2.ClassId = menublock[i];

                }
                else if (Name_3.Source.IsEmpty)
                {
                    Name_3.Source = menublock[i] + ".png";
                    Name_3.ClassId = menublock[i];

                }
                else if (Name_4.Source.IsEmpty)
                {
                    Name_4.Source = menublock[i] + ".png";
                    Name_4.ClassId = menublock[i];

                }
                else if (Name_5.Source.IsEmpty)
                {
                    Name_5.Source = menublock[i] + ".png";
                    Name_5.ClassId = menublock[i];

                }
                else if (Name_6.Source.IsEmpty)
                {
                    Name_6.Source = menublock[i] + ".png";
                    Name_6.ClassId = menublock[i];

                }
                else if (Name_7.Source.IsEmpty)
                {
                    Name_7.Source = menublock[i] + ".png";
                    Name_7.ClassId = menublock[i];

                }
                else if (Name_8.Source.IsEmpty)
                {
                    Name_8.Source = menublock[i] + ".png";
                    Name_8.ClassId = menublock[i];

                }

            }





        }
        /// <summary>
        /// Maps a page name to its report page and pushes a new instance of it. PushAsync is not
        /// awaited, so the method returns before the navigation finishes.
        /// </summary>
        public void SayfaAc(String ClassId)
        {
            // MOBIL_VERIGUNCELLE has no case in the switch below. Any name that fails to parse
            // keeps this value, reaches the default branch, and opens nothing.
            SAYFALAR val = SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                // Enum.Parse is case-sensitive and throws on an empty or unknown name, such as the
                // empty ClassId of an unfilled slot. The exception is swallowed and val keeps its
                // fallback.
                val = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception)
            {

            }
            switch (val)
            {
                case SAYFALAR.MOBIL_RAPOR_Cariler:

                    // Every case builds a fresh page instance, so tapping the same slot twice
                    // pushes two separate pages.
                    Navigation.PushAsync(new Cariler1());
                    break;
                case SAYFALAR.MOBIL_RAPOR_Stoklar:

                    Navigation.PushAsync(new Stoklar1());
                    break;
                case SAYFALAR.MOBIL_RAPOR_Siparisler:

                    Navigation.PushAsync(new Siparis1());
                    break;
                case SAYFALAR.MOBIL_RAPOR_PersonelSatis:
                    // These two report pages take a string argument, which is passed here as an
                    // empty string.
                    Navigation.PushAsync(new PersonelSatisRapor(""));
                    break;

                case SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu:
                    // The HareketAnalizKupu permission opens the Alacakverecek page.
                    Navigation.PushAsync(new Alacakverecek(""));
                    break;
                case SAYFALAR.MOBIL_RAPOR_AlisRaporu:
                    Navigation.PushAsync(new AlisRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli:
                    Navigation.PushAsync(new SatisRaporuDepoBazli());
                    break;
                case SAYFALAR.MOBIL_RAPOR_CekRaporu:
                    Navigation.PushAsync(new CekRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu:
                    Navigation.PushAsync(new SatilanMalinKarlilikveMaliyetRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli:
                    Navigation.PushAsync(new CiroBilgisiDepoBazli());
                    break;
                case SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu:
                    Navigation.PushAsync(new StokAlimDetayliRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu:
                    Navigation.PushAsync(new CariBakiyeRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_GunlukUretim:
                    Navigation.PushAsync(new GunlukUretim());
                    break;
                case SAYFALAR.MOBIL_RAPOR_DepoPozisyonu:
                    Navigation.PushAsync(new DepoPozisyonu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_SarfRaporu:
                    Navigation.PushAsync(new SarfRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_FireRaporu:
                    Navigation.PushAsync(new FireRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_PartiFoy:
                    Navigation.PushAsync(new PartiFoy());
                    break;

                case SAYFALAR.MOBIL_RAPOR_StokDurumu:
                    Navigation.PushAsync(new StokDurumu());
                    break;
                // Reached by the parse fallback and by any SAYFALAR value that is not a report
                // page; nothing is pushed.
                default:
                    break;
            }
        }
        /// <summary>
        /// All eight slot handlers follow one pattern: the tapped slot's ClassId, set in the
        /// constructor or left empty, goes to SayfaAc, so tapping an empty slot does nothing.
        /// </summary>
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

        private void TapGestureRecognizer_Tapped_Name_5(object sender, EventArgs e)
        {
            SayfaAc(Name_5.ClassId);

        }

        private void TapGestureRecognizer_Tapped_Name_6(object sender, EventArgs e)
        {
            SayfaAc(Name_6.ClassId);

        }

        private void TapGestureRecognizer_Tapped_Name_7(object sender, EventArgs e)
        {
            SayfaAc(Name_7.ClassId);

        }

        private void TapGestureRecognizer_Tapped_Name_8(object sender, EventArgs e)
        {
            SayfaAc(Name_8.ClassId);

        }

        /// <summary>
        /// Returns to the first page of the navigation stack with animation, removing this menu and
        /// every page pushed above the root.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync(true);

        }

        /// <summary>
        /// Goes back one page. Unlike the main-menu handler, the pop is not awaited, so exceptions
        /// from it are not observed here.
        /// </summary>
        private void MenuItem1_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
