/*
 * Drives the sales screens through their pages the way a user would, and then checks what the
 * in-process server recorded. The four sale kinds are planned sale against an open order,
 * unplanned sale, sales return and customer order. Each test logs in and, where a customer or
 * stock must be picked, first fills the phone's offline lists through the data refresh page. It
 * then walks the pages in order (header, lines, totals and confirm) and waits for each page to
 * reach the expected state before the next step. At the end it locks the server tables' Gate and
 * compares balances, stock and movements with values read before the sale or with worked totals.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DranoTor.Host;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Satis.AlinanSiparis;
using DranoTor.Satis.Iade;
using DranoTor.Satis.PlanliSatis;
using DranoTor.Satis.PlansizSatis;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;
using static DranoTor.Tests.Kullanici;

namespace DranoTor.Tests
{
    /// <summary>The sales jobs of SatisMenu: planned sale, unplanned sale, sales return, customer order.</summary>
    [Collection("Uygulama")]
    public class SatisTests : IClassFixture<UygulamaFixture>
    {
        /// <summary>
        /// The shared app fixture. Its Server.Tables is the server-side state that every test reads
        /// under the Gate lock.
        /// </summary>
        readonly UygulamaFixture f;
        public SatisTests(UygulamaFixture fixture) => f = fixture;

        /// <summary>Fills the offline customer list (and, when asked, the stock list) as the user does: the side menu's data refresh page, its tiles.</summary>
        static void CarileriGuncelle(MasterDetail md, bool stoklar = false)
        {
            // Pops to the root without animation so the side menu page opens on a clean stack,
            // whatever an earlier test left open.
            var nav = (NavigationPage)md.Detail;
            nav.PopToRootAsync(false).Wait();
            var guncelle = YanMenudenAc<VeriGuncelleme.VeriGuncelle>(md, "MOBIL_VERIGUNCELLE");
            // The refresh tiles carry no names, so each one is found by the file name of its
            // image.
            Dokun(Gorseller(guncelle.Content).First(i => ((FileImageSource)i.Source).File == "cariguncelle.png"));
            // The cast only succeeds when the dialogs singleton is the recording one, which lets
            // the test see the loading message after it has closed.
            var yukleniyor = (Acr.UserDialogs.RecordingUserDialogs)Acr.UserDialogs.UserDialogs.Instance;
            // The refresh counts as done only when its loading message was shown, the dialog has
            // closed and the local database holds 8 customers. Checking the count alone could pass
            // on rows left over from a refresh that is still running.
            Olmali(() => yukleniyor.Records.Any(r => r.Kind == "Loading" && r.Message == "Cariler Güncelleniyor...") && !yukleniyor.IsLoading
                && App.Database.VerileriGetirCariAsync().Result.Count == 8);
            if (!stoklar) return;
            Dokun(Gorseller(guncelle.Content).First(i => ((FileImageSource)i.Source).File == "stokguncelle.png"));
            Olmali(() => yukleniyor.Records.Any(r => r.Kind == "Loading" && r.Message == "Stoklar Günceleniyor...") && !yukleniyor.IsLoading
                && App.Database.VerileriGetirStoklarAsync().Result.Count > 0);
        }

        /// <summary>
        /// Walks a view tree depth-first and yields every Image in it. Layout children are
        /// recursed; a ContentView or ScrollView is recursed through its Content when it has one.
        /// Any other leaf yields nothing.
        /// </summary>
        static IEnumerable<Image> Gorseller(View v) =>
            v is Image i ? new[] { i }
            : v is ILayoutController l ? l.Children.OfType<View>().SelectMany(Gorseller)
            : v is ContentView c && c.Content != null ? Gorseller(c.Content)
            : v is ScrollView s && s.Content != null ? Gorseller(s.Content)
            : Enumerable.Empty<Image>();

        /// <summary>Presses a "?" button and taps the customer with the given code in the Cariler picker.</summary>
        static void CariSec(MasterDetail md, Page page, string button, string kodu)
        {
            Bas(page, button);
            // The picker page pushed by the button exposes its customers in an SfDataGrid named
            // dataGrid, which fills asynchronously.
            var grid = Acilan<Ortak.Cariler>(md).FindByName<SfDataGrid>("dataGrid");
            Olmali(() => grid.View.Records.Count > 0);
            ((Ortak.Cariler)((NavigationPage)md.Detail).CurrentPage).FindByName<SearchBar>("filterText").Text = kodu;
            CarilerKayit cari = null;
            // Polls until the filtered records contain a row whose CARIKODU equals the code
            // exactly; the assertion message names the missing code.
            Assert.True(Phone.WaitFor(() => (cari = grid.View.Records.OfType<CarilerKayit>().FirstOrDefault(c => c.CARIKODU == kodu)) != null), kodu + " is not listed");
            grid.TapRow(cari);
            // Choosing a row pops the picker, and the helper returns only once the caller's page
            // is current again, so the next step sees the filled fields.
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == page);
        }

        /// <summary>Presses a "?" button and taps the row of the picker's list that matches.</summary>
        static void ListedenSec<TSayfa, TSatir>(MasterDetail md, Page page, string button, string liste, System.Func<TSatir, bool> satir) where TSayfa : Page where TSatir : class
        {
            Bas(page, button);
            var list = Acilan<TSayfa>(md).FindByName<ListView>(liste);
            TSatir row = null;
            // The ItemsSource is cast with as and null-propagated, so a list that has not been
            // bound yet counts as "not found yet" instead of throwing.
            Assert.True(Phone.WaitFor(() => (row = (list.ItemsSource as IEnumerable)?.OfType<TSatir>().FirstOrDefault(satir)) != null), "no such row in " + liste);
            SatiraDokun(list, row);
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == page);
        }

        /// <summary>Waits for the page's state; on a timeout the message shows what the page shows.</summary>
        static void Bekle(System.Func<bool> kosul, System.Func<string> durum) =>
            Assert.True(Phone.WaitFor(() => { try { return kosul(); } catch (System.Exception) { return false; } }), durum());

        /// <summary>The header of an unplanned sale or a return, step by step as the user fills it: customer, warehouse, invoice.</summary>
        static void FaturaBasligi(MasterDetail md, Page p1, string cari)
        {
            // Builds the failure text from the customer and warehouse fields, the first local
            // record's Irsaliyemi flag and every alert raised so far.
            string Durum() => $"{Metin(p1, "EntryCariKodu")} {Metin(p1, "EntryDepo")} {App.Database.VerileriGetirAsync().Result.First().Irsaliyemi} " + string.Join(" / ", Phone.Alerts);
            // Picking only starts after the page has filled its document number.
            Bekle(() => !string.IsNullOrEmpty(Metin(p1, "EntryNo")), Durum);
            CariSec(md, p1, "BtnListele", cari);
            // Each later wait re-checks the fields set before it, so a step that cleared an
            // earlier choice fails here rather than later on.
            Bekle(() => Metin(p1, "EntryCariKodu") == cari, Durum);
            // Warehouse 1 is the one the page shows as "Merkez Depo".
            ListedenSec<Depolar.Depos, SprModell>(md, p1, "BtnDepo", "Liste_Depo", d => d.depoID == 1);
            Bekle(() => Metin(p1, "EntryCariKodu") == cari && Metin(p1, "EntryDepo") == "Merkez Depo", Durum);
            // Index 1 of the sale type picker chooses an invoice; the wait below confirms it
            // through the stored flag Irsaliyemi becoming "false".
            p1.FindByName<Picker>("PckrPlansizsatis").SelectedIndex = 1;
            Bekle(() => Metin(p1, "EntryCariKodu") == cari && Metin(p1, "EntryDepo") == "Merkez Depo"
                && App.Database.VerileriGetirAsync().Result.First().Irsaliyemi == "false", Durum);
        }

        static void Okut(Page page, string entry, string barkod)
        {
            // Typing the code and then raising Completed imitates a scanner that ends its input
            // with Enter; the page looks the stock up on Completed.
            Yaz(page, entry, barkod);
            ((IEntryController)Alan<Entry>(page, entry)).SendCompleted();
        }

        static string Metin(Page page, string entry) => Alan<Entry>(page, entry).Text;

        /// <summary>An amount as the pages show it ({0:N} in the phone's culture).</summary>
        static string N(decimal tutar) => string.Format("{0:N}", tutar);

        [Fact]
        public void PlanliSatisDeliversPartOfAnOpenOrderOnADispatchNote()
        {
            var md = GirisYap(f, "admin", "1234");
            CarileriGuncelle(md);
            var p1 = SayfaAc<PlanliSatis1>(md, "MOBIL_SATIS", "MOBIL_SATIS_PlanliSatis");
            CariSec(md, p1, "BtnCari", "120.01.003");
            ListedenSec<Depolar.Depos, SprModell>(md, p1, "BtnDepo", "Liste_Depo", d => d.depoID == 1);
            Olmali(() => Metin(p1, "EntryCari") == "Ege Tekstil San. ve Tic. Ltd.");

            Bas(p1, "BtnListele");
            var siparisler = p1.FindByName<ListView>("Liste_Cariler");
            Olmali(() => siparisler.ItemsSource?.Cast<SprModell>().Count() == 1);
            // This customer has exactly one open order, SA-3, dated 10.12.2026.
            var siparis = siparisler.ItemsSource.Cast<SprModell>().Single();
            Assert.Equal(("SA", 3, "10.12.2026"), (siparis.EvrakSeri, siparis.EvrakSira, siparis.Tarih));
            SatiraDokun(siparisler, siparis);

            var p2 = Acilan<PlanliSatis2>(md);
            Olmali(() => int.TryParse(Metin(p2, "EntryNo"), out _) && Metin(p2, "EntryCariKodu") == "120.01.003");
            // The document number shown on the page is the key used later to find the server's
            // movement.
            int evrakNo = int.Parse(Metin(p2, "EntryNo"));
            Yaz(p2, "EntryBelge", "No #12"); // the document number goes to the server whole
            Bas(p2, "Btnileri");

            var p3 = Acilan<PlanliSatis3>(md);
            var satirlar = Alan<ListView>(p3, "Liste_stoklar");
            // The open order has two lines.
            Olmali(() => satirlar.ItemsSource?.Cast<Stoklar>().Count() == 2);
            Okut(p3, "EntryBarkodu", Code39Barkod(f, "STK007")); // a Code 39 barcode finds its stock
            Bekle(() => Metin(p3, "EntryStokKodu") == "STK007" && Metin(p3, "Entry_Brm_Fiyat") == N(210.00m),
                () => $"{Metin(p3, "EntryStokKodu")} {Metin(p3, "Entry_Brm_Fiyat")} " + string.Join(" / ", Phone.Alerts));
            Yaz(p3, "Entry_Miktar", "5");
            Bas(p3, "Btn_Ekle");
            // Delivering 5 of STK007 leaves 25 on the order line.
            Olmali(() => satirlar.ItemsSource.Cast<Stoklar>().Any(s => s.kod == "STK007" && s.tamamlananmiktar == 5 && s.kalanmiktar == 25));
            Bas(p3, "Btn_Tamamla");

            var p4 = Acilan<PlanliSatis4>(md);
            // 5 × 210.00 = 1,050.00 subtotal; the 84.00 VAT is 8% of it.
            Assert.Equal(N(1050.00m), Metin(p4, "Entry_Ara_Toplam"));
            Assert.Equal(N(84.00m), Metin(p4, "Entry_KDV"));
            Yaz(p4, "EntryAciklama1", "Koli & Kutu #2"); // the note goes to the server whole
            // The answer is queued before the exit button is pressed, so the confirm dialog gets
            // "no" and the sale stays open for BtnOnay.
            Phone.Answer(false); // "Çıkış", then HAYIR: the dispatch note keeps its lines
            Bas(p4, "BtnCikiss");
            Phone.WaitForAlert(a => a.Message == "Çıkış Yapmak İstiyor musunuz!");
            Bas(p4, "BtnOnay");
            Phone.WaitForAlert(a => a.Message == "Kaydedildi");
            // After saving, the app returns to the main carousel of tiles.
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage is CarouselPage);

            var t = f.Server.Tables;
            lock (t.Gate)
            {
                // A single matching movement proves the delivery was posted once.
                var hareket = t.StokHareketleri.Single(h => h.EvrakSira == evrakNo && h.StokKodu == "STK007" && h.Tip == "Satis");
                // Faturali false together with the e-dispatch record of type 1 below shows the
                // sale went out as a dispatch note, not an invoice.
                Assert.Equal((5d, 1, "120.01.003", false, "Koli & Kutu #2"), (hareket.Miktar, hareket.CikisDepo.Value, hareket.CariKodu, hareket.Faturali, hareket.Aciklama));
                Assert.Contains(t.EIrsaliyeler, e => e.EvrakTip == 1 && e.EvrakSira == evrakNo);
                var sa3 = t.Siparisler.Single(s => s.EvrakSeri == "SA" && s.EvrakSira == 3);
                // The server's order line is reduced by the same 5, leaving 25.
                Assert.Equal(25, sa3.Satirlar.Single(l => l.StokKodu == "STK007").Kalan);
            }
        }

        [Fact]
        public void PlansizSatisInvoiceRaisesTheCustomersBalanceAndLowersTheStock()
        {
            var md = GirisYap(f, "admin", "1234");
            CarileriGuncelle(md, stoklar: true);
            var t = f.Server.Tables;
            double bakiye, stok;
            // The balance and warehouse 1 stock are read before the sale, so the checks compare
            // deltas and not absolute values.
            lock (t.Gate) (bakiye, stok) = (t.CariBakiye("120.01.004"), t.StokMiktar("STK001", 1));

            var p1 = SayfaAc<PlansizSatis1>(md, "MOBIL_SATIS", "MOBIL_SATIS_PlansizSatis");
            // a date picked before the customer and warehouse pickers stays picked when the page shows again
            var gun = System.DateTime.Today.AddDays(-3);
            // The date is set before the header pickers push and pop their pages; the movement's
            // Tarih at the end must equal it.
            Alan<DatePicker>(p1, "PckrTarih").Date = gun;
            FaturaBasligi(md, p1, "120.01.004");
            Yaz(p1, "EntryBelge", "No #12"); // the document number goes to the server whole
            Bas(p1, "Btnileri");

            var p2 = Acilan<PlansizSatis2>(md);
            // a line added and deleted again (tap it, "Sil") takes its VAT off the total
            var liste = Alan<ListView>(p2, "Liste_stoklar");
            Okut(p2, "EntryBarkodu", "8691234500088");
            Olmali(() => Metin(p2, "EntryStokKodu") == "STK005" && Metin(p2, "Entry_Brm_Fiyat") == N(35.00m));
            Yaz(p2, "Entry_Miktar", "2");
            Bas(p2, "Btn_Ekle");
            Olmali(() => liste.ItemsSource?.Cast<Siparis_Model>().Count() == 1);
            Phone.Answer("Sil");
            // The queued "Sil" answers the action sheet opened by tapping the row, which deletes
            // the line.
            SatiraDokun(liste, liste.ItemsSource.Cast<object>().Single());
            Olmali(() => liste.ItemsSource?.Cast<Siparis_Model>().Count() == 0);
            // a barcode the server does not know leaves no stock to add: Ekle says so
            Okut(p2, "EntryBarkodu", "8691234500088");
            Olmali(() => Metin(p2, "EntryStokKodu") == "STK005");
            BilinmeyenBarkodlaEkle(p2, "EntryBarkodu");
            // the next stock scanned shows its own units and price; a lot chosen for its line is not carried to the stock after it
            Okut(p2, "EntryBarkodu", Code39Barkod(f, "STK002")); // a Code 39 barcode finds its stock
            Olmali(() => Metin(p2, "EntryStokKodu") == "STK002" && Metin(p2, "Entry_Brm_Fiyat") == N(85.00m));
            // This lot belongs to the STK002 line, which is deleted just below.
            LotSec(md, p2, "MRC2609");
            Yaz(p2, "Entry_Miktar", "1");
            Bas(p2, "Btn_Ekle");
            Olmali(() => liste.ItemsSource?.Cast<Siparis_Model>().Count() == 1);
            Phone.Answer("Sil");
            SatiraDokun(liste, liste.ItemsSource.Cast<object>().Single());
            Olmali(() => liste.ItemsSource?.Cast<Siparis_Model>().Count() == 0);
            Bas(p2, "BtnListele_StokKodu");
            var stoklar = Acilan<Ortak.Stoklar>(md).FindByName<SfDataGrid>("dataGrid");
            object un = null;
            // Polls because the stock grid's View and records fill asynchronously.
            Olmali(() => (un = stoklar.View?.Records.Cast<StokVT>().FirstOrDefault(x => x.StokKodu == "STK001")) != null);
            stoklar.TapRow(un);
            var birimler = Alan<Picker>(p2, "PckrBirim");
            // 45.00 is STK001's unit price; on a timeout the message lists the units, the selected
            // index, the first local record's stock and barcode, and any errors and alerts.
            Bekle(() => Metin(p2, "EntryStokKodu") == "STK001" && Metin(p2, "Entry_Brm_Fiyat") == N(45.00m),
                () => $"{Metin(p2, "EntryStokKodu")} {Metin(p2, "Entry_Brm_Fiyat")} {string.Join(",", birimler.Items)} {birimler.SelectedIndex} "
                    + $"{App.Database.VerileriGetirAsync().Result.First().StokKodu}/{App.Database.VerileriGetirAsync().Result.First().Barkodu} " + string.Join(" / ", Phone.Errors) + string.Join(" / ", Phone.Alerts));
            Yaz(p2, "Entry_Miktar", "3");
            Bas(p2, "Btn_Ekle");
            Olmali(() => liste.ItemsSource?.Cast<Siparis_Model>().Count() == 1);
            Bas(p2, "Btn_Tamamla");

            var p3 = Acilan<PlansizSatis3>(md);
            // 3 × 45.00 = 135.00 subtotal, and the VAT is 1%, 1.35.
            Assert.Equal(N(135.00m), Metin(p3, "Entry_Ara_Toplam"));
            Assert.Equal(N(1.35m), Metin(p3, "Entry_KDV"));
            Yaz(p3, "EntryAciklama1", "Koli & Kutu #2"); // the note goes to the server whole
            Bas(p3, "BtnOnay");
            Phone.WaitForAlert(a => a.Message == "Kaydedildi");
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage is CarouselPage);

            lock (t.Gate)
            {
                // The customer's balance rises by the gross amount, 135.00 + 1.35 = 136.35, to two
                // decimal places.
                Assert.Equal(bakiye + 136.35, t.CariBakiye("120.01.004"), 2);
                Assert.Equal(stok - 3, t.StokMiktar("STK001", 1));
                var fatura = t.CariHareketleri.Last();
                Assert.Equal(("SatisFaturasi", "120.01.004"), (fatura.Tip, fatura.CariKodu));
                var hareket = t.StokHareketleri.Last(h => h.StokKodu == "STK001" && h.Tip == "Satis");
                Assert.Equal("Koli & Kutu #2", hareket.Aciklama);
                // No lot code on the STK001 movement shows that MRC2609, chosen for the deleted
                // STK002 line, was not carried over.
                Assert.Null(hareket.PartiKodu);
                Assert.Equal(gun, hareket.Tarih);
                // The new balance is the baseline for the two sales below.
                bakiye = t.CariBakiye("120.01.004");
            }

            // a sale left by Çıkış on its last page is not charged with the next one
            foreach (var (barkod, kod, cikis) in new[] { ("8691234500088", "STK005", true), ("8691234500019", "STK001", false) })
            {
                var s1 = SayfaAc<PlansizSatis1>(md, "MOBIL_SATIS", "MOBIL_SATIS_PlansizSatis");
                FaturaBasligi(md, s1, "120.01.004");
                Bas(s1, "Btnileri");
                var s2 = Acilan<PlansizSatis2>(md);
                Okut(s2, "EntryBarkodu", barkod);
                Olmali(() => Metin(s2, "EntryStokKodu") == kod);
                Yaz(s2, "Entry_Miktar", "1");
                Bas(s2, "Btn_Ekle");
                Sakin();
                Bas(s2, "Btn_Tamamla");
                // True confirms the exit, so the STK005 sale is left unsaved; the STK001 sale is
                // saved with BtnOnay.
                if (cikis) Phone.Answer(true);
                Bas(Acilan<PlansizSatis3>(md), cikis ? "BtnCikiss" : "BtnOnay");
                Olmali(() => ((NavigationPage)md.Detail).CurrentPage is CarouselPage);
            }
            // Only the saved sale is charged: 1 × 45.00 plus 1% VAT is 45.45. The 35.00 STK005
            // line left by the exit adds nothing.
            lock (t.Gate) Assert.Equal(bakiye + 45.45, t.CariBakiye("120.01.004"), 2);
        }

        [Fact]
        public void PlansizSatisWithoutACustomerIsRefused()
        {
            var md = GirisYap(f, "admin", "1234");
            // No customer refresh is done here, so the test only waits until the carousel offers
            // the sales tile.
            Olmali(() => Carousel(md).Children.Any(p => Tile(p, "MOBIL_SATIS") != null));
            var p1 = SayfaAc<PlansizSatis1>(md, "MOBIL_SATIS", "MOBIL_SATIS_PlansizSatis");
            // The header starts with an empty customer code.
            Olmali(() => Metin(p1, "EntryCariKodu") == "");

            Bas(p1, "Btnileri");

            Assert.Equal("Cari Bilgisi Boş Geçilemez!", Phone.WaitForAlert(a => a.Message == "Cari Bilgisi Boş Geçilemez!").Message);
            // After the refusal the header page is still current; no lines page was pushed.
            Assert.Same(p1, ((NavigationPage)md.Detail).CurrentPage);
        }

        [Fact]
        public void IadeInvoiceTakesTheGoodsBackAndLowersTheCustomersBalance()
        {
            var md = GirisYap(f, "admin", "1234");
            CarileriGuncelle(md);
            var t = f.Server.Tables;
            double bakiye, stok;
            lock (t.Gate) (bakiye, stok) = (t.CariBakiye("120.01.001"), t.StokMiktar("STK002", 1));

            var p1 = SayfaAc<Iade1>(md, "MOBIL_SATIS", "MOBIL_SATIS_Iade");
            FaturaBasligi(md, p1, "120.01.001");
            Yaz(p1, "EntryBelge", "No #12"); // the document number goes to the server whole
            Bas(p1, "Btnileri");

            var p2 = Acilan<Iade2>(md);
            Okut(p2, "EntryBarkodu", Code39Barkod(f, "STK002")); // a Code 39 barcode finds its stock
            var birim = Alan<Picker>(p2, "PckrBirim");
            // STK002 is sold in ADET and KOLI, and its price must be shown before a lot is picked.
            Bekle(() => Metin(p2, "EntryStokKodu") == "STK002" && birim.Items.SequenceEqual(new[] { "ADET", "KOLI" }) && Metin(p2, "Entry_Brm_Fiyat") == "85,00",
                () => $"{Metin(p2, "EntryStokKodu")} {Metin(p2, "Entry_Brm_Fiyat")} {string.Join(",", birim.Items)} {birim.SelectedIndex} "
                    + $"{App.Database.VerileriGetirAsync().Result.First().StokKodu}/{App.Database.VerileriGetirAsync().Result.First().Barkodu} " + string.Join(" / ", Phone.Errors) + string.Join(" / ", Phone.Alerts));
            // the goods come back into their lot, chosen from the lot list
            LotSec(md, p2, "MRC2609");
            Yaz(p2, "Entry_Miktar", "2");
            Bas(p2, "Btn_Ekle");
            Olmali(() => Alan<ListView>(p2, "Liste_stoklar").ItemsSource?.Cast<Siparis_Model>().Count() == 1);
            Bas(p2, "Btn_Tamamla");

            var p3 = Acilan<Iade3>(md);
            // 2 × 85.00 = 170.00 subtotal, and the VAT is 1%, 1.70.
            Assert.Equal(N(170.00m), Metin(p3, "Entry_Ara_Toplam"));
            Assert.Equal(N(1.70m), Metin(p3, "Entry_KDV"));
            Bas(p3, "BtnOnay");
            Phone.WaitForAlert(a => a.Message == "Kaydedildi");
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage is CarouselPage);

            lock (t.Gate)
            {
                // A return lowers the balance by the gross 171.70 and puts the 2 units back into
                // warehouse 1.
                Assert.Equal(bakiye - 171.70, t.CariBakiye("120.01.001"), 2);
                Assert.Equal(stok + 2, t.StokMiktar("STK002", 1));
                Assert.Equal("SatisIadeFaturasi", t.CariHareketleri.Last().Tip);
                var hareket = t.StokHareketleri.Last(h => h.StokKodu == "STK002");
                // The returned goods are booked into the chosen lot, with lot number 1.
                Assert.Equal(("MRC2609", (int?)1), (hareket.PartiKodu, hareket.LotNo));
            }
        }

        [Fact]
        public void AlinanSiparisSavesTheCustomersOrder()
        {
            var md = GirisYap(f, "admin", "1234");
            CarileriGuncelle(md);
            var p = SayfaAc<SiparisUrunEkleme>(md, "MOBIL_SATIS", "MOBIL_SATIS_AlinanSiparis");
            CariSec(md, p, "BtnListele_CariAdi", "120.01.005");
            // The rep, cost centre and payment plan are each chosen from their own picker page by
            // a matching row key.
            ListedenSec<Depolar.Personeller, SprModell>(md, p, "BtnListele_Plasiyer", "Liste_Personeller", x => x.cari_per_kod == "P01");
            ListedenSec<Depolar.SorM, SprModell>(md, p, "BtnListele_SrmMerkezi", "Liste_SorM", x => x.som_kod == "SM02");
            ListedenSec<Depolar.OdmP, OdemePlani>(md, p, "BtnListele_OdemePlani", "Liste_OdmP", x => x.odp_no == "2");
            Olmali(() => Metin(p, "EntryCariAdi") == "Anadolu Ticaret Ltd. Şti." && Metin(p, "EntryPlasiyer") == "Ahmet"
                && !string.IsNullOrEmpty(Metin(p, "EntrySrmMerkezi")) && !string.IsNullOrEmpty(Metin(p, "EntryOdemePlani")));
            Bas(p, "Btn_temizle"); // clears the line's fields, not the order's customer, rep and centre
            // a barcode the server does not know leaves no stock to add: Ekle says so, and another unit can still be picked
            Okut(p, "Entry_kodu", "8691234500019");
            Olmali(() => Metin(p, "EntryStokAdi") == "Buğday Unu 1 kg");
            BilinmeyenBarkodlaEkle(p, "Entry_kodu");
            // After the refused add the unit picker still responds, so a second unit can be
            // chosen.
            Alan<Picker>(p, "PckrBirim").SelectedIndex = 1;

            // a 1% line, then an 8% one: each line's VAT is taken on its own amount
            foreach (var (barkod, adi, fiyat, miktar, satir) in new[] { (Code39Barkod(f, "STK003"), "Nohut 1 kg", 70.00m, "4", 1), ("8691234500088", "Galeta Unu 500 g", 35.00m, "12", 2) })
            {
                Okut(p, "Entry_kodu", barkod);
                Olmali(() => Metin(p, "EntryStokAdi") == adi && Metin(p, "Entry_Brm_Fiyat") == N(fiyat));
                Yaz(p, "Entry_Miktar", miktar);
                Bas(p, "Btn_Ekle");
                // The page keeps its lines in the static stok_bilgileri, so its count must equal
                // the running line number after each add.
                Bekle(() => SiparisUrunEkleme.stok_bilgileri.Count == satir, () => $"{Metin(p, "Entry_Miktar")} {Metin(p, "Entry_Brm_Fiyat")} {App.Database.VerileriGetirAsync().Result.First().StokKodu} "
                    + string.Join(" / ", Phone.Alerts));
            }
            Bas(p, "BtnSiparis_Tamamla");

            var onay = Acilan<SiparisSonOnay>(md);
            // The lines total 4 × 70 = 280 at 1% (2.80) plus 12 × 35 = 420 at 8% (33.60). That
            // gives 700.00 subtotal, 36.40 VAT and 736.40 in all.
            Assert.Equal((N(700.00m), N(36.40m), N(736.40m)), (Metin(onay, "Entry_Ara_Toplam"), Metin(onay, "Entry_KDV"), Metin(onay, "Entry_Genel_Toplam")));
            Bas(onay, "BtnOnay");
            Phone.WaitForAlert(a => a.Message == "Siparişiniz Eklendi");
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage is CarouselPage);

            var t = f.Server.Tables;
            lock (t.Gate)
            {
                var siparis = t.Siparisler.Last();
                // Payment plan "2", picked by its string odp_no, is stored as the number 2, and a
                // new customer order is saved as waiting ("Bekleyen").
                Assert.Equal(("Alinan", "120.01.005", "P01", 2, "Bekleyen"), (siparis.Tip, siparis.CariKodu, siparis.PersonelKodu, siparis.OdemePlaniNo, siparis.Durum));
                // Both lines reach the server in the order they were added, with their quantities
                // and unit prices.
                Assert.Equal(new[] { ("STK003", 4d, 70d), ("STK005", 12d, 35d) }, siparis.Satirlar.Select(s => (s.StokKodu, s.Miktar, s.BirimFiyat)));
            }
        }
    }
}
