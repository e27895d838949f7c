/*
 * Builds an order-status menu that shows up to three image tiles, one for each order-status page
 * the user is permitted to open, and opens the matching page when a tile is tapped. The
 * constructor filters the user's permission list into page names and assigns them in order to the
 * Name_1, Name_2 and Name_3 tiles. Each tile carries its page name in ClassId. A tap passes that
 * ClassId to SayfaAc for navigation, then blanks the customer name and code on the first stored
 * database record.
 */
using DranoTor.Modull;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SiparisDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiparisMenu : ContentPage
    {
        /// <summary>
        /// Static, so every new menu instance overwrites the user seen by all instances.
        /// </summary>
        public static KullaniciModel KullaniciModel;
        public SiparisMenu(KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;
            InitializeComponent();

            // Names keep the order of the permission list, and a page granted twice is added
            // twice, taking two tiles.
            List<string> SAYFALISTESI = new List<string>();

            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                if (item.YetkiVar == true)
                {
                    if (item.SAYFALAR== Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Tamamlanan.ToString())
                    {
                        SAYFALISTESI.Add(Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Tamamlanan.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Onaylanan.ToString())
                    {
                        SAYFALISTESI.Add(Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Onaylanan.ToString());
                    }
                    else if (item.SAYFALAR == Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Bekleyen.ToString())
                    {
                        SAYFALISTESI.Add(Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Bekleyen.ToString());
                    }
                }
            }


            // Blanking each tile lets the IsEmpty checks below treat every tile as free.
            Name_1.Source = "";
            Name_1.ClassId = "";
            Name_2.Source = "";
            Name_2.ClassId = "";
            Name_3.Source = "";
            Name_3.ClassId = "";

            // Each name goes to the first empty tile, and names past the third are dropped. For
            // example, permissions for Onaylanan then Bekleyen give Name_1 Onaylanan.png and
            // Name_2 Bekleyen.png, while Name_3 keeps an empty ClassId.
            for (int i = 0; i < SAYFALISTESI.Count(); i++)
            {
                if (i < 9)
                {
                    if (Name_1.Source.IsEmpty)
                    {
                        Name_1.Source = SAYFALISTESI[i] + ".png";
                        Name_1.ClassId = SAYFALISTESI[i];
                    }
                    else if (Name_2.Source.IsEmpty)
                    {
                        Name_2.Source = SAYFALISTESI[i] + ".png";
                        Name_2.ClassId = SAYFALISTESI[i];
                    }
                    else if (Name_3.Source.IsEmpty)
                    {
                        Name_3.Source = SAYFALISTESI[i] + ".png";
                        Name_3.ClassId = SAYFALISTESI[i];
                    }
                }
            }


        }

        public void SayfaAc(string ClassId)
        {
            // An empty or unknown ClassId makes Enum.Parse throw, so this fallback stays and the
            // switch default does nothing.
            Enums.SAYFALAR sayfalar = Enums.SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                sayfalar = (Enums.SAYFALAR)Enum.Parse(typeof(Enums.SAYFALAR), ClassId);
            }
            catch (Exception)
            {
            }
            switch (sayfalar)
            {
                case Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Tamamlanan:
                    // The push is not awaited, so the tap handler goes on to the database step at
                    // once.
                    Navigation.PushAsync(new TamamlananSiparis());
                    break;
                case Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Onaylanan:
                    Navigation.PushAsync(new OnaylananSiparis());
                    break;
                case Enums.SAYFALAR.MOBIL_SIPARISDURUMU_Bekleyen:
                    Navigation.PushAsync(new BekleyenSiparis());
                    break;
                default:
                    break;
            }
        }
        private void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
        {
       // The database step runs even when this tile is empty and no page opened.
       SayfaAc(Name_1 .ClassId);
            VeritabaniTemizle();
        }

        private void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e)
        {
            SayfaAc(Name_2.ClassId);
            VeritabaniTemizle();
        }

        private void TapGestureRecognizer_Tapped_Name_3(object sender, EventArgs e)
        {
            SayfaAc(Name_3.ClassId);
            VeritabaniTemizle();
        }

        async void TapGestureRecognizer_Tapped_Ana_Menu(System.Object sender, System.EventArgs e)
        {
            await this.Navigation.PopToRootAsync(true);
        }

        async void VeritabaniTemizle()
        {
            // Loads all records, then re-reads the first one by its ID before blanking CariAdi and
            // CariKodu and saving it.
            var Veriler = await App.Database.VerileriGetirAsync();

            var ilk = Veriler.First();

            var EskiAyar = await App.Database.IDileGetirAsync(ilk.ID);

            EskiAyar.CariAdi = "";
            EskiAyar.CariKodu = "";
            await App.Database.KaydetAsync(EskiAyar);
        }
    }
}
