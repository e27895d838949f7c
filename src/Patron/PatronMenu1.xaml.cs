/*
 * Builds a menu of up to eight tappable image slots from the signed-in user's granted report
 * permissions, and opens the matching report page when a slot is tapped. The constructor stores
 * the user model in a static field and collects the names of granted report pages in
 * permission-list order. It then skips the first eight names and writes the following ones into
 * slots Name_1 to Name_8, each as an image file name and a ClassId. Each slot's tap handler passes
 * that ClassId to SayfaAc, which parses it back into a SAYFALAR value and pushes a new instance of
 * the mapped page. Two further handlers pop back to the root page or back one page.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Patron.Patron;
using DranoTor.Patron.Patron1;
using DranoTor.Patron.Patron2;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatronMenu1 : ContentPage
    {
        /// <summary>
        /// Static, so every PatronMenu1 shares one value and each new page built here replaces it;
        /// code elsewhere can read it through the class without holding a page instance.
        /// </summary>
        public static KullaniciModel KullaniciModel;
        public PatronMenu1(KullaniciModel _KullaniciModel)
        {
            // Set before the permission scan, which reads KullaniciYetkiListesi through this
            // field; a null model or null list makes the foreach below throw.
            KullaniciModel = _KullaniciModel;
            InitializeComponent();


            // --------------------- YETKİLER KONTROLLERİ -----------------------
            List<string> YetkiGelen = new List<string>();
            // Only entries whose YetkiVar is true and whose SAYFALAR text equals one of the
            // seventeen report names below are kept, and anything else is ignored. The result
            // follows the permission list's order and holds a name twice if the source lists it
            // twice.
            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {

                if (item.YetkiVar == true)
                {
                    // The string comparison is exact and case-sensitive, so the stored text must
                    // match the enum member name exactly as ToString produces it.
                    if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu.ToString())
                    {
                        // The enum's own name is added, equal to item.SAYFALAR at this point; this
                        // name later becomes both the slot's image file name and its ClassId.
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu.ToString());

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu.ToString())
                    {
                        YetkiGelen.Add(SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu.ToString());

                    }
                }
            }



            // --------------------- SAYFALAR DOLDURULUYOR -----------------------
            Name_1.Source = "";
            // Every slot's Source and ClassId are blanked first, because the fill loop places each
            // name into the first slot whose Source reports IsEmpty. A slot that stays blank keeps
            // an empty ClassId, which SayfaAc turns into no navigation.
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

            // Starts at index 8, so the first eight granted names are not placed on this page;
            // names from the ninth onward fill the slots in order. Example: with 12 names, indices
            // 8 to 11 go to Name_1 through Name_4 and Name_5 to Name_8 stay blank. With 8 or fewer
            // names the loop body never runs, and past 16 names the extra ones find no empty slot
            // and are dropped.
            for (int i = 8; i < YetkiGelen.Count(); i++)
            {
                // Each pass fills only the first empty slot in this chain, so slots are taken
                // strictly in order from Name_1 to Name_8.
                if (Name_1.Source.IsEmpty)
                {
                    // The image is the page name plus .png, for example
                    // MOBIL_PATRON_StokMaliyetRaporu.png, while ClassId keeps the bare name for
                    // the tap handler.
                    Name_1.Source = YetkiGelen[i] + ".png";
                    Name_1.ClassId = YetkiGelen[i];
                }
                else
                if (Name_2.Source.IsEmpty)
                {
                    Name_2.Source = YetkiGelen[i] + ".png";
                    Name_2.ClassId = YetkiGelen[i];
                }
                else
                if (Name_3.Source.IsEmpty)
                {
                    Name_3.Source = YetkiGelen[i] + ".png";
                    Name_3.ClassId = YetkiGelen[i];
                }
                else
                if (Name_4.Source.IsEmpty)
                {
                    Name_4.Source = YetkiGelen[i] + ".png";
                    Name_4.ClassId = YetkiGelen[i];
                }
                else
                if (Name_5.Source.IsEmpty)
                {
                    Name_5.Source = YetkiGelen[i] + ".png";
                    Name_5.ClassId = YetkiGelen[i];
                }
                else
                if (Name_6.Source.IsEmpty)
                {
                    Name_6.Source = YetkiGelen[i] + ".png";
                    Name_6.ClassId = YetkiGelen[i];
                }
                else
                if (Name_7.Source.IsEmpty)
                {
                    Name_7.Source = YetkiGelen[i] + ".png";
                    Name_7.ClassId = YetkiGelen[i];
                }
                else
                if (Name_8.Source.IsEmpty)
                {
                    // Once Name_8 is filled, later iterations match no branch and change nothing.
                    Name_8.Source = YetkiGelen[i] + ".png";
                    Name_8.ClassId = YetkiGelen[i];
                }
            }




        }

        /// <summary>
        /// Turns a slot's ClassId back into a page and pushes it onto the navigation stack. It is
        /// public, so any caller holding a valid SAYFALAR name can open the same pages.
        /// </summary>
        public void SayfaAc(string ClassId)
        {
            // Fallback value that appears in none of the cases below, so a failed parse leaves the
            // switch with nothing to open.
            SAYFALAR ex = SAYFALAR.MOBIL_VERIGUNCELLE;

            try
            {
                // Enum.Parse throws for a blank or unrecognised name, such as the ClassId of an
                // unfilled slot. The exception is swallowed and ex keeps the fallback. This
                // overload is case-sensitive.
                ex = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception)
            {
            }

            // One case for each of the seventeen names collected in the constructor; any other
            // parsed SAYFALAR value passes through without action.
            switch (ex)
            {
                case SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu:
                    // PushAsync is not awaited, so SayfaAc returns before the page appears, and
                    // every call builds a fresh page instance.
                    Navigation.PushAsync(new Patron.PlasiyerPrim());
                    break;
                case SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu:
                    Navigation.PushAsync(new Patron.PlasiyerStokDetayliPrim());
                    break;
                case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu:
                    Navigation.PushAsync(new Patron.PlasiyerSatisveTahsilat());
                    break;
                case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu:
                    Navigation.PushAsync(new Patron.PlasiyerSatisveStokDetayliTahsilat());
                    break;
                case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu:
                    Navigation.PushAsync(new Patron.PlasiyerSatisveDetayliTahsilat());
                    break;
                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler:
                    Navigation.PushAsync(new Patron.SatisMiktarinaGoreEnCokSatilanUrunler());
                    break;
                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli:
                    Navigation.PushAsync(new Patron.SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli());
                    break;
                case SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler:
                    // The enum member and the page class are spelled differently here, so trace
                    // this report by its case rather than by searching for one name.
                    Navigation.PushAsync(new Patron.KarOranlarinaGoreEnCokSatilanUrunler());
                    break;
                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun:
                    // From here on, the top and bottom 100 product reports and the stock reports
                    // come from the Patron1 namespace, and the stock cost report comes from
                    // Patron2. The earlier cases resolve to the Patron namespace nested under this
                    // one.
                    Navigation.PushAsync(new Patron1.SatisMiktarinaGoreEnCokSatilan());
                    break;
                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun:
                    Navigation.PushAsync(new Patron1.SatisMiktarinaGoreEnAzSatilan());
                    break;
                case SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun:
                    Navigation.PushAsync(new Patron1.SatisFiyatinaGoreEnCokSatilan());
                    break;
                case SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun:
                    Navigation.PushAsync(new Patron1.SatisFiyatinaGoreEnAzSatilan());
                    break;
                case SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu:
                    Navigation.PushAsync(new Patron1.SatisFiyatiMaliyetindenDusukStoklar());
                    break;
                case SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu:
                    Navigation.PushAsync(new Patron1.EksiSeviyeyeDusenler());
                    break;
                case SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu:
                    Navigation.PushAsync(new Patron1.HareketGormeyenStoklar());
                    break;
                case SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu:
                    Navigation.PushAsync(new Patron1.FifoDuraganMallar());
                    break;
                case SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu:
                    Navigation.PushAsync(new Patron2.StokMaliyet());
                    break;
            }

        }

        /// <summary>
        /// Each of the eight tap handlers reads its own slot's ClassId at tap time, so what opens
        /// depends on what the constructor placed in that slot.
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

        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            // Animated pop back to the first page of the navigation stack, removing every page
            // pushed above it, this menu included.
            await Navigation.PopToRootAsync(true);
        }

        private void MenuItem1_Clicked(object sender, EventArgs e)
        {
            // Goes back one page; the returned task is not awaited, so the handler returns before
            // the pop completes.
            Navigation.PopAsync();
        }
    }
}
