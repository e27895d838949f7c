/*
 * Builds a finance menu of up to three image tiles from the user's permissions and opens the
 * matching page when a tile is tapped. The constructor collects the permitted finance page keys,
 * then writes each key into a tile's ClassId and an image named after it into its Source. Each tap
 * handler first stores "EkoMenu" as the page name in the first settings record, then passes the
 * tile's ClassId to SayfaAc, which parses it back into a SAYFALAR value and pushes the page.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Finans
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinansMenu : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares it and each new menu replaces the user set by the
        /// previous one.
        /// </summary>
        public static KullaniciModel KullaniciModel;
        public FinansMenu(KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;
            InitializeComponent();

            // Keys are added in the order of the permission list; a page listed twice with
            // YetkiVar set is added twice.
            List<string> Sayfalar = new List<string>();
            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                if (item.YetkiVar)
                {
                    if (item.SAYFALAR == SAYFALAR.MOBIL_FINANS_Tahsilat.ToString())
                    {
                        Sayfalar.Add(SAYFALAR.MOBIL_FINANS_Tahsilat.ToString());
                        continue;
                    }
                    if (item.SAYFALAR == SAYFALAR.MOBIL_FINANS_Odeme.ToString())
                    {
                        Sayfalar.Add(SAYFALAR.MOBIL_FINANS_Odeme.ToString());
                        continue;
                    }
                }
            }

            // Clearing all three tiles first lets the IsEmpty checks below treat each one as a
            // free slot.
            Name_1.Source = string.Empty;
            Name_1.ClassId = string.Empty;
            Name_2.Source = string.Empty;
            Name_2.ClassId = string.Empty;
            Name_3.Source = string.Empty;
            Name_3.ClassId = string.Empty;

            // Tiles fill in order, e.g. permissions Odeme then Tahsilat give Name_1
            // "MOBIL_FINANS_Odeme.png", Name_2 the Tahsilat image, and leave Name_3 empty; keys
            // past the third find no free tile and are skipped.
            for (int i = 0; i < Sayfalar.Count(); i++)
            {
                if (i < 9)
                {
                    if (Name_1.Source.IsEmpty)
                    {
                        Name_1.Source = Sayfalar[i] + ".png";
                        Name_1.ClassId = Sayfalar[i];
                        continue;
                    }
                    else if (Name_2.Source.IsEmpty)
                    {
                        Name_2.Source = Sayfalar[i] + ".png";
                        Name_2.ClassId = Sayfalar[i];
                        continue;
                    }
                    else if (Name_3.Source.IsEmpty)
                    {
                        Name_3.Source = Sayfalar[i] + ".png";
                        Name_3.ClassId = Sayfalar[i];
                        continue;
                    }
                }
            }
        }

        public void SayfaAc(string ClassId)
        {
            // Fallback when parsing fails, such as the empty ClassId of an unused tile; it reaches
            // the default case, so nothing opens.
            SAYFALAR sAYFALAR = SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                sAYFALAR = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception)
            {

            }
            switch (sAYFALAR)
            {
                case SAYFALAR.MOBIL_FINANS_Tahsilat:
                    // The push is not awaited, so SayfaAc returns before navigation completes.
                    Navigation.PushAsync(new Tahsilat("Pro"));
                    break;
                case SAYFALAR.MOBIL_FINANS_Odeme:
                    Navigation.PushAsync(new Odeme("Pro"));
                    break;
                default:
                    break;
            }
        }

        private async void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
        {
            // First() throws if no settings record exists, and then the page never opens.
            var Ayar = await App.Database.VerileriGetirAsync();
            var SayfaAyar = await App.Database.IDileGetirAsync(Ayar.First().ID);
            SayfaAyar.sayfa_adi = "EkoMenu";
            await App.Database.KaydetAsync(SayfaAyar);

            SayfaAc(Name_1.ClassId);
        }

        private async void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e)
        {
            var Ayar = await App.Database.VerileriGetirAsync();
            var SayfaAyar = await App.Database.IDileGetirAsync(Ayar.First().ID);
            SayfaAyar.sayfa_adi = "EkoMenu";
            await App.Database.KaydetAsync(SayfaAyar);

            SayfaAc(Name_2.ClassId);
        }

        private async void TapGestureRecognizer_Tapped_Name_3(object sender, EventArgs e)
        {
            var Ayar = await App.Database.VerileriGetirAsync();
            var SayfaAyar = await App.Database.IDileGetirAsync(Ayar.First().ID);
            SayfaAyar.sayfa_adi = "EkoMenu";
            await App.Database.KaydetAsync(SayfaAyar);

            SayfaAc(Name_3.ClassId);
        }
        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            // Returns to the root page, discarding every page above it on the navigation stack.
            await Navigation.PopToRootAsync();
        }
    }
}
