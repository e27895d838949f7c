/*
 * Builds a menu of up to eight image tiles from the user's permissions and opens the matching
 * production document page when a tile is tapped. The constructor stores the user model, keeps the
 * permitted entries whose page name equals one of eight known enum names, clears all eight images,
 * then fills them in list order. Each filled tile keeps the enum name in its ClassId. The tap
 * handlers pass that ClassId to SayfaAc, which turns the name back into the enum value and pushes
 * a new page for it. Two further handlers go back: one to the root page, one by a single page.
 */
using DranoTor.Enums;

using DranoTor.Modull;

using System;

using System.Linq;

using Xamarin.Forms;

using Xamarin.Forms.Xaml;



namespace DranoTor.Uretim

{

    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class UretimMenu : ContentPage

    {



        /// <summary>
        /// Static, so every construction overwrites it and all instances share the model passed in
        /// last.
        /// </summary>
        public static KullaniciModel KullaniciModel;



        public UretimMenu(KullaniciModel _KullaniciModel)

        {

            KullaniciModel = _KullaniciModel;

            InitializeComponent();



            // Holds enum names in the order the permissions arrive; a page permitted twice is
            // added twice and takes two tiles.
            System.Collections.Generic.List<string> SAYFALAR = new System.Collections.Generic.List<string>();

            foreach (var item in KullaniciModel.KullaniciYetkiListesi)

            {

                // Entries without permission, or whose name matches none of the eight production
                // pages, are skipped.
                if (item.YetkiVar == true)

                {

                    // The string comparison is exact, so a page name that differs in case or
                    // spelling from the enum name adds no tile.
                    if (item.SAYFALAR == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_UretimeCikisFisi.ToString())

                    {

                        SAYFALAR.Add(DranoTor.Enums.SAYFALAR.MOBIL_URETIM_UretimeCikisFisi.ToString() );

                    }

                    else if (item.SAYFALAR == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_UrunGirisFisi.ToString())

                    {

                        SAYFALAR.Add(DranoTor.Enums.SAYFALAR.MOBIL_URETIM_UrunGirisFisi.ToString());

                    }

                    else if (item.SAYFALAR == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_UretimdenIadeGirisFisi.ToString())

                    {

                        SAYFALAR.Add(DranoTor.Enums.SAYFALAR.MOBIL_URETIM_UretimdenIadeGirisFisi.ToString());

                    }

                    else if (item.SAYFALAR == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_UretimeIadeCikisFisi.ToString())

                    {

                        SAYFALAR.Add(DranoTor.Enums.SAYFALAR.MOBIL_URETIM_UretimeIadeCikisFisi.ToString());

                    }

                    else if (item.SAYFALAR == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_FasonaCikisFisi.ToString())

                    {

                        SAYFALAR.Add(DranoTor.Enums.SAYFALAR.MOBIL_URETIM_FasonaCikisFisi.ToString());

                    }

                    else if (item.SAYFALAR == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_FasondanGirisFisi.ToString())

                    {

                        SAYFALAR.Add(DranoTor.Enums.SAYFALAR.MOBIL_URETIM_FasondanGirisFisi.ToString());

                    }

                    else if (item.SAYFALAR == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_FasondanIadeGirisFisi.ToString())

                    {

                        SAYFALAR.Add(DranoTor.Enums.SAYFALAR.MOBIL_URETIM_FasondanIadeGirisFisi.ToString());

                    }

                    else if (item.SAYFALAR == DranoTor.Enums.SAYFALAR.MOBIL_URETIM_IadeCikisFisi.ToString())

                    {

                        SAYFALAR.Add(DranoTor.Enums.SAYFALAR.MOBIL_URETIM_IadeCikisFisi.ToString());

                    }

                }

            }



            // The fill loop treats a tile as free while its Source reports IsEmpty, so every tile
            // is reset before any is filled.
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

            // The loop stops after twelve names, but only eight tiles exist; from the ninth name
            // on no branch matches and the name is dropped. For example, with three permitted
            // pages A, B and C, tiles 1 to 3 get A.png, B.png and C.png, and tiles 4 to 8 stay
            // empty.
            for (int i = 0; i < SAYFALAR.Count(); i++)

            {

                if (i >= 12)

                    break;



                if (Name_1.Source.IsEmpty)

                {

                    // The image file name is the enum name plus ".png", while ClassId keeps the
                    // bare name so SayfaAc can parse it.
                    Name_1.Source = (SAYFALAR[i]) + ".png";

                    Name_1.ClassId = SAYFALAR[i];

                }

                else if (Name_2.Source.IsEmpty)

                {

                    Name_2.Source = (SAYFALAR[i]) + ".png";

                    Name_2.ClassId = SAYFALAR[i];

                }

                else if (Name_3.Source.IsEmpty)

                {

                    Name_3.Source = (SAYFALAR[i]) + ".png";

                    Name_3.ClassId = SAYFALAR[i];

                }

                else if (Name_4.Source.IsEmpty)

                {

                    Name_4.Source = (SAYFALAR[i]) + ".png";

                    Name_4.ClassId = SAYFALAR[i];

                }

                else if (Name_5.Source.IsEmpty)

                {

                    Name_5.Source = (SAYFALAR[i]) + ".png";

                    Name_5.ClassId = SAYFALAR[i];

                }

                else if (Name_6.Source.IsEmpty)

                {

                    Name_6.Source = (SAYFALAR[i]) + ".png";

                    Name_6.ClassId = SAYFALAR[i];

                }

                else if (Name_7.Source.IsEmpty)

                {

                    Name_7.Source = (SAYFALAR[i]) + ".png";

                    Name_7.ClassId = SAYFALAR[i];

                }

                else if (Name_8.Source.IsEmpty)

                {

                    Name_8.Source = (SAYFALAR[i]) + ".png";

                    Name_8.ClassId = SAYFALAR[i];

                }

            }



        }



        /// <summary>
        /// Turns a tile's ClassId back into a page enum and pushes a new instance of that page onto
        /// the navigation stack.
        /// </summary>
        public void SayfaAc(string ClassId)

        {

            // Fallback value used when parsing fails; it has no case in the switch below, so it
            // leads to no navigation.
            DranoTor.Enums.SAYFALAR sAYFALAR = SAYFALAR.MOBIL_VERIGUNCELLE;



            try

            {

                // Enum.Parse throws on an empty or unknown name, as with an unfilled tile's empty
                // ClassId; the empty catch keeps the fallback.
                sAYFALAR = (DranoTor.Enums.SAYFALAR)Enum.Parse(typeof(DranoTor.Enums.SAYFALAR), ClassId);

            }

            catch (System.Exception)

            {



            }



            // PushAsync is not awaited, and every tap creates a fresh page.
            switch (sAYFALAR)

            {

                case SAYFALAR.MOBIL_URETIM_UretimeCikisFisi:

                    Navigation.PushAsync(new UretimeCikisFisi());

                    break;

                case SAYFALAR.MOBIL_URETIM_UrunGirisFisi:

                    Navigation.PushAsync(new UrunGirisFisi());

                    break;

                case SAYFALAR.MOBIL_URETIM_UretimdenIadeGirisFisi:

                    Navigation.PushAsync(new UretimdenİadeGirisFisi());

                    break;

                case SAYFALAR.MOBIL_URETIM_UretimeIadeCikisFisi:

                    Navigation.PushAsync(new UretimeİadeCikisFisi());

                    break;

                case SAYFALAR.MOBIL_URETIM_FasonaCikisFisi:

                    Navigation.PushAsync(new FasonaCikisFisi());

                    break;

                case SAYFALAR.MOBIL_URETIM_FasondanGirisFisi:

                    Navigation.PushAsync(new FasondanGirisFisi());

                    break;

                case SAYFALAR.MOBIL_URETIM_FasondanIadeGirisFisi:

                    Navigation.PushAsync(new FasondanIadeGirisFisi());

                    break;

                case SAYFALAR.MOBIL_URETIM_IadeCikisFisi:

                    Navigation.PushAsync(new IadeCikisFisi());

                    break;



                default:

                    break;

            }

        }





        /// <summary>
        /// Each tap handler reads its tile's ClassId when the tap happens, so it opens whatever the
        /// constructor placed in that tile.
        /// </summary>
        private void TapGestureRecognizer_Tapped_Name_1(object sender, System.EventArgs e)

        {

            SayfaAc(Name_1.ClassId);

        }



        private void TapGestureRecognizer_Tapped_Name_2(object sender, System.EventArgs e)

        {

            SayfaAc(Name_2.ClassId);

        }



        private void TapGestureRecognizer_Tapped_Name_3(object sender, System.EventArgs e)

        {

            SayfaAc(Name_3.ClassId);

        }



        private void TapGestureRecognizer_Tapped_Name_4(object sender, System.EventArgs e)

        {

            SayfaAc(Name_4.ClassId);

        }



        private void TapGestureRecognizer_Tapped_Name_5(object sender, System.EventArgs e)

        {

            SayfaAc(Name_5.ClassId);

            

        }



        private void TapGestureRecognizer_Tapped_Name_6(object sender, System.EventArgs e)

        {

            SayfaAc(Name_6.ClassId);

        }



        private void TapGestureRecognizer_Tapped_Name_7(object sender, System.EventArgs e)

        {

            SayfaAc(Name_7.ClassId);

        }



        private void TapGestureRecognizer_Tapped_Name_8(object sender, System.EventArgs e)

        {

            SayfaAc(Name_8.ClassId);

        }





        /// <summary>
        /// Opens the same page as the first tile, because it also reads Name_1's ClassId.
        /// </summary>
        private void TapGestureRecognizer_Tapped_Name_11(object sender, System.EventArgs e)

        {

            SayfaAc(Name_1.ClassId);

        }



        /// <summary>
        /// Returns to the first page of the navigation stack with animation, dropping every page
        /// above it.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, System.EventArgs e)

        {

            await Navigation.PopToRootAsync(true);

        }



        /// <summary>
        /// Removes only this page from the stack; the returned task is not awaited.
        /// </summary>
        private void MenuItem1_Clicked(object sender, System.EventArgs e)

        {

            Navigation.PopAsync();

        }

    }

}
