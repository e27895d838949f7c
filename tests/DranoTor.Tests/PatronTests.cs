/*
 * Checks the report pages of the MOBIL_PATRON module end to end. Each test logs in as admin and
 * opens a report through its menu key. It sets any dates or filters, presses Getir and polls until
 * the list has rows. It then compares the rows with figures worked out from the server's movements
 * or read straight from its tables. Satirlar reads the bound ListView items, and Getir wraps the
 * press and the wait. Hucreler renders one row through the list's own template to read the labels
 * a user would see.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DranoTor.Host;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Patron.Patron;
using DranoTor.Patron.Patron1;
using DranoTor.Patron.Patron2;
using Xamarin.Forms;
using Xunit;
using static DranoTor.Tests.Kullanici;

namespace DranoTor.Tests
{
    /// <summary>The boss reports of the Patron menus: each opened from its tile, fetched with Getir, checked against the server's movements.</summary>
    [Collection("Uygulama")]
    public class PatronTests : IClassFixture<UygulamaFixture>
    {
        /// <summary>
        /// Fixture shared by every test in the class. Expected values and side effects, such as the
        /// quick-access list, are read from f.Server.Tables on it.
        /// </summary>
        readonly UygulamaFixture f;
        public PatronTests(UygulamaFixture fixture) => f = fixture;

        /// <summary>
        /// Module key handed to SayfaAc. Each report key below starts with this prefix.
        /// </summary>
        const string Modul = "MOBIL_PATRON";

        /// <summary>Opens a Patron report from its tile.</summary>
        static T Ac<T>(MasterDetail md, string key) where T : Page => SayfaAc<T>(md, Modul, key);

        /// <summary>
        /// Non-generic overload for the theories, whose page class arrives as a Type value from
        /// InlineData.
        /// </summary>
        static Page Ac(MasterDetail md, Type sayfa, string key) => SayfaAc(md, Modul, key, sayfa);

        /// <summary>
        /// A null or non-enumerable ItemsSource gives an empty list rather than null, so callers
        /// can test Count directly. Cast&lt;T&gt; throws if the list holds items of another type.
        /// </summary>
        static List<T> Satirlar<T>(Page page) =>
            (Alan<ListView>(page, "listView").ItemsSource as IEnumerable)?.Cast<T>().ToList() ?? new List<T>();

        /// <summary>Presses Getir and waits for the list the server answered.</summary>
        static List<T> Getir<T>(Page page, Func<List<T>, bool> hazir = null)
        {
            // The press comes before polling, so rows left from an earlier fetch could satisfy the
            // wait if the list was already filled.
            Bas(page, "BtnGetir");
            List<T> rows = null;
            // rows is reassigned on every poll, so the list returned is the one that met the
            // condition. hazir adds an extra demand, such as a minimum count, on top of "not
            // empty". On timeout the assertion fails with "no rows".
            Assert.True(Phone.WaitFor(() => (rows = Satirlar<T>(page)).Count > 0 && (hazir == null || hazir(rows))), "no rows");
            return rows;
        }

        /// <summary>The texts of the labels the list's row template shows for one row.</summary>
        static List<string> Hucreler(Page page, object row)
        {
            // Builds a fresh cell from the template, separate from the rendered list. Setting
            // BindingContext makes its bindings fill the labels with this row's values.
            var cell = (ViewCell)Alan<ListView>(page, "listView").ItemTemplate.CreateContent();
            cell.BindingContext = row;
            var texts = new List<string>();
            void Walk(Element e)
            {
                // Labels are collected depth-first in template order. Index 0 and 1 in the tests
                // are therefore the first two labels of the template. A label with no text still
                // adds a null entry and counts.
                if (e is Label l) texts.Add(l.Text);
                foreach (var c in ((IElementController)e).LogicalChildren) Walk(c);
            }
            Walk(cell.View);
            return texts;
        }

        [Fact]
        public void PlasiyerPrimShowsEachRepsNetSalesAndPremium()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac<PlasiyerPrim>(md, "MOBIL_PATRON_PlasiyerPrimRaporu");

            // Single fails if the rep appears in no row or in more than one.
            var p01 = Getir<PlasiyerPrimModel>(page).Single(r => r.PlasiyerKodu == "P01");

            // P01's sales S-1,2,5,7,8,10 (30 830 TL) at the 3 % premium of the rep.
            Assert.Equal(30830, p01.SatışTutarıAna);
            // The premium is 3 % of net sales: 30 830 × 0.03 = 924.9.
            Assert.Equal(924.9, p01.PrimTutarıAna);
            Assert.Contains("Ahmet Yılmaz", Hucreler(page, p01));
        }

        [Fact]
        public void PlasiyerStokDetayliPrimShowsEachSaleDayAndStock()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac<PlasiyerStokDetayliPrim>(md, "MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu");

            var rows = Getir<PlasiyerPrimRaporuStokDetayliModel>(page);

            var un = rows.Single(r => r.PlasiyerKodu == "P01" && r.StokKodu == "STK001" && r.Tarih == new DateTime(2026, 9, 20));
            // The row is keyed by rep, stock and day. Its premium follows the same 3 %: 1 800 ×
            // 0.03 = 54.
            Assert.Equal(1800, un.SatışTutarı);
            Assert.Equal(54, un.PrimTutarı);
            Assert.Equal(40, un.StokMiktar);
            // The return SI-1 lowers P02's Basic Tişört on its day.
            Assert.Equal(-630, rows.Single(r => r.PlasiyerKodu == "P02" && r.Tarih == new DateTime(2026, 10, 20)).SatışTutarı);
        }

        [Fact]
        public void PlasiyerSatisveTahsilatShowsSalesReturnsCollectionsAndBalance()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac<PlasiyerSatisveTahsilat>(md, "MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu");

            var p02 = Getir<PlasiyerSatisveTahsilatRaporuModel>(page).Single(r => r.PlasiyerKodu == "P02");

            Assert.Equal(25250, p02.SatışTutarı);
            Assert.Equal(630, p02.SatışIadeTutarı);
            // The net figure is sales less returns: 25 250 − 630 = 24 620.
            Assert.Equal(24620, p02.SatışNetTutarı);
            Assert.Equal(8000, p02.TahsilatTutar);
            // The expected carry-over is the sum of the current balances of every customer whose
            // representative is P02. It is rounded to two decimals to match the report's figure.
            var bakiye = f.Server.Tables.Cariler.Where(c => c.TemsilciKodu == "P02").Sum(c => f.Server.Tables.CariBakiye(c.Kodu));
            Assert.Equal(Math.Round(bakiye, 2), p02.DevredenAlacak);
            var hucreler = Hucreler(page, p02);
            // The row template shows 13 labels, and the rep code and name come first.
            Assert.Equal(13, hucreler.Count);
            Assert.Equal(new[] { "P02", "Mehmet Demir" }, hucreler.Take(2));
        }

        [Fact]
        public void PlasiyerSatisveStokDetayliTahsilatShowsRepsByStockAndFilters()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac<PlasiyerSatisveStokDetayliTahsilat>(md, "MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu");

            var rows = Getir<PlasiyerSatisveStokDetayliTahsilatRaporuModel>(page);
            var tisort = rows.Single(r => r.PlasiyerKodu == "P02" && r.StokKodu == "STK007");
            // The net quantity is sold less returned: 51 − 3 = 48.
            Assert.Equal(51, tisort.SatışMiktarı);
            Assert.Equal(3, tisort.SatışIadeMiktarı);
            Assert.Equal(48, tisort.SatışNetMiktarı);
            Assert.Contains("Basic Tişört", Hucreler(page, tisort));

            // Typing into the search bar filters the list by the rep's name. The wait passes once
            // every row left belongs to P02.
            Alan<SearchBar>(page, "filterText").Text = "Mehmet";
            Olmali(() => Satirlar<PlasiyerSatisveStokDetayliTahsilatRaporuModel>(page).All(r => r.PlasiyerKodu == "P02"));
        }

        [Fact]
        public void PlasiyerSatisveDetayliTahsilatShowsEachRepsTotalsAndStarsTheReport()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac<PlasiyerSatisveDetayliTahsilat>(md, "MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu");

            var p01 = Getir<PlasiyerSatisveDetayliTahsilatRaporuModel>(page).Single(r => r.PlasiyerKodu == "P01");

            Assert.Equal(505, p01.SatışMiktarı);
            Assert.Equal(31232.8, p01.SatışNetTutarıVergili);
            var hucreler = Hucreler(page, p01);
            // This template has 11 labels, with the rep's name second.
            Assert.Equal(11, hucreler.Count);
            Assert.Equal("Ahmet Yılmaz", hucreler[1]);

            // The star adds the report to the side menu's quick access, and a second tap takes it off.
            var star = Alan<Image>(page, "HizliErisim");
            // The list is read once, before the taps, and checked after the first tap. The
            // assertion therefore relies on the server changing this same list instance.
            var hizli = f.Server.Tables.Users.Single(u => u.User_name == "admin").HizliErisimListesi;
            Dokun(star);
            // ClassId carries the star's state, DOLU after adding and BOS after removing.
            Olmali(() => star.ClassId == "DOLU");
            Assert.Contains("MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu", hizli);
            Dokun(star);
            Olmali(() => star.ClassId == "BOS");
        }

        [Fact]
        public void EnCokSatilanUrunlerOrdersTheStocksByQuantitySoldInTheDates()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac<SatisMiktarinaGoreEnCokSatilanUrunler>(md, "MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler");
            // The start date is set before Getir, so the query covers the wider range.
            Alan<DatePicker>(page, "PickerBaslama").Date = new DateTime(2026, 9, 1);

            // The wait also requires more than six rows before the list is accepted.
            var rows = Getir<SatisMiktarinaGoreEnCokSatilanUrunlerModel>(page, r => r.Count > 6);

            // The two top sellers by quantity lead. STK001 sold 200 for 8 500.
            Assert.Equal(new[] { "STK001", "STK002" }, rows.Take(2).Select(r => r.StokKodu));
            Assert.Equal(200, rows[0].ToplamSatışMiktarı);
            Assert.Equal(8500, rows[0].ToplamSatışDeğeri);
            Assert.Equal(48, rows.Single(r => r.StokKodu == "STK007").ToplamSatışMiktarı);
        }

        [Theory]
        [InlineData(typeof(SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli), "MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli")]
        [InlineData(typeof(KarOranlarinaGoreEnCokSatilanUrunler), "MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler")]
        [InlineData(typeof(HareketGormeyenStoklar), "MOBIL_PATRON_HareketGormeyenStoklarRaporu")]
        [InlineData(typeof(StokMaliyet), "MOBIL_PATRON_StokMaliyetRaporu")]
        public void StokMaliyetPagesShowEachStocksPriceAndCost(Type sayfa, string key)
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac(md, sayfa, key);

            var rows = Getir<StokMaliyetModel>(page);

            // All four pages fill the same model. The rows must match the server's stock table in
            // the same order and count.
            Assert.Equal(f.Server.Tables.Stoklar.Select(s => s.Kodu), rows.Select(r => r.StokKodu));
            var keten = rows.Single(r => r.StokKodu == "STK010");
            Assert.Equal(680, keten.SatışFiyatı);
            Assert.Equal(600, keten.Maliyet);
            Assert.Equal(4, Hucreler(page, keten).Count);
        }

        [Theory]
        [InlineData(typeof(SatisMiktarinaGoreEnCokSatilan), "MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun", true, true, "STK007")]
        [InlineData(typeof(SatisMiktarinaGoreEnAzSatilan), "MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun", true, false, "STK010")]
        [InlineData(typeof(SatisFiyatinaGoreEnCokSatilan), "MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun", false, true, "STK007")]
        [InlineData(typeof(SatisFiyatinaGoreEnAzSatilan), "MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun", false, false, "STK010")]
        public void Ilk100PagesOrderTheChosenGroupsStocks(Type sayfa, string key, bool miktar, bool cok, string ilk)
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac(md, sayfa, key);
            Alan<DatePicker>(page, "PickerBaslama").Date = new DateTime(2026, 9, 1);

            // "?" beside the main group opens the group list; a tap there chooses Tekstil and comes back, keeping the dates.
            Bas(page, "BtnAnaGrup");
            // The group list opens as a separate page. Its ItemsSource fills in later, hence the
            // wait before picking a row.
            var grup = Acilan<Depolar.AnaGrup>(md);
            var liste = grup.FindByName<ListView>("Liste_AnaGrup");
            Olmali(() => liste.ItemsSource != null);
            SatiraDokun(liste, liste.ItemsSource.Cast<SprModell>().Single(g => g.AnaGrupAdi == "Tekstil"));
            Acilan<Page>(md);
            // The current page must be the same report instance, which shows its earlier date
            // survived the round trip. The entry must also show the chosen group.
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == page && Alan<Entry>(page, "EntryAnaGrup").Text == "Tekstil");

            var rows = Getir<StokSatisMiktarDeger>(page);

            // The row count must equal the number of stocks with main-group code AG02, the code
            // the test takes for this group.
            Assert.Equal(f.Server.Tables.Stoklar.Count(s => s.AnaGrupKodu == "AG02"), rows.Count);
            Assert.All(rows, r => Assert.Equal("Tekstil", r.AnaGrupAdı));
            var anahtar = rows.Select(r => miktar ? r.ToplamSatışMiktarı : r.ToplamSatışDeğeri).ToList();
            // Only the key values are compared with their sorted copy, so rows with equal keys
            // pass in any order.
            Assert.Equal(cok ? anahtar.OrderByDescending(x => x) : anahtar.OrderBy(x => x), anahtar);
            Assert.Equal(ilk, rows[0].StokKodu);
            Assert.Equal(7, Hucreler(page, rows[0]).Count);

            // Temizle clears the group entry to an empty string, not null.
            Bas(page, "Btn_Temizle");
            Olmali(() => Alan<Entry>(page, "EntryAnaGrup").Text == "");
        }

        [Fact]
        public void SatisFiyatiMaliyetindenDusukStoklarShowsTheStockSoldBelowCost()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac<SatisFiyatiMaliyetindenDusukStoklar>(md, "MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu");

            // Assert.Single requires exactly one stock in the report.
            var row = Assert.Single(Getir<SatisFiyatiMaliyetindenDusukStoklarModel>(page));

            Assert.Equal("STK010", row.StokKodu);
            // It is listed because it sells at 560, below its cost of 600.
            Assert.Equal(560, row.SatışFiyatı);
            Assert.Equal(600, row.Maliyet);
            Assert.Equal(400, row.SonAlışFiyatı);
        }

        [Fact]
        public void EksiSeviyeyeDusenlerShowsTheWarehousesBelowTheMinimum()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac<EksiSeviyeyeDusenler>(md, "MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu");

            var rows = Getir<EksiSeviyeyeDusenStoklar>(page);

            var galeta = rows.Single(r => r.StokKodu == "STK005");
            Assert.Equal("Merkez Depo", galeta.DepoAdı);
            // The expected on-hand amount is read from the server for warehouse 1, the one the row
            // names as its depot.
            Assert.Equal(f.Server.Tables.StokMiktar("STK005", 1), galeta.EldekiMiktar);
            // Every row must be below its stock's minimum level, not just the checked one.
            Assert.All(rows, r => Assert.True(r.EldekiMiktar < f.Server.Tables.Stok(r.StokKodu).MinSeviye));
        }

        [Fact]
        public void FifoDuraganMallarShowsWhatIsLeftOfEachEntry()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac<FifoDuraganMallar>(md, "MOBIL_PATRON_FifoDuraganMallarRaporu");
            Alan<DatePicker>(page, "PickerBaslama").Date = new DateTime(2026, 9, 1);

            // The wait requires more than two rows before the list is accepted.
            var rows = Getir<FifoDuraganMallarModel>(page, r => r.Count > 2);

            // STK001's first purchase (500) gave the later sales, production and waste (248) first.
            var un = rows.Single(r => r.StokKodu == "STK001" && r.GirişTarihi == new DateTime(2026, 9, 10));
            // FIFO takes outgoing stock from the oldest entry first: 500 − 248 = 252 left.
            Assert.Equal(252, un.KalanMiktar);
            Assert.Equal(new DateTime(2026, 12, 5), un.SonÇıkışTarihi);
            // The later entry of 300 is untouched because the first entry covered every exit.
            Assert.Equal(300, rows.Single(r => r.StokKodu == "STK001" && r.GirişTarihi == new DateTime(2026, 11, 5)).KalanMiktar);
        }

        [Fact]
        public void FifoDuraganMallarWithTheDatesReversedShowsTheAlert()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = Ac<FifoDuraganMallar>(md, "MOBIL_PATRON_FifoDuraganMallarRaporu");
            // The start date is one day past the end date, which reverses the range.
            Alan<DatePicker>(page, "PickerBaslama").Date = Alan<DatePicker>(page, "PickerBitis").Date.AddDays(1);

            Bas(page, "BtnGetir");

            // The failed fetch is reported through an alert titled UYARI.
            Assert.Equal("Veritabanından bilgiler getirilemedi.", Phone.WaitForAlert(a => a.Title == "UYARI").Message);
            // The list is checked right after the alert and must still hold no rows.
            Assert.Empty(Satirlar<FifoDuraganMallarModel>(page));
        }
    }
}
