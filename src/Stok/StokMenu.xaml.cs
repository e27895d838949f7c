/*
 * Builds a stock menu from the user's permissions and opens the chosen stock page. The constructor
 * keeps granted entries that match one of four stock page names and fills up to four image slots
 * in list order, setting each slot's icon to the page name plus ".png" and its ClassId to the page
 * name. Tapping a slot parses that ClassId back to the enum, pushes the matching page, then blanks
 * the customer name and code in the first stored settings record.
 */
using DranoTor.Enums;
using DranoTor.FiyatGor;
using DranoTor.StokEkleme;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Stok
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StokMenu : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares it and each new menu overwrites the user set by the
        /// previous one.
        /// </summary>
        public static Modull.KullaniciModel KullaniciModel;
        public StokMenu(Modull.KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;
            InitializeComponent();
            // Names follow the order of the permission list, and a page granted twice is added
            // twice.
            List<string> Sayfalar = new List<string>();
            foreach (Modull.KullaniciYetki item in KullaniciModel.KullaniciYetkiListesi)
            {
                if(item.YetkiVar == true)
                {
                    if (item.SAYFALAR == SAYFALAR.MOBIL_STOK_StokSayim.ToString())
                        Sayfalar.Add(SAYFALAR.MOBIL_STOK_StokSayim.ToString());
                     else if (item.SAYFALAR == SAYFALAR.MOBIL_STOK_StokBilgisi.ToString())
                        Sayfalar.Add(SAYFALAR.MOBIL_STOK_StokBilgisi.ToString());
                     else if (item.SAYFALAR == SAYFALAR.MOBIL_STOK_StokSayimaDevam.ToString())
                        Sayfalar.Add(SAYFALAR.MOBIL_STOK_StokSayimaDevam.ToString());
                     else if (item.SAYFALAR == SAYFALAR.MOBIL_STOK_StokEkle.ToString())
                        Sayfalar.Add(SAYFALAR.MOBIL_STOK_StokEkle.ToString());

                }
            }
            // Slots start with empty sources so the IsEmpty checks below treat all four as free.
            Name_1.Source = "";
            Name_1.ClassId = "";
            Name_2.Source = "";
            Name_2.ClassId = "";
            Name_3.Source = "";
            Name_3.ClassId = "";
            Name_4.Source = "";
            Name_4.ClassId = "";
            // Each name takes the first still-empty slot; with three names, slots 1 to 3 fill and
            // slot 4 keeps an empty ClassId, and any fifth name finds no free slot and is dropped.
            for (int i = 0; i < Sayfalar.Count(); i++)
            {
                if(i<9)
                {
                if (Name_1.Source.IsEmpty == true)
                { Name_1.Source = Sayfalar[i] + ".png"; Name_1.ClassId = Sayfalar[i]; }
                else if (Name_2.Source.IsEmpty == true)
                { Name_2.Source = Sayfalar[i] + ".png"; Name_2.ClassId = Sayfalar[i]; }
                else if (Name_3.Source.IsEmpty == true)
                { Name_3.Source = Sayfalar[i] + ".png"; Name_3.ClassId = Sayfalar[i]; }
                else if (Name_4.Source.IsEmpty == true)
                { Name_4.Source = Sayfalar[i] + ".png"; Name_4.ClassId = Sayfalar[i]; }
                }
            }
        }
        public void SayfaAc(string ClassId)
        {
            // Stays in effect when parsing fails, for example on an empty ClassId, and then the
            // default case opens nothing.
            SAYFALAR s = SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                s = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception)   {            }
            switch (s)
            {
                case SAYFALAR.MOBIL_STOK_StokBilgisi:
                    Navigation.PushAsync(new FiyatGor.FiyatGor(""));
                    break;
                case SAYFALAR.MOBIL_STOK_StokSayimaDevam:
                    Navigation.PushAsync(new MOBIL_Stok_StokSayimaDevam(""));
                    break;
                case SAYFALAR.MOBIL_STOK_StokSayim:
                    Navigation.PushAsync(new MOBIL_Stok_StokSayim(new Modull.SayimaDevam()));
                    break;
                case SAYFALAR.MOBIL_STOK_StokEkle:
                    Navigation.PushAsync(new StokEkleme.StokEkle1(""));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// PushAsync is not awaited, so the clearing starts while navigation is still running, and
        /// it runs even for an empty slot.
        /// </summary>
        private void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e) { SayfaAc(Name_1.ClassId); VeritabaniTemizle(); }
        private void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e) { SayfaAc(Name_2.ClassId); VeritabaniTemizle(); }
        private void TapGestureRecognizer_Tapped_Name_3(object sender, EventArgs e) { SayfaAc(Name_3.ClassId); VeritabaniTemizle(); }
        private void TapGestureRecognizer_Tapped_Name_4(object sender, EventArgs e) { SayfaAc(Name_4.ClassId); VeritabaniTemizle(); }
        /// <summary>
        /// Returns to the root page of the navigation stack.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e) { await Navigation.PopToRootAsync(); }
        /// <summary>
        /// Reads all settings records and reloads the first one by its ID before clearing and
        /// saving it; First throws if no record exists.
        /// </summary>
        async void VeritabaniTemizle()
        {
            List<Modull.Ayar> t = await App.Database.VerileriGetirAsync();
            Modull.Ayar ketchup = await App.Database.IDileGetirAsync(t.First().ID);
            ketchup.CariAdi = "";
            ketchup.CariKodu = "";
            await App.Database.KaydetAsync(ketchup);
        }
    }
}
