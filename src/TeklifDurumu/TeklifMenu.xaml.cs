/*
 * Builds an offer-status menu with up to three image tiles, one for each of the completed,
 * approved and pending offer pages the user has permission for. The constructor stores the user
 * model in a static field. It then collects the permitted page names in the order they appear in
 * the permission list and fills the tiles left to right. Each tile's ClassId holds its page name.
 * Tapping a tile hands that name to SayfaAc, which opens the matching page, and then clears the
 * customer name and code on the first stored settings record. The home tile pops back to the root
 * page.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.TeklifDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeklifMenu : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares it, and each new menu overwrites the value set by the
        /// last.
        /// </summary>
        public static KullaniciModel KullaniciModel;
        public TeklifMenu(KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;
            InitializeComponent();
            List<string> Sayfalar = new List<string>();
            // Only entries with YetkiVar set and whose name matches one of the three offer pages
            // are kept. Duplicate entries add the same page again.
            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                if (item.YetkiVar)
                {
                    if (item.SAYFALAR == SAYFALAR.MOBIL_TEKLIFDURUMU_Tamamlanan.ToString())
                    {
                        Sayfalar.Add(SAYFALAR.MOBIL_TEKLIFDURUMU_Tamamlanan.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_TEKLIFDURUMU_Onaylanan.ToString())
                    {
                        Sayfalar.Add(SAYFALAR.MOBIL_TEKLIFDURUMU_Onaylanan.ToString());
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_TEKLIFDURUMU_Bekleyen.ToString())
                    {
                        Sayfalar.Add(SAYFALAR.MOBIL_TEKLIFDURUMU_Bekleyen.ToString());
                    }
                }
            }
            // Clearing every slot lets the IsEmpty checks below find the next free tile. Tiles
            // left unfilled keep an empty ClassId.
            Name_1.Source = "";
            Name_1.ClassId = "";
            Name_2.Source = "";
            Name_2.ClassId = "";
            Name_3.Source = "";
            Name_3.ClassId = "";
            // Each name goes into the first empty tile. Once all three are filled, any further
            // names are dropped.
            for (int i = 0; i < Sayfalar.Count(); i++)
            {
                if (i < 9)
                {
                    if (Name_1.Source.IsEmpty)
                    {
                        Name_1.Source = Sayfalar[i] + ".png";
                        Name_1.ClassId = Sayfalar[i];
                    }
                    else if (Name_2.Source.IsEmpty)
                    {
                        Name_2.Source = Sayfalar[i] + ".png";
                        Name_2.ClassId = Sayfalar[i];
                    }
                    else if (Name_3.Source.IsEmpty)
                    {
                        Name_3.Source = Sayfalar[i] + ".png";
                        Name_3.ClassId = Sayfalar[i];
                    }
                }
            }
        }
        /// <summary>
        /// An empty or unknown ClassId makes Enum.Parse throw. The fallback value then reaches the
        /// default case, so nothing opens.
        /// </summary>
        public void SayfaAc(string ClassId)
        {
            SAYFALAR Sayfa = SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                Sayfa = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception)
            {

            }
            switch (Sayfa)
            {
                case SAYFALAR.MOBIL_TEKLIFDURUMU_Tamamlanan:
                    // PushAsync is not awaited, so the caller continues while the page is pushed.
                    Navigation.PushAsync(new TamamlananTeklif());
                    break;
                case SAYFALAR.MOBIL_TEKLIFDURUMU_Onaylanan:
                    Navigation.PushAsync(new OnaylananTeklif());
                    break;
                case SAYFALAR.MOBIL_TEKLIFDURUMU_Bekleyen:
                    Navigation.PushAsync(new BekleyenTeklif());
                    break;
                default:
                    break;
            }
        }
        private void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
        {
            // The clear runs after the page push starts, and even when no page was opened.
            SayfaAc(Name_1.ClassId); VeritabaniTemizle();
        }
        private void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e)
        {
            SayfaAc(Name_2.ClassId); VeritabaniTemizle();
        }
        private void TapGestureRecognizer_Tapped_Name_3(object sender, EventArgs e)
        {
            SayfaAc(Name_3.ClassId); VeritabaniTemizle();
        }
        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }
        /// <summary>
        /// Assumes at least one settings record exists, because First() throws on an empty list.
        /// Only CariAdi and CariKodu are blanked before the record is saved back.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> V = await App.Database.VerileriGetirAsync();
            Ayar A = await App.Database.IDileGetirAsync(V.First().ID);
            A.CariAdi = "";
            A.CariKodu = "";
            await App.Database.KaydetAsync(A);
        }
    }
}
