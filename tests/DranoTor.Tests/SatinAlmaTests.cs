/*
 * Drives the purchasing and textile screens end to end against the shared UygulamaFixture, whose
 * f.Server.Tables the assertions read before and after each save. Each test logs in, usually
 * refreshes the phone's customer and stock tables, and opens a page from the menu. It then fills
 * entries through two picker helpers (GridSec for grid pickers, ListeSec for list pickers), steps
 * through the wizard pages and compares the saved stock movements or orders with what was typed.
 * New movements are told apart by taking the highest movement Id before the save and keeping those
 * above it, and new orders by skipping the order count taken before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DranoTor.Host;
using DranoTor.MasterPage;
using DranoTor.Modull;
using EkoServer.Rows;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;
using static DranoTor.Tests.Kullanici;

namespace DranoTor.Tests
{
    /// <summary>The purchasing jobs (planned and unplanned goods receipt, purchase return, purchase order) and the textile jobs
    /// (textile order, textile planned sale), each from its menu tile to the document it saves.</summary>
    [Collection("Uygulama")]
    public class SatinAlmaTests : IClassFixture<UygulamaFixture>
    {
        /// <summary>
        /// One fixture instance serves every test of this class, which is why results are measured
        /// against counts and Ids read just before each save rather than against fixed totals.
        /// </summary>
        readonly UygulamaFixture f;
        public SatinAlmaTests(UygulamaFixture fixture) => f = fixture;

        /// <summary>
        /// Depth-first walk of the logical tree, each element before its children, so the result
        /// holds the root and every descendant; a leaf yields only itself, since SelectMany over no
        /// children adds nothing.
        /// </summary>
        static IEnumerable<Element> Ogeler(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Ogeler));

        /// <summary>
        /// Reads a property by name through reflection and returns its text. A null row, a missing
        /// property or a null value all give null, so a predicate comparing it with a code is just
        /// false for rows of another shape instead of throwing.
        /// </summary>
        static string Ozellik(object o, string ad) => o?.GetType().GetProperty(ad)?.GetValue(o)?.ToString();

        /// <summary>The data refresh page (side menu): fetches the customers and the stocks into the phone's tables.</summary>
        void VerileriGuncelle(MasterDetail md)
        {
            ((NavigationPage)md.Detail).PopToRootAsync(false).Wait();
            // The detail stack was popped to its root without animation just before, so the
            // refresh page is opened from a known starting point whatever the previous test left
            // on screen.
            var guncelle = YanMenudenAc<VeriGuncelleme.VeriGuncelle>(md, "MOBIL_VERIGUNCELLE");
            // Finds an icon by its image file name among every element of the page; First throws
            // when no icon matches, which fails the test at once.
            Image Resim(string dosya) => Ogeler(guncelle).OfType<Image>().First(i => (i.Source as FileImageSource)?.File == dosya);
            Dokun(Resim("cariguncelle.png"));
            // Waits until the phone's local customer table holds as many rows as the server's;
            // only the counts are compared, not the rows.
            Olmali(() => App.Database.VerileriGetirCariAsync().Result.Count == f.Server.Tables.Cariler.Count);
            // The stock download is started only after the customers have all arrived, so each
            // download is checked on its own.
            Dokun(Resim("stokguncelle.png"));
            Olmali(() => App.Database.VerileriGetirStoklarAsync().Result.Count == f.Server.Tables.Stoklar.Count);
        }

        /// <summary>Presses a picker button, taps the grid row (Ortak.Cariler, Ortak.Stoklar) the test wants and waits to be back on the page.</summary>
        static void GridSec<TSayfa>(MasterDetail md, Page sayfa, string buton, Func<object, bool> hedef) where TSayfa : Page
        {
            // Bas opens the picker; Acilan then gets the shown page of type TSayfa, whose grid
            // must be named dataGrid.
            Bas(sayfa, buton);
            var grid = Acilan<TSayfa>(md).FindByName<SfDataGrid>("dataGrid");
            object satir = null;
            // The grid can fill after the page shows, so the row is searched again on every poll.
            // The assignment inside the lambda keeps the match for the tap, and a timeout names
            // the picker type in the failure.
            Assert.True(Phone.WaitFor(() => (satir = grid.View.Records.FirstOrDefault(hedef)) != null), "no such row in " + typeof(TSayfa).Name);
            // Tapping the row is the user's choice; the following wait passes only once the
            // calling page is back on top of the navigation stack.
            grid.TapRow(satir);
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == sayfa);
        }

        /// <summary>Presses a picker button, taps the list row (warehouses, staff, ...) the test wants and waits to be back on the page;
        /// with a search box, types into it once the list has loaded.</summary>
        static void ListeSec<TSayfa>(MasterDetail md, Page sayfa, string buton, string liste, Func<object, bool> hedef, string kutu = null, string aranan = null) where TSayfa : Page
        {
            Bas(sayfa, buton);
            var secici = Acilan<TSayfa>(md);
            var list = secici.FindByName<ListView>(liste);
            // A search box is only filled after the list has at least one item, so the text is
            // typed into a picker that has finished its first load.
            if (kutu != null)
            {
                Olmali(() => list.ItemsSource?.Cast<object>().Any() == true);
                // Setting Text stands for typing; the row is then looked for in whatever
                // ItemsSource the page shows afterwards.
                secici.FindByName<SearchBar>(kutu).Text = aranan;
            }
            object satir = null;
            // ItemsSource may still be null while loading, which counts as no match, so the wait
            // keeps polling.
            Olmali(() => (satir = list.ItemsSource?.Cast<object>().FirstOrDefault(hedef)) != null);
            SatiraDokun(list, satir);
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == sayfa);
        }

        /// <summary>
        /// Matches the CARIKODU column exactly as text, e.g. "320.01.002".
        /// </summary>
        static void Cari(MasterDetail md, Page sayfa, string buton, string kodu) =>
            GridSec<Ortak.Cariler>(md, sayfa, buton, o => Ozellik(o, "CARIKODU") == kodu);

        /// <summary>
        /// Every test that needs a warehouse picks the depoAdi "Merkez Depo"; the movement and
        /// stock checks later expect warehouse number 1 for it.
        /// </summary>
        static void MerkezDepo(MasterDetail md, Page sayfa) =>
            ListeSec<Depolar.Depos>(md, sayfa, "BtnDepo", "Liste_Depo", o => Ozellik(o, "depoAdi") == "Merkez Depo");

        /// <summary>
        /// Types the code and then raises Completed on the entry as pressing Enter would, so the
        /// page handles the scanned code.
        /// </summary>
        static void Barkod(Page sayfa, string barkod)
        {
            Yaz(sayfa, "EntryBarkodu", barkod);
            ((IEntryController)Alan<Entry>(sayfa, "EntryBarkodu")).SendCompleted();
        }

        /// <summary>
        /// Alan throws or fails when no entry has this name, so a renamed field shows up at this
        /// call.
        /// </summary>
        static string Metin(Page sayfa, string entry) => Alan<Entry>(sayfa, entry).Text;

        /// <summary>An amount as the pages show it (the phone's culture).</summary>
        static string N(double v) => string.Format("{0:N}", (decimal)v);

        /// <summary>The rows of a list once the page has settled (the pages list again on every keystroke).</summary>
        static List<T> Satirlar<T>(ListView list, Func<List<T>, bool> kosul)
        {
            // Sakin lets the page settle before polling, so a list rebuilt per keystroke is read
            // after its last rebuild.
            Sakin();
            List<T> son = null;
            // Each poll takes a fresh copy of ItemsSource and tests the condition on it. The last
            // copy is kept for the message, so a timeout reports how many rows were seen, or a
            // blank count if the list never had a source.
            Assert.True(Phone.WaitFor(() => (son = list.ItemsSource?.Cast<T>().ToList()) != null && kosul(son)), "the list shows " + son?.Count + " rows");
            return son;
        }

        /// <summary>Waits for the page to reach a state; on a timeout says what the named entries hold and which alerts came.</summary>
        static void Bekle(Page sayfa, Func<bool> kosul, params string[] entries) =>
            Assert.True(Phone.WaitFor(kosul), string.Join("; ", entries.Select(e => e + "=" + Metin(sayfa, e))) + " | " + string.Join(" / ", Phone.Alerts) + " | " + string.Join(" / ", Phone.Errors));

        /// <summary>
        /// Single throws unless exactly one order has this series and number, so a missing or
        /// duplicated order fails here.
        /// </summary>
        Siparis SiparisBul(string seri, int sira) => f.Server.Tables.Siparisler.Single(s => s.EvrakSeri == seri && s.EvrakSira == sira);

        /// <summary>
        /// Movements written after the mark taken by SonHareket; this holds only while each new
        /// movement gets a larger Id than any earlier one.
        /// </summary>
        List<StokHareket> Yeniler(int once) => f.Server.Tables.StokHareketleri.Where(h => h.Id > once).ToList();

        /// <summary>
        /// Max throws on an empty sequence, so the movement table must already hold at least one
        /// row before any test saves.
        /// </summary>
        int SonHareket() => f.Server.Tables.StokHareketleri.Max(h => h.Id);

        [Fact]
        public void PlanliMalKabulReceivesPartOfAGivenOrder()
        {
            // Every test logs in afresh as admin and gets the MasterDetail root through which all
            // navigation runs.
            var md = GirisYap(f, "admin", "1234");
            // The pickers list from the phone's local tables, so these must be filled before the
            // supplier and stock pickers are used.
            VerileriGuncelle(md);
            var sayfa1 = SayfaAc<SatinAlma.PlanliMalKabul.PlanliMalKabul1>(md, "MOBIL_SATINALMA", "MOBIL_SATINALMA_PlanliMalKabul");
            // Clearing the entry first means the code checked later can only have come from the
            // picker.
            Yaz(sayfa1, "EntryCari", "");
            Cari(md, sayfa1, "BtnCari", "320.01.002");
            MerkezDepo(md, sayfa1);
            Bas(sayfa1, "BtnListele");
            var siparisler = Alan<ListView>(sayfa1, "Liste_Cariler");
            // Exactly one open order may be listed for supplier 320.01.002 in Merkez Depo, and it
            // must be number 2; the last assertion reads it back as SV 2.
            var sv2 = Satirlar<SprModell>(siparisler, l => l.Count == 1).Single();
            Assert.Equal(("320.01.002", 2), (sv2.CariKod, sv2.EvrakSira));
            SatiraDokun(siparisler, sv2);

            // Tapping the order opens the header page, which must fill in its own document number
            // and the supplier code.
            var sayfa2 = Acilan<SatinAlma.PlanliMalKabul.PlanliMalKabul2>(md);
            Olmali(() => !string.IsNullOrWhiteSpace(Metin(sayfa2, "EntryNo")) && Metin(sayfa2, "EntryCariKodu") == "320.01.002");
            Yaz(sayfa2, "EntryBelge", "No #12"); // the document number goes to the server whole
            Bas(sayfa2, "Btnileri");
            var sayfa3 = Acilan<SatinAlma.PlanliMalKabul.PlanliMalKabul3>(md);
            var satirlar = Alan<ListView>(sayfa3, "Liste_stoklar");
            // The order has two lines, shown as stock rows carrying done and remaining quantities.
            Olmali(() => satirlar.ItemsSource?.Cast<Modull.Stoklar>().Count() == 2);
            Yaz(sayfa3, "EntryStokKodu", "");
            GridSec<Ortak.Stoklar>(md, sayfa3, "BtnListele_StokKodu", o => Ozellik(o, "StokKodu") == "STK008");
            // Picking STK008 must fill its code and the unit price 250. On a timeout, Bekle prints
            // the three entries with the alerts and errors, and it builds that message only after
            // the wait has ended.
            Bekle(sayfa3, () => Metin(sayfa3, "EntryStokKodu") == "STK008" && Metin(sayfa3, "Entry_Brm_Fiyat") == N(250), "EntryStokKodu", "Entry_Brm_Fiyat", "Entry_Miktar");
            Yaz(sayfa3, "Entry_Miktar", "15");
            Bas(sayfa3, "Btn_Ekle");
            // Receiving 15 must leave 5 on that line, so the line asked for 20: 15 done plus 5
            // remaining.
            Olmali(() => satirlar.ItemsSource.Cast<Modull.Stoklar>().Any(s => s.tamamlananmiktar == 15 && s.kalanmiktar == 5));
            Bas(sayfa3, "Btn_Tamamla");

            var sayfa4 = Acilan<SatinAlma.PlanliMalKabul.PlanliMalKabul4>(md);
            // N formats the value as a decimal with the current culture's N pattern, so the
            // expected text matches the entry only in the phone's culture. Here 15 × 250 = 3750
            // before VAT.
            Assert.Equal(N(3750), Metin(sayfa4, "Entry_Ara_Toplam"));
            // 3750 × 8% = 300 VAT, and 3750 + 300 = 4050.
            Assert.Equal((N(300), N(4050)), (Metin(sayfa4, "Entry_KDV"), Metin(sayfa4, "Entry_Genel_Toplam"))); // STK008's 8%
            // The answer is set before the button is pressed, so the exit question gets it as soon
            // as it shows.
            Phone.Answer(false); // "Çıkış", then HAYIR: the receipt keeps its lines
            Bas(sayfa4, "BtnCikiss");
            Phone.WaitForAlert(a => a.Message == "Çıkış Yapmak İstiyor musunuz!");
            // The mark is taken just before confirming, so only this receipt's movements are
            // counted.
            int once = SonHareket();
            Bas(sayfa4, "BtnOnay");
            Phone.WaitForAlert(a => a.Message == "Kaydedildi");
            var h = Assert.Single(Yeniler(once));
            // One purchase movement: 15 of STK008 worth 3750, the amount without VAT, into
            // warehouse 1 for the supplier, and not invoiced.
            Assert.Equal((HareketTip.Alis, "STK008", 15.0, 3750.0, "320.01.002", (int?)1, false), (h.Tip, h.StokKodu, h.Miktar, h.Tutar, h.CariKodu, h.GirisDepo, h.Faturali));
            // Order SV 2 now shows 15 delivered on the first of its two lines and nothing on the
            // second, so the receipt was booked against the order.
            Assert.Equal(new[] { 15.0, 0.0 }, SiparisBul("SV", 2).Satirlar.Select(l => l.TeslimMiktar));
        }

        [Fact]
        public void PlansizMalKabulBringsGoodsIn()
        {
            var md = GirisYap(f, "admin", "1234");
            VerileriGuncelle(md);
            var sayfa1 = SayfaAc<SatinAlma.PlansizMalKabul.PlansizMalKabul1>(md, "MOBIL_SATINALMA", "MOBIL_SATINALMA_PlansizMalKabul");
            // The document number must appear before anything is typed on the page.
            Bekle(sayfa1, () => !string.IsNullOrWhiteSpace(Metin(sayfa1, "EntryNo")), "EntryNo");
            Yaz(sayfa1, "EntryCariKodu", "");
            Cari(md, sayfa1, "BtnListele", "320.01.001");
            MerkezDepo(md, sayfa1);
            // Also picks the SorM row SM02, which the saved movement must carry in
            // SorumlulukMerkezi.
            ListeSec<Depolar.SorM>(md, sayfa1, "BtnSorM", "Liste_SorM", o => Ozellik(o, "som_kod") == "SM02");
            // The document number is checked again after the pickers, so coming back from them
            // must not have cleared it.
            Bekle(sayfa1, () => Metin(sayfa1, "EntryCariKodu") == "320.01.001" && Metin(sayfa1, "EntryDepo") == "Merkez Depo"
                && !string.IsNullOrWhiteSpace(Metin(sayfa1, "EntryNo")), "EntryCariKodu", "EntryDepo", "EntryNo");
            // Stock of STK001 in warehouse 1 before the save; the last assertion expects it to
            // rise by exactly the 100 received.
            double stokOnce = f.Server.Tables.StokMiktar("STK001", 1);
            Yaz(sayfa1, "EntryBelge", "No #12"); // the document number goes to the server whole
            Bas(sayfa1, "Btnileri");

            var sayfa2 = Acilan<SatinAlma.PlansizMalKabul.PlansizMalKabul2>(md);
            // a line added and deleted again (tap it, "Sil") takes its VAT off the total
            var liste = Alan<ListView>(sayfa2, "Liste_stoklar");
            Barkod(sayfa2, "8691234500088");
            Bekle(sayfa2, () => Metin(sayfa2, "EntryStokKodu") == "STK005" && !string.IsNullOrEmpty(Metin(sayfa2, "Entry_Brm_Fiyat")), "EntryStokKodu", "Entry_Brm_Fiyat");
            Yaz(sayfa2, "Entry_Miktar", "2");
            Bas(sayfa2, "Btn_Ekle");
            Satirlar<Siparis_Model>(liste, l => l.Count == 1);
            // The answer is set before the tap, so the choice that tapping the line brings up is
            // answered with Sil.
            Phone.Answer("Sil");
            SatiraDokun(liste, liste.ItemsSource.Cast<object>().Single());
            // The list must become empty; a deleted line that lingered would keep its VAT in the
            // totals.
            Satirlar<Siparis_Model>(liste, l => l.Count == 0);
            // a barcode the server does not know leaves no stock to add: Ekle says so
            Barkod(sayfa2, "8691234500088");
            // The stock code is filled again here, so the following step starts from a known
            // stock.
            Bekle(sayfa2, () => Metin(sayfa2, "EntryStokKodu") == "STK005", "EntryStokKodu");
            BilinmeyenBarkodlaEkle(sayfa2, "EntryBarkodu");
            // the next stock scanned shows its own units and price; a lot chosen for its line is not carried to the stock after it
            Barkod(sayfa2, Code39Barkod(f, "STK002")); // a Code 39 barcode finds its stock
            // STK002 must replace STK005's values with its own price of 85.
            Bekle(sayfa2, () => Metin(sayfa2, "EntryStokKodu") == "STK002" && Metin(sayfa2, "Entry_Brm_Fiyat") == N(85), "EntryStokKodu", "Entry_Brm_Fiyat");
            // LotSec picks lot MRC2609 for this line only; the STK001 line saved later must have
            // no PartiKodu.
            LotSec(md, sayfa2, "MRC2609");
            Yaz(sayfa2, "Entry_Miktar", "1");
            Bas(sayfa2, "Btn_Ekle");
            Satirlar<Siparis_Model>(liste, l => l.Count == 1);
            Phone.Answer("Sil");
            SatiraDokun(liste, liste.ItemsSource.Cast<object>().Single());
            Satirlar<Siparis_Model>(liste, l => l.Count == 0);
            // The same condition is used for the wait after the grid pick: STK001 with a price of
            // 45.
            Func<bool> stokGeldi = () => Metin(sayfa2, "EntryStokKodu") == "STK001" && Metin(sayfa2, "Entry_Brm_Fiyat") == N(45);
            GridSec<Ortak.Stoklar>(md, sayfa2, "BtnListele_StokKodu", o => Ozellik(o, "StokKodu") == "STK001");
            Bekle(sayfa2, stokGeldi, "EntryStokKodu", "Entry_Brm_Fiyat", "Entry_Miktar");
            Yaz(sayfa2, "Entry_Miktar", "100");
            Bas(sayfa2, "Btn_Ekle");
            // The one line left is 100 × 45 = 4500.
            var satir = Satirlar<Siparis_Model>(liste, l => l.Count == 1).Single();
            Assert.Equal(4500, satir.Tutar);
            Bas(sayfa2, "Btn_Tamamla");

            var sayfa3 = Acilan<SatinAlma.PlansizMalKabul.PlansizMalKabul3>(md);
            Assert.Equal(N(4500), Metin(sayfa3, "Entry_Ara_Toplam"));
            // 4500 × 1% = 45 VAT, and 4500 + 45 = 4545.
            Assert.Equal((N(45), N(4545)), (Metin(sayfa3, "Entry_KDV"), Metin(sayfa3, "Entry_Genel_Toplam"))); // STK001's 1% of the line
            int once = SonHareket();
            Bas(sayfa3, "BtnOnay");
            Phone.WaitForAlert(a => a.Message == "Kaydedildi");
            var h = Assert.Single(Yeniler(once));
            // The STK005 and STK002 lines were deleted, so only STK001 is saved, with SM02 and no
            // lot, even though a lot was picked for the deleted line.
            Assert.Equal((HareketTip.Alis, "STK001", 100.0, 4500.0, "320.01.001", (int?)1, "SM02", null), (h.Tip, h.StokKodu, h.Miktar, h.Tutar, h.CariKodu, h.GirisDepo, h.SorumlulukMerkezi, h.PartiKodu));
            // Stock in warehouse 1 goes up by the 100 received.
            Assert.Equal(stokOnce + 100, f.Server.Tables.StokMiktar("STK001", 1));
        }

        [Fact]
        public void SatinIadeInvoiceSendsGoodsBackAndRaisesTheSuppliersBalance()
        {
            var md = GirisYap(f, "admin", "1234");
            VerileriGuncelle(md);
            var sayfa1 = SayfaAc<SatinAlma.Iade.SatinIade1>(md, "MOBIL_SATINALMA", "MOBIL_SATINALMA_Iade");
            Bekle(sayfa1, () => !string.IsNullOrWhiteSpace(Metin(sayfa1, "EntryNo")), "EntryNo");
            Yaz(sayfa1, "EntryCariKodu", "");
            Cari(md, sayfa1, "BtnListele", "320.01.001");
            MerkezDepo(md, sayfa1);
            Bekle(sayfa1, () => Metin(sayfa1, "EntryCariKodu") == "320.01.001" && !string.IsNullOrWhiteSpace(Metin(sayfa1, "EntryNo")), "EntryCariKodu", "EntryNo");
            // Choosing the picker's second entry must store Irsaliyemi as the text "false" in the
            // first header record of the phone's local database.
            Alan<Picker>(sayfa1, "PckrPlansizsatis").SelectedIndex = 1;
            Olmali(() => App.Database.VerileriGetirAsync().Result.First().Irsaliyemi == "false");
            // Stock and supplier balance are read just before the save so the return's effect can
            // be measured.
            double stokOnce = f.Server.Tables.StokMiktar("STK001", 1), bakiyeOnce = f.Server.Tables.CariBakiye("320.01.001");
            Yaz(sayfa1, "EntryBelge", "No #12"); // the document number goes to the server whole
            Bas(sayfa1, "Btnileri");

            var sayfa2 = Acilan<SatinAlma.Iade.SatinIade2>(md);
            Barkod(sayfa2, Code39Barkod(f, "STK003")); // Nohut first (one unit, no second factor), by a Code 39 barcode
            Bekle(sayfa2, () => Metin(sayfa2, "EntryStokKodu") == "STK003", "EntryStokKodu");
            // A second scan replaces the STK003 just filled. The unit picker must then offer two
            // units with the first selected, and the price text is compared as the literal "45,00"
            // with a decimal comma, not through N.
            Barkod(sayfa2, "8691234500019");
            var birim = Alan<Picker>(sayfa2, "PckrBirim");
            Bekle(sayfa2, () => birim.Items.Count == 2 && birim.SelectedIndex == 0 && Metin(sayfa2, "Entry_Brm_Fiyat") == "45,00", "EntryStokKodu", "Entry_Brm_Fiyat");
            LotSec(md, sayfa2, "UN2609"); // the goods go back out of their lot
            // 12 units at 45 give the 540 shown on the last page.
            Yaz(sayfa2, "Entry_Miktar", "12");
            Bas(sayfa2, "Btn_Ekle");
            var liste = Alan<ListView>(sayfa2, "Liste_stoklar");
            Satirlar<Siparis_Model>(liste, l => l.Count == 1);
            // a KOLI of Buğday Unu, taken from the stock list, is its own 10 units, whatever stock was scanned before
            GridSec<Ortak.Stoklar>(md, sayfa2, "BtnListele_StokKodu", o => Ozellik(o, "StokKodu") == "STK001");
            Bekle(sayfa2, () => birim.Items.Count == 2 && Metin(sayfa2, "EntryStokKodu") == "STK001", "EntryStokKodu");
            // Index 1 is the second unit, the KOLI of the comment above.
            birim.SelectedIndex = 1;
            Yaz(sayfa2, "Entry_Miktar", "1");
            Bas(sayfa2, "Btn_Ekle");
            // The KOLI line is the second row; one KOLI must show as quantity 10, and its lot must
            // be empty.
            var koli = Satirlar<Siparis_Model>(liste, l => l.Count == 2)[1];
            Assert.Equal(("10", ""), (koli.Miktar, koli.PartiKodu ?? "")); // nor is the lot of the line before carried to it
            // Deleting the KOLI line leaves only the 12 units in lot UN2609.
            Phone.Answer("Sil");
            SatiraDokun(liste, koli);
            Satirlar<Siparis_Model>(liste, l => l.Count == 1);
            Bas(sayfa2, "Btn_Tamamla");

            var sayfa3 = Acilan<SatinAlma.Iade.SatinIade3>(md);
            Assert.Equal(N(540), Metin(sayfa3, "Entry_Ara_Toplam"));
            // 540 × 1% = 5.4 VAT, and 540 + 5.4 = 545.4.
            Assert.Equal((N(5.4), N(545.4)), (Metin(sayfa3, "Entry_KDV"), Metin(sayfa3, "Entry_Genel_Toplam"))); // STK001's 1%, as the balance gets
            int once = SonHareket();
            Bas(sayfa3, "BtnOnay");
            Phone.WaitForAlert(a => a.Message == "Kaydedildi");
            var h = Assert.Single(Yeniler(once));
            // The return leaves warehouse 1 through CikisDepo with lot UN2609 and LotNo 1, and its
            // amount is the 540 without VAT.
            Assert.Equal((HareketTip.AlisIade, "STK001", 12.0, 540.0, (int?)1, "UN2609", (int?)1), (h.Tip, h.StokKodu, h.Miktar, h.Tutar, h.CikisDepo, h.PartiKodu, h.LotNo));
            // Stock falls by the 12 returned.
            Assert.Equal(stokOnce - 12, f.Server.Tables.StokMiktar("STK001", 1));
            // The balance rises by the gross 545.4, compared to two decimal places since the sum
            // of doubles need not match exactly.
            Assert.Equal(bakiyeOnce + 545.4, f.Server.Tables.CariBakiye("320.01.001"), 2);
        }

        [Fact]
        public void VerilenSiparisIsSavedAsAnOrderToTheSupplier()
        {
            var md = GirisYap(f, "admin", "1234");
            VerileriGuncelle(md);
            var sayfa = SayfaAc<SatinAlma.VerilenSiparis.SiparisUrunEkleme>(md, "MOBIL_SATINALMA", "MOBIL_SATINALMA_VerilenSiparis");
            Yaz(sayfa, "EntryCariAdi", "");
            Cari(md, sayfa, "BtnListele_CariAdi", "320.01.001");
            // Staff P03, SorM SM01 and payment plan "2" are picked; the saved order must carry
            // OdemePlaniNo 2.
            ListeSec<Depolar.Personeller>(md, sayfa, "BtnListele_Plasiyer", "Liste_Personeller", o => Ozellik(o, "cari_per_kod") == "P03");
            ListeSec<Depolar.SorM>(md, sayfa, "BtnListele_SrmMerkezi", "Liste_SorM", o => Ozellik(o, "som_kod") == "SM01");
            ListeSec<Depolar.OdmP>(md, sayfa, "BtnListele_OdemePlani", "Liste_OdmP", o => Ozellik(o, "odp_no") == "2");
            Yaz(sayfa, "EntryStokAdi", "");
            var birim = Alan<Picker>(sayfa, "PckrBirim");
            // Ready once the name starts with Nohut, the first unit is selected and the price is
            // not "0"; the same check is used again after the grid pick.
            Func<bool> stokGeldi = () => Metin(sayfa, "EntryStokAdi").StartsWith("Nohut") && birim.SelectedIndex == 0 && Metin(sayfa, "Entry_Brm_Fiyat") != "0";
            Yaz(sayfa, "Entry_kodu", Code39Barkod(f, "STK003")); // a Code 39 barcode finds its stock, as the list does
            ((IEntryController)Alan<Entry>(sayfa, "Entry_kodu")).SendCompleted();
            Bekle(sayfa, stokGeldi, "EntryStokAdi", "Entry_Brm_Fiyat", "EntryCariAdi");
            // Picking the same STK003 from the grid must lead to the same state as the barcode
            // did.
            GridSec<Ortak.Stoklar>(md, sayfa, "Btn_Stok_Sec", o => Ozellik(o, "StokKodu") == "STK003");
            Bekle(sayfa, stokGeldi, "EntryStokAdi", "Entry_Brm_Fiyat", "EntryCariAdi");
            // The price is parsed in the current culture, so the VAT check below follows whatever
            // price the page shows.
            double fiyat = double.Parse(Metin(sayfa, "Entry_Brm_Fiyat"));
            Yaz(sayfa, "Entry_Miktar", "25");
            Bas(sayfa, "Btn_Ekle");
            Olmali(() => Alan<ListView>(sayfa, "Liste_stoklar").ItemsSource?.Cast<Siparis_Model>().Count() == 1);
            Bas(sayfa, "BtnSiparis_Tamamla");

            var onay = Acilan<SatinAlma.VerilenSiparis.SiparisSonOnay>(md);
            Assert.Equal(N(25 * fiyat / 100), Metin(onay, "Entry_KDV")); // the line's amount at STK003's 1%
            // Order count before the save; the new order is the one past it.
            int sayi = f.Server.Tables.Siparisler.Count;
            // a discount typed and cleared again counts as none
            Yaz(onay, "Entry_Iskonto", "5");
            Yaz(onay, "Entry_Iskonto", "");
            Bas(onay, "BtnOnay");
            Phone.WaitForAlert(a => a.Message == "Siparişiniz Eklendi");
            // Single fails if the save added no order or more than one.
            var s = f.Server.Tables.Siparisler.Skip(sayi).Single();
            // A supplier order is stored with Tip "Verilen" and Durum "Bekleyen".
            Assert.Equal(("Verilen", "320.01.001", "Bekleyen", 2), (s.Tip, s.CariKodu, s.Durum, s.OdemePlaniNo));
            var l = Assert.Single(s.Satirlar);
            Assert.Equal(("STK003", 25.0), (l.StokKodu, l.Miktar));
        }

        [Fact]
        public void VerilenSiparisWithNothingChosenShowsItsWarning()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<SatinAlma.VerilenSiparis.SiparisUrunEkleme>(md, "MOBIL_SATINALMA", "MOBIL_SATINALMA_VerilenSiparis");

            // Nothing is chosen and no data refresh was done, so completing at once must bring up
            // the warning.
            Bas(sayfa, "BtnSiparis_Tamamla");

            Assert.Equal("Tüm Alanları Giriniz!", Phone.WaitForAlert(a => a.Title == "UYARI").Message);
            // The same page must stay on top, so the warning does not move the wizard on.
            Assert.Same(sayfa, ((NavigationPage)md.Detail).CurrentPage);
        }

        [Fact]
        public void TekstilSiparisIsSavedWithTheRetailStockPicked()
        {
            var md = GirisYap(f, "admin", "1234");
            VerileriGuncelle(md);
            SayfaAc<Tekstil.AlinanSiparisTekstil.TekstilCari>(md, "MOBIL_TEKSTIL", "MOBIL_TEKSTIL_AlinanSiparis");
            // the saved order opens the next one, whose VAT starts from 0; the third comes from the side menu,
            // after the supplier order's tile and the customer order's star there
            for (int siparis = 1; siparis <= 3; siparis++)
            {
                if (siparis == 3)
                {
                    // In round 3 the supplier order tile is opened first and its HizliErisim image
                    // tapped, and only then is the customer order opened from the side menu by its
                    // menu key.
                    var verilen = SayfaAc<Tekstil.AlinanSiparisTekstil.TekstilCari>(md, "MOBIL_TEKSTIL", "MOBIL_TEKSTIL_VerilenSiparis");
                    Dokun(Alan<Image>(verilen, "HizliErisim"));
                    YanMenudenAc<Tekstil.AlinanSiparisTekstil.TekstilCari>(md, "MOBIL_TEKSTIL_AlinanSiparis");
                }
                // Round 1 uses the page opened before the loop, round 2 the page the previous save
                // opened, and round 3 the page from the side menu; each must be a TekstilCari.
                var cari = Acilan<Tekstil.AlinanSiparisTekstil.TekstilCari>(md);
                Yaz(cari, "Entry_kodu", "");
                Cari(md, cari, "BtnSec", "120.01.003");
                // Code, name and balance are compared as one tuple with the server's own values,
                // the balance formatted by EkoServer.Tables.Para.
                Bekle(cari, () => (Metin(cari, "Entry_kodu"), Metin(cari, "Entry_adi"), Metin(cari, "Entry_bakiye"))
                    == ("120.01.003", f.Server.Tables.Cari("120.01.003").Adi, EkoServer.Tables.Para(f.Server.Tables.CariBakiye("120.01.003"))), "Entry_kodu", "Entry_adi", "Entry_bakiye");
                ListeSec<Depolar.Personeller>(md, cari, "BtnPlasiyer", "Liste_Personeller", o => Ozellik(o, "cari_per_kod") == "P02");
                // The staff entry must show P02's name as the server holds it.
                Bekle(cari, () => Metin(cari, "EntryPlasiyer") == f.Server.Tables.Personel("P02").Adi, "EntryPlasiyer", "EntrySrm");
                Bas(cari, "Btn_ileri");

                var urun = Acilan<Tekstil.AlinanSiparisTekstil.TekstilUrunEkle>(md);
                // STK007 comes from the PerakendeStoklar picker, matched on StokKodu.
                ListeSec<Tekstil.Stoktekstil.PerakendeStoklar>(md, urun, "Btn_Stok_Sec", "Listeye_gelen_Stok", o => Ozellik(o, "StokKodu") == "STK007");
                Bekle(urun, () => Metin(urun, "Entry_kodu") == "STK007" && Metin(urun, "Entry_Brm_Fiyat") == N(250), "Entry_kodu", "Entry_Brm_Fiyat");
                Yaz(urun, "Entry_Miktar", "4");
                Bas(urun, "Btn_Ekle");
                Olmali(() => Alan<ListView>(urun, "Liste_stoklar").ItemsSource?.Cast<Siparis_Model>().Count() == 1);
                Bas(urun, "BtnSiparis_Tamamla");

                var onay = Acilan<Tekstil.AlinanSiparisTekstil.TekstilOnay>(md);
                // 4 × 250 = 1000 before VAT and 8% of it is 80; the same figures in each round
                // show the VAT is not carried over from the previous order.
                Assert.Equal((N(1000), N(80)), (Metin(onay, "Entry_Ara_Toplam"), Metin(onay, "Entry_KDV")));
                int sayi = f.Server.Tables.Siparisler.Count;
                Bas(onay, "BtnOnay");
                // Alerts pile up over the whole test, so round n waits until the nth "Siparişiniz
                // Eklendi" has come.
                Olmali(() => Phone.Alerts.Count(a => a.Message == "Siparişiniz Eklendi") == siparis);
                var s = f.Server.Tables.Siparisler.Skip(sayi).Single();
                // Each customer order is saved with series DBTW for customer 120.01.003 and staff
                // P02.
                Assert.Equal(("Alinan", "DBTW", "120.01.003", "P02"), (s.Tip, s.EvrakSeri, s.CariKodu, s.PersonelKodu));
                var l = Assert.Single(s.Satirlar);
                Assert.Equal(("STK007", 4.0, 250.0), (l.StokKodu, l.Miktar, l.BirimFiyat));
            }
        }

        [Fact]
        public void TekstilPlanliSatisDeliversAColourAndSizeOfAReceivedOrder()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa1 = SayfaAc<Tekstil.PlanliSts.PlanliSts1>(md, "MOBIL_TEKSTIL", "MOBIL_TEKSTIL_PlanliSatis");
            // The warehouse is cleared and "Ege" typed as the customer, which must narrow the
            // order list to 120.01.003 alone.
            Yaz(sayfa1, "EntryDepo", "");
            Yaz(sayfa1, "EntryCari", "Ege");
            var siparisler = Alan<ListView>(sayfa1, "Liste_Cariler");
            // Waits for a list that is not empty and holds only that customer's orders, since the
            // list is rebuilt as the text changes.
            var satirlar1 = Satirlar<SprModell>(siparisler, l => l.Count > 0 && l.All(x => x.CariKod == "120.01.003"));
            // Order SA 3 is the one delivered; its lines are checked at the end.
            var sa3 = satirlar1.Single(x => x.EvrakSeri == "SA" && x.EvrakSira == 3);
            SatiraDokun(siparisler, sa3);

            var sayfa2 = Acilan<Tekstil.PlanliSts.PlanliSts2>(md);
            Olmali(() => !string.IsNullOrWhiteSpace(Metin(sayfa2, "EntryNo")) && Metin(sayfa2, "EntryCariKodu") == "120.01.003");
            Bas(sayfa2, "Btnileri");
            var sayfa3 = Acilan<Tekstil.PlanliSts.PlanliSts3>(md);
            var satirlar = Alan<ListView>(sayfa3, "Liste_stoklar");
            // The order has two lines, and the size picker must be loaded before any stock is
            // picked.
            Olmali(() => satirlar.ItemsSource?.Cast<Modull.Stoklar>().Count() == 2 && Alan<Picker>(sayfa3, "PickerBeden").Items.Count > 0);
            // each delivery lands on the line of the stock picked
            foreach (var (kod, ad, fiyat, miktar, kalan, renk, beden) in new[] { ("STK007", "Basic", "250", 5, 25, "Beyaz", "M"), ("STK009", "Slim", "750", 3, 7, "Mavi", "32") })
            {
                // the picker opens filtered by the stock picked before it: the user searches for the next one
                ListeSec<Depolar.SevkStok_Renk>(md, sayfa3, "Btn_Stok_Sec", "Listeye_gelen_Stok", o => Ozellik(o, "StokBarkod") == kod, "Stok_search", ad);
                // The row was matched on StokBarkod equal to the stock code; the entries must then
                // show that code, and the price as plain text, "250" or "750", not through N.
                Olmali(() => Metin(sayfa3, "Entry_kodu") == kod && Metin(sayfa3, "Entry_Brm_Fiyat") == fiyat);
                Yaz(sayfa3, "Entry_Miktar", miktar.ToString());
                Bas(sayfa3, "Btn_Ekle");
                // STK007: 5 delivered leaves 25 of 30; STK009: 3 delivered leaves 7 of 10.
                Bekle(sayfa3, () => satirlar.ItemsSource.Cast<Modull.Stoklar>().Any(s => s.kod == kod && s.tamamlananmiktar == miktar && s.kalanmiktar == kalan), "Entry_Miktar");
                // The colour and size pickers must show the pair of the stock just added, e.g.
                // Beyaz and M for STK007.
                Assert.Equal((renk, beden), ((string)Alan<Picker>(sayfa3, "PickerRenk").SelectedItem, (string)Alan<Picker>(sayfa3, "PickerBeden").SelectedItem));
            }
            Bas(sayfa3, "Btn_Tamamla");

            // The last page is of type Satis.PlanliSatis.PlanliSatis4, not a Tekstil type.
            var sayfa4 = Acilan<Satis.PlanliSatis.PlanliSatis4>(md);
            // 5 × 250 + 3 × 750 = 1250 + 2250 = 3500; 3500 × 8% = 280 VAT, and 3500 + 280 = 3780.
            Assert.Equal(N(3500), Metin(sayfa4, "Entry_Ara_Toplam"));
            Assert.Equal((N(280), N(3780)), (Metin(sayfa4, "Entry_KDV"), Metin(sayfa4, "Entry_Genel_Toplam"))); // both stocks' 8%
            int once = SonHareket();
            Bas(sayfa4, "BtnOnay");
            Phone.WaitForAlert(a => a.Message == "Kaydedildi");
            // Two sale movements in saving order, STK007 then STK009, with amounts without VAT,
            // and neither invoiced.
            Assert.Equal(new[] { (HareketTip.Satis, "STK007", 5.0, 1250.0, "120.01.003", false), (HareketTip.Satis, "STK009", 3.0, 2250.0, "120.01.003", false) },
                Yeniler(once).Select(h => (h.Tip, h.StokKodu, h.Miktar, h.Tutar, h.CariKodu, h.Faturali)));
            // Order SA 3 now shows 5 and 3 delivered on its two lines.
            Assert.Equal(new[] { 5.0, 3.0 }, SiparisBul("SA", 3).Satirlar.Select(l => l.TeslimMiktar));
        }
    }
}
