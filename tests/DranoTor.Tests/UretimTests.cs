/*
 * UI tests that drive the app's warehouse-slip, label, production-form, stock-count, stock-info
 * and add-stock pages on the headless phone against an in-process EkoServer. Each test logs in
 * through GirisYap, opens its page through the module and page tiles with SayfaAc, then acts with
 * the Kullanici helpers and waits with Olmali until the screen or the server catches up. Every
 * test in the class shares one fixture server, whose tables keep what earlier tests wrote, so
 * stock checks compare against amounts read just before acting rather than against fixed totals.
 * Dialog answers are queued with Phone.Answer before the button that asks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DranoTor.Host;
using DranoTor.MasterPage;
using DranoTor.Modull;
using EkoServer.Rows;
using Xamarin.Forms;
using Xunit;
using static DranoTor.Tests.Kullanici;

namespace DranoTor.Tests
{
    /// <summary>Warehouse slips, label printing, production, stock counts, stock info and adding a stock.</summary>
    [Collection("Uygulama")]
    public class UretimTests : IClassFixture<UygulamaFixture>
    {
        /// <summary>
        /// The shared fixture: one server and phone for the whole class, so server rows written by
        /// one test are still there for the next.
        /// </summary>
        readonly UygulamaFixture f;
        /// <summary>
        /// xUnit passes the class fixture in for each test instance; it is only stored.
        /// </summary>
        public UretimTests(UygulamaFixture fixture) => f = fixture;

        /// <summary>
        /// Seed barcodes; the tests below find Nohut as STK003, Un as STK001 and Pirinc as STK004.
        /// </summary>
        const string Nohut = "8691234500057", Un = "8691234500019", Pirinc = "8691234500064";

        /// <summary>Types into an entry and presses Enter.</summary>
        static void Gir(Page page, string entry, string text)
        {
            // Yaz first waits for the app to be idle; SendCompleted then raises the entry's
            // Completed event, which is what the pages react to rather than to text changes.
            Yaz(page, entry, text);
            ((IEntryController)Alan<Entry>(page, entry)).SendCompleted();
        }

        /// <summary>Whether the page shows its "loading" indicator (its async work is still running).</summary>
        static bool Yukleniyor => ((Acr.UserDialogs.RecordingUserDialogs)Acr.UserDialogs.UserDialogs.Instance).IsLoading;

        /// <summary>
        /// A list with no ItemsSource yet counts as empty instead of throwing, so callers can poll
        /// it while the page is still loading.
        /// </summary>
        static List<object> Satirlar(ListView list) => list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        /// <summary>Presses a "?" button, taps the row of the picker page that opens, and waits to be back on the page.</summary>
        static void Sec(MasterDetail md, Page page, string button, string liste, Func<object, bool> satir)
        {
            // The detail of the shell is a NavigationPage; the picker page is pushed onto it, so
            // comparing CurrentPage with the slip page tells whether the picker is open.
            var nav = (NavigationPage)md.Detail;
            Bas(page, button);
            // Waits for the picker to be pushed before looking for its list.
            Olmali(() => nav.CurrentPage != page);
            var list = nav.CurrentPage.FindByName<ListView>(liste);
            object row = null;
            // The row is assigned inside the polled condition so the one found is the one tapped;
            // the failure message names the page that was shown.
            Assert.True(Phone.WaitFor(() => (row = Satirlar(list).FirstOrDefault(satir)) != null), "no such row in " + nav.CurrentPage.GetType().Name);
            // Tapping the row picks it; the picker is expected to pop itself, which the next line
            // waits for.
            SatiraDokun(list, row);
            Olmali(() => nav.CurrentPage == page);
        }

        /// <summary>
        /// Warehouse picker rows are SprModell; a row of any other type would throw on the cast.
        /// </summary>
        static bool Depo(object row, string adi) => ((SprModell)row).depoAdi == adi;

        /// <summary>Looks a stock up by barcode on a slip page and queues a line of it.</summary>
        static void SatirEkle(Page page, string barkod, string adi, string miktar)
        {
            // A numeric document number and no loading indicator mean the page has finished its
            // startup request, so the barcode lookup does not race it.
            Olmali(() => int.TryParse(Alan<Entry>(page, "EntryEvrakNo").Text?.Trim(), out _) && !Yukleniyor);
            Gir(page, "Entry_kodu", barkod);
            // The lookup is done when the stock name is filled, the first unit is selected and
            // loading has stopped.
            Olmali(() => Alan<Entry>(page, "EntryStokAdi").Text == adi && Alan<Picker>(page, "PckrBirim").SelectedIndex == 0 && !Yukleniyor);
            Olmali(() => Alan<string>(page, "brim_adi") == "ADET");
            // Counting before and after Ekle checks that exactly one line was queued, whatever the
            // list held already.
            int once = Satirlar(Alan<ListView>(page, "Liste_stoklar")).Count;
            Yaz(page, "Entry_Miktar", miktar);
            Bas(page, "Btn_Ekle");
            // Ekle may add the line asynchronously, so the new count is waited for.
            Olmali(() => Satirlar(Alan<ListView>(page, "Liste_stoklar")).Count == once + 1);
        }

        /// <summary>Empties a slip with its Temizle button (answered "Temizle"); the list then shows no line.</summary>
        static void Temizle(Page page)
        {
            // The confirmation is answered before it is asked; the recording dialogs give this
            // answer to the next prompt.
            Phone.Answer("Temizle");
            Bas(page, "Btn_Temizle");
            // Waits for the clear to finish before checking the list.
            Sakin();
            Assert.Empty(Satirlar(Alan<ListView>(page, "Liste_stoklar")));
        }

        /// <summary>Completes a slip once its document number is in and waits for "Kaydedildi"; returns the movements it wrote.</summary>
        List<StokHareket> Tamamla(MasterDetail md, Page page)
        {
            // Completing before the page has its document number would send the slip without it,
            // so the number is waited for first.
            Olmali(() => int.TryParse(Alan<Entry>(page, "EntryEvrakNo").Text?.Trim(), out _));
            // Movement ids only grow, so rows with an id above this one are those the completion
            // wrote; Max throws if the table holds no movement yet.
            int sonId = f.Server.Tables.Read(() => f.Server.Tables.StokHareketleri.Max(h => h.Id));
            Bas(page, "Btn_Tamamla");
            // The success alert is waited for before leaving the page, whose completion pops it.
            Phone.WaitForAlert(a => a.Message == "Kaydedildi");
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage != page);
            // Returns only the new movements, read under the server's Tables.Read.
            return f.Server.Tables.Read(() => f.Server.Tables.StokHareketleri.Where(h => h.Id > sonId).ToList());
        }

        /// <summary>The texts of the row that a slip's line list shows for a line.</summary>
        static List<string> SatirMetni(ListView list, object satir)
        {
            // Creating the cell from the list's own template and binding the item gives the labels
            // a row would show, without a platform renderer.
            var cell = (ViewCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = satir;
            return Icinde<Label>(cell.View).Select(l => l.Text).ToList();
        }

        /// <summary>The elements of type T on a page (depth first).</summary>
        static IEnumerable<T> Icinde<T>(Element e) where T : Element =>
            (e is T t ? new[] { t } : Enumerable.Empty<T>()).Concat(((IElementController)e).LogicalChildren.SelectMany(Icinde<T>));

        /// <summary>
        /// Reads a stock's amount in a warehouse number on the server, through Tables.Read like
        /// every server query here.
        /// </summary>
        double Miktar(string stok, int depo) => f.Server.Tables.Read(() => f.Server.Tables.StokMiktar(stok, depo));

        /// <summary>
        /// Transfer from Merkez Depo (warehouse 1) to Ankara Şube Depo (warehouse 2), including a
        /// failed completion that must not write its saved line twice.
        /// </summary>
        [Fact]
        public void TransferMovesTheStockFromTheSourceToTheTargetWarehouse()
        {
            // Every test logs in as admin with password 1234.
            var md = GirisYap(f, "admin", "1234");
            var page = SayfaAc<UretimDepo.DepolarArasiSevk.DepoArasiSevk2>(md, "MOBIL_DEPO", "MOBIL_DEPO_DepolarArasiSevk");
            // Temizle empties the slip and the list it shows
            Sec(md, page, "BtnKaynakDepo", "Liste_Depo", r => Depo(r, "Merkez Depo"));
            // The warehouses are picked from the same picker list; only the button that opens it
            // differs.
            Sec(md, page, "BtnHedefDepo", "Liste_Depo", r => Depo(r, "Ankara Şube Depo"));
            // This first line is only there to be cleared by Temizle below.
            SatirEkle(page, Code39Barkod(f, "STK003"), "Nohut 1 kg", "1"); // a Code 39 barcode finds its stock
            Temizle(page);
            // After Temizle both warehouses are picked again and then checked, so the slip starts
            // from a known header.
            Sec(md, page, "BtnKaynakDepo", "Liste_Depo", r => Depo(r, "Merkez Depo"));
            Sec(md, page, "BtnHedefDepo", "Liste_Depo", r => Depo(r, "Ankara Şube Depo"));
            Olmali(() => Alan<Entry>(page, "EntryKaynak").Text == "Merkez Depo" && Alan<Entry>(page, "EntryHedefDepo").Text == "Ankara Şube Depo");

            // A line the server refuses (quantity 0) fails the slip: the line saved before it must not be saved again.
            int ilkId = f.Server.Tables.Read(() => f.Server.Tables.StokHareketleri.Max(h => h.Id));
            // Pirinç is saved before the refused Galeta Unu line, so the failure happens after one
            // line has reached the server.
            SatirEkle(page, Pirinc, "Baldo Pirinç 2,5 kg", "2");
            SatirEkle(page, "8691234500088", "Galeta Unu 500 g", "0");
            Bas(page, "Btn_Tamamla");
            Phone.WaitForAlert(a => a.Message == "Kayıt İşlemi Başarısız!");
            var list = Alan<ListView>(page, "Liste_stoklar");
            // After the failure only the refused line is left, shown as name, quantity 0 and unit
            // ADET: the saved Pirinç line was taken off the slip.
            Assert.Equal(new[] { "Galeta Unu 500 g", "0", "ADET" }, SatirMetni(list, Satirlar(list).Single()));
            Phone.Answer("Sil");
            // The refused line is deleted by tapping it; "Sil" was queued for its prompt just
            // before.
            SatiraDokun(list, Satirlar(list).Cast<Siparis_Model>().Single(s => s.Miktar == "0"));
            Olmali(() => !Satirlar(list).Cast<Siparis_Model>().Any(s => s.Miktar == "0"));
            // Baselines are taken after the failed attempt and before the successful one, so only
            // the completion's movement is measured.
            double merkez = Miktar("STK003", 1), ankara = Miktar("STK003", 2);

            SatirEkle(page, Nohut, "Nohut 1 kg", "5");
            var yazilan = Tamamla(md, page);
            // Exactly one STK004 movement since before the failed attempt: the one saved then, not
            // written again by the completion.
            Assert.Single(f.Server.Tables.Read(() => f.Server.Tables.StokHareketleri.Where(h => h.Id > ilkId && h.StokKodu == "STK004").ToList()));

            var h = Assert.Single(yazilan);
            // The completion writes one transfer of 5 STK003, into warehouse 2 and out of
            // warehouse 1.
            Assert.Equal((HareketTip.Transfer, "STK003", 5.0, (int?)2, (int?)1), (h.Tip, h.StokKodu, h.Miktar, h.GirisDepo, h.CikisDepo));
            // If Merkez held 100 and Ankara 10, they now hold 95 and 15.
            Assert.Equal((merkez - 5, ankara + 5), (Miktar("STK003", 1), Miktar("STK003", 2)));
        }

        [Fact]
        public void ConsumptionTakesTheStockOutWithItsExpense()
        {
            var md = GirisYap(f, "admin", "1234");
            // Consumption out of Merkez Depo with an expense, then a lot-tracked line in a second
            // unit.
            var page = SayfaAc<UretimDepo.SarfCikisi.Sarf2>(md, "MOBIL_DEPO", "MOBIL_DEPO_SarfCikisi");
            // Temizle empties the slip and the list it shows
            Sec(md, page, "BtnKaynakDepo", "Liste_Depo", r => Depo(r, "Merkez Depo"));
            SatirEkle(page, Code39Barkod(f, "STK003"), "Nohut 1 kg", "1"); // a Code 39 barcode finds its stock
            Temizle(page);
            Sec(md, page, "BtnKaynakDepo", "Liste_Depo", r => Depo(r, "Merkez Depo"));
            // The expense picker rows are SprModell too, matched by their expense name.
            Sec(md, page, "BtnMasraf", "Liste_Masraf", r => ((SprModell)r).MasrafAdi == "Yemek Gideri");
            Olmali(() => Alan<Entry>(page, "EntryMasraf").Text == "Yemek Gideri");
            // Both the warehouse total and the amount of lot MRC2609, lot number 1, are read
            // before the slip, to check both drop by the same amount.
            double merkez = Miktar("STK002", 1), lot = f.Server.Tables.Read(() => f.Server.Tables.StokMiktar("STK002", 1, partiKodu: "MRC2609", lotNo: 1));

            // A line the server refuses (quantity 0) fails the slip: the line saved before it is taken off the slip.
            SatirEkle(page, Nohut, "Nohut 1 kg", "1");
            // Nohut is saved before the refused line, as on the transfer slip.
            SatirEkle(page, "8691234500088", "Galeta Unu 500 g", "0");
            Bas(page, "Btn_Tamamla");
            Phone.WaitForAlert(a => a.Message == "Kayıt İşlemi Başarısız!");
            var list = Alan<ListView>(page, "Liste_stoklar");
            Phone.Answer("Sil");
            SatiraDokun(list, Satirlar(list).Cast<Siparis_Model>().Single(s => s.Miktar == "0"));
            // No line is left: the saved Nohut line was taken off on failure and the refused one
            // has just been deleted.
            Olmali(() => Satirlar(list).Count == 0);

            // The page is waited for again before the next lookup, as in SatirEkle.
            Olmali(() => int.TryParse(Alan<Entry>(page, "EntryEvrakNo").Text?.Trim(), out _) && !Yukleniyor);
            Gir(page, "Entry_kodu", "8691234500040");
            // This barcode finds Kırmızı Mercimek, stock STK002 in the checks below.
            Olmali(() => Alan<Entry>(page, "EntryStokAdi").Text == "Kırmızı Mercimek 1 kg" && !Yukleniyor);
            // Opens the lot list for the stock just looked up.
            Bas(page, "Btn_PartiKodu");
            var partiler = Acilan<Ortak.Partiler>(md);
            var grid = partiler.FindByName<Syncfusion.SfDataGrid.XForms.SfDataGrid>("dataGrid");
            Olmali(() => partiler.FindByName<SearchBar>("filterText").Text == "-"); // the page's "Parti-Lot" text
            // Clearing the search box shows every lot instead of only those matching "-".
            partiler.FindByName<SearchBar>("filterText").Text = "";
            PartiMiktar parti = null;
            // Waits for the lot to appear in the grid's view; the records load after the page
            // opens.
            Olmali(() => (parti = grid.View.Records.Cast<PartiMiktar>().FirstOrDefault(p => p.PartiKodu == "MRC2609")) != null);
            Sakin(); // the search box's filter settles
            // The record is looked up again after the filter settles, so the tapped object is one
            // of the view as it is now.
            grid.TapRow(grid.View.Records.Cast<PartiMiktar>().First(p => p.PartiKodu == "MRC2609"));
            // The lot entry shows the lot code and its lot number 1; the unit picker is back on
            // its first unit.
            Olmali(() => Alan<Entry>(page, "EntryPartiKodu").Text == "MRC2609-1" && Alan<Picker>(page, "PckrBirim").SelectedIndex == 0 && !Yukleniyor);
            Alan<Picker>(page, "PckrBirim").SelectedIndex = 1; // KOLI
            Yaz(page, "Entry_Miktar", "2");
            Bas(page, "Btn_Ekle");
            Olmali(() => Satirlar(list).Count == 1);
            // The row shows the quantity and unit as typed, 2 KOLI, not the base amount.
            Assert.Equal(new[] { "Kırmızı Mercimek 1 kg", "2", "KOLI" }, SatirMetni(list, Satirlar(list).Single()));
            Yaz(page, "EntryBelge", "No #12"); // the document number goes to the server whole
            var h = Assert.Single(Tamamla(md, page));

            // 2 KOLI are written as 24 of the base unit, so the server's stock counts 12 per KOLI;
            // only an exit warehouse is set, with the picked lot.
            Assert.Equal((HareketTip.Sarf, 24.0, (int?)null, (int?)1, "MRC2609", (int?)1), (h.Tip, h.Miktar, h.GirisDepo, h.CikisDepo, h.PartiKodu, h.LotNo));
            Assert.Contains("M03", h.Aciklama);
            Assert.Equal(merkez - 24, Miktar("STK002", 1));
            // The lot's amount drops by the same 24 as the warehouse total.
            Assert.Equal(lot - 24, f.Server.Tables.Read(() => f.Server.Tables.StokMiktar("STK002", 1, partiKodu: "MRC2609", lotNo: 1)));
        }

        [Fact]
        public void WasteOfAScannedStockIsWrittenOff()
        {
            var md = GirisYap(f, "admin", "1234");
            // Waste write-off out of Merkez Depo, with a barcode read by the camera.
            var page = SayfaAc<UretimDepo.FireCikisi.Fire2>(md, "MOBIL_DEPO", "MOBIL_DEPO_FireCikis");
            // Completing an empty slip only shows a warning.
            Bas(page, "Btn_Tamamla");
            Phone.WaitForAlert(a => a.Message == "Lütfen Stok Seçiniz.");

            // Temizle empties the slip and the list it shows
            Sec(md, page, "BtnKaynakDepo", "Liste_Depo", r => Depo(r, "Merkez Depo"));
            SatirEkle(page, Code39Barkod(f, "STK003"), "Nohut 1 kg", "1"); // a Code 39 barcode finds its stock
            Temizle(page);

            Sec(md, page, "BtnKaynakDepo", "Liste_Depo", r => Depo(r, "Merkez Depo"));
            Sec(md, page, "BtnMasraf", "Liste_Masraf", r => ((SprModell)r).MasrafAdi == "Kargo Gideri");
            // Baseline of STK003 in Merkez before the slip.
            double merkez = Miktar("STK003", 1);
            Olmali(() => int.TryParse(Alan<Entry>(page, "EntryEvrakNo").Text?.Trim(), out _) && !Yukleniyor);
            // The scan is queued first; the camera image's tap then delivers it to the page.
            Phone.Scan(Nohut);
            // The camera button is the first image on the page with a tap gesture.
            var kamera = Icinde<Image>(page).First(i => i.GestureRecognizers.Count > 0);
            Dokun(kamera);
            Olmali(() => Alan<Entry>(page, "EntryStokAdi").Text == "Nohut 1 kg" && Alan<Picker>(page, "PckrBirim").SelectedIndex == 0 && !Yukleniyor);
            Yaz(page, "Entry_Miktar", "3");
            Bas(page, "Btn_Ekle");
            Olmali(() => Satirlar(Alan<ListView>(page, "Liste_stoklar")).Count == 1);
            Yaz(page, "EntryBelge", "F-12 & 13"); // the document number goes to the server whole
            var h = Assert.Single(Tamamla(md, page));

            Assert.Equal((HareketTip.Fire, "STK003", 3.0, (int?)1), (h.Tip, h.StokKodu, h.Miktar, h.CikisDepo));
            // The description starts with the document number, kept whole with its "&", followed
            // by the expense text.
            Assert.StartsWith("F-12 & 13 Masraf", h.Aciklama);
            // 3 are written off, so Merkez holds 3 less.
            Assert.Equal(merkez - 3, Miktar("STK003", 1));
        }

        [Fact]
        public void SalesSlipKeepsItsLinesApartUntilItIsCompleted()
        {
            var md = GirisYap(f, "admin", "1234");
            // Sales slip from Merkez to İzmir Şube Depo (warehouse 3), whose pending lines survive
            // leaving the page.
            var page = SayfaAc<UretimDepo.SatisFisi.SatisFisi2>(md, "MOBIL_DEPO", "MOBIL_DEPO_SatisFisi");
            // Temizle empties the slip and the list it shows
            Sec(md, page, "BtnKaynakDepo", "Liste_Depo", r => Depo(r, "Merkez Depo"));
            Sec(md, page, "BtnHedefDepo", "Liste_Depo", r => Depo(r, "İzmir Şube Depo"));
            SatirEkle(page, Code39Barkod(f, "STK003"), "Nohut 1 kg", "1"); // a Code 39 barcode finds its stock
            Temizle(page);
            Sec(md, page, "BtnKaynakDepo", "Liste_Depo", r => Depo(r, "Merkez Depo"));
            Sec(md, page, "BtnHedefDepo", "Liste_Depo", r => Depo(r, "İzmir Şube Depo"));
            // A line the server refuses (quantity 0) fails the slip: the line saved before it is taken off the slip,
            // and deleting the refused line keeps the one after it once.
            SatirEkle(page, Nohut, "Nohut 1 kg", "1");
            // The refused line sits between a line before it and a Pirinç line of 4 after it.
            SatirEkle(page, "8691234500088", "Galeta Unu 500 g", "0");
            SatirEkle(page, Pirinc, "Baldo Pirinç 2,5 kg", "4");
            Bas(page, "Btn_Tamamla");
            Phone.WaitForAlert(a => a.Message == "Kayıt İşlemi Başarısız!");
            var list = Alan<ListView>(page, "Liste_stoklar");
            Phone.Answer("Sil");
            SatiraDokun(list, Satirlar(list).Cast<Siparis_Model>().Single(s => s.Miktar == "0"));
            // One line remains: the Pirinç line, once.
            Olmali(() => Satirlar(list).Count == 1);

            // A consumption slip opened now starts empty: the sales slip's stored lines are not
            // shown on another slip.
            var sarf = SayfaAc<UretimDepo.SarfCikisi.Sarf2>(md, "MOBIL_DEPO", "MOBIL_DEPO_SarfCikisi");
            Olmali(() => int.TryParse(Alan<Entry>(sarf, "EntryEvrakNo").Text?.Trim(), out _) && !Yukleniyor);
            Assert.Empty(Satirlar(Alan<ListView>(sarf, "Liste_stoklar")));

            // Opening the sales slip again reloads its stored lines.
            page = SayfaAc<UretimDepo.SatisFisi.SatisFisi2>(md, "MOBIL_DEPO", "MOBIL_DEPO_SatisFisi");

            // The Pirinç line comes back as STK004, 4, ADET.
            Olmali(() => Satirlar(page.FindByName<ListView>("Liste_stoklar")).Cast<Siparis_Model>().Any(s => s.StokKodu == "STK004" && s.Miktar == "4" && s.BirimAdi == "ADET"));
            Sec(md, page, "BtnKaynakDepo", "Liste_Depo", r => Depo(r, "Merkez Depo"));
            Sec(md, page, "BtnHedefDepo", "Liste_Depo", r => Depo(r, "İzmir Şube Depo"));
            // The header is picked again before completing, and the target checked.
            Olmali(() => page.FindByName<Entry>("EntryHedefDepo").Text == "İzmir Şube Depo");
            // Baseline of STK004 in İzmir, warehouse 3.
            double izmir = Miktar("STK004", 3);
            Yaz(page, "EntryBelge", "No #12"); // the document number goes to the server whole
            var h = Assert.Single(Tamamla(md, page));

            // One movement of 4 STK004 into İzmir and out of Merkez, with amount 4 × 210 = 840.
            Assert.Equal(("DepoSatis", "STK004", 4.0, (int?)3, (int?)1, 4 * 210.0), (h.Tip, h.StokKodu, h.Miktar, h.GirisDepo, h.CikisDepo, h.Tutar));
            Assert.Equal(izmir + 4, Miktar("STK004", 3));
            // Once completed, no locally stored line tagged with the sales slip remains.
            Olmali(() => !App.Database.IslemStoklariniGetir().Result.Any(s => s.EkleyenSayfa == Enums.EkleyenSayfa.SatisFisi));
        }

        [Fact]
        public void LabelsArePrintedByTheServerAndAsAShelfLabelPdf()
        {
            var md = GirisYap(f, "admin", "1234");
            // Label printing: queueing a stock, a shelf-label PDF on the phone and a print on the
            // server.
            var page = SayfaAc<Etiket.StokEkleme>(md, "MOBIL_DEPO", "MOBIL_DEPO_EtiketYazdir");
            // A scanned stock with no count typed yet is not queued.
            Gir(page, "Entry_barkodu", Un);
            // The barcode lookup fills the stock name; the label is queued only with a count.
            Olmali(() => page.FindByName<Entry>("Entry_kodu").Text == "Buğday Unu 1 kg");
            Bas(page, "Btn_Ekle");
            Phone.WaitForAlert(a => a.Message == "Lütfen basılacak barkod adetini giriniz!");
            // Btn_temizle clears the lookup, so Ekle then finds no barcode.
            Bas(page, "Btn_temizle");
            Bas(page, "Btn_Ekle");
            Phone.WaitForAlert(a => a.Message == "Bu ürüne ait barkod bulunamadı!");

            Gir(page, "Entry_barkodu", Un);
            Olmali(() => page.FindByName<Entry>("Entry_kodu").Text == "Buğday Unu 1 kg");
            Yaz(page, "Entry_Miktar", "2");
            Bas(page, "Btn_Ekle");
            var list = page.FindByName<ListView>("Liste_stoklar");
            Olmali(() => Satirlar(list).Count == 1);
            // The queued label carries code, barcode, price and count.
            var etiket = (EtiketModel)Satirlar(list)[0];
            // The price is expected as 45 formatted with "N" in the current culture.
            Assert.Equal(("STK001", Un, 45.0.ToString("N"), 2), (etiket.StokKodu, etiket.Barkodu, etiket.Fiyat, etiket.Miktar));

            Bas(page, "BtnRafEtiket");
            // The shelf labels are saved as Etiket.pdf among the phone's saved files.
            Olmali(() => Phone.SavedFiles.Any(p => Path.GetFileName(p) == "Etiket.pdf"));
            // The newest saved file starts with the PDF header's first four bytes.
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(Phone.SavedFiles.Last()), 0, 4));

            // Rows printed before this print are skipped below, so only this print's rows are
            // checked.
            int onceki = f.Server.Tables.Read(() => f.Server.Tables.EtiketBaskilari.Count);
            Bas(page, "Btn_BarkodYazdir");
            // A server print empties the queue.
            Olmali(() => Satirlar(list).Count == 0);
            var baski = f.Server.Tables.Read(() => f.Server.Tables.EtiketBaskilari.Skip(onceki).ToList());
            // One print row: stock, barcode, 2 copies, by the logged-in user.
            Assert.Equal(("STK001", Un, 2, "admin"), (baski.Single().StokKodu, baski.Single().Barkod, baski.Single().Adet, baski.Single().Kullanici));

            // More shelf labels than an A4 page holds (7 at 110 pt) go on to a second page.
            Gir(page, "Entry_barkodu", Un);
            Olmali(() => page.FindByName<Entry>("Entry_kodu").Text == "Buğday Unu 1 kg");
            Yaz(page, "Entry_Miktar", "8");
            Bas(page, "Btn_Ekle");
            // One queued label with a count of 8.
            Olmali(() => Satirlar(list).Count == 1);
            int kayitli = Phone.SavedFiles.Count;
            Bas(page, "BtnRafEtiket");
            Olmali(() => Phone.SavedFiles.Count == kayitli + 1);
            // 8 labels at 7 per page need 7 + 1, so two pages.
            Assert.Equal(2, PdfSharpCore.Pdf.IO.PdfReader.Open(Phone.SavedFiles.Last(), PdfSharpCore.Pdf.IO.PdfDocumentOpenMode.Import).PageCount);

            // A Code 39 barcode finds its stock and goes to the server's print whole.
            Bas(page, "Btn_temizle");
            // This barcode contains "+", which must reach the server unchanged.
            string code39 = Code39Barkod(f, "STK001");
            Gir(page, "Entry_barkodu", code39);
            Olmali(() => page.FindByName<Entry>("Entry_kodu").Text == "Buğday Unu 1 kg");
            Yaz(page, "Entry_Miktar", "1");
            Bas(page, "Btn_Ekle");
            onceki = f.Server.Tables.Read(() => f.Server.Tables.EtiketBaskilari.Count);
            Bas(page, "Btn_BarkodYazdir");
            // The print row holds the barcode exactly as scanned.
            Olmali(() => f.Server.Tables.Read(() => f.Server.Tables.EtiketBaskilari.Skip(onceki).Any(b => b.Barkod == code39)));
        }

        /// <summary>
        /// Each row is a production form page key, its page type and a description with Turkish
        /// letters and symbols.
        /// </summary>
        [Theory]
        [InlineData("MOBIL_URETIM_UretimeCikisFisi", typeof(Uretim.UretimeCikisFisi), "Üretime çıkış görüşmesi")]
        [InlineData("MOBIL_URETIM_FasonaCikisFisi", typeof(Uretim.FasonaCikisFisi), "Fason #9: 120 pantolon dikim & ütü")]
        [InlineData("MOBIL_URETIM_IadeCikisFisi", typeof(Uretim.IadeCikisFisi), "İade çıkış görüşmesi")]
        public void ProductionFormSavesAVisit(string sayfa, Type tip, string aciklama)
        {
            var md = GirisYap(f, "admin", "1234");
            // The non-generic SayfaAc turns the row's type into the generic call.
            var page = SayfaAc(md, "MOBIL_URETIM", sayfa, tip);
            // The visits table is found by reflection as the first property of Tables whose name
            // contains "Ziyaret", and counted as an IList.
            var ziyaretler = (IList)f.Server.Tables.GetType().GetProperties().First(p => p.Name.Contains("Ziyaret")).GetValue(f.Server.Tables);
            // Counts read under Tables.Read, before and after saving.
            int once = f.Server.Tables.Read(() => ziyaretler.Count);

            // The address picker is filled once the form's startup request is done.
            Olmali(() => page.FindByName<Picker>("PckrAdres").ItemsSource != null);
            Yaz(page, "EntryCari_Kodu", "120.01.001");
            Yaz(page, "EntryCari_Adi", "Yıldız Market");
            Yaz(page, "EntryYetkili", "Hasan Yıldız");
            page.FindByName<Editor>("EntryAciklama").Text = aciklama;
            Bas(page, "BtnKaydet");

            Phone.WaitForAlert(a => a.Message == "Kaydedildi");
            Assert.Equal(once + 1, f.Server.Tables.Read(() => ziyaretler.Count));
            // The saved visit keeps the description exactly as typed.
            Assert.Equal(aciklama, f.Server.Tables.Read(() => f.Server.Tables.Ziyaretler.Last().Aciklama));

            // The exit button goes back to the module menu; the app's shell (MasterDetail) stays the modal page on top.
            var nav = (NavigationPage)md.Detail;
            // The module menu is the page just below the form on the navigation stack.
            var menu = nav.Navigation.NavigationStack[nav.Navigation.NavigationStack.Count - 2];
            Bas(page, "Btn_Cikis");
            // Exit pops back to that menu and leaves the shell as the top modal page.
            Olmali(() => nav.CurrentPage == menu && Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() == md);
        }

        [Fact]
        public void NewCountAddsItsLinesOnTheServer()
        {
            var md = GirisYap(f, "admin", "1234");
            // A new stock count in İzmir Şube Depo with a date chosen before the picker.
            var page = SayfaAc<Stok.MOBIL_Stok_StokSayim>(md, "MOBIL_STOK", "MOBIL_STOK_StokSayim");
            // The date chosen before the warehouse picker is opened stays the count's date.
            Alan<DatePicker>(page, "PickerTarihilk").Date = DateTime.Today.AddDays(-1);
            // The warehouse picker opens a page on top of the count page; the date set before must
            // survive it.
            Sec(md, page, "BtnListele_Depo", "Liste_Depo", r => Depo(r, "İzmir Şube Depo"));
            Olmali(() => Alan<Entry>(page, "EntryDepo").Text == "İzmir Şube Depo");

            // Waits for the warehouse choice to finish loading before scanning.
            Olmali(() => !Yukleniyor);
            Gir(page, "EntryBarkodu", Code39Barkod(f, "STK003")); // a Code 39 barcode finds its stock
            Olmali(() => Alan<Entry>(page, "EntryStokAdi").Text == "Nohut 1 kg" && Alan<Picker>(page, "PckrBirim").SelectedIndex == 0 && !Yukleniyor);
            Yaz(page, "EntryMiktar", "12");
            Bas(page, "Btn_Ekle");

            var list = Alan<ListView>(page, "Liste_Sayimlar");
            Olmali(() => Satirlar(list).Count == 1);
            // The list shows the line as a Sayim carrying a guid, used to find its server row.
            var satir = (Sayim)Satirlar(list)[0];
            Assert.Equal(("STK003", "Nohut 1 kg", 12.0, "ADET"), (satir.Kodu, satir.Adi, satir.Miktar, satir.Birim));
            var kayit = f.Server.Tables.Read(() => f.Server.Tables.Sayimlar.Single(s => s.Guid == satir.guid));
            // The server row holds warehouse 3, yesterday's date and the scanned barcode as typed.
            Assert.Equal((3, "STK003", 12.0, DateTime.Today.AddDays(-1), Code39Barkod(f, "STK003")), (kayit.DepoNo, kayit.StokKodu, kayit.Miktar, kayit.Tarih, kayit.Barkodu));
            // After the first line the warehouse can no longer be changed.
            Assert.False(Alan<Entry>(page, "EntryDepo").IsEnabled);

            // A barcode the server does not know leaves no stock to count: Ekle says so.
            Gir(page, "EntryBarkodu", "8690000000000");
            // The unknown barcode's lookup finishes before Ekle is pressed.
            Olmali(() => !Yukleniyor);
            Bas(page, "Btn_Ekle");
            Phone.WaitForAlert(a => a.Message == "Lütfen Stok Seçiniz");
        }

        [Fact]
        public void ContinuingACountListsItsLinesAndDeletesOne()
        {
            var md = GirisYap(f, "admin", "1234");
            // Continuing a count: listing the counts of Merkez Depo, opening one and deleting a
            // line.
            var page = SayfaAc<Stok.MOBIL_Stok_StokSayimaDevam>(md, "MOBIL_STOK", "MOBIL_STOK_StokSayimaDevam");
            // A start date chosen before the warehouse picker is opened stays chosen.
            Alan<DatePicker>(page, "PickerTarihilk").Date = DateTime.Today.AddYears(-2);
            Sec(md, page, "BtnListele_Depo", "Liste_Depo", r => Depo(r, "Merkez Depo"));
            // The start date set before the picker is unchanged after it.
            Assert.Equal(DateTime.Today.AddYears(-2), Alan<DatePicker>(page, "PickerTarihilk").Date);
            Bas(page, "BtnGetir");
            var sayimlar = page.FindByName<ListView>("Liste_Sayimlar");
            // BtnGetir lists the counts; the first one is the seeded count of Merkez.
            Olmali(() => Satirlar(sayimlar).Count > 0);
            var sayim = Satirlar(sayimlar).Cast<SayimaDevam>().First();
            Assert.Equal(("20.11.2026", "Merkez Depo", "SYM", "1"), (sayim.Tarih, sayim.DepoAdi, sayim.Seri, sayim.EvrakNo));

            // Tapping a count opens the count page with its lines.
            SatiraDokun(sayimlar, sayim);
            var sayimSayfasi = Acilan<Stok.MOBIL_Stok_StokSayim>(md);
            var list = Alan<ListView>(sayimSayfasi, "Liste_Sayimlar");
            Olmali(() => Satirlar(list).Count == 3);
            // Each line as code, quantity and unit, in list order.
            Assert.Equal(new[] { "STK001:118:ADET", "STK003:40:ADET", "STK004:2:KOLI" }, Satirlar(list).Cast<Sayim>().Select(s => $"{s.Kodu}:{s.Miktar}:{s.Birim}"));

            var nohut = Satirlar(list).Cast<Sayim>().Single(s => s.Kodu == "STK003");
            // Tapping a line deletes it, both from the list and, by its guid, from the server.
            SatiraDokun(list, nohut);
            Olmali(() => Satirlar(list).Count == 2);
            Assert.False(f.Server.Tables.Read(() => f.Server.Tables.Sayimlar.Any(s => s.Guid == nohut.guid)));
        }

        [Fact]
        public void StockInfoShowsWarehousesPricesAndSizes()
        {
            var md = GirisYap(f, "admin", "1234");
            // Stock info for STK007: per-warehouse amounts, prices and a size breakdown.
            var page = SayfaAc<FiyatGor.FiyatGor>(md, "MOBIL_STOK", "MOBIL_STOK_StokBilgisi");
            Yaz(page, "EntryBarkod", "8691234500101");
            Bas(page, "BtnSorgula");
            var list = page.FindByName<ListView>("Liste");
            // The lookup is done when the code is filled and one row per warehouse is listed.
            Olmali(() => page.FindByName<Entry>("EntryStokKodu").Text == "STK007" && Satirlar(list).Count == 3);

            var depolar = Satirlar(list).Cast<StokBilgisiModel_Detay>().ToList();
            // Expected rows: each server warehouse, in server order, with its amount formatted by
            // the server's Sayi.
            var beklenen = f.Server.Tables.Read(() => f.Server.Tables.Depolar.Select(d => d.Adi + "=" + EkoServer.Tables.Sayi(f.Server.Tables.StokMiktar("STK007", d.No))).ToList());
            Assert.Equal(beklenen, depolar.Select(d => d.Col1 + "=" + d.Col2));
            Bas(page, "Btn_Fiyatlar");
            // The price view lists the retail price as "250.00".
            Assert.Contains(Satirlar(list).Cast<StokBilgisiModel_Detay>(), d => d.Col1 == "Perakende" && d.Col2 == "250.00");

            Bas(page, "Btn_Depolar");
            // Back on the warehouse view, tapping Merkez opens its size breakdown.
            SatiraDokun(list, Satirlar(list).Cast<StokBilgisiModel_Detay>().First(d => d.Col1 == "Merkez Depo"));
            var beden = Acilan<FiyatGor.BedenKirilim>(md);
            var grid = beden.FindByName<Syncfusion.SfDataGrid.XForms.SfDataGrid>("dataGrid");
            // The grid shows the sizes L, M and S in that order.
            Olmali(() => grid.View.Records.Cast<BedenKirilimModel>().Select(b => b.Bedeni).SequenceEqual(new[] { "L", "M", "S" }));
            var kirilim = grid.View.Records.Cast<BedenKirilimModel>().Select(b => $"{b.Bedeni}={b.DepoMiktari}");
            // Each size's amount in warehouse 1, read from the server, must match the grid row for
            // row.
            var sunucu = f.Server.Tables.Read(() => new[] { "L", "M", "S" }.Select(b => $"{b}={f.Server.Tables.StokMiktar("STK007", 1, beden: b)}").ToList());
            Assert.Equal(sunucu, kirilim);
        }

        [Fact]
        public void StockDetailListsTheMovementsIntoWarehouses()
        {
            var md = GirisYap(f, "admin", "1234");
            // Stock detail: incoming movements of STK007 over the last year, and a date that
            // survives the customer picker.
            var page = SayfaAc<FiyatGor.FiyatGor>(md, "MOBIL_STOK", "MOBIL_STOK_StokBilgisi");
            Gir(page, "EntryBarkod", "8691234500101");
            Olmali(() => page.FindByName<Entry>("EntryStokKodu").Text == "STK007");

            // The detail opens from the image whose file is "yesil".
            Dokun(Icinde<Image>(page).First(i => i.Source is FileImageSource s && s.File == "yesil"));
            var ayrinti = Acilan<FiyatGor.StokAyrintisi>(md);
            var list = ayrinti.FindByName<ListView>("liste_stokayrintisi");
            // Expected rows: movements of STK007 into any warehouse dated within the last year, by
            // date, then id.
            var giris = f.Server.Tables.Read(() => f.Server.Tables.StokHareketleri
                .Where(h => h.StokKodu == "STK007" && h.GirisDepo != null && h.Tarih >= DateTime.Today.AddYears(-1)).OrderBy(h => h.Tarih).ThenBy(h => h.Id).ToList());
            Assert.True(Phone.WaitFor(() => Satirlar(list).Count == giris.Count), $"{Satirlar(list).Count} rows, expected {giris.Count}");
            var satirlar = Satirlar(list).Cast<StokAyrintiClass>().ToList();
            // The page shows whole quantities, so server amounts are rounded before comparing.
            Assert.Equal(giris.Select(h => (int)Math.Round(h.Miktar)), satirlar.Select(s => s.Miktar));
            Assert.Contains(satirlar, s => s.EvrakTip == "Depo Transfer Fişi");

            // A start date chosen before the customer picker is opened and left stays chosen.
            Alan<DatePicker>(ayrinti, "PickerTarihilk").Date = DateTime.Today.AddYears(-2);
            // Opens the customer picker, which is left without choosing.
            Bas(ayrinti, "BtnCari");
            Acilan<Ortak.Cariler>(md);
            // Popping the picker returns to the same detail page instance.
            md.Detail.Navigation.PopAsync().Wait();
            Assert.Same(ayrinti, Acilan<FiyatGor.StokAyrintisi>(md));
            Assert.Equal(DateTime.Today.AddYears(-2), Alan<DatePicker>(ayrinti, "PickerTarihilk").Date);
        }

        [Fact]
        public void AddedStockIsFoundByStockInfo()
        {
            var md = GirisYap(f, "admin", "1234");
            // Adding a stock, then finding it through stock info by its barcode.
            var page = SayfaAc<StokEkleme.StokEkle1>(md, "MOBIL_STOK", "MOBIL_STOK_StokEkle");
            // Saving an empty form only warns.
            Bas(page, "BtnKaydet");
            Phone.WaitForAlert(a => a.Message == "Lütfen Bilgileri Eksiksiz Giriniz");

            Yaz(page, "EntryStokAdi", "Mısır Unu 1 kg");
            Yaz(page, "EntryStokKodu", "STK020");
            Yaz(page, "EntryBarkodu", "8691234500262");
            // "52,5" with a comma is stored as 52.5.
            Yaz(page, "EntryFiyat", "52,5");
            page.FindByName<Picker>("PckrVergi").SelectedIndex = 1; // 8 %
            Bas(page, "BtnKaydet");
            Phone.WaitForAlert(a => a.Message == "Stok Eklendi");
            var stok = f.Server.Tables.Read(() => f.Server.Tables.Stok("STK020"));
            // The new stock has ADET as its first unit, price 52.5 for that unit and 8 % tax.
            Assert.Equal(("Mısır Unu 1 kg", "ADET", 52.5, 8), (stok.Adi, stok.Birim1, stok.SatisFiyati(1), stok.KdvOrani));

            var fiyatGor = SayfaAc<FiyatGor.FiyatGor>(md, "MOBIL_STOK", "MOBIL_STOK_StokBilgisi");
            Gir(fiyatGor, "EntryBarkod", "8691234500262");
            // Stock info finds the new stock by the barcode given when it was added.
            Olmali(() => fiyatGor.FindByName<Entry>("EntryStokKodu").Text == "STK020" && fiyatGor.FindByName<Entry>("EntryStokAd").Text == "Mısır Unu 1 kg");
        }
    }
}
