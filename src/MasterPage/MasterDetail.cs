/*
 * Builds the app's main master-detail shell. The detail pane is a navigation page around a
 * carousel of two package menu pages, and the master pane is a list of quick-access entries
 * fetched from a server. Construction fills the carousel and binds an empty list. Each time the
 * page appears, a connectivity and session check runs alongside a request for the quick-access
 * list, whose page-name strings are mapped to menu entries and bound to the list. Server address,
 * port and login come from the first locally stored settings row. A tapped entry's Icon key is
 * handed to the first carousel page's SayfaAc, so both panes open pages by the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Modull;
using Newtonsoft.Json;
using System.Net.Http;
using DranoTor.Enums;
using DranoTor.Uretim;
using DranoTor.Plasiyer;
using Menu = DranoTor.Modull.Menu;

namespace DranoTor.MasterPage
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetail : MasterDetailPage
    {
        /// <summary>
        /// Holds the detail pane's pages in a fixed order. Index 0 must stay a PaketlerMenu.Eko,
        /// because ListMenu_ItemTapped casts Children[0] to that type. Inserting another page
        /// before it makes that cast throw InvalidCastException on every tap.
        /// </summary>
        CarouselPage CarouselPage_Eko = new CarouselPage();
        /// <summary>
        /// Cache of the page-name strings from the last successful quick-access response.
        /// HizliErisimGetir returns it unchanged when called with null or an empty string. It
        /// starts as an empty list, so such a call made before any fetch returns an empty list
        /// rather than null.
        /// </summary>
        List<string> HizliErisimListesi = new List<string>();
        /// <summary>
        /// Set once by the constructor and passed on to Eko_Menu.
        /// </summary>
        KullaniciModel KullaniciModel;
        /// <summary>
        /// Counts logo taps since the last visibility toggle. It only ever holds 0 to 4 between
        /// taps, because the fifth tap resets it to 0.
        /// </summary>
        public int LogoTıklama = 0;
        /// <summary>
        /// Copied from the constructor argument and exposed as a public field.
        /// </summary>
        public bool VeriGuncellemeAcilsin = false;

        /// <summary>
        /// Both fields are assigned before InitializeComponent. Eko_Menu must run after it, because
        /// Eko_Menu sets ListMenu.ItemsSource and ListMenu is created from the XAML inside
        /// InitializeComponent. Calling Eko_Menu first would hit a null ListMenu.
        /// </summary>
        public MasterDetail(KullaniciModel _KullaniciModel, bool _VeriGuncellemeAcilsin)
        {
            VeriGuncellemeAcilsin = _VeriGuncellemeAcilsin;
            KullaniciModel = _KullaniciModel;
            InitializeComponent();
            // Sets up the detail pane and an empty master list, so the page has content before
            // OnAppearing fetches the real menu.
            Eko_Menu(KullaniciModel);
        }

        /// <summary>
        /// Runs on every appearance, not only the first. The session check is started, the
        /// quick-access list is fetched and bound, and only then are the IP and port labels hidden.
        /// Because the method is async void, the caller does not wait for any of this to finish.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Kontrol is async void and is not awaited, so it returns at its first await. Its
            // connectivity alert, HTTP request and label updates then interleave with the fetch
            // below. Any exception it throws does not reach the try block that follows.
            Kontrol();
            try
            {
                // The "ILK" argument makes HizliErisimGetir send a request with an empty _SAYFALAR
                // value instead of returning its cache. Any failure is swallowed here: a missing
                // settings row, a network error, or a server name that Enum.Parse rejects. In that
                // case the list keeps its previous ItemsSource, which on first appearance is the
                // empty list from Eko_Menu.
                await HizliErisimGetir("ILK");
            }
            catch (Exception)
            {
            }
            // Re-hides both labels after each appearance, so a logo toggle does not survive
            // leaving and returning to the page. LogoTıklama is not reset here, so taps already
            // counted still carry over.
            EntryIP.IsVisible      = false;
            EntryPort.IsVisible    = false;
        }

        /// <summary>
        /// When offline, it shows one alert and does nothing more. When online, it requests the
        /// user record for the stored login and returns silently if the request fails. Unless the
        /// decrypted host equals a fixed literal, it compares the server's OnlineKod with the
        /// stored one. A mismatch ends the process after an alert; a match fills the five info
        /// labels.
        /// </summary>
        async void Kontrol()
        {
            //INTERNET VARMI
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                // First() throws InvalidOperationException when the settings table is empty.
                // Because this method is async void and called without await, that exception
                // escapes instead of being caught by OnAppearing.
                List<Ayar> Liste = await App.Database.VerileriGetirAsync();

                // A new client is created for each call, and the User-Agent header is added to its
                // default headers, so it is sent with this request.
                HttpClient client = new HttpClient();//KULLANICI BİLGİLERİ
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string dataurl = "http://" + Sifrele.DBTdecrypt(Liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Liste.First().login_kul_adi + "&sifre=" + Liste.First().login_sifre;
                string contentdata;
                try
                {
                    // GetStringAsync throws for network failures and for non-success status codes.
                    // Either one ends Kontrol here, so the labels keep their previous text and no
                    // session check happens.
                    contentdata = await client.GetStringAsync(dataurl);
                }
                catch (Exception)
                {
                    return;
                }
                // This local shadows the field of the same name, so the record received here never
                // replaces the KullaniciModel passed to the constructor.
                KullaniciModel KullaniciModel = JsonConvert.DeserializeObject<KullaniciModel>(contentdata);

                // The host is decrypted again and compared, as a string, with a fixed address
                // literal. When they are equal, both the OnlineKod check and the label updates are
                // skipped.
                if (Sifrele.DBTdecrypt(Liste.First().VeriTabaniYolu) != "203.0.113.10")//DEMODA İP KONTROLÜ YAPMA
                {
                    // String inequality compares by value. The OnlineKod stored locally must
                    // exactly match the server's current one, and any difference, including null
                    // against a non-null value, takes the exit branch.
                    if (KullaniciModel.OnlineKod != Liste.First().OnlineKod)
                    {
                        // DisplayAlert is awaited, so the process is only killed after the user
                        // dismisses the message.
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        // Terminates the app's own process at once. No page navigation or further
                        // code in this method runs.
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                    else
                    {
                        // Each label shows a fixed prefix followed by the server value. Text is
                        // set independently of visibility, so the IP and port texts are ready even
                        // while OnAppearing keeps those two labels hidden.
                        EntryIP.Text               = "Ip: " + KullaniciModel.Ip;
                        EntryPort.Text             = "Port: " + KullaniciModel.Port;
                        EntryKullaniciAdi.Text     = "Kul.Adı: " + KullaniciModel.User_LongName;
                        EntryDatabaseAdi.Text      = "DB: " + KullaniciModel.DatabaseAdi;
                        EntryDatabaseAdiMikro.Text = "Mikro DB: " + KullaniciModel.DatabaseAdiMikro;
                    }
                }
            }
        }

        //Logoya 5 kez dokunulunca IP ve PORT bilgisi gösterilir ya da gizlenir
        private void TapGestureRecognizer_Logo(object sender, EventArgs e)
        {
            // Example: taps one to four change nothing, the fifth shows both labels, and the next
            // five hide them again.
            LogoTıklama++;

            // Equality rather than >= is enough, because the reset below keeps the counter from
            // ever passing 5.
            if (LogoTıklama == 5)
            {
                // Each label is toggled on its own, so they stay in step only because OnAppearing
                // always hides both together.
                EntryIP.IsVisible   = !EntryIP.IsVisible;
                EntryPort.IsVisible = !EntryPort.IsVisible;

                //Logo İşlemini Sıfırlama
                LogoTıklama = 0;
            }
        }

        /// <summary>
        /// Null or empty input returns the cache with no request. Any other value, with "ILK"
        /// mapped to empty, is sent to the server. The returned JSON string array replaces the
        /// cache, and each name becomes a Menu entry in server order, with names that have no case
        /// skipped. A fixed data-update entry is appended last, the result is bound to ListMenu,
        /// and the new list is returned. No exception is caught here, so failures reach the caller.
        /// </summary>
        public async Task<List<string>> HizliErisimGetir(string _SAYFALAR)
        {
            // This early return lets a caller read the current list without any network call. It
            // has to run before the "ILK" rewrite below; otherwise the rewritten empty value would
            // return early too.
            if (_SAYFALAR==null || _SAYFALAR=="")
            {
                return HizliErisimListesi;
            }

            // "ILK" is the only way to trigger a request that carries an empty _SAYFALAR, because
            // a literal empty argument was already answered from the cache above.
            if (_SAYFALAR=="ILK")
            {
                _SAYFALAR = "";
            }

            // As in Kontrol, an empty settings table makes First() throw. Here the exception
            // propagates to the caller, and OnAppearing catches it.
            List<Ayar> Liste = await App.Database.VerileriGetirAsync();

            HttpClient client = new HttpClient();//KULLANICI BİLGİLERİ
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            // Same host, port and login handling as Kontrol, with a different endpoint. The
            // _SAYFALAR value is inserted unencoded and _Text is always sent empty.
            string dataurl = "http://" + Sifrele.DBTdecrypt(Liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Liste.First().Port) + "/api/EkoYeni/HizliErisimEkleKaldir/?_SAYFALAR=" + _SAYFALAR + "&_Text=&user=" + Liste.First().login_kul_adi + "&sifre=" + Liste.First().login_sifre;
            // There is no try block, so a network or HTTP status failure propagates before the
            // cache or the list is touched.
            var contentdata = await client.GetStringAsync(dataurl);
            // The cache is replaced before any name is parsed. If Enum.Parse throws later, the
            // cache already holds the new list while ListMenu still shows the old entries. A body
            // of "null" yields a null list, and the Count below then throws
            // NullReferenceException.
            HizliErisimListesi = JsonConvert.DeserializeObject<List<string>>(contentdata);

            // A fresh list is built on every call and assigned whole at the end, rather than
            // mutating the list already bound to ListMenu.
            List<Menu> masterPageItems2 = new List<Menu>();

            for (int i = 0; i < HizliErisimListesi.Count; i++)
            {
                // Enum.Parse matches member names case-sensitively and throws ArgumentException
                // for an unknown name, which aborts the whole method. A numeric string such as "3"
                // also parses, and if that value has no case below it is skipped by default.
                SAYFALAR Sayfalarim = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), HizliErisimListesi[i]);
                switch (Sayfalarim)
                {
                    //1 _URETIM
                    case SAYFALAR.MOBIL_URETIM_UretimeCikisFisi:
                        // Each case constructs its page object immediately, while the list is
                        // being built, not when it is tapped. Icon is always the enum name of the
                        // case, which ListMenu_ItemTapped later passes to SayfaAc.
                        masterPageItems2.Add(new Menu
                        {
                            Page = new UretimeCikisFisi(),
                            MenuTitle = "ÜRETİM-Üretime Çıkış Fişi",
                            Icon = SAYFALAR.MOBIL_URETIM_UretimeCikisFisi.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_URETIM_UrunGirisFisi:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new UrunGirisFisi(),
                            MenuTitle = "ÜRETİM-Ürün Giriş Fişi",
                            Icon = SAYFALAR.MOBIL_URETIM_UrunGirisFisi.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_URETIM_UretimdenIadeGirisFisi:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new UretimdenİadeGirisFisi(),
                            MenuTitle = "ÜRETİM-Üretimden İade Giriş Fişi",
                            Icon = SAYFALAR.MOBIL_URETIM_UretimdenIadeGirisFisi.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_URETIM_UretimeIadeCikisFisi:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new UretimeİadeCikisFisi(),
                            MenuTitle = "ÜRETİM-Üretime İade Çıkş Fişi",
                            Icon = SAYFALAR.MOBIL_URETIM_UretimeIadeCikisFisi.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_URETIM_FasonaCikisFisi:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new FasonaCikisFisi(),
                            MenuTitle = "ÜRETİM-Fasona Çıkış Fişi",
                            Icon = SAYFALAR.MOBIL_URETIM_FasonaCikisFisi.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_URETIM_FasondanGirisFisi:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new FasondanGirisFisi(),
                            MenuTitle = "ÜRETİM-Fasondan Giriş Fişi",
                            Icon = SAYFALAR.MOBIL_URETIM_FasondanGirisFisi.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_URETIM_FasondanIadeGirisFisi:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new FasondanIadeGirisFisi(),
                            MenuTitle = "ÜRETİM-Fasondan İade Giriş Fişi",
                            Icon = SAYFALAR.MOBIL_URETIM_FasondanIadeGirisFisi.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_URETIM_IadeCikisFisi:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new IadeCikisFisi(),
                            MenuTitle = "ÜRETİM-İade Çıkış Fişi",
                            Icon = SAYFALAR.MOBIL_URETIM_IadeCikisFisi.ToString()
                        });
                        break;

                    //2 _Plasiyer
                    case SAYFALAR.MOBIL_PLASIYER_Ziyaret:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Plasiyer.Ziyaret(),
                            MenuTitle = "PLASİYER-Ziyaret",
                            Icon = SAYFALAR.MOBIL_PLASIYER_Ziyaret.ToString()
                        });
                        break;
                    // Several unrelated keys reuse PersonelSatisRapor(""): this one, every PATRON
                    // key, and MOBIL_RAPOR_PersonelSatis. Their entries differ only in title and
                    // Icon.
                    case SAYFALAR.MOBIL_PLASIYER_PlasiyerSatisRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PLASİYER-SATIŞ-Raporu",
                            Icon = SAYFALAR.MOBIL_PLASIYER_PlasiyerSatisRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PLASIYER_IsBaslat:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Plasiyer.IsBaslat(),
                            MenuTitle = "PLASİYER-İş Başlat",
                            Icon = SAYFALAR.MOBIL_PLASIYER_IsBaslat.ToString()
                        });
                        break;

                    case SAYFALAR.MOBIL_PLASIYER_IsBitir:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Plasiyer.IsBitir(),
                            MenuTitle = "PLASİYER-İş Bitir",
                            Icon = SAYFALAR.MOBIL_PLASIYER_IsBitir.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PLASIYER_PrimRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new PrimRaporu(),
                            MenuTitle = "PLASİYER-Prim Raporu",
                            Icon = SAYFALAR.MOBIL_PLASIYER_PrimRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new StokDetaylıPrimRaporu(),
                            MenuTitle = "PLASİYER-Stok Detaylı Prim Raporu",
                            Icon = SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu:
                        // Titles are fixed text, so the group prefix shown need not match the
                        // key's group. These three PLASIYER keys display "PATRON-" titles.
                        masterPageItems2.Add(new Menu
                        {
                            Page = new SatisveTahsilatRaporu(),
                            MenuTitle = "PATRON-SATIŞ-ve Tahsilat Raporu",
                            Icon = SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new SatisveStokDetayliTahsilatRaporu(),
                            MenuTitle = "PATRON-SATIŞ-ve Stok Detaylı Tahsilat Raporu",
                            Icon = SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new SatisveDetaylıTahsilatRaporu(),
                            MenuTitle = "PATRON-SATIŞ-ve Detaylı Tahsilat Raporu",
                            Icon = SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu.ToString()
                        });
                        break;

                    //3_PATRON
                    case SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu:
                        // Every PATRON case from here down to StokMaliyetRaporu builds the same
                        // PersonelSatisRapor("") page. Since a tap forwards only Icon, the key,
                        // not the page object, determines what opens.
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-Plasiyer Prim Raporu",
                            Icon = SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-Plasiyer Stok Detaylı Prim Raporu",
                            Icon = SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-Plasiyer SATIŞ-ve Tahsilat Raporu",
                            Icon = SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-Plasiyer SATIŞ-ve Stok Detaylı Tahsilat Raporu",
                            Icon = SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-Plasiyer SATIŞ-ve Detaylı Tahsilat Raporu",
                            Icon = SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-SATIŞ-Miktarına Göre En Çok Satılan Ürünler",
                            Icon = SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-SATIŞ-Miktarına Göre En Çok Satılan Ürünler Beden Detaylı",
                            Icon = SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-Kar Oranna Göre En Çok Satılan Ürünler",
                            Icon = SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-SATIŞ-Miktarına Göre En Çok Satılan İlk 100 Ürün",
                            Icon = SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-SATIŞ-Miktarına Göre En Az Satılan İlk 100 Ürün",
                            Icon = SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-SATIŞ-Değerine Göre En Çok Satılan İlk 100 Ürün",
                            Icon = SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-SATIŞ-Değerine Göre En Az Satılan İlk 100 Ürün",
                            Icon = SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-SATIŞ-Fiyatı Maliyetinden Düşük Stoklar",
                            Icon = SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-Eksi Seviyeye Düşen Stoklar",
                            Icon = SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON- Hareket Görmeyen Stoklar",
                            Icon = SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-Duragan Mallar",
                            Icon = SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "PATRON-Stok Maliyet Raporu",
                            Icon = SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu.ToString()
                        });
                        break;
                    //5_CARİ
                    case SAYFALAR.MOBIL_CARI_CariEkle:
                        // CARİ entries use parameterless page constructors.
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Cari.CariEkle(),
                            MenuTitle = "CARİ-Cari Ekle",
                            Icon = SAYFALAR.MOBIL_CARI_CariEkle.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_CARI_CariAnaliz:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Cari.CariAnalizV2(),//Cari Analizlerine Git 
                            MenuTitle = "CARİ-Cari Analiz",
                            Icon = SAYFALAR.MOBIL_CARI_CariAnaliz.ToString()
                        });
                        break;

                    //6_Stok
                    case SAYFALAR.MOBIL_STOK_StokSayim:
                        // The same Stok.MOBIL_Stok_StokSayim page, given a new SayimaDevam, is
                        // also built for MOBIL_DEPO_EtiketYazdir further down.
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Stok.MOBIL_Stok_StokSayim(new SayimaDevam()),
                            MenuTitle = "STOK-Stok Sayım",
                            Icon = SAYFALAR.MOBIL_STOK_StokSayim.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_STOK_StokSayimaDevam:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Stok.MOBIL_Stok_StokSayimaDevam(""),
                            MenuTitle = "STOK-Sayıma Devam",
                            Icon = SAYFALAR.MOBIL_STOK_StokSayimaDevam.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_STOK_StokBilgisi:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new FiyatGor.FiyatGor(""),
                            MenuTitle = "STOK-Stok Bilgisi",
                            Icon = SAYFALAR.MOBIL_STOK_StokBilgisi.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_STOK_StokEkle:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new StokEkleme.StokEkle1(""),
                            MenuTitle = "STOK-Stok Ekle",
                            Icon = SAYFALAR.MOBIL_STOK_StokEkle.ToString()
                        });
                        break;
                    //7_Satış
                    case SAYFALAR.MOBIL_SATIS_PlanliSatis:
                        // Sales pages receive "SatisMenu" as their constructor argument, while
                        // purchase pages below receive "SatinAlmaMenu" or an empty string.
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Satis.PlanliSatis.PlanliSatis1("SatisMenu"),
                            MenuTitle = "SATIŞ-Planlı Satış",
                            Icon = SAYFALAR.MOBIL_SATIS_PlanliSatis.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_SATIS_PlansizSatis:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Satis.PlansizSatis.PlansizSatis1("SatisMenu"),
                            MenuTitle = "SATIŞ-Plansız Satış",
                            Icon = SAYFALAR.MOBIL_SATIS_PlansizSatis.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_SATIS_AlinanSiparis:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Satis.AlinanSiparis.SiparisUrunEkleme(),
                            MenuTitle = "SATIŞ-Alınan Sipariş",
                            Icon = SAYFALAR.MOBIL_SATIS_AlinanSiparis.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_SATIS_Iade:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Satis.Iade.Iade1("SatisMenu"),
                            MenuTitle = "SATIŞ-İade",
                            Icon = SAYFALAR.MOBIL_SATIS_Iade.ToString()
                        });
                        break;
                    //8_SatınAlma
                    case SAYFALAR.MOBIL_SATINALMA_PlanliMalKabul:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new SatinAlma.PlanliMalKabul.PlanliMalKabul1(""),
                            MenuTitle = "SATINALMA-Planlı Mal Kabul",
                            Icon = SAYFALAR.MOBIL_SATINALMA_PlanliMalKabul.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_SATINALMA_PlansizMalKabul:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new SatinAlma.PlansizMalKabul.PlansizMalKabul1("SatinAlmaMenu"),
                            MenuTitle = "SATINALMA-Plansız Mal Kabul",
                            Icon = SAYFALAR.MOBIL_SATINALMA_PlansizMalKabul.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_SATINALMA_VerilenSiparis:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new SatinAlma.VerilenSiparis.SiparisUrunEkleme(),
                            MenuTitle = "SATINALMA-Verilen Sipariş",
                            Icon = SAYFALAR.MOBIL_SATINALMA_VerilenSiparis.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_SATINALMA_Iade:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new SatinAlma.Iade.SatinIade1("SatinAlmaMenu"),
                            MenuTitle = "SATINALMA-İade",
                            Icon = SAYFALAR.MOBIL_SATINALMA_Iade.ToString()
                        });
                        break;
                    //9_Depo
                    case SAYFALAR.MOBIL_DEPO_SarfCikisi:
                        // Every DEPO page except the label-printing entry receives "Uretim" as its
                        // constructor argument.
                        masterPageItems2.Add(new Menu
                        {
                            Page = new UretimDepo.SarfCikisi.Sarf2("Uretim"),
                            MenuTitle = "DEPO-Sarf Çıkışı",
                            Icon = SAYFALAR.MOBIL_DEPO_SarfCikisi.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_DEPO_FireCikis:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new UretimDepo.FireCikisi.Fire2("Uretim"),
                            MenuTitle = "DEPO-Fire Çıkış",
                            Icon = SAYFALAR.MOBIL_DEPO_FireCikis.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_DEPO_SatisFisi:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new UretimDepo.SatisFisi.SatisFisi2("Uretim"),
                            MenuTitle = "DEPO-SATIŞ-Fişi",
                            Icon = SAYFALAR.MOBIL_DEPO_SatisFisi.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_DEPO_EtiketYazdir:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Stok.MOBIL_Stok_StokSayim(new SayimaDevam()),
                            MenuTitle = "DEPO-Etiket Yazdır",
                            Icon = SAYFALAR.MOBIL_DEPO_EtiketYazdir.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_DEPO_DepolarArasiSevk:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new UretimDepo.DepolarArasiSevk.DepoArasiSevk2("Uretim"),
                            MenuTitle = "DEPO-Depolar Arası Sevk",
                            Icon = SAYFALAR.MOBIL_DEPO_DepolarArasiSevk.ToString()
                        });
                        break;
                    //10_SipariDurumu
                    case SAYFALAR.MOBIL_SIPARISDURUMU_Tamamlanan:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.SiparisDurumu.TamamlananSiparis(),
                            MenuTitle = "SİPARİŞ-Tamamlanan",
                            Icon = SAYFALAR.MOBIL_SIPARISDURUMU_Tamamlanan.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_SIPARISDURUMU_Onaylanan:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.SiparisDurumu.OnaylananSiparis(),
                            MenuTitle = "SİPARİŞ-Onaylanan",
                            Icon = SAYFALAR.MOBIL_SIPARISDURUMU_Onaylanan.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_SIPARISDURUMU_Bekleyen:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.SiparisDurumu.BekleyenSiparis(),
                            MenuTitle = "SİPARİŞ-Bekleyen",
                            Icon = SAYFALAR.MOBIL_SIPARISDURUMU_Bekleyen.ToString()
                        });
                        break;
                    //11_TeklifDurumu
                    case SAYFALAR.MOBIL_TEKLIFDURUMU_Tamamlanan:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.TeklifDurumu.TamamlananTeklif(),
                            MenuTitle = "TEKLİF-Tamamlanan",
                            Icon = SAYFALAR.MOBIL_TEKLIFDURUMU_Tamamlanan.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_TEKLIFDURUMU_Onaylanan:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.TeklifDurumu.OnaylananTeklif(),
                            MenuTitle = "TEKLİF-Onaylanan",
                            Icon = SAYFALAR.MOBIL_TEKLIFDURUMU_Onaylanan.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_TEKLIFDURUMU_Bekleyen:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.TeklifDurumu.BekleyenTeklif(),
                            MenuTitle = "TEKLİF-Bekleyen",
                            Icon = SAYFALAR.MOBIL_TEKLIFDURUMU_Bekleyen.ToString()
                        });
                        break;
                    //12_Tekstil
                    case SAYFALAR.MOBIL_TEKSTIL_AlinanSiparis:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Tekstil.AlinanSiparisTekstil.TekstilCari(),
                            MenuTitle = "TEKSTİL-Alınan Sipariş",
                            Icon = SAYFALAR.MOBIL_TEKSTIL_AlinanSiparis.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_TEKSTIL_PlanliSatis:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Tekstil.PlanliSts.PlanliSts1(),
                            MenuTitle = "TEKSTİL-Planlı Satış",
                            Icon = SAYFALAR.MOBIL_TEKSTIL_PlanliSatis.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_TEKSTIL_VerilenSiparis:
                        // Both this key and MOBIL_TEKSTIL_PlanliAlis build the same TekstilCari
                        // page used for MOBIL_TEKSTIL_AlinanSiparis.
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Tekstil.AlinanSiparisTekstil.TekstilCari(),
                            MenuTitle = "TEKSTİL-Verilen Sipariş",
                            Icon = SAYFALAR.MOBIL_TEKSTIL_VerilenSiparis.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_TEKSTIL_PlanliAlis:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new DranoTor.Tekstil.AlinanSiparisTekstil.TekstilCari(),
                            MenuTitle = "TEKSTİL-Planlı Alış",
                            Icon = SAYFALAR.MOBIL_TEKSTIL_PlanliAlis.ToString()
                        });
                        break;
                    //13_RAPOR
                    case SAYFALAR.MOBIL_RAPOR_Siparisler:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Siparisler.Siparis1(),
                            MenuTitle = "RAPOR-Sipariş",
                            Icon = SAYFALAR.MOBIL_RAPOR_Siparisler.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_RAPOR_Stoklar:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Rapor.StokRaporu.Stoklar1(),
                            MenuTitle = "RAPOR-Stok",
                            Icon = SAYFALAR.MOBIL_RAPOR_Stoklar.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_RAPOR_Cariler:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Rapor.CarilerRaporu.Cariler1(),
                            MenuTitle = "RAPOR-Cari",
                            Icon = SAYFALAR.MOBIL_RAPOR_Cariler.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_RAPOR_PersonelSatis:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Rapor.PersonelRaporu.PersonelSatisRapor(""),
                            MenuTitle = "RAPOR-Personel Satış",
                            Icon = SAYFALAR.MOBIL_RAPOR_PersonelSatis.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Rapor.Alacakverecek(""),
                            MenuTitle = "RAPOR-Hareket Analiz Küpü",
                            Icon = SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu.ToString()
                        });
                        break;
                    //14_Finans
                    case SAYFALAR.MOBIL_FINANS_Tahsilat:
                        // Both finance pages receive "Pro" as their constructor argument.
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Finans.Tahsilat("Pro"),
                            MenuTitle = "FINANS-Tahsilat",
                            Icon = SAYFALAR.MOBIL_FINANS_Tahsilat.ToString()
                        });
                        break;
                    case SAYFALAR.MOBIL_FINANS_Odeme:
                        masterPageItems2.Add(new Menu
                        {
                            Page = new Finans.Odeme("Pro"),
                            MenuTitle = "FINANS-Ödeme",
                            Icon = SAYFALAR.MOBIL_FINANS_Odeme.ToString()
                        });
                        break;
                    // Parsed values with no case add nothing. This includes MOBIL_VERIGUNCELLE if
                    // the server returns it, so the data-update entry is never duplicated.
                    default:
                        break;
                }
            }

            // Appended after the loop on every successful call, so the data-update entry is always
            // last and the bound list is never empty, even for an empty server array.
            masterPageItems2.Add(new Menu
            {
                Page = new DranoTor.VeriGuncelleme.VeriGuncelle(),
                MenuTitle = "Verileri Güncelle",
                Icon = SAYFALAR.MOBIL_VERIGUNCELLE.ToString()
            });

            // Binding a new list replaces whatever was shown before, including the empty
            // placeholder set by Eko_Menu.
            ListMenu.ItemsSource = masterPageItems2;

            // Returns the cache field itself, the same list instance later returned by null or
            // empty calls.
            return HizliErisimListesi;
        }

        /// <summary>
        /// Fills the carousel with two package pages, makes it the detail pane inside a navigation
        /// bar, and binds an empty master list. Runs once, from the constructor.
        /// </summary>
        void Eko_Menu(KullaniciModel KullaniciModel)
        {
            // This must remain the first child, because ListMenu_ItemTapped casts Children[0] to
            // PaketlerMenu.Eko. It receives the data-update key name as its constructor argument.
            CarouselPage_Eko.Children.Add(new PaketlerMenu.Eko(SAYFALAR.MOBIL_VERIGUNCELLE.ToString()));
            CarouselPage_Eko.Children.Add(new PaketlerMenu.Eko1());
            // FromRgb with integer arguments takes 0 to 255 components, so the bar is red 3, green
            // 150, blue 212, with white title text.
            Detail = new NavigationPage(CarouselPage_Eko) { BarBackgroundColor = Color.FromRgb(3, 150, 212), BarTextColor = Color.White };

            List<Menu> masterPageItems = new List<Menu>();
            // An empty placeholder, so the master list is bound before OnAppearing supplies the
            // quick-access entries.
            ListMenu.ItemsSource = masterPageItems;
        }

        /// <summary>
        /// Selection is left empty; opening a page is handled in ListMenu_ItemTapped.
        /// </summary>
        private void ListMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        /// <summary>
        /// Closes the master pane, then asks the first carousel page to open the page named by the
        /// tapped entry's Icon key. The Page object stored in the entry is not passed on.
        /// </summary>
        private void ListMenu_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The pane closes before the null check, so even a tap on an item that is not a Menu
            // hides it.
            IsPresented = false;
            // The as cast yields null for anything that is not a Menu, and that case returns
            // without opening a page.
            var item = e.Item as Menu;
            if (item == null)
                return;


            ((PaketlerMenu.Eko)CarouselPage_Eko.Children[0]).SayfaAc(item.Icon);
        }
    }
}
