/*
 * Builds a permission-filtered menu of up to eight report tiles and opens the matching report page
 * when a tile is tapped. The constructor reduces the user's permission list to the names of known
 * report pages, then writes them in order into eight image slots: each image's Source becomes the
 * name plus ".png" and its ClassId becomes the name. Each tap handler passes its slot's ClassId to
 * SayfaAc, which parses it back into a SAYFALAR value and pushes the page for that value. The
 * SAYFALAR member name is the one string that links the permission entry, the image file and the
 * navigation target. Adding a report therefore means extending both the if chain in the
 * constructor and the switch in SayfaAc.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatronMenu : ContentPage
    {
        /// <summary>
        /// Static, so it can be read through the class without an instance; every new PatronMenu
        /// overwrites it with the model that menu was built from.
        /// </summary>
        public static KullaniciModel KullaniciModel;
        /// <summary>
        /// The model must be set and have a non-null KullaniciYetkiListesi, because the loop below
        /// enumerates that list without a check.
        /// </summary>
        public PatronMenu(KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;
            // InitializeComponent creates the Name_1 to Name_8 image elements, so it must run
            // before any of the slot code below touches them.
            InitializeComponent();
            // The list holds report names in the order the permissions appear, so that order
            // decides which tile each report gets.
            List<String> Name_List = new List<string> ();
            foreach (KullaniciYetki KullaniciYetki in KullaniciModel.KullaniciYetkiListesi)
            {
                // Entries whose YetkiVar is false are skipped, as are granted entries whose
                // SAYFALAR string matches none of the seventeen names below. The comparison is an
                // exact string match against the enum member name.
                if (KullaniciYetki.YetkiVar)
                {
                    //Patron
                    if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu.ToString())
                    {
                        // Each branch adds the enum member name itself. No duplicate check is
                        // made, so a page listed twice in the permissions is added twice and fills
                        // two tiles.
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu.ToString());
                    }
                    else if (KullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu.ToString())
                    {
                        Name_List.Add(SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu.ToString());
                    }
                }
            }
            // Every slot is cleared first so that the loop below sees an empty Source as a free
            // slot. A slot that no report fills keeps an empty ClassId, which SayfaAc ignores.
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
            // Each name goes into the first slot that is still empty. Once all eight are filled,
            // later names fall through every branch and are not shown. For example, if only
            // PlasiyerPrimRaporu and StokMaliyetRaporu are granted, Name_1 shows
            // "MOBIL_PATRON_PlasiyerPrimRaporu.png" and Name_2 shows
            // "MOBIL_PATRON_StokMaliyetRaporu.png". Name_3 to Name_8 stay blank.
            for (int i = 0; i < Name_List.Count(); i++)
            {
                // The image file name and the ClassId come from the same string, so renaming an
                // enum member also requires renaming its .png asset.
                if (Name_1.Source.IsEmpty) { Name_1.Source = Name_List[i] + ".png"; Name_1.ClassId = Name_List[i]; }
                else
                if (Name_2.Source.IsEmpty) { Name_2.Source = Name_List[i] + ".png"; Name_2.ClassId = Name_List[i]; }
                else
                if (Name_3.Source.IsEmpty) { Name_3.Source = Name_List[i] + ".png"; Name_3.ClassId = Name_List[i]; }
                else
                if (Name_4.Source.IsEmpty) { Name_4.Source = Name_List[i] + ".png"; Name_4.ClassId = Name_List[i]; }
                else
                if (Name_5.Source.IsEmpty) { Name_5.Source = Name_List[i] + ".png"; Name_5.ClassId = Name_List[i]; }
                else
                if (Name_6.Source.IsEmpty) { Name_6.Source = Name_List[i] + ".png"; Name_6.ClassId = Name_List[i]; }
                else
                if (Name_7.Source.IsEmpty) { Name_7.Source = Name_List[i] + ".png"; Name_7.ClassId = Name_List[i]; }
                else
                if (Name_8.Source.IsEmpty) { Name_8.Source = Name_List[i] + ".png"; Name_8.ClassId = Name_List[i]; }
                    }
        }
        /// <summary>
        /// Turns a tile's ClassId into a page and pushes a new instance of that page onto the
        /// navigation stack on every call. Unknown or empty input leads to no navigation.
        /// </summary>
        public void SayfaAc(string ClassId)
        {
            // The default is a member that no case below handles. It acts as the fallback when
            // parsing fails.
            SAYFALAR Class = SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                // Enum.Parse throws for an empty or unknown name, for example the "" ClassId of a
                // blank tile. The empty catch leaves Class at the default, so that tap does
                // nothing.
                Class = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception)
            {
            }
            // Any SAYFALAR value without a case here falls through silently. This includes a valid
            // member that is not a report page.
            switch (Class)
            {
                //Patron
                case SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu:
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
                    Navigation.PushAsync(new Patron.KarOranlarinaGoreEnCokSatilanUrunler());
                    break;

                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun:
                    // From this case on, the target pages come from the Patron1 and Patron2
                    // namespaces, and their class names differ from the enum member names. The
                    // mapping is only defined by this switch.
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
        /// Each of the eight handlers forwards its own slot's ClassId. A blank slot forwards "",
        /// which SayfaAc ignores.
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
        /// Removes every page above the root of the navigation stack and waits for that to finish
        /// before the handler returns.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Removes only the current page from the navigation stack, returning to whatever page
        /// pushed this menu.
        /// </summary>
        private void MenuItem1_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
