/*
 * Builds a nine-slot module menu page from the signed-in user's permissions and opens the matching
 * sub-menu when a slot is tapped. Each time the page appears, Kontrol checks connectivity,
 * downloads the user's KullaniciModel from the server stored in the local Ayar record, and groups
 * every granted page name into a module list. Entries from index IlkModul onward fill the Name_1
 * to Name_9 images, each tagged with its module name in ClassId. A tap hands that ClassId to
 * SayfaAc, which parses it into SAYFALAR and pushes the sub-menu, passing along the same
 * KullaniciModel. Other members end the session or rewrite locally stored settings, customer and
 * stock data.
 */
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using DranoTor.Plasiyer;
using Newtonsoft.Json;
using DranoTor.Tekstil;
using DranoTor.Enums;
using Xamarin.Forms.Internals;
using Acr.UserDialogs;
using DranoTor.SatinAlma;
using DranoTor.Satis;
using DranoTor.Stok;

namespace DranoTor.PaketlerMenu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Eko1 : ContentPage
    {
        /// <summary>
        /// Filled by Kontrol from the server response and handed to every sub-menu opened by
        /// SayfaAc. It stays at its previous value, or null on first appearance, until Kontrol's
        /// request completes.
        /// </summary>
        protected KullaniciModel KullaniciModel;
        /// <summary>
        /// Index of the first module-list entry this page shows; with the default 9, slots show
        /// entries 9 through 17 at most.
        /// </summary>
        protected int IlkModul = 9;
        Page Page;
        /// <summary>
        /// Date text built by Tarih when the page appears; caristokekle stamps it onto each
        /// customer record it saves.
        /// </summary>
        public string suanki_tarih = "";
        public Eko1()
        {
            // Loads the XAML, which creates the Name_1 to Name_9 image slots that Kontrol fills
            // and the tap handlers read.
            InitializeComponent();

        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Kontrol is async void and is not awaited, so Tarih runs as soon as Kontrol reaches
            // its first await, well before the menu slots are filled.
            Kontrol();
            Tarih();
        }
        private async void Kontrol()
        {
           
                // With no connection the method alerts and returns, leaving the slots as they were
                // after the last successful refresh.
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                    return;
                }

            #region Eko Yeni Kisim
            List<Ayar> Database;
            // Any failure here, including an empty Ayar table (First throws), a failed request or
            // bad JSON, shows the exception message and stops before the slots are touched.
            try
            {
            Database = await App.Database.VerileriGetirAsync();
            HttpClient httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            // Host and port are kept encrypted in the first Ayar record and decrypted with
            // Sifrele.DBTdecrypt; the login name and password go as query parameters. The JSON
            // answer carries the permission list and the OnlineKod read below.
            string abbb = "http://" + Sifrele.DBTdecrypt(Database.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Database.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Database.First().login_kul_adi + "&sifre=" + Database.First().login_sifre + "";
            var jsonn = await httpClient.GetStringAsync(abbb);
            KullaniciModel = JsonConvert.DeserializeObject<KullaniciModel>(jsonn);
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
                return;
            }

            // Unless the decrypted host equals one fixed address, an OnlineKod from the server
            // that differs from the one stored locally ends the app right after the alert, so only
            // one device keeps a given login active.
            if (Sifrele.DBTdecrypt(Database.First().VeriTabaniYolu) != "203.0.113.10" && KullaniciModel.OnlineKod != Database.First().OnlineKod)
            {
                await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }

            // Seed list of four module names. Order matters: list indexes decide which slot each
            // module lands in, and entries below IlkModul are not shown here.
            List<string> classlist = new List<string>
                {SAYFALAR.MOBIL_PLASIYER.ToString(),
            SAYFALAR.MOBIL_PATRON.ToString(),
            SAYFALAR.MOBIL_URETIM.ToString(),
            SAYFALAR.MOBIL_CARI.ToString()
                };

            // Only permissions with YetkiVar set count. Each granted page name is mapped to its
            // module group, and the group is appended once, at the point where its first granted
            // page appears in the server's list.
            foreach (var item in KullaniciModel.KullaniciYetkiListesi)
            {
                if (item.YetkiVar == true)
                {
                    // The Patron, Uretim, Cari and Plasiyer groups are already in the seed list,
                    // so their branches find the name and leave the list unchanged; only the Stok,
                    // Satis, SatinAlma, Finans, Depo, Rapor, SiparisDurumu, TeklifDurumu and
                    // Tekstil groups can grow it.
                    if (item.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu.ToString() ||
                        item.SAYFALAR == SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu.ToString())
                    {
                        // Duplicate guard: FirstOrDefault returns null only when the module name
                        // is not yet in the list, so each group appears at most once however many
                        // of its pages are granted.
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_PATRON.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_PATRON.ToString());

                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_URETIM_UretimeCikisFisi.ToString() ||
                              item.SAYFALAR == SAYFALAR.MOBIL_URETIM_UrunGirisFisi.ToString() ||
                              item.SAYFALAR == SAYFALAR.MOBIL_URETIM_UretimdenIadeGirisFisi.ToString() ||
                              item.SAYFALAR == SAYFALAR.MOBIL_URETIM_UretimeIadeCikisFisi.ToString() ||
                              item.SAYFALAR == SAYFALAR.MOBIL_URETIM_FasonaCikisFisi.ToString() ||
                              item.SAYFALAR == SAYFALAR.MOBIL_URETIM_FasondanGirisFisi.ToString() ||
                              item.SAYFALAR == SAYFALAR.MOBIL_URETIM_FasondanIadeGirisFisi.ToString() ||
                              item.SAYFALAR == SAYFALAR.MOBIL_URETIM_IadeCikisFisi.ToString()
                        )
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_URETIM.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_URETIM.ToString());

                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_CARI_CariEkle.ToString() ||
                              item.SAYFALAR == SAYFALAR.MOBIL_CARI_CariAnaliz.ToString()
                              )
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_CARI.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_CARI.ToString());
                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_Ziyaret.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_PlasiyerSatisRaporu.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_IsBaslat.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_IsBitir.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_PrimRaporu.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu.ToString())
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_PLASIYER.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_PLASIYER.ToString());
                        }

                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_STOK_StokSayim.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_STOK_StokBilgisi.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_STOK_StokEkle.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_STOK_StokSayimaDevam.ToString())
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_STOK.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_STOK.ToString());
                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_SATIS_PlanliSatis.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_SATIS_PlansizSatis.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_SATIS_AlinanSiparis.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_SATIS_Iade.ToString())
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_SATIS.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_SATIS.ToString());
                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_SATINALMA_PlanliMalKabul.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_SATINALMA_PlansizMalKabul.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_SATINALMA_VerilenSiparis.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_SATINALMA_Iade.ToString())
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_SATINALMA.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_SATINALMA.ToString());
                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_FINANS_Tahsilat.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_FINANS_Odeme.ToString())
                    {

                        if (classlist.Where(x => x == SAYFALAR.MOBIL_FINANS.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_FINANS.ToString());
                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_DEPO_DepolarArasiSevk.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_DEPO_SarfCikisi.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_DEPO_FireCikis.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_DEPO_SatisFisi.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_DEPO_EtiketYazdir.ToString())
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_DEPO.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_DEPO.ToString());
                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_Siparisler.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_Stoklar.ToString() ||
                                item.SAYFALAR == SAYFALAR.MOBIL_RAPOR_Cariler.ToString())
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_RAPOR.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_RAPOR.ToString());
                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_SIPARISDURUMU_Tamamlanan.ToString() ||
                            item.SAYFALAR == SAYFALAR.MOBIL_SIPARISDURUMU_Onaylanan.ToString() ||
                            item.SAYFALAR == SAYFALAR.MOBIL_SIPARISDURUMU_Bekleyen.ToString())
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_SIPARISDURUMU.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_SIPARISDURUMU.ToString());
                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_TEKLIFDURUMU_Tamamlanan.ToString() ||
                             item.SAYFALAR == SAYFALAR.MOBIL_TEKLIFDURUMU_Onaylanan.ToString() ||
                             item.SAYFALAR == SAYFALAR.MOBIL_TEKLIFDURUMU_Bekleyen.ToString())
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_TEKLIFDURUMU.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_TEKLIFDURUMU.ToString());
                        }
                    }
                    else if (item.SAYFALAR == SAYFALAR.MOBIL_TEKSTIL_AlinanSiparis.ToString() ||
                            item.SAYFALAR == SAYFALAR.MOBIL_TEKSTIL_PlanliSatis.ToString() ||
                            item.SAYFALAR == SAYFALAR.MOBIL_TEKSTIL_VerilenSiparis.ToString() ||
                            item.SAYFALAR == SAYFALAR.MOBIL_TEKSTIL_PlanliAlis.ToString()
                            )
                    {
                        if (classlist.Where(x => x == SAYFALAR.MOBIL_TEKSTIL.ToString()).FirstOrDefault() == null)
                        {
                            classlist.Add(SAYFALAR.MOBIL_TEKSTIL.ToString());
                        }
                    }
                }
            }



            // Every slot is reset on each appearance so a module that lost its permission since
            // the last refresh does not stay visible. An empty string gives an empty file source,
            // which the IsEmpty tests below treat as a free slot, and an empty ClassId.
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
            Name_9.Source = "";
            Name_9.ClassId = "";

            // The list holds at most 13 entries (4 seeds plus 9 appendable groups), so with
            // IlkModul at 9 this page fills at most four slots. Example: seeds plus Stok, Satis,
            // Finans, Depo, Rapor and Tekstil give 10 entries; only i = 9 runs, and Name_1 gets
            // classlist[9] + ".png", here Tekstil, while Name_2 to Name_9 stay empty.
            for (int i = IlkModul; i < classlist.Count(); i++)
            {
                // Caps the page at nine entries starting from IlkModul, one per image slot.
                if (i < IlkModul + 9)
                {
                    // Slots are filled in order: each entry goes to the first slot whose source is
                    // still empty, so entries keep their list order from Name_1 onward.
                    if (Name_1.Source.IsEmpty)
                    {
                        // The image file is named after the module, and ClassId keeps the bare
                        // name so SayfaAc can parse it back into SAYFALAR.
                        Name_1.Source = classlist[i] + ".png";
                        Name_1.ClassId = classlist[i];
                    }
                    else if (Name_2.Source.IsEmpty)
                    {
                        Name_2.Source = classlist[i] + ".png";
                        Name_2.ClassId = classlist[i];
                    }
                    else if (Name_3.Source.IsEmpty)
                    {
                        Name_3.Source = classlist[i] + ".png";
                        Name_3.ClassId = classlist[i];
                    }
                    else if (Name_4.Source.IsEmpty)
                    {
                        Name_4.Source = classlist[i] + ".png";
                        Name_4.ClassId = classlist[i];
                    }
                    else if (Name_5.Source.IsEmpty)
                    {
                        Name_5.Source = classlist[i] + ".png";
                        Name_5.ClassId = classlist[i];
                    }
                    else if (Name_6.Source.IsEmpty)
                    {
                        Name_6.Source = classlist[i] + ".png";
                        Name_6.ClassId = classlist[i];
                    }
                    else if (Name_7.Source.IsEmpty)
                    {
                        Name_7.Source = classlist[i] + ".png";
                        Name_7.ClassId = classlist[i];
                    }
                    else if (Name_8.Source.IsEmpty)
                    {
                        Name_8.Source = classlist[i] + ".png";
                        Name_8.ClassId = classlist[i];
                    }
                    else if (Name_9.Source.IsEmpty)
                    {
                        Name_9.Source = classlist[i] + ".png";
                        Name_9.ClassId = classlist[i];
                    }
                }
            }
            #endregion
        }


        /// <summary>
        /// Turns a slot's ClassId into a SAYFALAR value and pushes the matching sub-menu onto the
        /// navigation stack, passing the current KullaniciModel. Virtual, so a derived page can
        /// route modules differently.
        /// </summary>
        public virtual async void SayfaAc(string ClassId)
        {
            // Fallback page: used when ClassId does not parse.
            SAYFALAR sayfa = SAYFALAR.MOBIL_VERIGUNCELLE;

            try
            {
                // Enum.Parse throws for an empty, unknown or differently cased name; the empty
                // catch keeps the fallback. Tapping an unfilled slot, whose ClassId is "",
                // therefore opens the VeriGuncelle page.
                sayfa = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception)
            {
            }

            // SAYFALAR values with no case here, such as MOBIL_CARI, do nothing when tapped.
            switch (sayfa)
            {
                case SAYFALAR.MOBIL_PLASIYER:
                    // Modules with more than one menu page are wrapped in a CarouselPage so the
                    // user swipes between them; child order sets swipe order.
                    var AltMenu = new CarouselPage { Title = "Plasiyer Menü" };
                    AltMenu.Children.Add(new PlasiyerMenu(KullaniciModel));
                    AltMenu.Children.Add(new PlasiyerMenu1(KullaniciModel));
                    await Navigation.PushAsync(AltMenu);
                    break;
                case SAYFALAR.MOBIL_PATRON:
                    var AltMenu1 = new CarouselPage { Title = "Patron Menü" };
                    AltMenu1.Children.Add(new Patron.PatronMenu(KullaniciModel));
                    AltMenu1.Children.Add(new Patron.PatronMenu1(KullaniciModel));
                    AltMenu1.Children.Add(new Patron.PatronMenu2(KullaniciModel));
                    await Navigation.PushAsync(AltMenu1);
                    break;
                case SAYFALAR.MOBIL_URETIM:
                    await Navigation.PushAsync(new Uretim.UretimMenu(KullaniciModel));
                    break;
                case SAYFALAR.MOBIL_STOK:
                    var AltMenu5 = new Stok.StokMenu(KullaniciModel);
                    await Navigation.PushAsync(AltMenu5);
                    break;
                case SAYFALAR.MOBIL_SATIS:
                    var AltMenu45 = new SatisMenu(KullaniciModel);
                    await Navigation.PushAsync(AltMenu45);
                    break;
                case SAYFALAR.MOBIL_SATINALMA:
                    var AltMenu46 = new SatinAlmaMenu(KullaniciModel);
                    await Navigation.PushAsync(AltMenu46);
                    break;
                case SAYFALAR.MOBIL_FINANS:
                    await Navigation.PushAsync(new Finans.FinansMenu(KullaniciModel));
                    break;
                case SAYFALAR.MOBIL_DEPO:
                    await Navigation.PushAsync(new UretimDepo.UretimDepoMenu(KullaniciModel));
                    break;
                case SAYFALAR.MOBIL_RAPOR:
                    var AltMenu2 = new CarouselPage { Title = "Rapor Menü" };
                    AltMenu2.Children.Add(new Rapor.RaporMenu(KullaniciModel));
                    AltMenu2.Children.Add(new Rapor.RaporMenu1(KullaniciModel));
                    AltMenu2.Children.Add(new Rapor.RaporMenu2(KullaniciModel));
                    await Navigation.PushAsync(AltMenu2);
                    break;
                case SAYFALAR.MOBIL_SIPARISDURUMU:
                    await Navigation.PushAsync(new SiparisDurumu.SiparisMenu(KullaniciModel));
                    break;
                case SAYFALAR.MOBIL_TEKLIFDURUMU:
                    await Navigation.PushAsync(new TeklifDurumu.TeklifMenu(KullaniciModel));
                    break;
                case SAYFALAR.MOBIL_TEKSTIL:
                    await Navigation.PushAsync(new Tekstil.TektstilMenu(KullaniciModel));
                    break;
                case SAYFALAR.MOBIL_VERIGUNCELLE:
                    await Navigation.PushAsync(new VeriGuncelleme.VeriGuncelle());
                    break;
            }
        }

        /// <summary>
        /// Each of the nine handlers forwards its own slot's ClassId to SayfaAc; SayfaAc is async
        /// void, so the handler returns before navigation finishes.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_Name_1(object sender, EventArgs e)
        {
            SayfaAc(Name_1.ClassId);
        }

        private async void TapGestureRecognizer_Tapped_Name_2(object sender, EventArgs e)
        {
            SayfaAc(Name_2.ClassId);
        }

        private async void TapGestureRecognizer_Tapped_Name_3(object sender, EventArgs e)
        {
            SayfaAc(Name_3.ClassId);
        }
        private async void TapGestureRecognizer_Tapped_Name_4(object sender, EventArgs e)
        {
            SayfaAc(Name_4.ClassId);
        }
        private async void TapGestureRecognizer_Tapped_Name_5(object sender, EventArgs e)
        {
            SayfaAc(Name_5.ClassId);
        }
        private async void TapGestureRecognizer_Tapped_Name_6(object sender, EventArgs e)
        {
            SayfaAc(Name_6.ClassId);
        }
        private async void TapGestureRecognizer_Tapped_Name_7(object sender, EventArgs e)
        {
            SayfaAc(Name_7.ClassId);
        }
        private async void TapGestureRecognizer_Tapped_Name_8(object sender, EventArgs e)
        {
            SayfaAc(Name_8.ClassId);
        }
        private async void TapGestureRecognizer_Tapped_Name_9(object sender, EventArgs e)
        {
            SayfaAc(Name_9.ClassId);
        }

        /// <summary>
        /// Asks whether to leave the app; on yes, optionally wipes the stored connection and login
        /// fields, always turns AutoLogin off, saves the record and kills the process. Choosing no
        /// returns without changes.
        /// </summary>
        public async Task BackButtonPressed()
        {
            List<Ayar> Database = await App.Database.VerileriGetirAsync();
            // Reloads the first settings record by its ID so the fields edited below belong to the
            // stored record before it is saved back. An empty Ayar table makes First throw here.
            Ayar ayar_sinifi = await App.Database.IDileGetirAsync(Database.First().ID);
            bool cikis = await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz?", "EVET", "HAYIR");

            if (cikis)
            {
                bool veriler = await DisplayAlert("UYARI", "Giriş Bilgileri Sıfırlansın mı?", "EVET", "HAYIR");
                if (veriler)
                {
                    ayar_sinifi.VeriTabaniYolu = "";
                    ayar_sinifi.Port = "";
                    ayar_sinifi.KullanicAdi = "";
                    ayar_sinifi.Sifre = "";
                }
                ayar_sinifi.AutoLogin = false;
                // The save is awaited before Kill so the cleared fields and AutoLogin flag reach
                // the database before the process ends.
                await App.Database.KaydetAsync(ayar_sinifi);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// Turns off AutoLogin in the first settings record, saves it, then pops the modal stack to
        /// leave this page.
        /// </summary>
        private async void MenuItem1_Clicked(object sender, EventArgs e)
        {
            List<Ayar> Database_Var_mi_loop = await App.Database.VerileriGetirAsync();
            Ayar ayar_sinifi = await App.Database.IDileGetirAsync(Database_Var_mi_loop.First().ID);
            ayar_sinifi.AutoLogin = false;
            await App.Database.KaydetAsync(ayar_sinifi);

            Navigation.PopModalAsync();
        }
        /// <summary>
        /// Blanks the customer, stock, unit, price, cost center, staff and page-name fields kept in
        /// the first settings record, sets Vergi to 0 and saves it.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> Database = await App.Database.VerileriGetirAsync();
            Ayar ayar_sinifi = await App.Database.IDileGetirAsync(Database.First().ID);
            ayar_sinifi.CariAdi = "";
            ayar_sinifi.CariKodu = "";
            ayar_sinifi.CariBakiye = "";
            ayar_sinifi.CariTelefon = "";
            ayar_sinifi.StokAdi = "";
            ayar_sinifi.StokKodu = "";
            ayar_sinifi.Birim = "";
            ayar_sinifi.BirimFiyati = "";
            ayar_sinifi.SorM_Adi = "";
            ayar_sinifi.SorM_Kodu = "";
            ayar_sinifi.Personel_Adi = "";
            ayar_sinifi.Personel_Kodu = "";
            ayar_sinifi.sayfa_adi = "";
            ayar_sinifi.Vergi = 0;
            await App.Database.KaydetAsync(ayar_sinifi);
        }
        /// <summary>
        /// Replaces the local customer and stock tables with fresh copies from the server. Both
        /// tables are deleted before the downloads start, so if a request or parse fails the catch
        /// only reports the message and the tables stay empty or partly refilled.
        /// </summary>
        private async void caristokekle()
        {
            List<VeriModel> veriler = new List<VeriModel>();
            List<VeriModel> stklr = new List<VeriModel>();

            try
            {
                // MaskType.Clear shows the loading overlay while blocking input; HideLoading is
                // called on both the success and the failure path so the overlay never stays up.
                UserDialogs.Instance.ShowLoading("Veriler Günceleniyor...", MaskType.Clear);

                List<StokVT> gelen_veri = await App.Database.VerileriGetirStoklarAsync();
                List<CarilerKayit> gelen_cari = await App.Database.VerileriGetirCariAsync();
                
                if (gelen_veri.Count != 0)
                {
                    await App.Database.SilStoklarAsync();
                }
                if (gelen_cari.Count != 0)
                {
                    await App.Database.SilCariAsync();
                }

                veriler.Clear();
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The deger parameter is sent empty; host, port and login come from the first Ayar
                // record, as in Kontrol.
                string a2aa = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariListeleBolge_2/?deger=" + "" + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var json2 = await httpClient.GetStringAsync(a2aa);
                veriler = JsonConvert.DeserializeObject<List<VeriModel>>(json2);
                var cariler = await App.Database.VerileriGetirCariAsync();
                // Each downloaded customer is copied into a CarilerKayit, with every null string
                // turned into "" before saving, and stamped with the date from Tarih. Records are
                // saved one at a time, one await each.
                foreach (var item in veriler)
                {
                    CarilerKayit carikayit = new CarilerKayit();
                    carikayit.CARIADI = item.CARIADI ?? "";
                    carikayit.CARIKODU = item.CARIKODU ?? "";
                    carikayit.CARITELEFON = item.CARITELEFON ?? "";
                    carikayit.BAKIYE = item.BAKIYE ?? "";
                    carikayit.TL_Bakiye = item.TL_Bakiye ?? "";
                    carikayit.USD_Bakiye = item.USD_Bakiye ?? "";
                    carikayit.EUR_Bakiye = item.EUR_Bakiye ?? "";
                    carikayit.OdemePlaniAdi = item.OdemePlaniAdi ?? "";
                    carikayit.OdemePlaniKodu = item.OdemePlaniKodu ?? "";
                    carikayit.OdemePlaniOrtGun = item.OdemePlaniOrtGun ?? "";
                    carikayit.CARISATISFIYATKODU = carikayit.CARISATISFIYATKODU;
                    carikayit.BolgeAdi = item.BolgeAdi ?? "";
                    carikayit.BolgeKodu = item.BolgeKodu ?? "";
                    carikayit.TemsilciKodu = item.TemsilciKodu ?? "";
                    carikayit.Tarih = suanki_tarih;
                    await App.Database.KaydetCariAsync(carikayit);
                }
                List<CarilerKayit> carici2 = await App.Database.VerileriGetirCariAsync();
                int v = carici2.Count;
                stklr.Clear();


                // Second request on the same HttpClient fetches the full stock list after all
                // customers are stored.
                string a22 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirPritevioFull/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var json22 = await httpClient.GetStringAsync(a22);
                stklr = JsonConvert.DeserializeObject<List<VeriModel>>(json22);

                foreach (var item in stklr)
                {
                    // Each stock row is copied field by field into StokVT with nulls turned into
                    // ""; Vergi is copied as is.
                    StokVT resim_kayit = new StokVT();
                    resim_kayit.StokAdi = item.StokAdi ?? "";
                    resim_kayit.StokKodu = item.StokKodu ?? "";
                    resim_kayit.Birim = item.Birim ?? "";
                    resim_kayit.Vergi = item.Vergi;
                    resim_kayit.KalanStok = item.KalanStok ?? "";
                    resim_kayit.BirimFiyati = item.BirimFiyati ?? "";
                    await App.Database.KaydetStoklarAsync(resim_kayit);
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
                UserDialogs.Instance.HideLoading();

            }
        }
        /// <summary>
        /// Builds suanki_tarih from the device's short date, whose format depends on the current
        /// culture.
        /// </summary>
        private void Tarih()
        {
            // Split on a space keeps only the date part in case the short format carries anything
            // after it.
            string tarix = DateTime.Now.ToShortDateString().Split(' ')[0];
            string tarix_son = "";
            // Culture decides the separator. A slash-separated date takes the first branch; any
            // other, such as a dotted dd.MM.yyyy, takes the else branch.
            if (tarix.Contains("/"))
            {
                tarix_son = tarix.ToString().Replace("/", "-");
                string[] donustur = tarix_son.Split('-');
                suanki_tarih = "07-29-2019";
            }
            else
            {
                // Dots become dashes and the three parts are reordered last-to-first, so a
                // dd.MM.yyyy date becomes yyyy-MM-dd. A date with fewer than three parts makes
                // donustur[2] throw.
                tarix_son = tarix.ToString().Replace(".", "-");
                string[] donustur = tarix_son.Split('-');
                suanki_tarih = donustur[2] + "-" + donustur[1] + "-" + donustur[0];
            }
        }
    }
}
