/*
 * Drives the running app through its pages as a user would and checks what the phone shows and
 * stores against the server tables held by the shared fixture. Each test logs in through Giris,
 * opens pages with the shared helpers, and waits with Kararli or Olmali instead of sleeping,
 * because the pages fetch and store their data asynchronously. Tests that change server rows put
 * them back in finally blocks, and tests wrapped in AyariKoru restore the phone's settings row, so
 * later tests start from the same data. Sec is the path most picker checks take: open, clear the
 * search, filter, tap the one row, return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using DranoTor.Host;
using DranoTor.MasterPage;
using DranoTor.Modull;
using EkoServer.Rows;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;
using static DranoTor.Tests.Kullanici;

namespace DranoTor.Tests
{
    /// <summary>Order and offer status, data refresh, and the shared pickers opened from the pages that use them.</summary>
    [Collection("Uygulama")]
    public class OrtakTests : IClassFixture<UygulamaFixture>
    {
        /// <summary>
        /// One fixture instance serves every test of this class, and the Collection attribute keeps
        /// it from running in parallel with the other classes of the "Uygulama" collection, which
        /// share the same phone, database and server state.
        /// </summary>
        readonly UygulamaFixture f;
        public OrtakTests(UygulamaFixture fixture) => f = fixture;

        /// <summary>
        /// Returns an empty list for a null or non-enumerable source, so a wait can poll before a
        /// page has bound its list; an element that is not a T makes Cast throw when the list is
        /// built.
        /// </summary>
        static List<T> Satirlar<T>(object itemsSource) => (itemsSource as IEnumerable)?.Cast<T>().ToList() ?? new List<T>();

        /// <summary>Waits until the page has settled and the condition holds (a page that fetches on appearing and on Getir answers twice).</summary>
        static void Kararli(Func<bool> kosul, Func<string> durum = null, [CallerArgumentExpression(nameof(kosul))] string ne = null)
        {
            Sakin();
            // The failure message joins the condition's own source text, captured into ne by
            // CallerArgumentExpression, with the optional durum text, so a timeout shows both what
            // was awaited and what was seen at that moment.
            Assert.True(Phone.WaitFor(kosul), "waited for " + ne + " " + durum?.Invoke());
        }

        /// <summary>No loading indicator is up (the data refresh shows one from the tap until it has stored every row).</summary>
        static bool Yuklendi() => !((Acr.UserDialogs.RecordingUserDialogs)Acr.UserDialogs.UserDialogs.Instance).IsLoading;

        /// <summary>
        /// Blocks on the async read and takes the first settings row; First throws if the table
        /// holds no row.
        /// </summary>
        static Ayar AyarSatiri() => App.Database.VerileriGetirAsync().Result.First();

        /// <summary>
        /// Builds the key as series, a dash and the sequence number, e.g. series SA and number 3
        /// give "SA-3", the same form Beklenen builds from the server rows, so the app's list and
        /// the server's list compare directly.
        /// </summary>
        static string Evrak(SiparisModel s) => s.EvrakSeri + "-" + s.EvrakSıra;
        static string Evrak(TeklifModel s) => s.EvrakSeri + "-" + s.EvrakSıra;

        /// <summary>The documents of a state dated in the last year, as the server holds them.</summary>
        List<string> Beklenen(Func<EkoServer.Tables, List<Siparis>> tablo, string durum) =>
            f.Server.Tables.Read(() => tablo(f.Server.Tables).Where(s => s.Durum == durum && s.Tarih >= DateTime.Today.AddYears(-1))
                .OrderBy(s => s.EvrakSeri + "-" + s.EvrakSira).Select(s => s.EvrakSeri + "-" + s.EvrakSira).ToList());

        /// <summary>The element and everything inside it.</summary>
        static IEnumerable<Element> Altlar(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Altlar));

        /// <summary>The image of a page that shows the given file.</summary>
        static Image Gorsel(Page page, string dosya) => Altlar(page).OfType<Image>().Single(i => (i.Source as FileImageSource)?.File == dosya);

        /// <summary>The rows a picker's list (a ListView or an SfDataGrid) shows.</summary>
        static List<R> Gosterilen<R>(View liste) => Satirlar<R>(liste is ListView l ? l.ItemsSource : ((SfDataGrid)liste).ItemsSource);

        /// <summary>Presses the opener's button, then in the picker it opens types into the search box, waits until exactly the
        /// expected rows show, taps the one row, and waits to be back on the opener.</summary>
        static void Sec<P, R>(MasterDetail md, Page acan, string dugme, string liste, string kutu, string arama, Func<R, string> ad, params string[] beklenen) where P : Page
        {
            Bas(acan, dugme);
            var picker = Acilan<P>(md);
            // The list may be a ListView or an SfDataGrid; Gosterilen and the tap below both
            // branch on which one it is, and any other view type fails the cast to SfDataGrid.
            var view = Alan<View>(picker, liste);
            // Some pickers put the opener's text into their search box once they have loaded: clear it, as a user would.
            var aramaKutusu = Alan<SearchBar>(picker, kutu);
            aramaKutusu.Text = "";
            // Waiting for more rows than the expected result shows the picker has loaded its
            // unfiltered list, so the narrowing checked next comes from the search and not from a
            // short early load; with one expected row, at least two rows must be listed first.
            Kararli(() => Gosterilen<R>(view).Count > beklenen.Length, () => typeof(P).Name + " lists too little");
            Alan<SearchBar>(picker, kutu).Text = arama;
            // The shown names must equal beklenen in number and order, so an extra row or a
            // different order fails; the message lists what the picker shows when the wait gives
            // up.
            Kararli(() => Gosterilen<R>(view).Select(ad).SequenceEqual(beklenen), () => typeof(P).Name + " " + arama + ": " + string.Join(",", Gosterilen<R>(view).Select(ad)));
            // Single throws unless exactly one row is shown, which is why every caller passes a
            // single expected code.
            var satir = Gosterilen<R>(view).Single();
            // A grid row goes through TapRow, which throws ArgumentException unless the row is
            // among View.Records, selects it when SelectionMode is not None, and then raises
            // GridTapped with it; a ListView row goes through SatiraDokun.
            if (view is ListView l)
                SatiraDokun(l, satir);
            else
                ((SfDataGrid)view).TapRow(satir);
            // The pick counts as done only when the detail NavigationPage's current page is the
            // opener again, compared by reference.
            Assert.True(Phone.WaitFor(() => ((NavigationPage)md.Detail).CurrentPage == acan), typeof(P).Name + " did not close");
        }

        /// <summary>Logs in as admin and waits until the first module page has all its tiles (the menus fill them as the rights arrive).</summary>
        MasterDetail Giris()
        {
            var md = GirisYap(f, "admin", "1234");
            // The tiles are the images Name_1 to Name_9 of the module page, each counted as filled
            // once its ClassId is no longer empty; a login whose rights have reached only six
            // tiles keeps waiting.
            Kararli(() => Enumerable.Range(1, 9).All(i => Eko(md).FindByName<Image>("Name_" + i).ClassId != ""));
            return md;
        }

        /// <summary>Logs in as admin, runs the test, then puts the phone's settings row back as it was after the login,
        /// so the picks made do not reach other tests.</summary>
        void AyariKoru(Action<MasterDetail> test)
        {
            var md = Giris();
            // The snapshot is taken after the login, so whatever the login writes to the settings
            // row is kept and only the test's own picks are undone.
            var once = AyarSatiri();
            // The finally block saves the row back even when an assertion inside the test throws,
            // and Wait blocks until it is stored, so the next test does not see this test's picks.
            try { test(md); }
            finally { App.Database.KaydetAsync(once).Wait(); }
        }

        /// <summary>Fills the phone's customer and stock lists as the side menu's "Verileri Güncelle" page does, where they are empty.</summary>
        void YerelListeleriDoldur(MasterDetail md)
        {
            // The server's counts are read first, inside Tables.Read, so the waits below know when
            // the local copy is complete.
            int cari = f.Server.Tables.Read(() => f.Server.Tables.Cariler.Count), stok = f.Server.Tables.Read(() => f.Server.Tables.Stoklar.Count);
            // The refresh is skipped when both local lists already hold rows; only that they are
            // non-empty is checked here, not that their counts match the server.
            if (App.Database.VerileriGetirCariAsync().Result.Count > 0 && App.Database.VerileriGetirStoklarAsync().Result.Count > 0) return;
            var guncelle = YanMenudenAc<VeriGuncelleme.VeriGuncelle>(md, "MOBIL_VERIGUNCELLE");
            Dokun(Gorsel(guncelle, "cariguncelle.png"));
            // The wait needs both an idle loading indicator and a local count equal to the
            // server's, since the rows are stored while the indicator is still up.
            Olmali(() => Yuklendi() && App.Database.VerileriGetirCariAsync().Result.Count == cari);
            Dokun(Gorsel(guncelle, "stokguncelle.png"));
            Olmali(() => Yuklendi() && App.Database.VerileriGetirStoklarAsync().Result.Count == stok);
        }

        /// <summary>Taps a row of a status list and returns the popup it opens, once it shows its lines.</summary>
        static P PopupAc<P, M>(ListView liste, M satir) where P : Rg.Plugins.Popup.Pages.PopupPage
        {
            SatiraDokun(liste, satir);
            var popup = Phone.WaitForPage<P>();
            // The popup is treated as ready only once its line list has rows and LblKalan no
            // longer reads "0,00".
            Olmali(() => Satirlar<M>(Alan<ListView>(popup, "liste_popup").ItemsSource).Count > 0 && Alan<Label>(popup, "LblKalan").Text != "0,00");
            return popup;
        }

        /// <summary>Opens a status page from its menu, presses Getir, and waits until it lists the documents of its state.</summary>
        ListView Listele<P, M>(MasterDetail md, string modul, string durum, Func<EkoServer.Tables, List<Siparis>> tablo, Func<M, string> evrak) where P : Page
        {
            // The page opens through its module menu and the sub-menu key built from the module
            // and the state, e.g. MOBIL_SIPARISDURUMU and Bekleyen give
            // MOBIL_SIPARISDURUMU_Bekleyen.
            var sayfa = SayfaAc<P>(md, modul, modul + "_" + durum);
            var liste = Alan<ListView>(sayfa, "liste_stokayrintisi");
            // Waits until the settings row has no customer chosen, so the list is not narrowed to
            // one customer and can hold every document of the state.
            Olmali(() => AyarSatiri().CariKodu == "");
            Bas(sayfa, "BtnGetir");
            var beklenen = Beklenen(tablo, durum);
            // Both sides are sorted before comparing, so the app may list the documents in any
            // order, but the set must match exactly, with no document missing or extra.
            Kararli(() => Satirlar<M>(liste.ItemsSource).Select(evrak).OrderBy(e => e).SequenceEqual(beklenen), () => durum + ": " + string.Join(",", beklenen));
            return liste;
        }

        [Fact]
        public void OrderStatus_ApprovingAWaitingOrderMovesItToTheApprovedList()
        {
            // The server row is held by reference; the finally block sets its Durum back to
            // Bekleyen and removes its mail, so the test can run again on the same data.
            var siparis = f.Server.Tables.Read(() => f.Server.Tables.Siparisler.Single(s => s.EvrakSeri == "SA" && s.EvrakSira == 3));
            try
            {
                var md = Giris();
                var liste = Listele<SiparisDurumu.BekleyenSiparis, SiparisModel>(md, "MOBIL_SIPARISDURUMU", "Bekleyen", t => t.Siparisler, Evrak);
                // A start date chosen before the customer picker is opened and left stays chosen.
                var bekleyen = Acilan<SiparisDurumu.BekleyenSiparis>(md);
                // The date is set before leaving for the picker, so its survival across the round
                // trip can be checked after coming back.
                Alan<DatePicker>(bekleyen, "PickerTarihilk").Date = DateTime.Today.AddYears(-3);
                Bas(bekleyen, "BtnCari");
                Acilan<Ortak.Cariler>(md);
                // Popping the detail's navigation leaves the customer picker without picking
                // anything, as the back button would.
                md.Detail.Navigation.PopAsync().Wait();
                // Assert.Same checks that the very same page instance is shown again, so the date
                // checked next is the one set on it and not a fresh page's.
                Assert.Same(bekleyen, Acilan<SiparisDurumu.BekleyenSiparis>(md));
                Assert.Equal(DateTime.Today.AddYears(-3), Alan<DatePicker>(bekleyen, "PickerTarihilk").Date);

                // SA-3 must be in the waiting list; Single throws if it is missing or listed
                // twice.
                var popup = PopupAc<SiparisDurumu.PopupBekleyenSiparis, SiparisModel>(liste, Satirlar<SiparisModel>(liste.ItemsSource).Single(s => Evrak(s) == "SA-3"));
                Assert.Equal(new[] { "Basic Tişört", "Slim Kot Pantolon" }, Satirlar<SiparisModel>(Alan<ListView>(popup, "liste_popup").ItemsSource).Select(s => s.StokAdı));
                // The label uses the current culture's N format: 30 × 210 + 10 × 650 = 6300 + 6500
                // = 12800, formatted the same way here, so the check does not depend on the
                // culture's separators.
                Assert.Equal(string.Format("{0:N}", 30 * 210 + 10 * 650), Alan<Label>(popup, "LblKalan").Text);

                // The answer is registered before the press, so the confirmation that BtnOnayla
                // raises is answered with Onayla.
                Phone.Answer("Onayla");
                Bas(popup, "BtnOnayla");
                Phone.WaitForAlert(a => a.Message == "Onaylandı Mail Gönderildi");
                // Waits until the popup has left the popup stack after the approval alert.
                Olmali(() => !PopupNavigation.Instance.PopupStack.Contains(popup));
                // The status is read from the same server object held since the start, under
                // Tables.Read.
                Assert.Equal("Onaylanan", f.Server.Tables.Read(() => siparis.Durum));
                // The mail record is polled for rather than asserted at once, since it may be
                // stored after the alert.
                Olmali(() => f.Server.Tables.Read(() => f.Server.Tables.Mailler.Any(m => m.Evrak == "Siparis SA-3")));

                var liste2 = Listele<SiparisDurumu.OnaylananSiparis, SiparisModel>(md, "MOBIL_SIPARISDURUMU", "Onaylanan", t => t.Siparisler, Evrak);
                Assert.Contains("SA-3", Satirlar<SiparisModel>(liste2.ItemsSource).Select(Evrak));
                var popup2 = PopupAc<SiparisDurumu.PopupOnaylananSiparis, SiparisModel>(liste2, Satirlar<SiparisModel>(liste2.ItemsSource).Single(s => Evrak(s) == "SA-3"));
                // The approved popup shows the same total as before the approval, 12800 in N
                // format.
                Assert.Equal(string.Format("{0:N}", 12800), Alan<Label>(popup2, "LblKalan").Text);
                Bas(popup2, "BtnKapat");

                var liste3 = Listele<SiparisDurumu.TamamlananSiparis, SiparisModel>(md, "MOBIL_SIPARISDURUMU", "Tamamlanan", t => t.Siparisler, Evrak);
                var popup3 = PopupAc<SiparisDurumu.PopupTamamlananSiparis, SiparisModel>(liste3, Satirlar<SiparisModel>(liste3.ItemsSource).Single(s => Evrak(s) == "SA-1"));
                // Completed order SA-1 has two lines with delivered quantities 60 and 30, in that
                // order.
                Assert.Equal(new[] { 60.0, 30.0 }, Satirlar<SiparisModel>(Alan<ListView>(popup3, "liste_popup").ItemsSource).Select(s => s.TeslimMiktar));
                // 60 × 45 + 30 × 35 = 2700 + 1050 = 3750, in N format.
                Assert.Equal(string.Format("{0:N}", 60 * 45 + 30 * 35), Alan<Label>(popup3, "LblKalan").Text);
                Bas(popup3, "BtnKapat");
            }
            finally
            {
                // The status reset and the mail removal run inside one Tables.Write call, whatever
                // point the test reached.
                f.Server.Tables.Write(() => { siparis.Durum = "Bekleyen"; return f.Server.Tables.Mailler.RemoveAll(m => m.Evrak == "Siparis SA-3"); });
                // Any popup still open after a failure is popped one by one, so the next test
                // starts with an empty popup stack.
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync().Wait();
            }
        }

        [Fact]
        public void OfferStatus_OfflineIsWarnedAndAnApprovedOfferMovesToTheApprovedList()
        {
            // Held by reference, like the order above, so the finally block can put its status
            // back.
            var teklif = f.Server.Tables.Read(() => f.Server.Tables.Teklifler.Single(s => s.EvrakSeri == "TK" && s.EvrakSira == 3));
            try
            {
                var md = Giris();
                var liste = Listele<TeklifDurumu.BekleyenTeklif, TeklifModel>(md, "MOBIL_TEKLIFDURUMU", "Bekleyen", t => t.Teklifler, Evrak);
                // The phone loses its connection while the customer picker is open; back on the page, it warns
                // and keeps the start date chosen before.
                var bekleyen = Acilan<TeklifDurumu.BekleyenTeklif>(md);
                Alan<DatePicker>(bekleyen, "PickerTarihilk").Date = DateTime.Today.AddYears(-3);
                Bas(bekleyen, "BtnCari");
                Acilan<Ortak.Cariler>(md);
                // The connection is cut while the picker is open, so the warning is raised by the
                // status page as it appears again.
                Phone.IsConnected = false;
                md.Detail.Navigation.PopAsync().Wait();
                // The alert is matched by the page that raised it, the full type name of
                // BekleyenTeklif.
                var uyari = Phone.WaitForAlert(a => a.Page == typeof(TeklifDurumu.BekleyenTeklif).FullName);
                Assert.Equal("İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", uyari.Message);
                Assert.Equal(DateTime.Today.AddYears(-3), Alan<DatePicker>(bekleyen, "PickerTarihilk").Date);
                // The connection comes back before the popup opens; the finally block sets it
                // again in case an assertion failed first.
                Phone.IsConnected = true;

                var popup = PopupAc<TeklifDurumu.PopupBekleyenTeklif, TeklifModel>(liste, Satirlar<TeklifModel>(liste.ItemsSource).Single(s => Evrak(s) == "TK-3"));
                // Planned quantities 200 and 24, in list order.
                Assert.Equal(new[] { 200.0, 24.0 }, Satirlar<TeklifModel>(Alan<ListView>(popup, "liste_popup").ItemsSource).Select(s => s.PlanlananMiktar));
                // 200 × 39 + 24 × 190 = 7800 + 4560 = 12360, in N format.
                Assert.Equal(string.Format("{0:N}", 200 * 39 + 24 * 190), Alan<Label>(popup, "LblKalan").Text);
                Phone.Answer("Onayla");
                Bas(popup, "BtnOnayla");
                Phone.WaitForAlert(a => a.Message == "Onaylandı Mail Gönderildi");
                Assert.Equal("Onaylanan", f.Server.Tables.Read(() => teklif.Durum));
                Olmali(() => f.Server.Tables.Read(() => f.Server.Tables.Mailler.Any(m => m.Evrak == "Teklif TK-3")));

                var onaylanan = Listele<TeklifDurumu.OnaylananTeklif, TeklifModel>(md, "MOBIL_TEKLIFDURUMU", "Onaylanan", t => t.Teklifler, Evrak);
                Assert.Contains("TK-3", Satirlar<TeklifModel>(onaylanan.ItemsSource).Select(Evrak));
                var tamamlanan = Listele<TeklifDurumu.TamamlananTeklif, TeklifModel>(md, "MOBIL_TEKLIFDURUMU", "Tamamlanan", t => t.Teklifler, Evrak);
                var popup3 = PopupAc<TeklifDurumu.PopupTamamlananTeklif, TeklifModel>(tamamlanan, Satirlar<TeklifModel>(tamamlanan.ItemsSource).Single(s => Evrak(s) == "TK-1"));
                // Completed offer TK-1 totals 10 × 400 = 4000.
                Assert.Equal(string.Format("{0:N}", 10 * 400), Alan<Label>(popup3, "LblKalan").Text);
                Bas(popup3, "BtnKapat");
            }
            finally
            {
                Phone.IsConnected = true;
                f.Server.Tables.Write(() => { teklif.Durum = "Bekleyen"; return f.Server.Tables.Mailler.RemoveAll(m => m.Evrak == "Teklif TK-3"); });
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync().Wait();
            }
        }
    

        [Fact]
        public void DataRefresh_FillsTheLocalTablesThatTheCustomerAndStockPickersFilter() => AyariKoru(md =>
        {
            var guncelle = YanMenudenAc<VeriGuncelleme.VeriGuncelle>(md, "MOBIL_VERIGUNCELLE");
            // Server customers as code to price-list number; the local table must hold exactly the
            // same pairs.
            var cariler = f.Server.Tables.Read(() => f.Server.Tables.Cariler.ToDictionary(c => c.Kodu, c => c.SatisFiyatListesi));
            // Server prices at price list 1, written with two decimals and a dot in the invariant
            // culture, e.g. 210 gives "210.00", the text form the local stock rows hold.
            var stoklar = f.Server.Tables.Read(() => f.Server.Tables.Stoklar.ToDictionary(s => s.Kodu, s => s.SatisFiyati(1).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)));

            Dokun(Gorsel(guncelle, "cariguncelle.png"));
            Olmali(() => Yuklendi() && App.Database.VerileriGetirCariAsync().Result.Count == cariler.Count);
            var yerel = App.Database.VerileriGetirCariAsync().Result;
            // Both sides are sorted by code, so only the pairs must match, not the order in which
            // the rows were stored.
            Assert.Equal(cariler.OrderBy(c => c.Key), yerel.Select(c => new KeyValuePair<string, int>(c.CARIKODU, c.CARISATISFIYATKODU)).OrderBy(c => c.Key));
            Assert.Equal("İstanbul / Ümraniye", yerel.Single(c => c.CARIKODU == "120.01.002").CARIILCE);
            Dokun(Gorsel(guncelle, "stokguncelle.png"));
            Olmali(() => Yuklendi() && App.Database.VerileriGetirStoklarAsync().Result.Count == stoklar.Count);
            Assert.Equal(stoklar.OrderBy(s => s.Key), App.Database.VerileriGetirStoklarAsync().Result.Select(s => new KeyValuePair<string, string>(s.StokKodu, s.BirimFiyati)).OrderBy(s => s.Key));

            // The customer picker of a status page lists the local customers and filters them; the pick narrows the page's list.
            var bekleyen = SayfaAc<TeklifDurumu.BekleyenTeklif>(md, "MOBIL_TEKLIFDURUMU", "MOBIL_TEKLIFDURUMU_Bekleyen");
            // Searching "kaya g" in the customer grid must leave customer 120.01.002 alone.
            Sec<Ortak.Cariler, CarilerKayit>(md, bekleyen, "BtnCari", "dataGrid", "filterText", "kaya g", c => c.CARIKODU, "120.01.002");
            // The pick writes both the customer code and its price-list number, 2, into the
            // settings row.
            Assert.Equal(("120.01.002", 2), (AyarSatiri().CariKodu, AyarSatiri().CARISATISFIYATKODU));
            Olmali(() => Alan<Entry>(bekleyen, "EntryCari").Text == "Kaya Gıda Toptan A.Ş.");
            var teklifler = Alan<ListView>(bekleyen, "liste_stokayrintisi");
            // With the customer chosen, the page's list narrows to the one offer TK-3.
            Kararli(() => Satirlar<TeklifModel>(teklifler.ItemsSource).Select(Evrak).SequenceEqual(new[] { "TK-3" }));
            Bas(bekleyen, "BtnTemizle");
            // BtnTemizle empties the chosen customer, so later status pages can list every
            // document again.
            Olmali(() => AyarSatiri().CariKodu == "");

            // The stock picker of the sales order page lists the local stocks and filters them by name.
            var siparis = SayfaAc<Satis.AlinanSiparis.SiparisUrunEkleme>(md, "MOBIL_SATIS", "MOBIL_SATIS_AlinanSiparis");
            Sec<Ortak.Stoklar, StokVT>(md, siparis, "Btn_Stok_Sec", "dataGrid", "filterText", "pirinç", s => s.StokKodu, "STK004");
            // The stock pick copies code, name and the price text into the settings row; "210.00"
            // has the same invariant format as the server prices above.
            Assert.Equal(("STK004", "Baldo Pirinç 2,5 kg", "210.00"), (AyarSatiri().StokKodu, AyarSatiri().StokAdi, AyarSatiri().BirimFiyati));
            Olmali(() => Alan<Entry>(siparis, "EntryStokAdi").Text == "Baldo Pirinç 2,5 kg");
        });
    

        [Fact]
        public void WarehouseExpenseStockAndLotPickers_FromTheConsumptionAndTransferPages() => AyariKoru(md =>
        {
            // The stock picker filters the local stock list, so that list is filled first when it
            // is empty.
            YerelListeleriDoldur(md);
            // After a scanned stock (Nohut), the next one taken from the list (Buğday Unu) is looked up and shown.
            void OkutupListedenAl(Page sayfa, string barkodKutusu, string listeDugmesi)
            {
                Yaz(sayfa, barkodKutusu, "8691234500057");
                ((IEntryController)Alan<Entry>(sayfa, barkodKutusu)).SendCompleted();
                // Both the stock name and an idle loading indicator are awaited before the list
                // pick starts.
                Olmali(() => Alan<Entry>(sayfa, "EntryStokAdi").Text == "Nohut 1 kg" && Yuklendi());
                Sec<Ortak.Stoklar, StokVT>(md, sayfa, listeDugmesi, "dataGrid", "filterText", "buğday", s => s.StokKodu, "STK001");
                Olmali(() => Alan<Entry>(sayfa, "EntryStokAdi").Text == "Buğday Unu 1 kg" && Yuklendi());
            }

            var sarf = SayfaAc<UretimDepo.SarfCikisi.Sarf2>(md, "MOBIL_DEPO", "MOBIL_DEPO_SarfCikisi");
            // Depot, expense, stock and lot are picked in this order on one page, and each pick is
            // checked in the settings row below.
            Sec<Depolar.Depos, SprModell>(md, sarf, "BtnKaynakDepo", "Liste_Depo", "Stok_search", "ankara", d => d.depoAdi, "Ankara Şube Depo");
            Sec<Depolar.Masraf, SprModell>(md, sarf, "BtnMasraf", "Liste_Masraf", "Stok_search", "yakıt", m => m.MasrafKodu, "M02");
            OkutupListedenAl(sarf, "Entry_kodu", "Btn_Stok_Sec");
            Sec<Ortak.Partiler, PartiMiktar>(md, sarf, "Btn_PartiKodu", "dataGrid", "filterText", "2611", p => p.PartiKodu, "UN2611");
            // The expected quantity comes from the server tables for STK001 and lot UN2611 and is
            // turned to text with Tables.Sayi for comparison with the stored value.
            var miktar = f.Server.Tables.Read(() => f.Server.Tables.StokMiktar("STK001", null, null, "UN2611", 2));
            var ayar = AyarSatiri();
            // Depot id 2 belongs to the depot picked by name, and the expense name is stored
            // alongside code M02.
            Assert.Equal((2, "Ankara Şube Depo", "M02", "Yakıt Gideri", "STK001"), (ayar.depoID, ayar.depoAdi, ayar.MasrafKodu, ayar.MasrafAdi, ayar.StokKodu));
            Assert.Equal(("UN2611", "2", EkoServer.Tables.Sayi(miktar), "ADET"), (ayar.PartiKodu, ayar.LotNo, ayar.Miktar, ayar.Birim));

            var fire = SayfaAc<UretimDepo.FireCikisi.Fire2>(md, "MOBIL_DEPO", "MOBIL_DEPO_FireCikis");
            // The scrap page repeats the scan-then-pick path; only the stock name shown on the
            // page is checked.
            OkutupListedenAl(fire, "Entry_kodu", "Btn_Stok_Sec");

            var sevk = SayfaAc<UretimDepo.DepolarArasiSevk.DepoArasiSevk2>(md, "MOBIL_DEPO", "MOBIL_DEPO_DepolarArasiSevk");
            Sec<Depolar.Depo2, SprModell>(md, sevk, "BtnHedefDepo", "Liste_Depo", "Stok_search", "izmir", d => d.depoAdi, "İzmir Şube Depo");
            // The transfer page stores its target depot in the second pair of fields, depoID2 and
            // depoAdi2.
            Assert.Equal(((int?)3, "İzmir Şube Depo"), (AyarSatiri().depoID2, AyarSatiri().depoAdi2));

            // A count line of a stock taken from the list carries no barcode scanned before it.
            var sayim = SayfaAc<Stok.MOBIL_Stok_StokSayim>(md, "MOBIL_STOK", "MOBIL_STOK_StokSayim");
            OkutupListedenAl(sayim, "EntryBarkodu", "BtnListele_StokKodu");
            // Waits until the unit picker has a selection and loading has ended before the
            // quantity is typed.
            Olmali(() => Alan<Picker>(sayim, "PckrBirim").SelectedItem != null && Yuklendi());
            Yaz(sayim, "EntryMiktar", "5");
            Bas(sayim, "Btn_Ekle");
            var satirlar = Alan<ListView>(sayim, "Liste_Sayimlar");
            Olmali(() => Gosterilen<Sayim>(satirlar).Count == 1);
            // The single count line is found on the server by its guid; its Barkodu must be null
            // even though 8691234500057 was scanned before the list pick.
            Assert.Null(f.Server.Tables.Read(() => f.Server.Tables.Sayimlar.Single(s => s.Guid == Gosterilen<Sayim>(satirlar)[0].guid).Barkodu));
        });

        [Fact]
        public void GroupPickers_FromTheBestSellersAndCustomerBalanceReports() => AyariKoru(md =>
        {
            var patron = SayfaAc<Patron.Patron1.SatisMiktarinaGoreEnCokSatilan>(md, "MOBIL_PATRON", "MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun");
            Sec<Depolar.AnaGrup, SprModell>(md, patron, "BtnAnaGrup", "Liste_AnaGrup", "Stok_search", "teks", g => g.AnaGrupKodu, "AG02");
            // The sub-group search runs after main group AG02 is chosen, and "pantolon" must then
            // leave only ALT04.
            Sec<Depolar.AltGrup, SprModell>(md, patron, "BtnAltGrup", "Liste_AltGrup", "Stok_search", "pantolon", g => g.AltGrupKodu, "ALT04");
            Olmali(() => Alan<Entry>(patron, "EntryAnaGrup").Text == "Tekstil" && Alan<Entry>(patron, "EntryAltGrup").Text == "Pantolon ve Şort");
            // Both group codes are stored in the settings row.
            Assert.Equal(("AG02", "ALT04"), (AyarSatiri().AnaGrupKodu, AyarSatiri().AltGrupKodu));

            var rapor = SayfaAc<Rapor.Rapor.CariBakiyeRaporu>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_CariBakiyeRaporu");
            // Searching "ted" must leave only customer group G03, and the page then shows its
            // name.
            Sec<Depolar.CariGrup, CariGrupModel>(md, rapor, "BtnCariGrup", "Liste_CariGrup", "Stok_search", "ted", g => g.GrupKodu, "G03");
            Olmali(() => Alan<Entry>(rapor, "EntryCariGrup").Text == "Tedarikçi");
            Assert.Equal("G03", AyarSatiri().CariGrupKodu);
        });

        [Fact]
        public void PaymentPlanResponsibilityCentreAndStaffPickers_FromTheSalesOrderPage() => AyariKoru(md =>
        {
            var siparis = SayfaAc<Satis.AlinanSiparis.SiparisUrunEkleme>(md, "MOBIL_SATIS", "MOBIL_SATIS_AlinanSiparis");
            // Searching "60" must leave payment plan V60, whose number "3" is stored with its
            // code.
            Sec<Depolar.OdmP, Modull.OdemePlani>(md, siparis, "BtnListele_OdemePlani", "Liste_OdmP", "Stok_search", "60", o => o.odp_kodu, "V60");
            Sec<Depolar.SorM, SprModell>(md, siparis, "BtnListele_SrmMerkezi", "Liste_SorM", "Stok_search", "sat", s => s.som_kod, "SM02");
            Sec<Depolar.Personeller, SprModell>(md, siparis, "BtnListele_Plasiyer", "Liste_Personeller", "Stok_search", "meh", p => p.cari_per_kod, "P02");
            var ayar = AyarSatiri();
            Assert.Equal(("V60", "3", "SM02", "P02"), (ayar.OdemePlaniKodu, ayar.OdemePlaniNo, ayar.SorM_Kodu, ayar.Personel_Kodu));
            // The three entries are compared as one tuple, so the wait lasts until every one of
            // them shows its pick.
            Olmali(() => (Alan<Entry>(siparis, "EntryOdemePlani").Text, Alan<Entry>(siparis, "EntrySrmMerkezi").Text, Alan<Entry>(siparis, "EntryPlasiyer").Text) == ("V60", "Satış", "Mehmet"));
        });

        [Fact]
        public void CashBoxAndBankPickers_FromTheCollectionPage() => AyariKoru(md =>
        {
            YerelListeleriDoldur(md);
            var tahsilat = SayfaAc<Finans.Tahsilat>(md, "MOBIL_FINANS", "MOBIL_FINANS_Tahsilat");
            Sec<Ortak.Cariler, CarilerKayit>(md, tahsilat, "BtnCari", "dataGrid", "filterText", "deniz", c => c.CARIKODU, "120.01.004");
            Bas(tahsilat, "BtnKasa");
            // The cash box list is a ListView named liste_bilgi that is tapped directly rather
            // than through Sec.
            var kasa = Alan<ListView>(Acilan<Kasalar.Kasa>(md), "liste_bilgi");
            // The cash boxes appear as K01 then K02, and the second row is tapped.
            Olmali(() => Satirlar<KasaListe>(kasa.ItemsSource).Select(k => k.kas_kod).SequenceEqual(new[] { "K01", "K02" }));
            SatiraDokun(kasa, Satirlar<KasaListe>(kasa.ItemsSource)[1]);
            Olmali(() => Alan<Entry>(tahsilat, "EntryKasa").Text == "Merkez Döviz Kasa (USD)");
            // DovizKur is stored as "1" together with cash box K02.
            Assert.Equal(("K02", "1"), (AyarSatiri().Kasa_Kodu, AyarSatiri().DovizKur));

            // Index 1 of PckrTip makes the same BtnKasa button open the bank list instead of the
            // cash boxes.
            Alan<Picker>(tahsilat, "PckrTip").SelectedIndex = 1;
            Bas(tahsilat, "BtnKasa");
            var banka = Alan<ListView>(Acilan<Kasalar.Bankalar>(md), "liste_bilgi");
            Olmali(() => Satirlar<KasaListe>(banka.ItemsSource).Select(k => k.ban_kod).SequenceEqual(new[] { "BNK01", "BNK02" }));
            SatiraDokun(banka, Satirlar<KasaListe>(banka.ItemsSource)[0]);
            Olmali(() => Alan<Entry>(tahsilat, "EntryKasa").Text == "Ziraat Bankası Kadıköy TL");
            // The first bank, BNK01, is stored with Banka_DovizKur "0".
            Assert.Equal(("BNK01", "0"), (AyarSatiri().Banka_Kodu, AyarSatiri().Banka_DovizKur));
        });
    

        [Fact]
        public void CountryCityDistrictAndTaxOfficePickers_FromTheNewCustomerPage() => AyariKoru(md =>
        {
            var cari = SayfaAc<Cari.CariEkle>(md, "MOBIL_CARI", "MOBIL_CARI_CariEkle");
            // The four pickers run in the order country, province, district, tax office, each with
            // its own short search.
            Sec<Depolar.Ulkeler, UlkeListesi>(md, cari, "BtnListele_Ulke", "Liste_Ulkeler", "Stok_search", "alm", u => u.Kodu, "DE");
            Sec<Depolar.Iller, IlListesi>(md, cari, "BtnListele_Il", "Liste_Iller", "Stok_search", "izm", i => i.Kodu, "35");
            Sec<Depolar.Ilceler, IlceListesi>(md, cari, "BtnListele_Ilce", "Liste_Ilceler", "Stok_search", "bor", i => i.Kodu, "3501");
            Sec<Depolar.VergiDaireleri, VergiDairesiListesi>(md, cari, "BtnListele_VergiDairesi", "Liste_VergiDaireleri", "Stok_search", "karşı", v => v.Kodu, "035252");
            var ayar = AyarSatiri();
            Assert.Equal(("DE", "35", "3501", "035252"), (ayar.Ulke_Kodu, ayar.Il_Kodu, ayar.Ilce_Kodu, ayar.VergiDairesi_Kodu));
            // The entries are compared as one tuple of names, so the wait ends only when all four
            // show their picks.
            Olmali(() => (Alan<Entry>(cari, "EntryUlke").Text, Alan<Entry>(cari, "EntryIl").Text, Alan<Entry>(cari, "EntryIlce").Text, Alan<Entry>(cari, "EntryVergiDairesi").Text)
                == ("Almanya", "İzmir", "Bornova", "Karşıyaka VD"));
        });
    }
}
