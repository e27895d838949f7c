/*
 * Builds up lines in the local FisSiparis table for one stock at a time. Input comes either from
 * the barcode scanner popup (BarkodOku, BarkodOkutuldu) or from a typed code, which
 * Entry_kodu_Completed resolves against the local Stoklar and Barkodlar tables. Btn_Ekle_Clicked
 * checks the quantity, the stock-name anchor in NakliyeIslemler.CagirilanStok, the IQC and lot
 * settings from Ayarlar and the document type of lines already stored. It then inserts a row and
 * either reopens the scanner or copies every stored row into StoklarList and opens the List page.
 * MainEntryKaydet must run before a row is built, because it fills the header fields with their
 * defaults.
 */
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.SarfCikisi
{
    public partial class Sarf2 : ContentPage
    {
        /// <summary>
        /// Only ever set to false here, just before the page moves on to the List page.
        /// </summary>
        private bool BarkodOkumaModu;

        /// <summary>
        /// Sets the scanner callback first and then opens the popup, so the first scan already
        /// reaches BarkodOkutuldu; calling this again only replaces the callback and does not add a
        /// second one.
        /// </summary>
        void BarkodOku()
        {
            SecimEkranlari.SfBarkodOkuyucuReader.BarkodOkutuldu = async (value) =>
            {
                BarkodOkutuldu(value);
            };

            SecimEkranlari.SfBarkodOkuyucuReader.SfBarkodOkuyucuPopup.IsOpened = true;
        }

        /// <summary>
        /// Turns one scanned barcode into either a filled form for a single stock or a batch of
        /// list entries. Service results with BarkodTipi "SS" fill the form fields; any other type
        /// adds every returned stock to StoklarList and opens the List page.
        /// </summary>
        void BarkodOkutuldu(string barkod)
        {
            // The scanner callback may arrive off the UI thread, and the body changes controls and
            // shows alerts, so it is marshalled to the main thread.
            Dispatcher.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Header fields must hold their defaults before any list entry or row is built
                    // from them.
                    MainEntryKaydet();
                    await Task.Delay(5);
                    Btn_Ekle.IsEnabled = false;

                    // Clearing the shared list first means that when the service call throws, no
                    // stale result from an earlier scan is left behind.
                    CommonTasks.SinlgeTonNew2 = new List<StokOgren>();
                    await Task.Delay(5);

                    // The result replaces the shared list; its date argument is the picked date in
                    // the web service date format, and the depot code is derived from
                    // MainPage.DepoAdi.
                    CommonTasks.SinlgeTonNew2 = sarfwebservis.BarkodSorgula2(MainPage.SirketInfo.FirmaKodu, MainPage.SirketInfo.CalismaYili, CommonTasks.WebServisBaseAdres, barkod, Pckr_Tarih.Date.ToString(MainPage.webServisTarihFormat), Genel_Kodlar.Depo_Kodu(MainPage.DepoAdi));

                    // An empty result ends the scan with the message from
                    // GenelIslemler.HataVerMesaj.
                    if (CommonTasks.SinlgeTonNew2.Count > 0)
                    {
                        // Only the first result's type decides the path; for an "SS" barcode only
                        // element 0 is used.
                        if (CommonTasks.SinlgeTonNew2[0].BarkodTipi == "SS")
                        {

                            // The first stock taken in becomes the anchor, and every later scan or
                            // add must carry the same stock name. For example, with the anchor set
                            // to "X", a scan returning "Y" is refused.
                            if (string.IsNullOrEmpty(NakliyeIslemler.CagirilanStok.Ad))
                                NakliyeIslemler.CagirilanStok.Ad = CommonTasks.SinlgeTonNew2[0].Ad;

                            if (CommonTasks.SinlgeTonNew2[0].Ad != NakliyeIslemler.CagirilanStok.Ad)
                            {
                                Btn_Ekle.IsEnabled = true;
                                await Application.Current.MainPage.DisplayAlert("Uyarı", "Liste içinde Farklı Stoklar Var!!!", "Tmm");
                                return;
                            }
                            // The stock must already exist in the local Stoklar table; if it does
                            // not, the user is told to run a transfer and the form stays
                            // unchanged.
                            var result = table.Query<Stoklar>("select * from Stoklar").Where(x => x.Stok_Kodu == CommonTasks.SinlgeTonNew2[0].StokKodu).ToList();

                            if (result.Count > 0)
                            {
                                Stk_Kodu = result[0].Stok_Kodu.ToString();
                                Pckr_var = result[0].Pckr;
                                Stk_Adı = result[0].Ad;
                                Pckr_Ciro = result[0].Ciro_Katsayi;
                            }
                            else
                            {
                                Btn_Ekle.IsEnabled = true;
                                await Application.Current.MainPage.DisplayAlert("Uyarı", "Aktarım Yapınız!!!", "Tmm");
                                return;
                            }

                            // The service quantity goes into both the entry and Pckr_Miktar, so
                            // Btn_Ekle_Clicked starts from the scanned amount.
                            Pckr_Miktar = CommonTasks.SinlgeTonNew2[0].Miktar.ToString();
                            Entry_Miktar.Text = Pckr_Miktar;
                            EntryStokAdi.Text = Stk_Adı.ToString();
                            Entry_kodu.Text = Stk_Kodu.ToString();
                            EntryPartiKodu.Text = CommonTasks.SinlgeTonNew2[0].PartiKodu;
                            PckrBirim.SelectedItem = Pckr_var;
                            Btn_Ekle.IsEnabled = true;
                            // The placeholder text "BOŞ GİRİLEBİLİR" is turned into null so it is
                            // not stored as a project code.
                            EntryMasraf.Text = EntryMasraf.Text == "BOŞ GİRİLEBİLİR" ? null : EntryMasraf.Text;
                        }
                        else
                        {
                            // Collects the stock names for the summary alert, each followed by " ,
                            // ".
                            string STOKLAR = "";

                            for (int i = 0; i < CommonTasks.SinlgeTonNew2.Count; i++)
                            {
                                // Takes element 0 without a count check; a returned stock that is
                                // missing locally throws here, and the catch block logs the error
                                // and re-enables the button.
                                var ktgStok = table.Query<Stoklar>("select * from Stoklar").Where(x => x.Stok_Kodu == CommonTasks.SinlgeTonNew2[i].StokKodu).ToList();

                                StoklarList.Add(new LST_STOKLAR
                                {
                                    Stok_Kodu = CommonTasks.SinlgeTonNew2[i].StokKodu,
                                    Stok_Adı = CommonTasks.SinlgeTonNew2[i].Ad,
                                    Pckr_Miktar = CommonTasks.SinlgeTonNew2[i].Miktar.ToString(),
                                    Pckr_PartiKodu = CommonTasks.SinlgeTonNew2[i].PartiKodu,
                                    Pckr_var = ktgStok[0].Pckr,
                                    Pckr_Ciro = ktgStok[0].Ciro_Katsayi,
                                    Pckr_Specode = "1. Code",
                                    Seri = "",
                                    SeriNo = Pckr_Tarih.Date.ToString("yyyyMMdd") + "S"+ GenelIslemler.GetParameters().CihazNo +"" + table.ExecuteScalar<int>("select max(SeriNo) from FisSiparis").ToString(),
                                    BelgeNo = EntryBelge.Text,
                                    Pckr_aciklama = ""
                                });

                                STOKLAR += CommonTasks.SinlgeTonNew2[i].Ad + " , ";
                            }

                            // Clears the form before leaving, so coming back shows empty fields.
                            Reset();

                            BarkodOkumaModu = false;
                            // Navigation is not awaited, so the summary alert below is shown while
                            // the List page is being pushed.
                            Navigation.PushAsync(new List() { liste = StoklarList });

                            await Application.Current.MainPage.DisplayAlert("Uyarı", "Toplu Çıktı Aşağıdaki Stoklar Üzerinden Oluşturulacak" + STOKLAR, "Tamam");
                        }
                    }
                    else
                    {
                        Btn_Ekle.IsEnabled = true;
                        await Application.Current.MainPage.DisplayAlert("Uyarı", GenelIslemler.HataVerMesaj(), "Tmm");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Every exception here leaves the button usable again, writes the message to
                    // the error log and shows it to the user.
                    Btn_Ekle.IsEnabled = true;
                    Hatalar.HataYaz(ex.Message);
                    await Application.Current.MainPage.DisplayAlert("Hata", ex.Message, "Tamam");
                }
            });
        }

        /// <summary>
        /// Keeps the picked date as yyyyMMdd in Tarih_sec and raises TarihSecildi.
        /// </summary>
        public void Pckr_Tarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            TarihSecildi = true;
            Tarih_sec = e.NewDate.Date.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Resolves the typed code in two steps: first as a stock code in upper case, then, if
        /// nothing matches, as a barcode in Barkodlar whose Stok_Kodu is looked up again in
        /// Stoklar.
        /// </summary>
        private void Entry_kodu_Completed(object sender, EventArgs e)
        {
            Btn_Ekle.IsEnabled = false;

            try
            {
                // Entry_kodu.Text being null throws at ToUpper; the catch block only logs, and the
                // button is re-enabled after it.
                var result = table.Query<Stoklar>("select * from Stoklar").Where(x => x.Stok_Kodu == Entry_kodu.Text.ToUpper()).ToList();

                if (result.Count <= 0)
                {
                    // The barcode lookup compares the text as typed, without upper-casing it.
                    var result2 = table.Query<Barkodlar>("select * from Barkodlar").Where(x => x.Barkod == Entry_kodu.Text).ToList();

                    if (result2.Count > 0)
                    {
                        result = table.Query<Stoklar>("select * from Stoklar").Where(x => x.Stok_Kodu == result2[0].Stok_Kodu).ToList();
                    }
                }

                if (result.Count > 0)
                {
                    Stk_Kodu = result[0].Stok_Kodu.ToString();
                    EntryStokAdi.Text = result[0].Ad.ToString();
                    // Selecting the unit raises PckrBirim_SelectedIndexChanged, which sends the
                    // unit to the REST service.
                    PckrBirim.SelectedItem = result[0].Ciro_Birimi;
                    // PartiKodu is async void and not awaited, so this method carries on and
                    // re-enables the button while the lot request may still be pending.
                    PartiKodu();
                    Btn_Ekle.IsEnabled = true;
                }
                else
                {
                    // When no stock is found, the code, lot, stock name and unit name are cleared
                    // so no partial data is left for Btn_Ekle_Clicked.
                    Btn_Ekle.IsEnabled = true;
                    Pckr_BirimAdı = "";
                    Entry_kodu.Text = "";
                    EntryPartiKodu.Text = "";
                    EntryStokAdi.Text = "";
                }
            }
            catch (Exception ex)
            {
                Btn_Ekle.IsEnabled = true;
                Hatalar.HataYaz(ex.Message);
            }
            // Runs after both the success and the failure path, so the button always ends up
            // enabled.
            Btn_Ekle.IsEnabled = true;
        }

        /// <summary>
        /// Asks the REST service about the stock in Entry_kodu. A positive count makes it fill both
        /// lot picker lists from the local DepoParti table; zero shows that no split lot exists.
        /// </summary>
        async void PartiKodu()
        {
            Btn_Ekle.IsEnabled = false;

            try
            {
                int rowsAffected2 = await RESTClient.Get<int>(GenelIslemler.GetRestUrl(string.Format("/api/DepoStokIslemleri/TabloyaGoreDepoStokViewTasi?FirmaKodu={0}&CalismaYili={1}&StokKodu={2}", MainPage.SirketInfo.FirmaKodu, MainPage.SirketInfo.CalismaYili, Entry_kodu.Text)));

                if (rowsAffected2 > 0)
                {
                    string sqlString = "select Parti_Kodu from DepoParti";

                    var data = table.Query<DepoParti>(sqlString);
                    var data2 = table.Query<DepoParti>(sqlString);

                    // Both lists are cleared before refilling, so a second lookup does not stack
                    // up duplicate lot codes.
                    PartiPickerItems.Clear();
                    MultiPartiPickerItems.Clear();

                    // data2 fills the single picker and data fills the multi picker; both hold the
                    // same Parti_Kodu column of DepoParti.
                    foreach (var row in data2)
                    {
                        PartiPickerItems.Add(row.Parti_Kodu);
                    }

                    foreach (var row in data)
                    {
                        MultiPartiPickerItems.Add(row.Parti_Kodu);
                    }

                    // Moves focus to the lot entry so the lot can be typed or picked next.
                    EntryPartiKodu.Focus();
                }
                else
                {
                    Btn_Ekle.IsEnabled = true;
                    await Application.Current.MainPage.DisplayAlert("Uyarı", "Bölünmüş Parti/Lot Kodu Yoktur", "Tmm");
                }
            }
            catch (Exception ex)
            {
                Btn_Ekle.IsEnabled = true;
                Hatalar.HataYaz(ex.Message);
                await Application.Current.MainPage.DisplayAlert("Uyarı", "Hata:" + ex.Message, "Tmm");
            }
            // Re-enabled after every outcome, including the error alert.
            Btn_Ekle.IsEnabled = true;
        }

        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Clears the quantity, code, stock name and lot entries. It does not touch the date,
        /// document or project fields, so they carry over to the next line.
        /// </summary>
        void Reset()
        {
            Entry_Miktar.Text = "";
            Entry_kodu.Text = "";
            EntryStokAdi.Text = "";
            EntryPartiKodu.Text = "";
            // Index -1 fires PckrBirim_SelectedIndexChanged, which skips the REST update for that
            // value.
            PckrBirim.SelectedIndex = -1;
        }

        /// <summary>
        /// Fills the header fields, using a default for each empty entry: depot "Bat Ofis App",
        /// document type "SARF", and a document number made of the current time as yyyyMMddHHmmss
        /// plus six fraction digits.
        /// </summary>
        void MainEntryKaydet()
        {
            DepoAdi = Entry2_DepoIsl.Text != null && Entry2_DepoIsl.Text != "" ? Entry2_DepoIsl.Text : "Bat Ofis App";
            // The time-based document number is created again on each call while EntryEvrakNo is
            // empty, so two adds seconds apart get different numbers.
            _evrakno = EntryEvrakNo.Text != null && EntryEvrakNo.Text != "" ? EntryEvrakNo.Text : DateTime.Now.ToString("yyyyMMddHHmmssffffff");
            evrak_tip = EntryEvrakTip.Text != null && EntryEvrakTip.Text != "" ? EntryEvrakTip.Text : "SARF";
            _ack = unvan2;
            kullaniciadi = CommonTasks.AktifKullaniciAdi;
        }

        /// <summary>
        /// Adds one line for the current stock after the checks, in this order: quantity, stock
        /// anchor, IQC, lot, parti, masraf placeholder and document type. Each failed check shows
        /// an alert and returns before any row is written.
        /// </summary>
        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (Convert.ToDouble(Entry_Miktar.Text) > 0)
                {
                    Btn_Ekle.IsEnabled = false;

                    MainEntryKaydet();

                    await Task.Delay(5);

                    // The first added stock sets the anchor name that every later line must match.
                    if (string.IsNullOrEmpty(NakliyeIslemler.CagirilanStok.Ad))
                        NakliyeIslemler.CagirilanStok.Ad = EntryStokAdi.Text;

                    // The code must exist in Stoklar; otherwise result[0] throws and the catch
                    // block reports the error.
                    var result = table.Query<Stoklar>("select * from Stoklar").Where(x => x.Stok_Kodu == Entry_kodu.Text.ToUpper()).ToList();

                    Stk_Kodu = result[0].Stok_Kodu.ToString();
                    Pckr_var = result[0].Pckr;
                    Stk_Adı = result[0].Ad;
                    Pckr_Miktar = Entry_Miktar.Text;
                    Pckr_Ciro = result[0].Ciro_Katsayi;
                    Pckr_Parti_Kodu = EntryPartiKodu.Text;

                    await Task.Delay(5);

                    if (result[0].Ad != NakliyeIslemler.CagirilanStok.Ad)
                    {
                        Btn_Ekle.IsEnabled = true;
                        await Application.Current.MainPage.DisplayAlert("Uyarı", "Liste içinde Farklı Stoklar Var!!!", "Tmm");
                        return;
                    }


                    // Each flag must be set to true by one of the branches below, or the combined
                    // check further down rejects the line.
                    bool IQCKont = false, LotKont = false, PartiKont = false;
                    string IQCVarmi = result[0].IQC;
                    string LotVarmi = result[0].Lot;
                    string PartiVarmi = result[0].Parti;

                    // IQC setting 0 asks the REST service for each stock whose IQC is not "false".
                    // Setting 1 allows the line only when SarfGirisiMi holds or the stock's IQC is
                    // not "true". Any other value leaves IQCKont false.
                    int IQCKontrol = table.ExecuteScalar<int>("select IQC from Ayarlar");
                    int PartiLotKontrol = table.ExecuteScalar<int>("select PartiLot from Ayarlar");

                    if (Pckr_Miktar != null)
                    {
                        if (IQCKontrol == 0)
                        {
                            if (IQCVarmi != "false")
                            {
                                string secilenDepo = Entry2_DepoIsl.Text != null && Entry2_DepoIsl.Text != "" ? Entry2_DepoIsl.Text : "Bat Ofis App";
                                Btn_Ekle.IsEnabled = true;

                                int rowsAffected = await RESTClient.Get<int>(GenelIslemler.GetRestUrl(string.Format("/api/DepoStokIslemleri/GetIQCControl?FirmaKodu={0}&CalismaYili={1}&StokKodu={2}&BelgeNo={3}&DepoAdi=&1", MainPage.SirketInfo.FirmaKodu, MainPage.SirketInfo.CalismaYili, secilenDepo, Stk_Kodu)));

                                // A count below 1 from the service means no IQC record, and the
                                // line is refused.
                                if(rowsAffected < 1)
                                {
                                    Btn_Ekle.IsEnabled = true;
                                    await Application.Current.MainPage.DisplayAlert("Uyarı", "IQC Girilmemiş!!!", "Tmm");
                                    return;
                                }

                                IQCKont = true;
                            }
                            else { IQCKont = true; }
                        }
                        else if (IQCKontrol == 1)
                        {
                            if (!GenelIslemler.SarfGirisiMi() && IQCVarmi == "true")
                            {
                                Btn_Ekle.IsEnabled = true;
                                await Application.Current.MainPage.DisplayAlert("Uyarı", "IQC Zorunluluğunu Lütfen Kaldırın!!!", "Tmm");
                                return;
                            }

                            IQCKont = true;
                        }

                        // PartiLot setting 0 checks the lot prefix for stocks whose Lot is not
                        // "false", and 1 skips the check. Any other value refuses stocks with Lot
                        // "true" outside SarfGirisiMi, then always checks the prefix.
                        if (PartiLotKontrol == 0)
                        {
                            if (LotVarmi != "false")
                            {
                                LotKont = true;


                                // Both codes need at least six characters, and their first six
                                // must match ignoring case. For example, code "ABC123X" with lot
                                // "abc123-07" passes, while lot "ABD123" or a five-character code
                                // fails.
                                if (Entry_kodu.Text.Length < 6 || EntryPartiKodu.Text.Length < 6 || EntryPartiKodu.Text.Substring(0, 6).ToUpper() != Entry_kodu.Text.Substring(0, 6).ToUpper())
                                {
                                    Btn_Ekle.IsEnabled = true;
                                    await Application.Current.MainPage.DisplayAlert("Uyarı", "Parti/Lot Kodu Hatalı!!!", "Tmm");
                                    return;
                                }
                            }
                            else { LotKont = true; }
                        }
                        else if (PartiLotKontrol == 1)
                        {
                            LotKont = true;
                        }
                        else
                        {
                            if (!GenelIslemler.SarfGirisiMi() && LotVarmi == "true")
                            {
                                Btn_Ekle.IsEnabled = true;
                                await Application.Current.MainPage.DisplayAlert("Uyarı", "Parti/Lot Kontrolünü Lütfen Kaldırın!!!", "Tmm");
                                return;
                            }

                            LotKont = true;

                            if (Entry_kodu.Text.Length < 6 || EntryPartiKodu.Text.Length < 6 || EntryPartiKodu.Text.Substring(0, 6).ToUpper() != Entry_kodu.Text.Substring(0, 6).ToUpper())
                            {
                                Btn_Ekle.IsEnabled = true;
                                await Application.Current.MainPage.DisplayAlert("Uyarı", "Parti/Lot Kodu Hatalı!!!", "Tmm");
                                return;
                            }
                        }



                        // Setting 3 adds one more rule: a stock with Parti "true" is refused
                        // unless SarfGirisiMi holds.
                        if (PartiLotKontrol == 3 && !GenelIslemler.SarfGirisiMi() && PartiVarmi == "true")
                        {
                            Btn_Ekle.IsEnabled = true;
                            await Application.Current.MainPage.DisplayAlert("Uyarı", "Parti Kontrolünü Lütfen Kaldırın!!!", "Tmm");
                            return;
                        }



                        // Also refuses a line whose project entry still holds the placeholder
                        // text, unless SarfGirisiMi holds.
                        if (!IQCKont || !LotKont
                            || (EntryMasraf.Text == "BOŞ GİRİLEBİLİR" && !GenelIslemler.SarfGirisiMi()))
                        {
                            Btn_Ekle.IsEnabled = true;
                            await Application.Current.MainPage.DisplayAlert("Uyarı", "EKLEME HATASI!!!", "Tmm");
                            return;
                        }


                        // Parameterised query keyed by the text of Entry_kodu; the two branches
                        // below differ in how the row is written and numbered.
                        string sqlString = "select Stok_Kodu,Stok_Adi,Birim,Parti_Kodu,Miktar,Seri,SeriNo,BelgeNo from FisSiparis where Parti_Kodu = ?";

                        var msg = table.Query<FisSiparis>(sqlString, Entry_kodu.Text);

                        if (msg != null)
                        {
                            Btn_Ekle.IsEnabled = true;

                            string sqlString3 = "select EvrakTipi from FisSiparis";

                            var msg3 = table.Query<FisSiparis>(sqlString3);

                            // Document-type rule: all stored lines must share one type. If some,
                            // but not all, differ from evrak_tip, the add is refused. For example,
                            // with 3 lines of which 1 differs, 1 > 0 and 1 ≠ 3, so it is refused;
                            // if all 3 or none differ, it passes.
                            if (msg3 != null && msg3.Count() > 0)
                            {
                                var result3 = table.Query<FisSiparis>("select * from FisSiparis").Where(x => x.EvrakTipi != evrak_tip).ToList();

                                if (result3.Count > 0 && result3.Count != msg3.Count())
                                {
                                    await Application.Current.MainPage.DisplayAlert("Uyarı", "Gönderilecek Evrak Tipini Bir Defa Seçmelisiniz. Lütfen Toplu Aktarım Yapınız!!!", "Tmm");
                                    return;
                                }
                            }

                            table.Execute("update FisSiparis set Seri=?, SeriNo = ?, Parti_Kodu = ?, Stok_Kodu = ?," +
                                    "Stok_Adi = ?, Birim = ?," + "Miktar=?,BelgeNo=? where Stok_Kodu=?",
                                    Entry_kodu.Text, Entry_Miktar.Text, _evrakno, evrak_tip, _ack, DepoAdi, Pckr_Miktar, EntryBelge.Text, Stk_Kodu);


                            // The stored columns do not carry their named meaning: Seri holds the
                            // typed code, Parti_Kodu holds Pckr_var and SeriNo holds Pckr_Ciro.
                            // The list-building loops below read them back from the same columns.
                            var list = new List<FisSiparis> {
                                new FisSiparis { Tarih = Pckr_Tarih.Date.ToString("yyyyMMdd"),
                                    EvrakTipi = evrak_tip, EvrakNo = _evrakno, Ack = _ack, KaynakDepo = DepoAdi,
                                    Stok_Kodu = pckr_specode, Stok_Adı = EntryStokAdi.Text, Miktar = Convert.ToDouble(Pckr_Miktar),
                                    Birim = Pckr_Birim, SeriNo =  Convert.ToDouble(Pckr_Ciro), EkAlan2 = Pckr_specode, Seri = Entry_kodu.Text,
                                    Parti_Kodu = Convert.ToInt16(Pckr_var), BelgeNo = EntryBelge.Text,  KullaniciAdi = kullaniciadi, Aciklama = EntryKaynak.Text,
                                    ProjeKodu = EntryMasraf.Text, SiraNo = 0, EkAlan0 = null, EkAlan1 = null, EkAlan3 = null, EkAlan4 = null,
                                    EkAlan5 = null, Super = null} };

                            // InsertAll returns the number of rows written; zero only re-enables
                            // the button.
                            int rowsAffected = table.InsertAll(list);

                            if (rowsAffected > 0)
                            {
                                Reset();

                                msg = table.Query<FisSiparis>(sqlString, Entry_kodu.Text);

                                if (msg != null)
                                {
                                    // "Evet" reopens the scanner for another lot. "Hayır" copies
                                    // every stored FisSiparis row into StoklarList and opens the
                                    // List page.
                                    var answer = await DisplayAlert(null, "Başka Partiden Daha Girmek İstiyorumusunuz?", "Evet", "Hayır");

                                    if (!answer)
                                    {
                                        string sqlString2 = "select Stok_Kodu,Stok_Adi,Birim,Miktar,Parti_Kodu,Ekalan2,Seri,SeriNo,BelgeNo,EvrakTipi,Aciklama from FisSiparis";

                                        var msg2 = table.Query<FisSiparis>(sqlString2);

                                        if (msg2 != null)
                                        {
                                            foreach (var row in msg2)
                                            {
                                                // Reverses the column mapping used at insert: Seri
                                                // gives the lot, Parti_Kodu gives Pckr_var and
                                                // SeriNo gives Pckr_Ciro. Each row is appended to
                                                // StoklarList without clearing entries added
                                                // earlier.
                                                StoklarList.Add(new LST_STOKLAR
                                                {
                                                    Stok_Kodu = row.Stok_Kodu.ToString(),
                                                    Stok_Adı = row.Stok_Adı,
                                                    Pckr_Miktar = row.Miktar.ToString(),
                                                    Pckr_PartiKodu = row.Seri,
                                                    Pckr_var = Convert.ToInt16(row.Parti_Kodu),
                                                    Pckr_Ciro = Convert.ToDouble(row.SeriNo),
                                                    Pckr_Specode = row.EkAlan2,
                                                    Seri = row.Seri.ToString(),
                                                    SeriNo = row.SeriNo.ToString(),
                                                    BelgeNo = row.BelgeNo.ToString(),
                                                    Pckr_aciklama = row.Aciklama,
                                                    EvrakTipi = row.EvrakTipi,
                                                    Birim = row.Birim.ToString()
                                                });
                                            }
                                        }

                                        BarkodOkumaModu = false;

                                        await Navigation.PushAsync(new List() { liste = StoklarList });
                                        return;
                                    }
                                    else
                                    { BarkodOku(); }
                                }

                            }
                            else { Btn_Ekle.IsEnabled = true; }
                        }
                        else
                        {
                            // Stays disabled on the success path; a later scan or error re-enables
                            // it.
                            Btn_Ekle.IsEnabled = false;

                            string sqlString2 = "select EvrakTipi from FisSiparis";

                            var msg2 = table.Query<FisSiparis>(sqlString2);

                            if (msg2 != null && msg2.Count() > 0)
                            {
                                var result2 = table.Query<FisSiparis>("select * from FisSiparis").Where(x => x.EvrakTipi != evrak_tip).ToList();

                                if (result2.Count > 0 && result2.Count != msg2.Count())
                                {
                                    await Application.Current.MainPage.DisplayAlert("Uyarı", "Gönderilecek Evrak Tipini Bir Defa Seçmelisiniz. Lütfen Toplu Aktarım Yapınız!!!", "Tmm");
                                    return;
                                }
                            }

                            // The next sequence number is the current maximum SeriNo plus one, so
                            // a maximum of 7 gives SiraNo 8, and 0 gives 1.
                            int rowsAffected2 = table.ExecuteScalar<int>("Select max(SeriNo) from FisSiparis");

                            if (rowsAffected2 == 0)
                            {
                                SiraNo = rowsAffected2 + 1;
                            }
                            else { SiraNo = rowsAffected2 + 1; }


                            var list = new List<FisSiparis> {
                                new FisSiparis { Tarih = Pckr_Tarih.Date.ToString("yyyyMMdd"),
                                    EvrakTipi = evrak_tip, EvrakNo = _evrakno, Ack = _ack, KaynakDepo = DepoAdi,
                                    Stok_Kodu = pckr_specode, Stok_Adı = EntryStokAdi.Text, Miktar = Convert.ToDouble(Pckr_Miktar),
                                    Birim = Pckr_Birim, SeriNo =  Convert.ToDouble(Pckr_Ciro), EkAlan2 = Pckr_specode, Seri = Entry_kodu.Text,
                                    Parti_Kodu = Convert.ToInt16(Pckr_var), BelgeNo = EntryBelge.Text,  KullaniciAdi = kullaniciadi, Aciklama = EntryKaynak.Text,
                                    ProjeKodu = EntryMasraf.Text, SiraNo = SiraNo, EkAlan0 = null, EkAlan1 = null, EkAlan3 = null, EkAlan4 = null,
                                    EkAlan5 = null, Super = null} };

                            int rowsAffected = table.InsertAll(list);

                            if (rowsAffected > 0)
                            {
                                Reset();

                                string sqlString3 = "select Stok_Kodu,Stok_Adi,Birim,Miktar,Parti_Kodu,Ekalan2,Seri,SeriNo,BelgeNo,EvrakTipi,Aciklama from FisSiparis";

                                var msg3 = table.Query<FisSiparis>(sqlString3);

                                if (msg3 != null)
                                {
                                    // Same choice as the other branch: "Evet" reopens the scanner,
                                    // "Hayır" lists every stored row and opens the List page.
                                    var answer = await DisplayAlert(null, "Başka Stoktan Daha Girmek İstiyorumusunuz?", "Evet", "Hayır");

                                    if (!answer)
                                    {
                                        foreach (var row in msg3)
                                        {
                                            StoklarList.Add(new LST_STOKLAR
                                            {
                                                Stok_Kodu = row.Stok_Kodu.ToString(),
                                                Stok_Adı = row.Stok_Adı,
                                                Pckr_Miktar = row.Miktar.ToString(),
                                                Pckr_PartiKodu = row.Seri,
                                                Pckr_var = Convert.ToInt16(row.Parti_Kodu),
                                                Pckr_Ciro = Convert.ToDouble(row.SeriNo),
                                                Pckr_Specode = row.EkAlan2,
                                                Seri = row.Seri.ToString(),
                                                SeriNo = row.SeriNo.ToString(),
                                                BelgeNo = row.BelgeNo.ToString(),
                                                Pckr_aciklama = row.Aciklama,
                                                EvrakTipi = row.EvrakTipi,
                                                Birim = row.Birim.ToString()
                                            });
                                        }

                                        BarkodOkumaModu = false;

                                        await Navigation.PushAsync(new List() { liste = StoklarList });
                                        return;
                                    }
                                    else
                                    { BarkodOku(); }
                                }
                            }
                            else { Btn_Ekle.IsEnabled = true; }
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Uyarı", "Hata", "Tmm");
                        Btn_Ekle.IsEnabled = true;
                    }
                }
                else { LabelMiktarError.IsVisible = true; }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed number conversion or a missing stock,
                // re-enables the button, writes the message to the error log and shows it.
                Btn_Ekle.IsEnabled = true;
                Hatalar.HataYaz(ex.Message);
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "Tmm");
            }
        }

        /// <summary>
        /// Sends the chosen unit for the typed code to the REST service. Only a positive result
        /// copies the unit into the local Stoklar rows and, where matches exist, the Barkodlar rows
        /// whose Barkod equals the typed code.
        /// </summary>
        async void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            Btn_Ekle.IsEnabled = false;

            int adad = 0;

            try
            {
                // Index -1, set by Reset, skips both the service call and the local updates.
                if (PckrBirim.SelectedIndex != -1)
                {
                    // Birim_Kod is called for the selected unit's text; its return value is not
                    // used.
                    Genel_Kodlar.Birim_Kod(PckrBirim.Items[PckrBirim.SelectedIndex].ToString());

                    int rowsAffected = await RESTClient.Get<int>(GenelIslemler.GetRestUrl(string.Format("/api/Stoklar/UpdateStoklarTableBarkod?firmaKodu={0}&calismaYili={1}&PCiro={2}&stokKodu={3}&barkod={4}", MainPage.SirketInfo.FirmaKodu, MainPage.SirketInfo.CalismaYili, PckrBirim.Items[PckrBirim.SelectedIndex].ToString(), Entry_kodu.Text, Entry_kodu.Text)));

                    if (rowsAffected > 0)
                    {
                        string sqlString = "UPDATE Stoklar SET Ciro_Birimi=? where Barkod=?";

                        table.Execute(sqlString, PckrBirim.Items[PckrBirim.SelectedIndex].ToString(), Entry_kodu.Text);

                        // Barkodlar is updated only when it holds at least one row with this
                        // barcode.
                        adad = table.ExecuteScalar<int>("select count(*) from Barkodlar where Barkod=?", Entry_kodu.Text);

                        if (adad > 0)
                        {
                            string sqlString2 = "UPDATE Barkodlar SET Ciro_Birimi=? where Barkod=?";

                            table.Execute(sqlString2, PckrBirim.Items[PckrBirim.SelectedIndex].ToString(), Entry_kodu.Text);
                        }
                    }
                }

                Btn_Ekle.IsEnabled = true;
            }
            catch (Exception ex)
            {
                Btn_Ekle.IsEnabled = true;
                Hatalar.HataYaz(ex.Message);
                await Application.Current.MainPage.DisplayAlert("Hata", ex.Message, "Tmm");
            }
        }

        private void Liste_stoklar_ItemTapped(object sender, ItemTappedEventArgs e)
        {

        }

        /// <summary>
        /// A tap on the scan icon opens the scanner popup with its callback set.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            BarkodOku();
        }
    }
}
