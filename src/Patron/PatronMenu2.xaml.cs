/*
 * Builds a menu page that shows up to eight report shortcuts chosen from the user's permission
 * list, and opens the matching report page when one is tapped. The constructor collects the
 * granted report names, skips the first sixteen, and writes the rest into the Name_1 to Name_8
 * image slots. Each slot's ClassId stores the report's enum name. Each slot's tap handler passes
 * that ClassId to SayfaAc, which parses it back into the SAYFALAR enum and pushes a new page for
 * it. Two more handlers navigate back, either to the root or to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Patron;
using DranoTor.Patron.Patron;
using DranoTor.Patron.Patron1;
using DranoTor.Patron.Patron2;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatronMenu2 : ContentPage
    {
        /// <summary>
        /// Static, so every new instance overwrites it and all instances share the model most
        /// recently passed to the constructor.
        /// </summary>
        public static KullaniciModel KullaniciModel;
        
        public PatronMenu2 (KullaniciModel _KullaniciModel)
		{
            KullaniciModel = _KullaniciModel;
            // Must run before the slot code below, because it creates the Name_1 to Name_8
            // elements from the XAML.
            InitializeComponent ();
            // Yetki
            List<string> SAYFALAR = new List<string>();

            // The list keeps the order of the permission list, not enum order. Only granted
            // entries whose SAYFALAR text equals one of the seventeen report names below are
            // added; any other entry is ignored. A name that appears twice in the permission list
            // is added twice, which shifts every later entry one place toward the slots.
            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                if (item.YetkiVar)
                {
                    //Prim Raporu
                    if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu.ToString());

                    // Plasiyer Satış Tahsilat
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu.ToString());

                    //Satış
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun.ToString());
                    

                    // Stok Raporları

                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu.ToString());
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu.ToString());

                    // Risk Raporları
                    else if (item.SAYFALAR == (Enums.SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu.ToString()))
                        SAYFALAR.Add(Enums.SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu.ToString());
                }
            }

            // All eight slots are cleared first so the fill loop below treats each one as free.
            // Any slot left unfilled keeps an empty ClassId, which SayfaAc cannot parse and so
            // ignores.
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

            // Starts at index 16, so the first sixteen granted reports are not placed on this
            // page. With 19 entries, indices 16, 17 and 18 go to Name_1, Name_2 and Name_3, and
            // the other five slots stay cleared. With sixteen or fewer entries the loop never
            // runs, and entries past index 23 find no free slot and are dropped.
            for (int i = 16; i < SAYFALAR.Count(); i++)
            {
                // Each pass fills the first slot still empty, so slots fill in order from Name_1
                // to Name_8. The image file is the report name plus .png, and ClassId keeps the
                // bare name so SayfaAc can parse it.
                if (Name_1.Source.IsEmpty)
                {
                    Name_1.Source = SAYFALAR[i] + ".png";
                    Name_1.ClassId = SAYFALAR[i];
                }
                else if (Name_2.Source.IsEmpty)
                {
                    Name_2.Source = SAYFALAR[i] + ".png";
                    Name_2.ClassId = SAYFALAR[i];
                }
                else if (Name_3.Source.IsEmpty)
                {
                    Name_3.Source = SAYFALAR[i] + ".png";
                    Name_3.ClassId = SAYFALAR[i];
                }
                else if (Name_4.Source.IsEmpty)
                {
                    Name_4.Source = SAYFALAR[i] + ".png";
                    Name_4.ClassId = SAYFALAR[i];
                }
                else if (Name_5.Source.IsEmpty)
                {
                    Name_5.Source = SAYFALAR[i] + ".png";
                    Name_5.ClassId = SAYFALAR[i];
                }
                else if (Name_6.Source.IsEmpty)
                {
                    Name_6.Source = SAYFALAR[i] + ".png";
                    Name_6.ClassId = SAYFALAR[i];
                }
                else if (Name_7.Source.IsEmpty)
                {
                    Name_7.Source = SAYFALAR[i] + ".png";
                    Name_7.ClassId = SAYFALAR[i];
                }
                else if (Name_8.Source.IsEmpty)
                {
                    Name_8.Source = SAYFALAR[i] + ".png";
                    Name_8.ClassId = SAYFALAR[i];
                }
            }
        }
        /// <summary>
        /// Maps a slot's ClassId back to a report page and pushes a fresh instance of that page
        /// onto this page's navigation stack.
        /// </summary>
        public void SayfaAc(string ClassId)
        {
            // MOBIL_VERIGUNCELLE serves as a fallback that no case below handles, so an unparsable
            // ClassId reaches default and nothing opens.
            SAYFALAR secili = SAYFALAR.MOBIL_VERIGUNCELLE;
            // Enum.Parse throws on an empty or unknown name, such as the ClassId of an unfilled
            // slot; the exception is swallowed and secili keeps the fallback value.
            try { secili= (Enums.SAYFALAR)Enum.Parse(typeof(Enums.SAYFALAR), ClassId); } catch (Exception) { }

            switch (secili)
            {
                case SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu:
                    // PushAsync is not awaited here or in the cases below, so SayfaAc returns
                    // before the new page appears. Each tap constructs a new page instance rather
                    // than reusing one.
                    Navigation.PushAsync(new PlasiyerPrim());
                    break;
                case SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu:
                    Navigation.PushAsync(new PlasiyerStokDetayliPrim());
                    break;
                case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu:
                    Navigation.PushAsync(new PlasiyerSatisveTahsilat());
                    break;
                case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu:
                    Navigation.PushAsync(new PlasiyerSatisveStokDetayliTahsilat());
                    break;
                case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu:
                    Navigation.PushAsync(new PlasiyerSatisveDetayliTahsilat());
                    break;

                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler:
                    Navigation.PushAsync(new SatisMiktarinaGoreEnCokSatilanUrunler());
                    break;
                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli:
                    Navigation.PushAsync(new SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli());
                    break;
                case SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler:
                    Navigation.PushAsync(new KarOranlarinaGoreEnCokSatilanUrunler());
                    break;
                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun:
                    // The four ranked-product cases and the four stock cases below construct pages
                    // qualified with the Patron1 namespace.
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
                    Navigation.PushAsync(new StokMaliyet());
                    break;


                // Reached for the fallback value and for any enum name without a case, leaving the
                // current page in place.
                default:
                    break;
            }

        }

        /// <summary>
        /// Each of the eight tap handlers reads its own slot's ClassId at tap time, so it opens
        /// whichever report the constructor placed in that slot.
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
        /// Awaits the pop back to the first page of the navigation stack, removing every page above
        /// it, this one included.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        private void MenuItem1_Clicked(object sender, EventArgs e)
        {
            // Removes only this page, returning to the page that pushed it; the returned task is
            // not awaited.
            Navigation.PopAsync();
        }
    }
}
