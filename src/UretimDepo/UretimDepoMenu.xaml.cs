/*
 * Builds a production-depot menu page whose eight image tiles are filled from the pages the given
 * user may open, and opens the matching page when a tile is tapped. The constructor stores the
 * user in a static field and starts an online session check. It then collects the permitted page
 * keys and gives each key to the next empty tile, as both the image file name and the ClassId. Tap
 * handlers pass a tile's ClassId to SayfaAc, which parses it back into the page enum and pushes
 * that page. The session check fetches the user's record from the server and closes the app when
 * its OnlineKod differs from the stored one.
 */
using DranoTor.Modull;
using DranoTor.UretimDepo.DepolarArasiSevk;
using DranoTor.UretimDepo.FireCikisi;
using DranoTor.UretimDepo.SarfCikisi;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UretimDepoMenu : ContentPage
    {
        /// <summary>
        /// Static, so each new menu overwrites it, and every reader sees the user of the most
        /// recently built menu.
        /// </summary>
        public static KullaniciModel KullaniciModel;



        public UretimDepoMenu(KullaniciModel _KullaniciModel)
        {
            KullaniciModel = _KullaniciModel;


            InitializeComponent();
            // Kontrol is async void and not awaited, so the constructor goes on building tiles
            // once Kontrol reaches its first await, and the check finishes later on its own.
            Kontrol();

            List<string> SayfaListesi = new List<string>();


            // Entries without YetkiVar, or whose SAYFALAR matches none of the five depot pages,
            // add nothing. The list keeps the order of the permission list, and a page listed
            // twice is added twice.
            foreach (var sayfa in KullaniciModel.KullaniciYetkiListesi)
            {
                if (sayfa.YetkiVar == true)
                {

                    if (sayfa.SAYFALAR == Enums.SAYFALAR.MOBIL_DEPO_DepolarArasiSevk.ToString())
                    {
                        SayfaListesi.Add("MOBIL_DEPO_DepolarArasiSevk");
                    }
                    else if (sayfa.SAYFALAR == Enums.SAYFALAR.MOBIL_DEPO_SarfCikisi.ToString())
                    {
                        SayfaListesi.Add("MOBIL_DEPO_SarfCikisi");
                    }
                    else if (sayfa.SAYFALAR == Enums.SAYFALAR.MOBIL_DEPO_FireCikis.ToString())
                    {
                        SayfaListesi.Add("MOBIL_DEPO_FireCikis");
                    }
                    else if (sayfa.SAYFALAR == Enums.SAYFALAR.MOBIL_DEPO_SatisFisi.ToString())
                    {
                        SayfaListesi.Add("MOBIL_DEPO_SatisFisi");
                    }
                    else if (sayfa.SAYFALAR == Enums.SAYFALAR.MOBIL_DEPO_EtiketYazdir.ToString())
                    {
                        SayfaListesi.Add("MOBIL_DEPO_EtiketYazdir");
                    }

                }
            }


            // Each tile starts with an empty Source so the fill loop below sees IsEmpty as true.
            // The empty ClassId makes a tap on an unused tile fall through to the default case in
            // SayfaAc.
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



            // Each key goes into the first tile that is still empty, so keys fill Name_1 to Name_8
            // in list order. For example, with [MOBIL_DEPO_SarfCikisi, MOBIL_DEPO_FireCikis],
            // Name_1 gets MOBIL_DEPO_SarfCikisi.png and Name_2 gets MOBIL_DEPO_FireCikis.png. Keys
            // after the eighth find no empty tile and are not shown.
            for (int i = 0; i < SayfaListesi.Count(); i++)
            {
                if (i < 9)
                {
                    if (Name_1.Source.IsEmpty)
                    {
                        // The key serves both as the image file name and as the ClassId that
                        // SayfaAc parses later, so the image assets have to be named after the
                        // enum members.
                        Name_1.Source = SayfaListesi[i]+".png";
                        Name_1.ClassId = SayfaListesi[i];

                    }
                    else if (Name_2.Source.IsEmpty)
                    {

                        Name_2.Source = SayfaListesi[i] + ".png";
                        Name_2.ClassId = SayfaListesi[i];

                    }
                    else if (Name_3.Source.IsEmpty)
                    {
                        Name_3.Source = SayfaListesi[i] + ".png";
                        Name_3.ClassId = SayfaListesi[i];

                    }
                    else if (Name_4.Source.IsEmpty)
                    {
                        Name_4.Source = SayfaListesi[i] + ".png";
                        Name_4.ClassId = SayfaListesi[i];
                    }
                    else if (Name_5.Source.IsEmpty)
                    {
                        Name_5.Source = SayfaListesi[i] + ".png";
                        Name_5.ClassId = SayfaListesi[i];
                    }
                    else if (Name_6.Source.IsEmpty)
                    {
                        Name_6.Source = SayfaListesi[i] + ".png";
                        Name_6.ClassId = SayfaListesi[i];
                    }
                    else if (Name_7.Source.IsEmpty)
                    {
                        Name_7.Source = SayfaListesi[i] + ".png";
                        Name_7.ClassId = SayfaListesi[i];
                    }
                    else if (Name_8.Source.IsEmpty)
                    {
                        Name_8.Source = SayfaListesi[i] + ".png";
                        Name_8.ClassId = SayfaListesi[i];
                    }

                }

            }

        }



        public void SayfaAc(string ClassId)
        {
            // Fallback kept when parsing fails; it matches no case below, so it ends in the
            // default return.
            Enums.SAYFALAR _SAYFALAR = Enums.SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                // An empty or unknown ClassId makes Enum.Parse throw; the catch swallows this and
                // the fallback stays, so tapping an empty tile opens nothing.
                _SAYFALAR = (Enums.SAYFALAR)Enum.Parse(typeof(Enums.SAYFALAR), ClassId);
            }
            catch (Exception)
            {
            }
                


                switch (_SAYFALAR)
                {
                    case Enums.SAYFALAR.MOBIL_DEPO_DepolarArasiSevk:
                    // PushAsync is not awaited; it pushes the new page onto this page's navigation
                    // stack. Each depot page gets the "Uretim" argument, while the label page
                    // takes none.
                    Navigation.PushAsync(new DepoArasiSevk2("Uretim"));
                    break;
                    case Enums.SAYFALAR.MOBIL_DEPO_SarfCikisi:
                    Navigation.PushAsync(new Sarf2("Uretim"));
                    break;
                    case Enums.SAYFALAR.MOBIL_DEPO_FireCikis:
                    Navigation.PushAsync(new Fire2("Uretim"));
                    break;
                    case Enums.SAYFALAR.MOBIL_DEPO_SatisFisi:
                    Navigation.PushAsync(new SatisFisi.SatisFisi2("Uretim"));
                    break;
                    case Enums.SAYFALAR.MOBIL_DEPO_EtiketYazdir:
                    Navigation.PushAsync(new Etiket.StokEkleme());
                    break;



                default:
                 return;
                
            }

        }

        

        /// <summary>
        /// Each of the eight tap handlers forwards only its own tile's ClassId; the choice of page
        /// is made entirely in SayfaAc.
        /// </summary>
        private void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
        {
            SayfaAc(Name_1.ClassId);


        }

        private void TapGestureRecognizer_Name_2(object sender, EventArgs e)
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
        private async void Kontrol()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                // Only the first stored settings row is used. An empty list makes First throw an
                // InvalidOperationException, which neither catch below handles.
                List<Ayar> _ayar = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted and are decrypted here. User name and
                // password are URL-escaped, with null replaced by an empty string, and sent as
                // query parameters.
                string url = "http://"
                    + Sifrele.DBTdecrypt(_ayar.First().VeriTabaniYolu)
                    + ":"
                    + Sifrele.DBTdecrypt(_ayar.First().Port)
                    + "/api/EkoYeni/YetkiKisimVeritabani3/?user="
                    + Uri.EscapeDataString(_ayar.First().login_kul_adi ?? "")
                    + "&sifre="
                    + Uri.EscapeDataString(_ayar.First().login_sifre ?? "");
                // Network failures surface as HttpRequestException and timeouts as
                // TaskCanceledException. Both are only written to debug output, and the user stays
                // on the menu.
                string veri = await client.GetStringAsync(url);
                var siparisTest = JsonConvert.DeserializeObject<KullaniciModel>(veri);



                // The session comparison is skipped entirely when the decrypted host equals this
                // fixed address.
                if (Sifrele.DBTdecrypt(_ayar.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A differing OnlineKod means, per the alert text, that another device has
                    // logged in to this account. The process is killed only after the user
                    // dismisses the alert.
                    if (siparisTest.OnlineKod != _ayar.First().OnlineKod)
                    {


                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();

                    }
                }
                }
                catch (HttpRequestException ex) { Debug.WriteLine(ex); }
                catch (System.Threading.Tasks.TaskCanceledException ex) { Debug.WriteLine(ex); }



            }
            else
            {
                // Without connectivity no session check happens; the user is only warned and stays
                // on the menu.
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");

            }
        }

        private async void TapGestureRecognizer_Tapped_Ana_Menu(object sender, EventArgs e)
        {
            // Returns to the first page of the navigation stack, not just one page back.
            await Navigation.PopToRootAsync();
        }
    }
}
