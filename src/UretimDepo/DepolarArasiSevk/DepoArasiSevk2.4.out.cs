/*
 * Builds a stock transfer document between two warehouses. The page collects a header (document
 * type, number, date, source and target warehouse) and queues stock lines in the shared static
 * list AdimStoklar.stokList2, which the ListView displays. The add button checks each line against
 * the source warehouse stock minus what is already queued, appends the line and clears the line
 * fields. The complete button checks the header, asks for confirmation and runs
 * TemizlikIslemleri.Process. It then writes each queued line as a STOKHAREKETLERI row and removes
 * it from the list. Because the list is static and the constructor never clears it, queued lines
 * are kept when the page is left and built again, until they are saved or cleared.
 */
using Acr.UserDialogs;
using DranoTor.Temizlik;
using DranoTor.Uretim;
using DranoTor.UretimDepo.Option2.DepolarArasiSevk.GetModel;
using DranoTor.ustmenu.Option;
using DranoTor.ustmenu.Option.tarihmenu;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PullToRefresh;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DranoTor.Urun.ListView_Satinalma_stok;

namespace DranoTor.UretimDepo.DepolarArasiSevk
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepoArasiSevk2 : ContentPage
    {
        public static string Text_stok_degeri = "";
        /// <summary>
        /// Binds the list and attaches every button handler. The handlers read the page's entries
        /// when they are clicked, so they see whatever the user or the picker pages have put there
        /// by then.
        /// </summary>
        public DepoArasiSevk2()
        {
            InitializeComponent();
            Liste_stoklar.ItemTemplate = StokSatiriSablonu();
            // The static field is shared by all instances of the page. It is reset to null, not to
            // the empty string it starts with, each time a page is built.
            DepoArasiSevk2.Text_stok_degeri = null;
            // The page binds the shared static list instead of a new one, so lines queued earlier
            // still appear on a newly built page.
            Liste_stoklar.ItemsSource = AdimStoklar.stokList2;
            BtnKaynakDepo.Clicked += async (sender, e) =>
             {
                 // Opens the warehouse list in "Kaynak" mode. The target button below opens the
                 // same page with "Hedef".
                 await Navigation.PushAsync(new DepoListView("Kaynak", 0, ""));
             };
            BtnHedefDepo.Clicked += async (sender, e) =>
            {
                await Navigation.PushAsync(new DepoListView("Hedef", 0, ""));
            };
            Pckr_Tarih.Format = EnumData.DateFormat;
            // This try only covers attaching the handlers. An exception thrown later inside an
            // async handler does not come back here, and only the save handler has a catch of its
            // own.
            try
            {
                Btn_Stok_Sec.Clicked += async (sender, e) =>
                {

                    await Navigation.PushAsync(new Stok());
                };
                Btn_Ekle.Clicked += async (sender, e) =>
                {
                    // Header fields are checked first and line fields after them. Each failed
                    // check shows one message and stops, so the user sees only the first missing
                    // field.
                    if (string.IsNullOrEmpty(EntryEvrakTip.Text))
                    {
                        await DisplayAlert("Hata!", "Evrak Tip boş geçilemez", "Tamam");
                        return;
                    }
                    if (string.IsNullOrEmpty(EntryEvrakNo.Text))
                    {
                        await DisplayAlert("Hata!", "Evrak No boş geçilemez", "Tamam");
                        return;
                    }
                    if (string.IsNullOrEmpty(Pckr_Tarih.Date.ToString()))
                    {
                        await DisplayAlert("Hata!", "Tarih boş geçilemez", "Tamam");
                        return;
                    }
                    if (string.IsNullOrEmpty(EntryKaynak.Text))
                    {
                        await DisplayAlert("Hata!", "Kaynak Seçimi boş geçilemez", "Tamam");
                        return;
                    }
                    if (string.IsNullOrEmpty(EntryHedefDepo.Text))
                    {
                        await DisplayAlert("Hata!", "Hareket Tipi boş geçilemez", "Tamam");
                        return;
                    }

                    if (string.IsNullOrEmpty(EntryStokAdi.Text))
                    {
                        await DisplayAlert("Hata!", "Stok Adı boş geçilemez", "Tamam");
                        return;
                    }
                    if (string.IsNullOrEmpty(EntryPartiKodu.Text))
                    {
                        await DisplayAlert("Hata!", "Parti Kodu boş geçilemez", "Tamam");
                        return;
                    }
                    if (string.IsNullOrEmpty(Entry_Miktar.Text))
                    {
                        await DisplayAlert("Hata!", "Miktar boş geçilemez", "Tamam");
                        return;
                    }
                    // TryParse rejects text that is not a number in the current culture,
                    // and zero or less.
                    if (!decimal.TryParse(Entry_Miktar.Text, out decimal miktarKontrol) || miktarKontrol <= 0)
                    {
                        await DisplayAlert("Hata!", "Sıfır Miktar Eklenemez", "Tamam");
                        return;
                    }

                    decimal girilenmiktar = Convert.ToDecimal(Entry_Miktar.Text);
                    if (girilenmiktar == 0)
                    {
                        await DisplayAlert("Hata!", "Miktar boş gelemez ve 0 girilemez", "Tamam");
                        return;
                    }

                    // The available quantity is the source warehouse stock for this code and
                    // batch, minus what is already queued for the same source, code and batch. For
                    // example, with 10 in stock and 4 queued, 6 remain: entering 7 is refused and
                    // 6 is accepted.
                    decimal Depomiktar = DepoStoklar.GetDegerStok2(EntryKaynak.Text, Entry_kodu.Text, EntryPartiKodu.Text);
                    decimal TempAdimMiktar = AdimStoklar.GetDegerStok2(EntryKaynak.Text, Entry_kodu.Text, EntryPartiKodu.Text);
                    decimal uMIktar = (Depomiktar - TempAdimMiktar);
                    if (Convert.ToDecimal(uMIktar) < girilenmiktar)
                    {
                        await DisplayAlert("Hata!", "Stok miktardan fazla sevk edilemez", "Tamam");
                        return;
                    }
                    // The line stores the quantity as the entered text, which is converted to
                    // decimal only when saving. The unit is the picker's selected item as text.
                    List<BarcodeListemodal> product = new List<BarcodeListemodal>();

                    product.Add(new BarcodeListemodal()
                    {
                        STOKKODU = Entry_kodu.Text,
                        STOKADI = EntryStokAdi.Text,
                        PARTI_KODU = EntryPartiKodu.Text,
                        MIKTAR = Entry_Miktar.Text,
                        BIRIMID = PckrBirim.SelectedItem.ToString(),
                        KAYNAK = EntryKaynak.Text,
                        HEDEF = EntryHedefDepo.Text,
                        BELGE_IZAHAT ="" ,
                    });
                    AdimStoklar.stokList2.Add(product[0]);
                    Liste_stoklar.ItemsSource = AdimStoklar.stokList2;
                    // Clears the line fields and also the document number and belge fields.
                    // Document type, date, source and target are kept, so more lines can go into
                    // the same document.
                    Entry_kodu.Text = "";
                    EntryStokAdi.Text = "";
                    EntryPartiKodu.Text = "";
                    EntryEvrakNo.Text = "";
                    EntryBelge.Text = "";
                    
                    Entry_Miktar.Text = "";
                    PckrBirim.SelectedIndex = 0;
                };


                // Clears the header and line entries but leaves the queued lines alone. The date
                // keeps its value; only its display format is applied again.
                Btn_temizle.Clicked += async (sender, e) =>
                {
                    EntryEvrakTip.Text = "";
                    EntryEvrakNo.Text = "";
                    Pckr_Tarih.Format = EnumData.DateFormat;
                    EntryKaynak.Text = "";
                    EntryHedefDepo.Text = "";
                    Entry_kodu.Text = "";
                    EntryStokAdi.Text = "";
                    EntryPartiKodu.Text = "";
                    Entry_Miktar.Text = "";
                    PckrBirim.SelectedIndex = 0;
                };

                Btn_Temizle.Clicked += async (sender, e) =>
                {
                    // Empties the queue. Setting ItemsSource to null first makes the ListView
                    // reload, because assigning the same list object again is not a change to the
                    // bindable property.
                    AdimStoklar.stokList2.Clear();
                    Liste_stoklar.ItemsSource = null;
                    Liste_stoklar.ItemsSource = AdimStoklar.stokList2;
                };

                Btn_Tamamla.Clicked += async (sender, e) =>
                {
                    // Only the header is checked here; each line was checked against stock when it
                    // was added.
                    if (AdimStoklar.stokList2.Count == 0)
                    {
                        await DisplayAlert("Hata", "Evrak içerisine stok bilgisi eklemelisiniz", "Tamam");
                        return;
                    }

                    if (string.IsNullOrEmpty(EntryEvrakTip.Text))
                    {
                        await DisplayAlert("Hata!", "Evrak Tip boş geçilemez", "Tamam");
                        return;
                    }
                    if (string.IsNullOrEmpty(EntryEvrakNo.Text))
                    {
                        await DisplayAlert("Hata!", "Evrak No boş geçilemez", "Tamam");
                        return;
                    }
                    if (string.IsNullOrEmpty(Pckr_Tarih.Date.ToString()))
                    {
                        await DisplayAlert("Hata!", "Tarih boş geçilemez", "Tamam");
                        return;
                    }
                    if (string.IsNullOrEmpty(EntryKaynak.Text))
                    {
                        await DisplayAlert("Hata!", "Kaynak Seçimi boş geçilemez", "Tamam");
                        return;
                    }
                    if (string.IsNullOrEmpty(EntryHedefDepo.Text))
                    {
                        await DisplayAlert("Hata!", "Hareket Tipi boş geçilemez", "Tamam");
                        return;
                    }

                    

                    // Nothing is written if the user answers Hayır.
                    bool answer = await DisplayAlert("Onay Sor?", "Evrak' Kaydediliyor Emin Misiniz?", "Evet", "Hayır");
                    if (answer == false)
                    {
                        return;
                    }

                    // Runs once, after confirmation and before the first record is written, so it
                    // has already run even if the first insert fails.
                    TemizlikIslemleri.Process();
                    try
                    {
                        // Each line gets its own data context and its own SubmitChanges call, so
                        // the records are saved one by one. Each stored line is removed from the
                        // list, so if line three fails only it and the later lines stay queued,
                        // and the error is shown by the catch below.
                        for(int i = 0; i < AdimStoklar.stokList2.Count;i++)
                        {
                            var context = new DataClasses1DataContext();
                            // Most fields are fixed: prices, taxes and discounts are zero,
                            // HAREKETTIP is 1, and the module and type come from the EvrakNo and
                            // EvrakTuru enums. The warehouse code is looked up from the source
                            // text before its first '-', or from the whole text if it has none.
                            // Convert.ToInt32 throws when the document number is not a whole
                            // number, which jumps to the catch before this line is stored or
                            // removed.
                            var newRecord = new STOKHAREKETLERI
                            {
                                BARKOD_ID = 0,
                                COK_BELGE_NO = "",
                                KAYNAK_EVRAK_MODULU = (int)EvrakNo.Stok,
                                KAYNAK_EVRAK_TURU = (int)EvrakTuru.DepoAraSevk,
                                KAYNAK_EVRAK_ID = 0,
                                KAYNAK_EVRAK_SORA_NO = Convert.ToInt32(EntryEvrakNo.Text),
                                STOK_ID = GetInfo.Get.GetStok(AdimStoklar.stokList2[i].STOKKODU),
                                STOK_KODU = AdimStoklar.stokList2[i].STOKKODU,
                                STOK_ADI = AdimStoklar.stokList2[i].STOKADI,
                                Kademeli_StokKodu = "",
                                Kademe = "",
                                PARTI_KODU = AdimStoklar.stokList2[i].PARTI_KODU,
                                TERAZI_MIKTARI = 0,
                                TERAZI_BIRIMI = 0,
                                HAREKETTIP = 1,
                                TURID = (int)EvrakTuru.DepoAraSevk,
                                FISID = (int)EvrakTuru.DepoAraSevk,
                                MIKTAR = (decimal)Convert.ToDecimal(AdimStoklar.stokList2[i].MIKTAR),
                                STOK_BIRIMI = (int)GetInfo.Get.GetBirim(AdimStoklar.stokList2[i].BIRIMID),
                                DEPO_KODU = GetInfo.Get.GetDepo(EntryKaynak.Text.Split('-')[0]),
                                ISLETME_KODU = (int)GetInfo.Get.GetIsletme(),
                                FIRMA_ID = (int)GetInfo.Get.GetFirma(),
                                DONEM_ID = (int)GetInfo.Get.GetDonem(),
                                KULLANICI_ID = (int)GetInfo.Get.GetUserGuid(),
                                EVRAK_TIPI = EntryEvrakTip.Text,
                                EVRAK_SIRANO = (int)Convert.ToInt32(EntryEvrakNo.Text),
                                TARIH = Pckr_Tarih.Date,
                                ACIKLAMA = "",
                                FIS_ACIKLAMA = "",
                                HAREKET_ACIKLAMA = "",
                                LISANSKODU = GetInfo.Get.GetLisansKodu(),
                                LISANS_TIPI = (int)1,
                                SUBEKODU = (int)GetInfo.Get.GetSubeKodu(),
                                CARIID = 0,
                                BIRIM_FIYATI = 0,
                                FIYATI = 0,
                                DOVZ_BIRIM_FIYATI = 0,
                                DOVZ_FIYAT = 0,
                                KDV_YUZDESI = 0,
                                KDV_TUTARI = 0,
                                ISKONTO_YUZDESI = 0,
                                ISKONTO_TUTARI = 0,
                                TOPLAM_FIYATI = 0,
                                DOVZ_TOPLAM_FIYATI = 0,
                                BELGE_NO = EntryBelge.Text,

                            };
                            context.STOKHAREKETLERIs.InsertOnSubmit(newRecord);
                            context.SubmitChanges();
                            // Removing at i and then decrementing keeps i at 0, so each pass takes
                            // the first remaining line. With three lines, index 0 is stored three
                            // times while the count drops from 3 to 0.
                            AdimStoklar.stokList2.RemoveAt(i);
                            i--;

                        }

                        // Each line was already taken off the list as it was stored; this
                        // Clear is only a safeguard.
                        AdimStoklar.stokList2.Clear();
                        Liste_stoklar.ItemsSource = AdimStoklar.stokList2;
                        await DisplayAlert("Başarılı!", "Stok Hareketleri Başarı İle Kaydedildi.", "Tamam");

                        // After the success message, a second question offers to open the transfer
                        // query page.
                        await Task.Delay(1000);
                        bool answer2 = await DisplayAlert("Onay Sor?", "Depo Arası Sevk Sorgusuna gitmek istermisiniz? ", "Evet", "Hayır");
                        if (answer2 == true)
                        {
                            // Pops this page and the one beneath it, then pushes the UretimDepo
                            // module page with the DepolarArasiSevkSorgu page on top of it, with
                            // short delays between the steps.
                            await Navigation.PopAsync();
                            await Task.Delay(100);
                            await Navigation.PopAsync();
                            await Navigation.PushAsync(new Modules.UretimDepo());
                            await Task.Delay(100);
                            await Navigation.PushAsync(new Modules.DepolarArasiSevkSorgu());
                        }
                    }
                    catch (Exception ex)
                    {
                        // Rebinding through null makes the list show only the lines not yet
                        // stored. Lines already saved stay saved, and the exception's message is
                        // shown to the user.
                        Liste_stoklar.ItemsSource = null;
                        Liste_stoklar.ItemsSource = AdimStoklar.stokList2;
                        await UserDialogs.Instance.AlertAsync(ex.Message, "Uyarı !", "Tamam");
                    }
                };
            }
            catch (Exception e)
            {
                // The alert is not awaited, so the constructor returns before the user closes it.
                DisplayAlert("Error!", "Hata: " + e.ToString(), "Tamam");
            }
        }
    }
}
