/*
 * UI tests for the report pages opened from the report menu tiles. Each test logs in and opens a
 * report, sets its filters through picker pages, dates or stored settings, and loads the rows. It
 * then compares those rows with figures it computes from the fixture's server tables of movements,
 * customers, stocks and warehouses. Getir presses the load button and waits for an exact row
 * count. Hucreler renders a row through the list's item template to read the texts shown, column
 * by column. The picker helpers tap a row once it appears. VeriGuncelle fills the phone's customer
 * and stock lists, which some pickers read. Two tests change server data and put it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DranoTor.Host;
using DranoTor.MasterPage;
using DranoTor.Modull;
using EkoServer.Rows;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using static DranoTor.Tests.Kullanici;
using R = DranoTor.Rapor.Rapor;

namespace DranoTor.Tests
{
    /// <summary>The report jobs of RaporMenu, RaporMenu1 and RaporMenu2, each opened from its tile and run on the seeded movements.</summary>
    [Collection("Uygulama")]
    public class RaporTests : IClassFixture<UygulamaFixture>
    {
        /// <summary>
        /// Every test in the class uses this fixture, and every read and write goes through
        /// f.Server.Tables.
        /// </summary>
        readonly UygulamaFixture f;
        public RaporTests(UygulamaFixture fixture) => f = fixture;

        /// <summary>
        /// Turkish culture for the money texts the pages show: 4705.8 formats as "4.705,80".
        /// </summary>
        static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
        /// <summary>
        /// The first day of a month, used as the start of date ranges.
        /// </summary>
        static readonly DateTime Eylul = new DateTime(2026, 9, 1);

        /// <summary>
        /// An ItemsSource that is null or not an IEnumerable gives an empty list; ToList takes a
        /// new snapshot on each call.
        /// </summary>
        static List<T> Satirlar<T>(ListView list) => (list.ItemsSource as IEnumerable)?.Cast<T>().ToList() ?? new List<T>();

        /// <summary>The texts of a row as the list's row template shows it, column by column.</summary>
        static string[] Hucreler(ListView list, object item)
        {
            // Builds a new cell from the template instead of reading the one on screen; setting
            // BindingContext makes its bound labels show the item's values; the cast throws if the
            // template does not make a ViewCell.
            var cell = (ViewCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = item;
            return Etiketler(cell.View).Select(l => l.Text).ToArray();
        }

        /// <summary>The labels under an element in screen order (a grid's cells by column).</summary>
        static IEnumerable<Label> Etiketler(Element e)
        {
            // A Label is a leaf, so anything under it is not searched.
            if (e is Label l)
                return new[] { l };
            var kids = ((IElementController)e).LogicalChildren.AsEnumerable();
            // Only a Grid's children are reordered, by column; OrderBy is stable, so children in
            // the same column keep their logical order, and other layouts keep theirs.
            if (e is Grid)
                kids = kids.OrderBy(k => Grid.GetColumn(k));
            return kids.SelectMany(Etiketler);
        }

        /// <summary>Presses Getir and waits until the list shows <paramref name="n"/> rows.</summary>
        static List<T> Getir<T>(Page page, ListView list, int n, string button = "BtnGetir")
        {
            // The button name can be overridden for pages whose load button has another name.
            Bas(page, button);
            // On failure, the message shows the number of rows shown against the number expected.
            Assert.True(Phone.WaitFor(() => Satirlar<T>(list).Count == n), $"{Satirlar<T>(list).Count} rows, expected {n}");
            // Returns a new snapshot taken after the wait.
            return Satirlar<T>(list);
        }

        /// <summary>
        /// The phone's first settings record, which holds the stored filter codes the reports use;
        /// First throws if there are none.
        /// </summary>
        static Ayar Ayar() => App.Database.VerileriGetirAsync().Result.First();

        /// <summary>
        /// The filter runs inside Tables.Read, and ToList materialises the rows so they can be used
        /// after the read.
        /// </summary>
        List<StokHareket> Hareketler(Func<StokHareket, bool> sec) => f.Server.Tables.Read(() => f.Server.Tables.StokHareketleri.Where(sec).ToList());

        /// <summary>
        /// "N" in Turkish culture gives two decimals with dot grouping, e.g. 1234.5 → "1.234,50".
        /// </summary>
        static string Para(double v) => ((decimal)v).ToString("N", Tr);

        /// <summary>Picks two dates once the page has set its own (OnAppearing may run again on return from a picker).</summary>
        static void Tarihler(Page page, DateTime baslama, DateTime bitis)
        {
            Sakin();
            Alan<DatePicker>(page, "PickerBaslama").Date = baslama;
            Alan<DatePicker>(page, "PickerBitis").Date = bitis;
        }

        /// <summary>Taps the list's row that matches, once the list shows it.</summary>
        static T SatiraBas<T>(ListView list, Func<T, bool> sec) where T : class
        {
            T satir = null;
            // satir is assigned inside the condition, so the row found on the last check is the
            // one tapped; if no row ever matches, the assertion fails with "no such row".
            Assert.True(Phone.WaitFor(() => (satir = Satirlar<T>(list).FirstOrDefault(sec)) != null), "no such row");
            SatiraDokun(list, satir);
            return satir;
        }

        /// <summary>Taps the grid's row that matches, once the picker shows it (it reloads its rows while its search box fills).</summary>
        static T SatiriSec<T>(Syncfusion.SfDataGrid.XForms.SfDataGrid grid, Func<T, bool> sec) where T : class
        {
            T satir = null;
            // OfType skips records that are not a T, then takes the first match.
            Assert.True(Phone.WaitFor(() => (satir = grid.View.Records.OfType<T>().FirstOrDefault(sec)) != null), "no such row");
            grid.TapRow(satir);
            return satir;
        }

        /// <summary>Picks a warehouse through the Depos page that the page's BtnDepo opens.</summary>
        static void DepoSec(MasterDetail md, Page page, int depoNo)
        {
            Bas(page, "BtnDepo");
            var depos = Acilan<Depolar.Depos>(md);
            // The list is found by its x:Name on the Depos page.
            var liste = depos.FindByName<ListView>("Liste_Depo");
            SprModell depo = null;
            // The warehouse is matched by depoID; the loop keeps the matching row for the tap that
            // follows.
            Olmali(() => (depo = Satirlar<SprModell>(liste).FirstOrDefault(d => d.depoID == depoNo)) != null);
            SatiraDokun(liste, depo);
            // Done when the calling page is back on top and EntryDepo shows the warehouse name.
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == page && Alan<Entry>(page, "EntryDepo").Text == depo.depoAdi);
        }


        /// <summary>Runs the data update (the side menu's "Verileri Güncelle" page, its customer and stock tiles), which fills the phone's lists that the pickers show.</summary>
        void VeriGuncelle(MasterDetail md)
        {
            var guncelle = YanMenudenAc<VeriGuncelleme.VeriGuncelle>(md, "MOBIL_VERIGUNCELLE");
            // Taps the customer tile and then the stock tile; Single throws if either image is
            // missing or appears twice.
            foreach (var resim in new[] { "cariguncelle.png", "stokguncelle.png" })
                Dokun(Gorunumler(guncelle).OfType<Image>().Single(i => (i.Source as FileImageSource)?.File == resim));
            // The cast gives access to IsLoading and throws InvalidCastException if the dialog
            // service is of another type.
            var dialogs = (Acr.UserDialogs.RecordingUserDialogs)Acr.UserDialogs.UserDialogs.Instance;
            // Both server counts are read once, before the wait.
            int cariler = f.Server.Tables.Read(() => f.Server.Tables.Cariler.Count), stoklar = f.Server.Tables.Read(() => f.Server.Tables.Stoklar.Count);
            // Waits up to 20 seconds until no loading dialog shows and both local lists hold as
            // many rows as the server.
            Olmali(() => !dialogs.IsLoading && App.Database.VerileriGetirCariAsync().Result.Count == cariler
                && App.Database.VerileriGetirStoklarAsync().Result.Count == stoklar, TimeSpan.FromSeconds(20));
        }

        /// <summary>
        /// Same pre-order walk as Hepsi in the sales-rep tests: the element first, then its logical
        /// descendants.
        /// </summary>
        static IEnumerable<Element> Gorunumler(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Gorunumler));

        [Fact]
        public void CariRaporuAsksForACustomerThenListsItsDocumentsAndAnInvoicesLines()
        {
            var md = GirisYap(f, "admin", "1234");
            VeriGuncelle(md);
            var sayfa = SayfaAc<Rapor.CarilerRaporu.Cariler1>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_Cariler");
            var liste = sayfa.FindByName<ListView>("liste_stokayrintisi");

            // Clearing removes the stored customer code, so the next Getir has no customer and
            // must warn.
            Bas(sayfa, "BtnTemizle");
            Olmali(() => string.IsNullOrEmpty(Ayar().CariKodu));
            Bas(sayfa, "BtnGetir");
            // Only an alert titled "UYARI" is awaited.
            Assert.Equal("Lütfen Cari Seçiniz!", Phone.WaitForAlert(a => a.Title == "UYARI").Message);

            Bas(sayfa, "BtnCari");
            var cariler = Acilan<Ortak.Cariler>(md);
            var grid = cariler.FindByName<Syncfusion.SfDataGrid.XForms.SfDataGrid>("dataGrid");
            // Customer 120.01.001 is picked from the picker's grid.
            var cari = SatiriSec<CarilerKayit>(grid, c => c.CARIKODU == "120.01.001");
            // The pick is done when the report page is back on top and shows the customer's name.
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == sayfa && sayfa.FindByName<Entry>("EntryCari").Text == cari.CARIADI);
            sayfa.FindByName<DatePicker>("PickerTarihilk").Date = Eylul;
            sayfa.FindByName<DatePicker>("PickerTarihSon").Date = DateTime.Today;

            // The expected rows are all of the customer's movements in date order, with no date
            // filter, so the count matches only if the page's range covers every one of them.
            var beklenen = f.Server.Tables.Read(() => f.Server.Tables.CariHareketleri.Where(h => h.CariKodu == "120.01.001").OrderBy(h => h.Tarih).ToList());
            var satirlar = Getir<VeriModel>(sayfa, liste, beklenen.Count);
            // Dates are compared as dd.MM.yyyy strings, the form the rows hold.
            Assert.Equal(beklenen.Select(h => h.Tarih.ToString("dd.MM.yyyy")), satirlar.Select(s => s.Tarih));
            Assert.Equal("Satış Faturası", satirlar[0].EvrakTip);
            // The customer's one collection movement must show as a receipt; Single also needs
            // exactly one row on that date.
            Assert.Equal("Tahsilat Makbuzu", satirlar.Single(s => s.Tarih == beklenen.Single(h => h.Tip == HareketTip.Tahsilat).Tarih.ToString("dd.MM.yyyy")).EvrakTip);
            // The balance is Σ(Borc − Alacak) over the customer's movements.
            double bakiye = beklenen.Sum(h => h.Borc - h.Alacak);
            Assert.True(Phone.WaitFor(() => sayfa.FindByName<Label>("LblTutar").Text == Para(bakiye)), sayfa.FindByName<Label>("LblTutar").Text);

            // The first movement by date is the invoice whose lines the popup must show.
            var fatura = beklenen[0];
            // Tapping the row opens a popup on the Rg.Plugins popup stack, not a page.
            SatiraDokun(liste, satirlar[0]);
            Olmali(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is Rapor.CarilerRaporu.PopupCari);
            var popup = (Rapor.CarilerRaporu.PopupCari)PopupNavigation.Instance.PopupStack.Last();
            // The invoice's lines are the sales movements with the same series and sequence
            // number.
            var kalemler = Hareketler(h => h.Tip == HareketTip.Satis && h.EvrakSeri == fatura.EvrakSeri && h.EvrakSira == fatura.EvrakSira);
            var popupListe = popup.FindByName<ListView>("liste_popup");
            // Waits until the popup shows one row for each line and LblKalan shows the sum of
            // their Tutar in Turkish N2 format.
            Assert.True(Phone.WaitFor(() => Satirlar<VeriModel>(popupListe).Count == kalemler.Count && popup.FindByName<Label>("LblKalan").Text == kalemler.Sum(h => h.Tutar).ToString("N2", Tr)),
                popup.FindByName<Label>("LblKalan").Text);
            // Stock names are compared in server order, so the popup must keep that order.
            Assert.Equal(kalemler.Select(h => f.Server.Tables.Stok(h.StokKodu).Adi), Satirlar<VeriModel>(popupListe).Select(s => s.StokAdi));
            PopupNavigation.PopAsync();
        }

        [Fact]
        public void StokRaporuListsTheStocksMovementsAndWhatIsLeft()
        {
            var md = GirisYap(f, "admin", "1234");
            VeriGuncelle(md);
            var sayfa = SayfaAc<Rapor.StokRaporu.Stoklar1>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_Stoklar");
            Bas(sayfa, "BtnStok");
            var stoklar = Acilan<Ortak.Stoklar>(md);
            var grid = stoklar.FindByName<Syncfusion.SfDataGrid.XForms.SfDataGrid>("dataGrid");
            // Stock STK001 is picked from the stock picker's grid.
            var stok = SatiriSec<StokVT>(grid, s => s.StokKodu == "STK001");
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == sayfa && sayfa.FindByName<Entry>("EntryStok").Text == stok.StokAdi);
            sayfa.FindByName<DatePicker>("PickerTarihilk").Date = Eylul;
            sayfa.FindByName<DatePicker>("PickerTarihSon").Date = DateTime.Today;

            // All of STK001's movements in date order, with no date filter.
            var beklenen = Hareketler(h => h.StokKodu == "STK001").OrderBy(h => h.Tarih).ToList();
            var satirlar = Getir<VeriModel>(sayfa, sayfa.FindByName<ListView>("liste_stokayrintisi"), beklenen.Count);
            // The earliest movement is a purchase, shown as an entry invoice.
            Assert.Equal("Giriş Faturası", satirlar[0].EvrakTip);
            Assert.Equal(f.Server.Tables.Cari(beklenen[0].CariKodu).Adi, satirlar[0].CariAdi);
            // Every sales movement must appear as an exit invoice.
            Assert.Equal(beklenen.Count(h => h.Tip == HareketTip.Satis), satirlar.Count(s => s.EvrakTip == "Çıkış Faturası"));
            // Remaining quantity is movements into a warehouse less movements out; a transfer with
            // both warehouses set adds and subtracts the same amount, e.g. +10 −10 = 0.
            double kalan = beklenen.Sum(h => (h.GirisDepo != null ? h.Miktar : 0) - (h.CikisDepo != null ? h.Miktar : 0));
            // This label uses invariant culture, a plain number with a dot decimal, unlike the
            // money labels.
            Assert.True(Phone.WaitFor(() => sayfa.FindByName<Label>("LblKalan").Text == kalan.ToString(CultureInfo.InvariantCulture)), sayfa.FindByName<Label>("LblKalan").Text);
        }

        [Fact]
        public void SiparisRaporuListsTheOrderLinesOfTheDates()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<Siparisler.Siparis1>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_Siparisler");
            // Both stored codes are cleared, so the report lists every customer's and stock's
            // orders.
            Bas(sayfa, "BtnTemizle");
            Olmali(() => string.IsNullOrEmpty(Ayar().CariKodu) && string.IsNullOrEmpty(Ayar().StokKodu));
            Alan<DatePicker>(sayfa, "PickerTarihilk").Date = Eylul;
            Alan<DatePicker>(sayfa, "PickerTarihSon").Date = DateTime.Today;

            // Orders in the range, sorted by date and then sequence number, the order the first
            // row is expected to follow.
            var siparisler = f.Server.Tables.Read(() => f.Server.Tables.Siparisler.Where(s => s.Tarih >= Eylul && s.Tarih <= DateTime.Today).OrderBy(s => s.Tarih).ThenBy(s => s.EvrakSira).ToList());
            var liste = Alan<ListView>(sayfa, "liste_stokayrintisi");
            // One list row for each order line, so the count is the sum of the lines.
            var satirlar = Getir<VeriModel>(sayfa, liste, siparisler.Sum(s => s.Satirlar.Count));
            var ilk = siparisler[0].Satirlar[0];
            var hucreler = Hucreler(liste, satirlar[0]);
            // The first row's nine cells are date, customer, stock, sequence number, quantity,
            // delivered, remaining, unit price and amount, formatted by the server's Sayi and Para
            // helpers.
            Assert.Equal(new[]
            {
                siparisler[0].Tarih.ToString("dd.MM.yyyy"), f.Server.Tables.Cari(siparisler[0].CariKodu).Adi, f.Server.Tables.Stok(ilk.StokKodu).Adi,
                siparisler[0].EvrakSira.ToString(), EkoServer.Tables.Sayi(ilk.Miktar), EkoServer.Tables.Sayi(ilk.TeslimMiktar), EkoServer.Tables.Sayi(ilk.Kalan),
                EkoServer.Tables.Para(ilk.BirimFiyat), EkoServer.Tables.Para(ilk.Tutar),
            }, hucreler);
        }

        [Fact]
        public void PersonelSatisShowsLastMonthsSalesByMainGroupWithTheirStocksAndMovements()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<Rapor.PersonelRaporu.PersonelSatisRapor>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_PersonelSatis");
            var liste = sayfa.FindByName<ListView>("Liste_Anagruplar");
            // The first day of last month; in January, AddMonths(-1) goes back to December of the
            // year before.
            var ayBasi = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            // Sales and returns in the half-open range from that day to the first day of this
            // month.
            var satislar = Hareketler(h => (h.Tip == HareketTip.Satis || h.Tip == HareketTip.SatisIade) && h.Tarih >= ayBasi && h.Tarih < ayBasi.AddMonths(1));
            // Returns count as negative quantity.
            double Net(StokHareket h) => h.Tip == HareketTip.SatisIade ? -h.Miktar : h.Miktar;
            // Movements are grouped by their stock's main group code.
            var gruplar = satislar.GroupBy(h => f.Server.Tables.Stok(h.StokKodu).AnaGrupKodu).ToList();

            // Waits until the page has set its date format and shown its first rows, before
            // pressing the last-month button.
            Olmali(() => sayfa.FindByName<DatePicker>("PickerBitis").Format == "dd/MM/yyyy" && Satirlar<CariPersonelHareketModel>(liste).Count > 0);
            // The expected group quantities, largest first.
            var miktarlar = gruplar.Select(g => g.Sum(Net)).OrderByDescending(m => m).ToList();
            List<CariPersonelHareketModel> satirlar = null;
            Bas(sayfa, "Btn_GecenAy");
            // The shown quantities must equal that descending list in the same order; the message
            // lists what was shown.
            Assert.True(Phone.WaitFor(() => (satirlar = Satirlar<CariPersonelHareketModel>(liste)).Select(s => s.Miktar.Value).SequenceEqual(miktarlar)),
                "last month's groups: " + string.Join(",", satirlar.Select(s => s.Miktar)));
            // The total label must show the net quantity of all last-month movements in Turkish
            // "N" format.
            Olmali(() => sayfa.FindByName<Label>("Toplam_Miktar").Text == satislar.Sum(Net).ToString("N", Tr));

            // Taps the top group row, which opens that group's stock detail page.
            var grup = SatiraBas<CariPersonelHareketModel>(liste, s => s.AnaGrupKodu == satirlar[0].AnaGrupKodu);
            var detay = Acilan<Rapor.PersonelRaporu.PersonelSatisRaporDetay>(md);
            // The distinct names of the group's stocks, sorted, so the order of the grid does not
            // matter.
            var stoklar = satislar.Where(h => f.Server.Tables.Stok(h.StokKodu).AnaGrupKodu == grup.AnaGrupKodu).Select(h => f.Server.Tables.Stok(h.StokKodu).Adi).Distinct().OrderBy(a => a);
            var grid = detay.FindByName<Syncfusion.SfDataGrid.XForms.SfDataGrid>("dataGrid");
            Olmali(() => grid.View.Records.Count == stoklar.Count());
            Assert.Equal(stoklar, grid.View.Records.Cast<CariPersonelHareketModel>().Select(s => s.Stok).OrderBy(a => a));
            ((NavigationPage)md.Detail).PopAsync().Wait();

            // Btn_Hareketler lists every last-month movement, one grid record each.
            Bas(sayfa, "Btn_Hareketler");
            var hareketler = Acilan<Rapor.PersonelRaporu.PersonelSatisRaporDetayHareket>(md);
            var grid2 = hareketler.FindByName<Syncfusion.SfDataGrid.XForms.SfDataGrid>("dataGrid");
            Olmali(() => grid2.View.Records.Count == satislar.Count);
            // Customer names are compared sorted, one for each movement.
            Assert.Equal(satislar.Select(h => f.Server.Tables.Cari(h.CariKodu).Adi).OrderBy(a => a), grid2.View.Records.Cast<CariPersonelHareketModel>().Select(s => s.Cari).OrderBy(a => a));
        }

        [Fact]
        public void HareketAnalizKupuSumsThisMonthsDebitsAndCreditsPerCustomer()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<Rapor.Alacakverecek>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_HareketAnalizKupu");
            var satir = Alan<Picker>(sayfa, "PckrSatır");
            // Waits until the row-type picker starts at index 0, before anything is changed.
            Olmali(() => satir.SelectedIndex == 0);
            Bas(sayfa, "BtnTemizle");
            // Clearing removes the stored centre code, so no centre filter applies.
            Olmali(() => string.IsNullOrEmpty(Ayar().SorM_Kodu));
            var ayBasi = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Bas(sayfa, "Btn_BuAy");
            // Btn_BuAy must set the range from the first to the last day of this month, e.g. the
            // 1st to the 30th in a 30-day month.
            Olmali(() => Alan<DatePicker>(sayfa, "PickerBaslama").Date == ayBasi && Alan<DatePicker>(sayfa, "PickerBitis").Date == ayBasi.AddMonths(1).AddDays(-1));
            // Rows are chosen to be customers.
            satir.SelectedItem = "Cari";
            Bas(sayfa, "BtnSorM"); // the centre list opened and left: the row choice stays
            Acilan<Depolar.SorM>(md);
            ((NavigationPage)md.Detail).PopAsync().Wait();
            // Waits until the report page is back on top before loading.
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == sayfa);
            // This month's customer movements, up to but not including the first day of next
            // month.
            var hareketler = f.Server.Tables.Read(() => f.Server.Tables.CariHareketleri.Where(h => h.Tarih >= ayBasi && h.Tarih < ayBasi.AddMonths(1)).ToList());
            // Grouped by customer name, the text the row's Satır holds.
            var cariler = hareketler.GroupBy(h => f.Server.Tables.Cari(h.CariKodu).Adi).ToList();
            var liste = Alan<ListView>(sayfa, "Liste_Anagruplar");

            var satirlar = Getir<AlacakVerecek>(sayfa, liste, cariler.Count);
            foreach (var g in cariler)
            {
                // Each group must match exactly one row.
                var s = satirlar.Single(x => x.Satır == g.Key);
                Assert.Equal(g.Sum(h => h.Borc), s.Borç);
                Assert.Equal(g.Sum(h => h.Alacak), s.Alacak);
                // The first three rendered cells are the name and the row's debit and credit
                // strings.
                Assert.Equal(new[] { g.Key, s.Borç_STR, s.Alacak_STR }, Hucreler(liste, s).Take(3));
            }
        }

        [Fact]
        public void AlisRaporuListsTheWarehousesPurchaseInvoicesAndTheirLines()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.AlisRaporu>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_AlisRaporu");
            // Warehouse 1 is chosen before loading.
            DepoSec(md, sayfa, 1);
            // Purchases into warehouse 1, grouped by series and sequence number: one group is one
            // invoice and one row.
            var faturalar = Hareketler(h => h.Tip == HareketTip.Alis && h.GirisDepo == 1).GroupBy(h => (h.EvrakSeri, h.EvrakSira)).ToList();
            var liste = sayfa.FindByName<ListView>("listView");

            var satirlar = Getir<Cha>(sayfa, liste, faturalar.Count);
            // The invoice whose first movement has the earliest date is the one checked.
            var ilk = faturalar.OrderBy(g => g.First().Tarih).First();
            var cha = satirlar.Single(c => c.Seri == ilk.Key.EvrakSeri && c.Sira == ilk.Key.EvrakSira);
            var hucreler = Hucreler(liste, cha);
            // Cells 3 and 4 hold the supplier's code and name.
            Assert.Equal(ilk.First().CariKodu, hucreler[3]);
            Assert.Equal(f.Server.Tables.Cari(ilk.First().CariKodu).Adi, hucreler[4]);
            // Cell 5 holds the invoice total with tax in "C2" format under the current culture.
            Assert.Equal(ilk.Sum(h => h.Tutar + h.Kdv).ToString("C2"), hucreler[5]);

            SatiraDokun(liste, cha);
            var detay = Acilan<R.AlisRaporuDetay>(md);
            var kalemler = detay.FindByName<ListView>("liste_donem_hareket");
            // The detail page must show one line for each movement of the invoice.
            Olmali(() => Satirlar<ChaDetay>(kalemler).Count == ilk.Count());
            // The line texts are the stock names, in server order.
            Assert.Equal(ilk.Select(h => f.Server.Tables.Stok(h.StokKodu).Adi), Satirlar<ChaDetay>(kalemler).Select(k => k.Aciklama));
        }

        [Fact]
        public void CariBakiyeRaporuListsTheBalancesOfTheChosenGroup()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.CariBakiyeRaporu>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_CariBakiyeRaporu");
            Bas(sayfa, "BtnCariGrup");
            var gruplar = Acilan<Depolar.CariGrup>(md);
            var gliste = gruplar.FindByName<ListView>("Liste_CariGrup");
            CariGrupModel grup = null;
            // Group G01 is picked from the group picker.
            Olmali(() => (grup = Satirlar<CariGrupModel>(gliste).FirstOrDefault(g => g.GrupKodu == "G01")) != null);
            SatiraDokun(gliste, grup);
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == sayfa && sayfa.FindByName<Entry>("EntryCariGrup").Text == grup.GrupAdi);

            // Each G01 customer's balance is computed inside the read.
            var cariler = f.Server.Tables.Read(() => f.Server.Tables.Cariler.Where(c => c.GrupKodu == "G01").Select(c => (c.Kodu, Bakiye: f.Server.Tables.CariBakiye(c.Kodu))).ToList());
            var satirlar = Getir<CarilerModel>(sayfa, sayfa.FindByName<ListView>("listView"), cariler.Count);
            // Balances are compared after sorting both sides by customer code.
            Assert.Equal(cariler.OrderBy(c => c.Kodu).Select(c => c.Bakiye), satirlar.OrderBy(c => c.CariKodu).Select(c => c.Bakiye));
            // Every row must show the chosen group's name.
            Assert.All(satirlar, c => Assert.Equal(grup.GrupAdi, c.GrupAdı));
        }

        [Fact]
        public void CekRaporuListsTheChequesAndWhereTheyAre()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.CekRaporu>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_CekRaporu");
            // All cheque movements, with no date filter.
            var cekler = f.Server.Tables.Read(() => f.Server.Tables.CariHareketleri.Where(h => h.Tip == HareketTip.Cek).ToList());

            var satirlar = Getir<FirmaCekleriModel>(sayfa, sayfa.FindByName<ListView>("listView"), cekler.Count);
            // Due dates are compared sorted.
            Assert.Equal(cekler.Select(h => h.Vade).OrderBy(v => v), satirlar.Select(c => c.Vade_Tarihi).OrderBy(v => v));
            // A cheque's amount is Alacak + Borc, whichever side holds it; Sum over double? skips
            // null amounts.
            Assert.Equal((double?)cekler.Sum(h => h.Alacak + h.Borc), satirlar.Sum(c => c.Tutar));
        }

        [Fact]
        public void CiroRaporuSumsLastMonthsSalesPerWarehouse()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.CiroBilgisiDepoBazli>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_CiroBilgisiDepoBazli");
            // The button must move the start date to the first day of last month.
            Bas(sayfa, "Btn_GecenAy");
            var ayBasi = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            Olmali(() => sayfa.FindByName<DatePicker>("PickerBaslama").Date == ayBasi);
            // Returns come into GirisDepo and sales go out of CikisDepo, so each group is keyed by
            // its own warehouse; returns are subtracted, e.g. sales of 1,000 and a return of 200
            // give 800.
            var depolar = Hareketler(h => (h.Tip == HareketTip.Satis || h.Tip == HareketTip.SatisIade) && h.Tarih >= ayBasi && h.Tarih < ayBasi.AddMonths(1))
                .GroupBy(h => h.Tip == HareketTip.SatisIade ? h.GirisDepo : h.CikisDepo)
                .ToDictionary(g => g.Key, g => g.Sum(h => h.Tip == HareketTip.SatisIade ? -h.Tutar : h.Tutar));

            // One row for each warehouse that has last-month sales or returns.
            var satirlar = Getir<CiroRaporuDepoBazlı>(sayfa, sayfa.FindByName<ListView>("listView"), depolar.Count);
            // The lookup throws KeyNotFoundException if a row shows a warehouse with no such
            // movements.
            Assert.All(satirlar, s => Assert.Equal(depolar[s.DepoKodu], s.SatışTutarı));
            Assert.All(satirlar, s => Assert.Equal(f.Server.Tables.Depo(s.DepoKodu.Value).Adi, s.DepoAdı));
        }

        [Fact]
        public void DepoPozisyonuComparesEachWarehousesStockWithItsCapacity()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.DepoPozisyonu>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_DepoPozisyonu");
            var kapasiteler = f.Server.Tables.Read(() => f.Server.Tables.DepoKapasiteleri.ToList());

            // One row for each capacity record, a warehouse and stock pair.
            var satirlar = Getir<GunlukDepoPozisyonuModel>(sayfa, sayfa.FindByName<ListView>("listView"), kapasiteler.Count);
            foreach (var k in kapasiteler)
            {
                var s = satirlar.Single(x => x.DepoKodu == k.DepoNo && x.StokKodu == k.StokKodu);
                // The stock's current quantity in that warehouse, read from the server.
                double miktar = f.Server.Tables.Read(() => f.Server.Tables.StokMiktar(k.StokKodu, k.DepoNo));
                Assert.Equal(miktar, s.DepodakiMiktar);
                // Remaining capacity is capacity less stock, e.g. 500 − 320 = 180.
                Assert.Equal(k.Kapasite - miktar, s.KalanKapasite);
            }
        }

        [Fact]
        public void SatisRaporuDepoBazliListsOctobersSalesPerStockForTheWarehouse()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.SatisRaporuDepoBazli>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_SatisRaporuDepoBazli");
            // Waits until the page has set its own default end date, so the dates set next are not
            // overwritten.
            Olmali(() => Alan<DatePicker>(sayfa, "PickerBitis").Date == DateTime.Today);
            Tarihler(sayfa, new DateTime(2026, 10, 1), new DateTime(2026, 10, 31));
            // The existing comment says the dates survive the warehouse pick; the rows loaded next
            // depend on that.
            DepoSec(md, sayfa, 1); // the warehouse chosen after the dates keeps them
            // The October net quantity for each stock, returns subtracted, over every warehouse.
            var stoklar = Hareketler(h => (h.Tip == HareketTip.Satis || h.Tip == HareketTip.SatisIade) && h.Tarih.Month == 10 && h.Tarih.Year == 2026)
                .GroupBy(h => h.StokKodu).ToDictionary(g => g.Key, g => g.Sum(h => h.Tip == HareketTip.SatisIade ? -h.Miktar : h.Miktar));

            var satirlar = Getir<DepoBazliSatisRaporuModel>(sayfa, Alan<ListView>(sayfa, "listView"), stoklar.Count);
            Assert.All(satirlar, s => Assert.Equal(stoklar[s.StokKodu], s.ToplamSatışMiktarı));
            // The Depo1 column is compared with the same all-warehouse net as the total column.
            Assert.All(satirlar, s => Assert.Equal(stoklar[s.StokKodu], s.Depo1SatışMiktarı));
        }

        [Fact]
        public void KarlilikRaporuSetsOctobersSalesAgainstTheStocksCost()
        {
            // the report is on admin's quick access before the login
            var t = f.Server.Tables;
            // The admin user's row is read, and its quick-access list is copied so the final state
            // can be compared.
            var admin = t.Read(() => t.Users.Single(u => u.User_name == "admin"));
            var hizli = t.Read(() => admin.HizliErisimListesi.ToList());
            // The report key is added before the login; the lambda returns 0 because Write takes a
            // function that returns a value.
            t.Write(() => { admin.HizliErisimListesi.Add("MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu"); return 0; });
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.SatilanMalinKarlilikveMaliyetRaporu>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu");
            // its star starts full, and opening the page leaves the list as it was
            Olmali(() => Alan<Image>(sayfa, "HizliErisim").ClassId == "DOLU");
            // Opening the page must not add the key a second time: the list must equal the old
            // list plus one entry.
            Assert.Equal(hizli.Append("MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu"), t.Read(() => admin.HizliErisimListesi.ToList()));
            // The added key is removed at once, so the server list is back as it was.
            t.Write(() => { admin.HizliErisimListesi.Remove("MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu"); return 0; });
            Olmali(() => Alan<DatePicker>(sayfa, "PickerBitis").Date == DateTime.Today);
            Bas(sayfa, "BtnTemizle");
            // Clearing must leave no stored warehouse.
            Olmali(() => Ayar().depoID == null);
            Tarihler(sayfa, new DateTime(2026, 10, 1), new DateTime(2026, 10, 31));
            DepoSec(md, sayfa, 1);
            var ekim = Hareketler(h => (h.Tip == HareketTip.Satis || h.Tip == HareketTip.SatisIade) && h.Tarih.Month == 10 && h.Tarih.Year == 2026);
            // Stocks that had any October return.
            var iadeli = ekim.Where(h => h.Tip == HareketTip.SatisIade).Select(h => h.StokKodu).ToList();
            // Only stocks with no return are checked row by row.
            var satislar = ekim.Where(h => !iadeli.Contains(h.StokKodu)).GroupBy(h => h.StokKodu).ToList();

            // The row count covers every stock sold or returned in October, including those left
            // out of the checks below.
            var satirlar = Getir<SatilanMalinKarlilikveMaliyetRaporuModel>(sayfa, Alan<ListView>(sayfa, "listView"), ekim.Select(h => h.StokKodu).Distinct().Count());
            foreach (var g in satislar)
            {
                var s = satirlar.Single(x => x.StokKodu == g.Key);
                // Cost is the stock's unit Maliyet; the amount and quantity are the group's sums.
                double maliyet = f.Server.Tables.Stok(g.Key).Maliyet, tutar = g.Sum(h => h.Tutar), miktar = g.Sum(h => h.Miktar);
                Assert.Equal(tutar, s.SatışTutarı);
                // Profit is amount less quantity × cost, rounded to 2 decimals, e.g. 1,800 − 40 ×
                // 30 = 600.
                Assert.Equal(Math.Round(tutar - miktar * maliyet, 2), s.ToplamKar);
                // the quantity column shows a number, not money
                Assert.Equal(miktar.ToString("N2", Tr), Hucreler(Alan<ListView>(sayfa, "listView"), s)[5]);
            }
        }

        [Fact]
        public void StokAlimDetayliRaporuListsTodaysPurchasesPerStockWithEachPurchase()
        {
            var t = f.Server.Tables;
            // A purchase made for this test: 25 units at 95 is 2,375, with 475 of tax, into
            // warehouse 2.
            var alis = new StokHareket { Tarih = DateTime.Today, EvrakSeri = "A", Tip = HareketTip.Alis, StokKodu = "STK011", GirisDepo = 2, Miktar = 25, BirimFiyat = 95, Tutar = 2375, Kdv = 475, CariKodu = "320.01.002" };
            // Id and sequence number are taken inside the same write that adds the row.
            t.Write(() => { alis.Id = t.NextStokHareketId(); alis.EvrakSira = t.SonrakiEvrakSira("A", HareketTip.Alis); t.StokHareketleri.Add(alis); return 0; });
            // The finally block removes the purchase even when an assertion fails.
            try
            {
                var md = GirisYap(f, "admin", "1234");
                var sayfa = SayfaAc<R.StokAlimDetayliRaporu>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_StokAlimDetayliRaporu");
                var liste = Alan<ListView>(sayfa, "listView");
                // Today's purchases, one row expected for each stock.
                var bugun = Hareketler(h => h.Tip == HareketTip.Alis && h.Tarih.Date == DateTime.Today).GroupBy(h => h.StokKodu).ToList();

                var satirlar = Getir<StokAlimRaporu>(sayfa, liste, bugun.Count);
                var satir = satirlar.Single(s => s.StokKodu == "STK011");
                // STK011's total and warehouse-2 quantity must both be the 25 units added above.
                Assert.Equal(25, satir.TümDepolar);
                Assert.Equal(25, satir.Depo2);
                // Cell 1 holds the stock name.
                Assert.Equal(t.Stok("STK011").Adi, Hucreler(liste, satir)[1]);

                SatiraDokun(liste, satir);
                var detay = Acilan<R.StokAlimDetayliRaporuDetay>(md);
                var alimlar = detay.FindByName<ListView>("liste_donem_hareket");
                // The detail lists each purchase of the stock; the one added above is expected to
                // be the only one.
                Olmali(() => Satirlar<StokAlimRaporuDetay>(alimlar).Count == 1);
                Assert.Equal(t.Cari("320.01.002").Adi, Satirlar<StokAlimRaporuDetay>(alimlar)[0].CariAdı);
                // The detail shows the supplier's name and the amount without tax.
                Assert.Equal(2375, Satirlar<StokAlimRaporuDetay>(alimlar)[0].Tutar);
            }
            finally
            {
                // Removes the purchase made for this test.
                t.Write(() => t.StokHareketleri.Remove(alis));
            }
        }

        [Fact]
        public void StokDurumuShowsWhatIsLeftOfEachStockPerWarehouse()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.StokDurumu>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_StokDurumu");
            var t = f.Server.Tables;
            // For every stock: the total across warehouses and the quantities in warehouses 1 and
            // 3.
            var stoklar = t.Read(() => t.Stoklar.Select(s => (s.Kodu, Tum: t.StokMiktar(s.Kodu), Depo1: t.StokMiktar(s.Kodu, 1), Depo3: t.StokMiktar(s.Kodu, 3))).ToList());

            var satirlar = Getir<StokAlimDetayliRaporuModel>(sayfa, Alan<ListView>(sayfa, "listView"), stoklar.Count);
            foreach (var s in stoklar)
            {
                var satir = satirlar.Single(x => x.StokKodu == s.Kodu);
                // .Value throws InvalidOperationException if a row leaves any of these three
                // columns null.
                Assert.Equal((s.Tum, s.Depo1, s.Depo3), (satir.TümDepolar.Value, satir.Depo1.Value, satir.Depo3.Value));
            }
        }

        [Fact]
        public void GunlukUretimListsProductionAndConsumptionInItsTwentyFiveColumns()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.GunlukUretim>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_GunlukUretim");
            var liste = Alan<ListView>(sayfa, "listView");
            // Both production and consumption-for-production movements, one row each.
            var uretim = Hareketler(h => h.Tip == HareketTip.Uretim || h.Tip == HareketTip.UretimeCikis);

            var satirlar = Getir<GünlükÜretimModel>(sayfa, liste, uretim.Count);
            // Single requires exactly one production movement on the server and one such row on
            // the page.
            var u = uretim.Single(h => h.Tip == HareketTip.Uretim);
            var satir = satirlar.Single(s => s.ÜretimTüketim == "Üretim");
            Assert.Equal(u.StokKodu, satir.StokKodu);
            var hucreler = Hucreler(liste, satir);
            // The row template is a Grid with 25 columns.
            Assert.Equal(25, ((Grid)((ViewCell)liste.ItemTemplate.CreateContent()).View).ColumnDefinitions.Count);
            Assert.Equal(f.Server.Tables.Stok(u.StokKodu).Adi, hucreler[20]);
            // Cell 20 holds the stock name and cell 21 the quantity, formatted with the current
            // culture.
            Assert.Equal(u.Miktar.ToString(), hucreler[21]);
        }

        [Fact]
        public void SarfRaporuListsConsumptionUnderItsHeaders()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.SarfRaporu>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_SarfRaporu");
            // Consumption and waste share one check, which only differs by movement type.
            SarfFireDenetle(sayfa, HareketTip.Sarf);
        }

        [Fact]
        public void FireRaporuListsWasteUnderItsHeaders()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.FireRaporu>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_FireRaporu");
            // Same check as the consumption report, for waste movements.
            SarfFireDenetle(sayfa, HareketTip.Fire);
        }

        void SarfFireDenetle(Page sayfa, string tip)
        {
            // Loads every movement of the given type and checks the first one's rendered row.
            var liste = Alan<ListView>(sayfa, "listView");
            var hareketler = Hareketler(h => h.Tip == tip);
            var satirlar = Getir<SarfFireGetirModel>(sayfa, liste, hareketler.Count);
            var h0 = hareketler[0];
            // The row is found by date and stock code; Single requires exactly one match.
            var hucreler = Hucreler(liste, satirlar.Single(s => s.Tarih == h0.Tarih && s.StokKodu == h0.StokKodu));
            // The row template shows 21 labels.
            Assert.Equal(21, hucreler.Length);
            Assert.Equal(h0.StokKodu, hucreler[4]);
            // Cells 8 and 9 hold the issuing warehouse's number and its name.
            Assert.Equal(h0.CikisDepo.ToString(), hucreler[8]);
            Assert.Equal(f.Server.Tables.Depo(h0.CikisDepo.Value).Adi, hucreler[9]);
            // The quantity is shown with the "C2" currency format under the current culture.
            Assert.Equal(h0.Miktar.ToString("C2"), hucreler[17]);
            // Cell 18 holds the stock's first unit.
            Assert.Equal(f.Server.Tables.Stok(h0.StokKodu).Birim1, hucreler[18]);
        }

        [Fact]
        public void PartiFoyFollowsEachLotWithItsRunningQuantity()
        {
            var md = GirisYap(f, "admin", "1234");
            var sayfa = SayfaAc<R.PartiFoy>(md, "MOBIL_RAPOR", "MOBIL_RAPOR_PartiFoy");
            // Every movement that has a lot code, one row each.
            var hareketler = Hareketler(h => h.PartiKodu != null);

            var satirlar = Getir<PartiFoyModel>(sayfa, Alan<ListView>(sayfa, "listView"), hareketler.Count);
            foreach (var parti in hareketler.GroupBy(h => h.PartiKodu))
            {
                // The last row of each lot shows its running quantity after all of its movements.
                var son = satirlar.Last(s => s.Parti == parti.Key);
                // Movements that only enter a warehouse add, movements that only leave subtract,
                // and transfers with both sides set count 0.
                double kalan = parti.Sum(h => (h.GirisDepo != null && h.CikisDepo == null ? h.Miktar : 0) - (h.CikisDepo != null && h.GirisDepo == null ? h.Miktar : 0));
                Assert.Equal(kalan, son.Miktar);
            }
        }
    }
}
