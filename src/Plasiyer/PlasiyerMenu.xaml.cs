/*
 * Builds a menu page of up to eight tappable image slots from the logged-in user's permissions and
 * opens the matching page when a slot is tapped. The constructor keeps the user model in a static
 * field and gathers the names of the permitted pages it recognises. It then clears every slot and
 * fills the slots in order, giving each one a .png image named after its page and storing the page
 * name in ClassId. Each tap handler passes its slot's ClassId to SayfaAc, which turns the name
 * back into a SAYFALAR value and pushes the matching page.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Rapor.PersonelRaporu;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerMenu : ContentPage
    {
        /// <summary>
        /// Static, so every PlasiyerMenu instance and any other code reading it share the model
        /// passed to the most recent constructor call.
        /// </summary>
        public static KullaniciModel KullaniciModel;
        public PlasiyerMenu(KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;
            InitializeComponent();
            // Holds page names in the order the permissions appear in the list; only nine SAYFALAR
            // values are accepted and anything else is ignored.
            List<string> Tumdugmeler = new List<string>();

            // A page listed more than once with permission adds its name each time, so one page
            // could take more than one slot.
            foreach (KullaniciYetki item in KullaniciModel.KullaniciYetkiListesi)
            {
                // Entries with YetkiVar false are skipped even when their page is one of the nine.
                if (item.YetkiVar)
                {
                    // The stored string is compared with the enum member's ToString name, so a
                    // permission matches only if its text equals that name exactly.
                    if (item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_PlasiyerSatisRaporu.ToString())
                    {
                        Tumdugmeler.Add(SAYFALAR.MOBIL_PLASIYER_PlasiyerSatisRaporu.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_Ziyaret.ToString())
                    {
                        Tumdugmeler.Add(SAYFALAR.MOBIL_PLASIYER_Ziyaret.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_IsBaslat.ToString())
                    {
                        Tumdugmeler.Add(SAYFALAR.MOBIL_PLASIYER_IsBaslat.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_IsBitir.ToString())
                    {
                        Tumdugmeler.Add(SAYFALAR.MOBIL_PLASIYER_IsBitir.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_PrimRaporu.ToString())
                    {
                        Tumdugmeler.Add(SAYFALAR.MOBIL_PLASIYER_PrimRaporu.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu.ToString())
                    {
                        Tumdugmeler.Add(SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu.ToString())
                    {
                        Tumdugmeler.Add(SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu.ToString())
                    {
                        Tumdugmeler.Add(SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu.ToString())
                    {
                        Tumdugmeler.Add(SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu.ToString());
                    }
                }
            }

            // Every slot is reset before filling so that the Source.IsEmpty checks below see all
            // eight as free. ClassId is reset too so that no unused slot keeps a page name.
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

            // Each name goes into the first slot whose Source is still empty, so slots fill in
            // list order. With all nine pages permitted, the first eight names take slots one to
            // eight and the ninth finds no free slot, so it gets no button.
            for (int i = 0; i < Tumdugmeler.Count(); i++)
            {
                if (Name_1.Source.IsEmpty)
                {
                    // The string is converted to an image source, so the picture is looked up by
                    // the page's member name followed by .png.
                    Name_1.Source = Tumdugmeler[i] + ".png";
                    // ClassId keeps the bare member name, without the extension, which SayfaAc
                    // later parses back into the enum.
                    Name_1.ClassId = Tumdugmeler[i].ToString();
                }
                else if (Name_2.Source.IsEmpty)
                {
                    Name_2.Source = Tumdugmeler[i] + ".png";
                    Name_2.ClassId = Tumdugmeler[i].ToString();
                }
                else if (Name_3.Source.IsEmpty)
                {
                    Name_3.Source = Tumdugmeler[i] + ".png";
                    Name_3.ClassId = Tumdugmeler[i].ToString();
                }
                else if (Name_4.Source.IsEmpty)
                {
                    Name_4.Source = Tumdugmeler[i] + ".png";
                    Name_4.ClassId = Tumdugmeler[i].ToString();
                }
                else if (Name_5.Source.IsEmpty)
                {
                    Name_5.Source = Tumdugmeler[i] + ".png";
                    Name_5.ClassId = Tumdugmeler[i].ToString();
                }
                else if (Name_6.Source.IsEmpty)
                {
                    Name_6.Source = Tumdugmeler[i] + ".png";
                    Name_6.ClassId = Tumdugmeler[i].ToString();
                }
                else if (Name_7.Source.IsEmpty)
                {
                    Name_7.Source = Tumdugmeler[i] + ".png";
                    Name_7.ClassId = Tumdugmeler[i].ToString();
                }
                else if (Name_8.Source.IsEmpty)
                {
                    Name_8.Source = Tumdugmeler[i] + ".png";
                    Name_8.ClassId = Tumdugmeler[i].ToString();
                }
            }
        }

        /// <summary>
        /// Opens the page named by a slot's ClassId and is called from each of the eight slot tap
        /// handlers; unknown names do nothing.
        /// </summary>
        public void SayfaAc(string ClassId)
        {
            // Fallback value: MOBIL_VERIGUNCELLE has no case in the switch below, so a name that
            // fails to parse lands in default and no page opens.
            SAYFALAR sayfalar = SAYFALAR.MOBIL_VERIGUNCELLE;

            try
            {
                // Enum.Parse throws for text that is not a member name; the empty catch swallows
                // that and leaves the fallback in place.
                sayfalar = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception)
            {
            }

            switch (sayfalar)
            {
                case SAYFALAR.MOBIL_PLASIYER_PlasiyerSatisRaporu:
                    {
                        // PushAsync is not awaited, so SayfaAc returns before the navigation
                        // finishes; the cases below push their pages the same way.
                        Navigation.PushAsync(new PersonelSatisRapor(""));
                    }
                    break;

                case SAYFALAR.MOBIL_PLASIYER_Ziyaret:
                    {
                        Navigation.PushAsync(new Ziyaret());
                    }
                    break;

                case SAYFALAR.MOBIL_PLASIYER_IsBaslat:
                    {
                        Navigation.PushAsync(new IsBaslat());
                    }
                    break;

                case SAYFALAR.MOBIL_PLASIYER_IsBitir:
                    {
                        Navigation.PushAsync(new IsBitir());
                    }
                    break;

                case SAYFALAR.MOBIL_PLASIYER_PrimRaporu:
                    {
                        Navigation.PushAsync(new PrimRaporu());
                    }
                    break;

                case SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu:
                    {
                        Navigation.PushAsync(new StokDetaylıPrimRaporu());
                    }
                    break;

                case SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu:
                    {
                        Navigation.PushAsync(new SatisveTahsilatRaporu());
                    }
                    break;

                case SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu:
                    {
                        Navigation.PushAsync(new SatisveStokDetayliTahsilatRaporu());
                    }
                    break;

                case SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu:
                    {
                        Navigation.PushAsync(new SatisveDetaylıTahsilatRaporu());
                    }
                    break;

                // Reached by the MOBIL_VERIGUNCELLE fallback and by any other SAYFALAR value that
                // has no case above.
                default:
                    break;
            }
        }

        // 1.dugme
        private void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
        {
            // Reads ClassId at tap time, so the slot opens whatever page the constructor assigned
            // it; the handlers for slots two to eight below work the same way with their own slot.
            SayfaAc(Name_1.ClassId);
        }

        //2.dugme
        private void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e)
        {
            SayfaAc(Name_2.ClassId);
        }

        //3 dugme
        private void TapGestureRecognizer_Tapped_Name_3(object sender, EventArgs e)
        {
            SayfaAc(Name_3.ClassId);
        }

        //4 dugme
        private void TapGestureRecognizer_Tapped_Name_4(object sender, EventArgs e)
        {
            SayfaAc(Name_4.ClassId);
        }

        //5 dugme
        private void TapGestureRecognizer_Tapped_Name_5(object sender, EventArgs e)
        {
            SayfaAc(Name_5.ClassId);
        }

        //6 dugme
        private void TapGestureRecognizer_Tapped_Name_6(object sender, EventArgs e)
        {
            SayfaAc(Name_6.ClassId);
        }

        //7 dugme
        private void TapGestureRecognizer_Tapped_Name_7(object sender, EventArgs e)
        {
            SayfaAc(Name_7.ClassId);
        }        

        //8 dugme
        private void TapGestureRecognizer_Tapped_Name_8(object sender, EventArgs e)
        {
            // The last slot is filled only when at least eight recognised permissions are present;
            // otherwise its ClassId stays cleared and tapping it opens nothing.
            SayfaAc(Name_8.ClassId);
        }

        //Ana Menu
        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            // Pops every page above the navigation stack's root with animation, returning to the
            // root page however deep this menu sits.
            await Navigation.PopToRootAsync(true);
        }

        private void MenuItem1_Clicked(object sender, EventArgs e)
        {
           // Removes only the top page of the navigation stack, normally this menu; the returned
           // task is not awaited.
           Navigation.PopAsync();
        }
    }
}
