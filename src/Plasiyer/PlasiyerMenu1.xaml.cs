/*
 * Builds a salesperson menu page from the logged-in user's permissions and routes taps on its
 * eight image tiles to the matching pages. The constructor collects the names of permitted pages,
 * then writes them into tiles Name_1 to Name_8. Each tile stores the page name in its ClassId and
 * an image file name in its Source. Each tile's tap handler hands that ClassId to SayfaAc, which
 * parses it back into a SAYFALAR value and pushes the corresponding page. The user model is kept
 * in a static field, so every menu instance and any other code reading it see the most recently
 * constructed menu's user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerMenu1 : ContentPage
    {
        /// <summary>
        /// Static, so all instances share one value; each new menu overwrites it with its own user.
        /// </summary>
        public static Modull.KullaniciModel KullaniciModel;
        public PlasiyerMenu1(Modull.KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;

            InitializeComponent();

            // Names of permitted menu pages, stored as enum member names, e.g.
            // "MOBIL_PLASIYER_Ziyaret".
            List<string> YetkiVarButonlar = new List<string>();

            // Iterates the stored user's permissions, so a null model or a null
            // KullaniciYetkiListesi throws here. Names are collected in the order of this list,
            // and a page granted twice is added twice.
            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                // Only granted permissions count, and only those for the nine pages below; entries
                // for any other page fall through every branch and are ignored.
                if (item.YetkiVar)
                {
                    if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_PLASIYER_PlasiyerSatisRaporu.ToString())
                    {
                        YetkiVarButonlar.Add(Enums.SAYFALAR.MOBIL_PLASIYER_PlasiyerSatisRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_PLASIYER_Ziyaret.ToString())
                    {
                        YetkiVarButonlar.Add(Enums.SAYFALAR.MOBIL_PLASIYER_Ziyaret.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_PLASIYER_IsBaslat.ToString())
                    {
                        YetkiVarButonlar.Add(Enums.SAYFALAR.MOBIL_PLASIYER_IsBaslat.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_PLASIYER_IsBitir.ToString())
                    {
                        YetkiVarButonlar.Add(Enums.SAYFALAR.MOBIL_PLASIYER_IsBitir.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_PLASIYER_PrimRaporu.ToString())
                    {
                        YetkiVarButonlar.Add(Enums.SAYFALAR.MOBIL_PLASIYER_PrimRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu.ToString())
                    {
                        YetkiVarButonlar.Add(Enums.SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu.ToString())
                    {
                        YetkiVarButonlar.Add(Enums.SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu.ToString())
                    {
                        YetkiVarButonlar.Add(Enums.SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu.ToString())
                    {
                        YetkiVarButonlar.Add(Enums.SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu.ToString());
                    }
                }
            }

            // Every tile starts with an empty image source and ClassId, so the loop below sees it
            // as free. A tile left unfilled later parses to no page in SayfaAc.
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

            // Each name goes into the first tile whose source is still empty, so tiles fill in
            // order from Name_1 to Name_8. Once all eight hold a name, later names match no branch
            // and are dropped.
            for (int i = 8; i < YetkiVarButonlar.Count(); i++)
            {
                if (Name_1.Source.IsEmpty)
                {
                    // The image file is the page name plus ".png", e.g.
                    // MOBIL_PLASIYER_IsBaslat.png, while ClassId keeps the bare name that SayfaAc
                    // parses.
                    Name_1.Source = YetkiVarButonlar[i] + ".png";
                    Name_1.ClassId = YetkiVarButonlar[i];
                }
                else if (Name_2.Source.IsEmpty)
                {
                    Name_2.Source = YetkiVarButonlar[i] + ".png";
                    Name_2.ClassId = YetkiVarButonlar[i];
                }
                else if (Name_3.Source.IsEmpty)
                {
                    Name_3.Source = YetkiVarButonlar[i] + ".png";
                    Name_3.ClassId = YetkiVarButonlar[i];
                }
                else if (Name_4.Source.IsEmpty)
                {
                    Name_4.Source = YetkiVarButonlar[i] + ".png";
                    Name_4.ClassId = YetkiVarButonlar[i];
                }
                else if (Name_5.Source.IsEmpty)
                {
                    Name_5.Source = YetkiVarButonlar[i] + ".png";
                    Name_5.ClassId = YetkiVarButonlar[i];
                }
                else if (Name_6.Source.IsEmpty)
                {
                    Name_6.Source = YetkiVarButonlar[i] + ".png";
                    Name_6.ClassId = YetkiVarButonlar[i];
                }
                else if (Name_7.Source.IsEmpty)
                {
                    Name_7.Source = YetkiVarButonlar[i] + ".png";
                    Name_7.ClassId = YetkiVarButonlar[i];
                }
                else if (Name_8.Source.IsEmpty)
                {
                    Name_8.Source = YetkiVarButonlar[i] + ".png";
                    Name_8.ClassId = YetkiVarButonlar[i];
                }
            }
        }

        /// <summary>
        /// Maps a tile's ClassId back to a page and pushes that page onto the navigation stack. The
        /// push is not awaited, so the tap handler returns at once.
        /// </summary>
        public void SayfaAc(string ClassId)
        {
            // Fallback value that has no case in the switch below, so any ClassId that cannot be
            // parsed opens nothing.
            Enums.SAYFALAR sayfa = Enums.SAYFALAR.MOBIL_VERIGUNCELLE;

            try
            {
                // Enum.Parse throws on an empty or unknown name. For example, tapping an unfilled
                // tile passes "": the exception is swallowed and sayfa stays MOBIL_VERIGUNCELLE.
                // The name of any other SAYFALAR member parses but finds no case.
                sayfa = (Enums.SAYFALAR)Enum.Parse(typeof(Enums.SAYFALAR), ClassId);
            }
            catch (Exception)
            {
            }

            switch (sayfa)
            {
                case Enums.SAYFALAR.MOBIL_PLASIYER_PlasiyerSatisRaporu:
                    // The sales report page is opened with an empty string argument.
                    Navigation.PushAsync(new Rapor.PersonelRaporu.PersonelSatisRapor(""));
                    break;
                case Enums.SAYFALAR.MOBIL_PLASIYER_Ziyaret:
                    Navigation.PushAsync(new Ziyaret());
                    break;
                case Enums.SAYFALAR.MOBIL_PLASIYER_IsBaslat:
                    Navigation.PushAsync(new IsBaslat());
                    break;
                case Enums.SAYFALAR.MOBIL_PLASIYER_IsBitir:
                    Navigation.PushAsync(new IsBitir());
                    break;
                case Enums.SAYFALAR.MOBIL_PLASIYER_PrimRaporu:
                    Navigation.PushAsync(new PrimRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu:
                    Navigation.PushAsync(new StokDetaylıPrimRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu:
                    Navigation.PushAsync(new SatisveTahsilatRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu:
                    Navigation.PushAsync(new SatisveStokDetayliTahsilatRaporu());
                    break;
                case Enums.SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu:
                    Navigation.PushAsync(new SatisveDetaylıTahsilatRaporu());
                    break;
            }
        }

        /// <summary>
        /// Each of the eight tap handlers forwards only its own tile's ClassId, so what a tile
        /// opens is decided entirely by the constructor's fill order.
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
            // Pops back, animated, to the first page on the navigation stack, leaving the whole
            // menu chain.
            await Navigation.PopToRootAsync(true);
        }

        private void MenuItem1_Clicked(object sender, EventArgs e)
        {
            // Goes back one page; the returned task is not awaited.
            Navigation.PopAsync();
        }
    }
}
