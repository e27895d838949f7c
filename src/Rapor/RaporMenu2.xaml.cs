/*
 * Builds a report menu from the user's permission list, showing up to eight report tiles and
 * opening the matching report page when one is tapped. The constructor gathers the names of the
 * report pages the user holds a granted permission for, clears the eight image tiles, and then
 * writes the image file and page name of the entries from position 16 onward into the first free
 * tiles. Each tile's tap handler hands that stored name to SayfaAc, which turns it back into a
 * SAYFALAR value and pushes the report page for it. Two more handlers go back one page or return
 * to the root page.
 */
using DranoTor.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaporMenu2 : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares one value and each new menu overwrites it with the user
        /// it was built for.
        /// </summary>
        public static Modull.KullaniciModel KullaniciModel;
        /// <summary>
        /// Takes the user whose KullaniciYetkiListesi decides which report tiles appear; the list
        /// must be non-null or the foreach throws.
        /// </summary>
        public RaporMenu2(Modull.KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;
            InitializeComponent();
            // Collects the granted report page names in the order they appear in the permission
            // list; a name listed twice is added twice, which shifts the later tile positions.
            List<string> YetkiliSayfalar = new List<string>();
            foreach (Modull.KullaniciYetki kullaniciYetki in KullaniciModel.KullaniciYetkiListesi)
            {
                // Permissions whose YetkiVar is false are skipped entirely, even for a known
                // report page.
                if (kullaniciYetki.YetkiVar)
                {
                    // The chain works as a whitelist of the eighteen report names below: a granted
                    // permission for any other page adds nothing, and each match adds the same
                    // enum name it was compared against, so the list holds only names SayfaAc can
                    // parse.
                    if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_Cariler.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_Cariler.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_Stoklar.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_Stoklar.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_Siparisler.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_Siparisler.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_PersonelSatis.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_PersonelSatis.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_AlisRaporu.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_AlisRaporu.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_CekRaporu.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_CekRaporu.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_GunlukUretim.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_GunlukUretim.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_DepoPozisyonu.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_DepoPozisyonu.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_SarfRaporu.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_SarfRaporu.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_FireRaporu.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_FireRaporu.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_PartiFoy.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_PartiFoy.ToString());
                    }
                    else if (kullaniciYetki.SAYFALAR == SAYFALAR.MOBIL_RAPOR_StokDurumu.ToString())
                    {
                        YetkiliSayfalar.Add(SAYFALAR.MOBIL_RAPOR_StokDurumu.ToString());
                    }
                }
            }
            // Every tile starts with an empty source and id, so Source.IsEmpty is true for all
            // eight and the fill loop below can treat an empty source as a free slot; tiles left
            // empty keep an empty ClassId.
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
            // Entries before index 16 are skipped. For example, with 19 granted names, indices 16,
            // 17 and 18 fill Name_1, Name_2 and Name_3 and the other five stay empty; with 16 or
            // fewer, no tile is filled. Only eight slots exist, so any entry from index 24 on
            // finds no empty tile and is dropped.
            for (int i = 16; i < YetkiliSayfalar.Count(); i++)
            {
                // The first tile whose source is still empty takes the entry, so tiles fill left
                // to right in list order with no gaps.
                if (Name_1.Source.IsEmpty == true)
                {
                    // The image file is the page name plus ".png", and ClassId keeps the bare name
                    // that the tap handler later passes to SayfaAc.
                    Name_1.Source = YetkiliSayfalar[i] + ".png";
                    Name_1.ClassId = YetkiliSayfalar[i];
                }
                else if (Name_2.Source.IsEmpty == true)
                {
                    Name_2.Source = YetkiliSayfalar[i] + ".png";
                    Name_2.ClassId = YetkiliSayfalar[i];
                }
                else if (Name_3.Source.IsEmpty == true)
                {
                    Name_3.Source = YetkiliSayfalar[i] + ".png";
                    Name_3.ClassId = YetkiliSayfalar[i];
                }
                else if (Name_4.Source.IsEmpty == true)
                {
                    Name_4.Source = YetkiliSayfalar[i] + ".png";
                    Name_4.ClassId = YetkiliSayfalar[i];
                }
                else if (Name_5.Source.IsEmpty == true)
                {
                    Name_5.Source = YetkiliSayfalar[i] + ".png";
                    Name_5.ClassId = YetkiliSayfalar[i];
                }
                else if (Name_6.Source.IsEmpty == true)
                {
                    Name_6.Source = YetkiliSayfalar[i] + ".png";
                    Name_6.ClassId = YetkiliSayfalar[i];
                }
                else if (Name_7.Source.IsEmpty == true)
                {
                    Name_7.Source = YetkiliSayfalar[i] + ".png";
                    Name_7.ClassId = YetkiliSayfalar[i];
                }
                else if (Name_8.Source.IsEmpty == true)
                {
                    Name_8.Source = YetkiliSayfalar[i] + ".png";
                    Name_8.ClassId = YetkiliSayfalar[i];
                }
            }
        }
        /// <summary>
        /// Maps a tile's stored page name to its report page and pushes it onto the navigation
        /// stack; an unknown or empty name opens nothing.
        /// </summary>
        public void SayfaAc(string ClassId)
        {
            // This default is not among the cases below, so when parsing fails the switch falls
            // through with no navigation.
            SAYFALAR sayfam = SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                // Enum.Parse throws on an empty or unmatched string, such as the "" of an unfilled
                // tile; the exception is swallowed and sayfam keeps its default.
                sayfam = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception) { }
            // Each case builds a fresh page instance, so opening the same report twice stacks two
            // separate pages.
            switch (sayfam)
            {
                case SAYFALAR.MOBIL_RAPOR_Cariler:
                    Navigation.PushAsync(new CarilerRaporu.Cariler1());
                    break;
                case SAYFALAR.MOBIL_RAPOR_Stoklar:
                    Navigation.PushAsync(new DranoTor.Rapor.StokRaporu.Stoklar1());
                    break;
                case SAYFALAR.MOBIL_RAPOR_Siparisler:
                    Navigation.PushAsync(new Siparisler.Siparis1());
                    break;
                case SAYFALAR.MOBIL_RAPOR_PersonelSatis:
                    // This report page and the next are built with an empty string argument, while
                    // the others take none.
                    Navigation.PushAsync(new PersonelRaporu.PersonelSatisRapor(""));
                    break;
                case SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu:
                    Navigation.PushAsync(new Alacakverecek(""));
                    break;
                case SAYFALAR.MOBIL_RAPOR_AlisRaporu:
                    Navigation.PushAsync(new Rapor.AlisRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli:
                    Navigation.PushAsync(new Rapor.SatisRaporuDepoBazli());
                    break;
                case SAYFALAR.MOBIL_RAPOR_CekRaporu:
                    Navigation.PushAsync(new Rapor.CekRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu:
                    Navigation.PushAsync(new Rapor.SatilanMalinKarlilikveMaliyetRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli:
                    Navigation.PushAsync(new Rapor.CiroBilgisiDepoBazli());
                    break;
                case SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu:
                    Navigation.PushAsync(new Rapor.StokAlimDetayliRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu:
                    Navigation.PushAsync(new Rapor.CariBakiyeRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_GunlukUretim:
                    Navigation.PushAsync(new Rapor.GunlukUretim());
                    break;
                case SAYFALAR.MOBIL_RAPOR_DepoPozisyonu:
                    Navigation.PushAsync(new Rapor.DepoPozisyonu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_SarfRaporu:
                    Navigation.PushAsync(new Rapor.SarfRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_FireRaporu:
                    Navigation.PushAsync(new Rapor.FireRaporu());
                    break;
                case SAYFALAR.MOBIL_RAPOR_PartiFoy:
                    Navigation.PushAsync(new Rapor.PartiFoy());
                    break;
                case SAYFALAR.MOBIL_RAPOR_StokDurumu:
                    Navigation.PushAsync(new Rapor.StokDurumu());
                    break;
            }
        }
        /// <summary>
        /// Each of the eight tap handlers passes its own tile's ClassId; a tile that received no
        /// entry passes "" and the tap does nothing.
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
        /// Pops every page above the root with animation, which returns to the start page from any
        /// depth.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync(true);
        }

        /// <summary>
        /// Goes back a single page, to whatever page pushed this menu.
        /// </summary>
        private void MenuItem1_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
