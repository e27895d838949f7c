/*
 * UI tests for the app's sales-rep, finance and customer pages, checked against the server tables
 * held by the shared UygulamaFixture. Each test logs in with GirisYap and opens a page from a
 * menu. It fills controls that Alan finds by name and presses buttons with Bas. It then compares
 * the page's list rows, or the rows newly written on the server, with figures computed here from
 * the same tables. Hepsi walks the logical element tree, so the tests can find labels and images
 * that have no name. Pages that read the phone's customer list need CarileriGuncelle to run first,
 * and CariSec picks a customer through the Ortak.Cariler grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DranoTor.Host;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;
using static DranoTor.Tests.Kullanici;

namespace DranoTor.Tests
{
    /// <summary>Sales rep (visits, premium and sales/collection reports), finance (payment, collection) and customer (new customer, analysis) jobs.</summary>
    [Collection("Uygulama")]
    public class PlasiyerTests : IClassFixture<UygulamaFixture>
    {
        /// <summary>
        /// Every test in the class uses this fixture, and all of them read and write through
        /// f.Server.Tables.
        /// </summary>
        readonly UygulamaFixture f;
        public PlasiyerTests(UygulamaFixture fixture) => f = fixture;

        /// <summary>A rep's sales less returns over the server's stock movements.</summary>
        double NetSatis(string plasiyer) => f.Server.Tables.Read(() => Math.Round(f.Server.Tables.StokHareketleri
            .Where(h => h.PersonelKodu == plasiyer).Sum(h => h.Tip == "Satis" ? h.Tutar : h.Tip == "SatisIade" ? -h.Tutar : 0), 2));

        /// <summary>
        /// Returns e and then each of its logical descendants in pre-order, a parent before its
        /// children, by recursing through IElementController.LogicalChildren; SelectMany keeps the
        /// walk lazy.
        /// </summary>
        static IEnumerable<Element> Hepsi(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Hepsi));

        /// <summary>Taps a list's column header: the tappable cell around the label with that text.</summary>
        static void Basliga(Page page, string text)
        {
            // The label text must match exactly, case included; First throws
            // InvalidOperationException when no label has that text.
            Element e = Hepsi(page).OfType<Label>().First(l => l.Text == text);
            // Climbs from the label through its parents to the first View with at least one
            // TapGestureRecognizer; if the root is passed without finding one, e becomes null and
            // the next e.Parent throws NullReferenceException.
            while (!(e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                e = e.Parent;
            // The cast always succeeds, because the loop only exits on a View.
            Dokun((View)e);
        }

        /// <summary>
        /// A null ItemsSource gives an empty list; ToList takes a new snapshot on each call, so the
        /// sort tests can compare the current order with a sorted copy of it; Cast throws
        /// InvalidCastException for an item that is not a T.
        /// </summary>
        static List<T> Satirlar<T>(ListView list) => ((IEnumerable)list.ItemsSource ?? new List<T>()).Cast<T>().ToList();

        /// <summary>Fills the phone's customer list as the side menu's "Verileri Güncelle" page does (Cariler reads it).</summary>
        static void CarileriGuncelle(MasterDetail md, int adet)
        {
            // Opens the update page through its side-menu key.
            var sayfa = YanMenudenAc<VeriGuncelleme.VeriGuncelle>(md, "MOBIL_VERIGUNCELLE");
            // The customer-update tile is found by its image file name, because it has no x:Name;
            // the tap starts the refresh.
            Dokun(Hepsi(sayfa).OfType<Image>().First(i => (i.Source as FileImageSource)?.File == "cariguncelle.png"));
            // the page shows its loading dialog while it deletes and rewrites the list
            Olmali(() => !Acr.UserDialogs.UserDialogs.Instance.IsShowing && App.Database.VerileriGetirCariAsync().Result.Count == adet);
        }

        /// <summary>Presses the page's customer button and taps the customer's row in Ortak.Cariler.</summary>
        static void CariSec(MasterDetail md, Page page, string button, string kod)
        {
            // The button pushes the customer picker, and Acilan gets it from md.
            Bas(page, button);
            var cariler = Acilan<Ortak.Cariler>(md);
            // The grid is found by its x:Name inside Ortak.Cariler.
            var grid = Alan<SfDataGrid>(cariler, "dataGrid");
            // the search box starts with the page's current customer code: the user types the wanted one
            Olmali(() => grid.View?.Records.Count > 0);
            // Setting the search box replaces the code the page put there, so the grid shows the
            // wanted customer.
            Alan<SearchBar>(cariler, "filterText").Text = kod;
            // the page binds its list, then binds it again filtered by the search text
            Sakin();
            // The records are cast to CarilerKayit; First throws if the filtered grid does not
            // hold the code.
            grid.TapRow(grid.View.Records.First(r => ((CarilerKayit)r).CARIKODU == kod));
            // The pick is complete once the detail navigation shows the calling page again,
            // allowing up to 30 seconds.
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == page, TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Runs once for each InlineData row; the three visit pages share the same control names
        /// and save path, so one body checks all of them.
        /// </summary>
        [Theory]
        [InlineData("MOBIL_PLASIYER_Ziyaret", typeof(Plasiyer.Ziyaret))]
        [InlineData("MOBIL_PLASIYER_IsBaslat", typeof(Plasiyer.IsBaslat))]
        [InlineData("MOBIL_PLASIYER_IsBitir", typeof(Plasiyer.IsBitir))]
        public void VisitIsSavedForTheChosenCustomerWithItsAddresses(string sayfa, Type tip)
        {
            // Logs in as the rep user, so the saved visit's Kullanici is "plasiyer".
            var md = GirisYap(f, "plasiyer", "1111");
            // Passes the server's full customer count, so the refresh must bring every customer
            // onto the phone.
            CarileriGuncelle(md, f.Server.Tables.Cariler.Count);
            // This location is what the page must copy into EntryPlasiyer_Enlem, which the check
            // further down waits for.
            Phone.SetLocation(40.9869, 29.026);
            var page = SayfaAc(md, "MOBIL_PLASIYER", sayfa, tip);
            // The count is taken before saving, so the test can require exactly one new visit row.
            int once = f.Server.Tables.Ziyaretler.Count;

            CariSec(md, page, "BtnCari", "120.01.001");
            var adres = Alan<Picker>(page, "PckrAdres");
            // Customer 120.01.001 has two addresses on the server, and the next line expects the
            // first one to be selected.
            Olmali(() => Alan<Entry>(page, "EntryCari_Kodu").Text == "120.01.001" && adres.ItemsSource?.Count == 2);
            Assert.Equal("Caferağa Mah. Moda Cad. No:12 Kadıköy/İstanbul", adres.SelectedItem);
            // Both sides use the current culture's double formatting, so the test holds whatever
            // the decimal separator is.
            Olmali(() => Alan<Entry>(page, "EntryPlasiyer_Enlem").Text == 40.9869.ToString());
            Yaz(page, "EntryYetkili", "Hasan Yıldız");
            Alan<Editor>(page, "EntryAciklama").Text = "Sipariş görüşmesi";
            // Index 1 of the contact-type picker must be saved as "Telefon", as the tuple
            // assertion below requires.
            Alan<Picker>(page, "PckrIletisimSekli").SelectedIndex = 1;
            Bas(page, "BtnKaydet");

            // The alert is awaited before the server rows are read, so the save has finished when
            // they are checked.
            Assert.Equal("Kaydedildi", Phone.WaitForAlert().Message);
            // The new visit is taken as the last row of Ziyaretler.
            var z = f.Server.Tables.Ziyaretler.Last();
            Assert.Equal(once + 1, f.Server.Tables.Ziyaretler.Count);
            Assert.Equal(("120.01.001", "plasiyer", "Hasan Yıldız", "Telefon", "Sipariş görüşmesi"), (z.CariKodu, z.Kullanici, z.Yetkili, z.IletisimSekli, z.Aciklama));
        }

        [Fact]
        public void PremiumReportShowsEachRepsNetSalesAndPremiumSortsAndFilters()
        {
            // The admin user sees every rep, and the seed has two, P01 and P02.
            var md = GirisYap(f, "admin", "1234");
            var page = SayfaAc<Plasiyer.PrimRaporu>(md, "MOBIL_PLASIYER", "MOBIL_PLASIYER_PrimRaporu");
            var list = Alan<ListView>(page, "listView");

            Bas(page, "BtnGetir");
            Olmali(() => Satirlar<PlasiyerPrimModel>(list).Count == 2);
            var p01 = Satirlar<PlasiyerPrimModel>(list).Single(x => x.PlasiyerKodu == "P01");
            // The report's sales amount must equal NetSatis, which is sales less sales returns.
            Assert.Equal(("Ahmet Yılmaz", NetSatis("P01")), (p01.PlasiyerAdı, p01.SatışTutarıAna));
            // P01's premium is 3% of its net sales, rounded to 2 decimals; for example, a net of
            // 30,830 gives 924.90.
            Assert.Equal(Math.Round(NetSatis("P01") * 0.03, 2), p01.PrimTutarıAna);
            var p02 = Satirlar<PlasiyerPrimModel>(list).Single(x => x.PlasiyerKodu == "P02");
            // P02's rate is 2.5%: a net of 24,620 would give 615.50.
            Assert.Equal(Math.Round(NetSatis("P02") * 0.025, 2), p02.PrimTutarıAna);
            Assert.True(NetSatis("P01") >= 30830 && NetSatis("P02") >= 24620); // the seed's sales less returns

            // Tapping the column header sorts the rows by that column.
            Basliga(page, "Satış Tutarı Ana");
            // The shown order must equal the same rows sorted ascending by sales; OrderBy is
            // stable, so rows with equal sales do not fail the check.
            Assert.Equal(Satirlar<PlasiyerPrimModel>(list).OrderBy(x => x.SatışTutarıAna), Satirlar<PlasiyerPrimModel>(list));
            // The sorted order must differ from alphabetical code order, which shows that the tap
            // changed the default order.
            Assert.NotEqual(Satirlar<PlasiyerPrimModel>(list).Select(x => x.PlasiyerKodu).OrderBy(k => k), Satirlar<PlasiyerPrimModel>(list).Select(x => x.PlasiyerKodu));
            // The lower-case text still matches, so the filter ignores case and leaves only P01.
            Alan<SearchBar>(page, "filterText").Text = "ahmet";
            Assert.Equal(new[] { "P01" }, Satirlar<PlasiyerPrimModel>(list).Select(x => x.PlasiyerKodu));
        }

        [Fact]
        public void StockDetailedPremiumReportShowsADayRepAndStockPerRow()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = SayfaAc<Plasiyer.StokDetaylıPrimRaporu>(md, "MOBIL_PLASIYER", "MOBIL_PLASIYER_StokDetayliPrimRaporu");
            var list = Alan<ListView>(page, "listView");

            Bas(page, "BtnGetir");
            // One row for each day, rep and stock that have sales, 19 in the seed.
            Olmali(() => Satirlar<PlasiyerPrimRaporuStokDetayliModel>(list).Count == 19);
            // Single also requires that there is exactly one row for that day and stock.
            var satir = Satirlar<PlasiyerPrimRaporuStokDetayliModel>(list).Single(x => x.Tarih == new DateTime(2026, 9, 20) && x.StokKodu == "STK001");
            // A premium of 54 on 1,800 of sales is 3%, P01's rate.
            Assert.Equal(("P01", "Buğday Unu 1 kg", 1800.0, 54.0, 40.0), (satir.PlasiyerKodu, satir.StokAdı, satir.SatışTutarı, satir.PrimTutarı, satir.StokMiktar));

            Basliga(page, "Stok Miktar");
            // The ascending quantity sort puts the return's negative quantity first.
            Assert.Equal(-3, Satirlar<PlasiyerPrimRaporuStokDetayliModel>(list).First().StokMiktar); // the return of 2026-10-20
        }

        [Fact]
        public void SalesAndCollectionReportShowsSalesReturnsCollectionsSortsAndFilters()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = SayfaAc<Plasiyer.SatisveTahsilatRaporu>(md, "MOBIL_PLASIYER", "MOBIL_PLASIYER_SatisveTahsilatRaporu");
            var list = Alan<ListView>(page, "listView");

            Bas(page, "BtnGetir");
            Olmali(() => Satirlar<PlasiyerSatisveTahsilatRaporuModel>(list).Count == 2);
            var p02 = Satirlar<PlasiyerSatisveTahsilatRaporuModel>(list).Single(x => x.PlasiyerKodu == "P02");
            // P02's returns are 3 units worth 630.
            Assert.Equal((630.0, 3.0), (p02.SatışIadeTutarı, p02.SatışIadeMiktarı));
            // Both tuple items are compared with the same net figure, so the net must equal
            // NetSatis and must also equal the gross less the 630 of returns.
            Assert.Equal((NetSatis("P02"), p02.SatışTutarı - 630), (p02.SatışNetTutarı, p02.SatışNetTutarı));
            // collections in TL, the USD one (200 on 2026-11-22) at the rate from 2026-11-01, 42.5
            var tahsilat = f.Server.Tables.CariHareketleri.Where(h => h.PersonelKodu == "P02" && (h.Tip == "Tahsilat" || h.Tip == "Cek" || h.Tip == "Senet"));
            // TL collections are summed from Alacak where DovizCinsi is 0, and the single USD
            // collection is added converted: 200 × 42.5 = 8,500.
            Assert.Equal(tahsilat.Where(h => h.DovizCinsi == 0).Sum(h => h.Alacak) + 200 * 42.5, p02.TahsilatTutar);

            Basliga(page, "Tahsilat Tutar");
            // Tapping the header must leave the rows ascending by collection amount.
            Assert.Equal(Satirlar<PlasiyerSatisveTahsilatRaporuModel>(list).OrderBy(x => x.TahsilatTutar), Satirlar<PlasiyerSatisveTahsilatRaporuModel>(list));
            // The filter matches rep names, and this name leaves only P02.
            Alan<SearchBar>(page, "filterText").Text = "Mehmet";
            Assert.Equal(new[] { "P02" }, Satirlar<PlasiyerSatisveTahsilatRaporuModel>(list).Select(x => x.PlasiyerKodu));
        }

        [Fact]
        public void SalesAndStockDetailedCollectionReportShowsARowPerRepAndStock()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = SayfaAc<Plasiyer.SatisveStokDetayliTahsilatRaporu>(md, "MOBIL_PLASIYER", "MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu");
            var list = Alan<ListView>(page, "listView");

            Bas(page, "BtnGetir");
            // One row for each rep and stock pair, nine in the seed.
            Olmali(() => Satirlar<PlasiyerSatisveStokDetayliTahsilatRaporuModel>(list).Count == 9);
            var satir = Satirlar<PlasiyerSatisveStokDetayliTahsilatRaporuModel>(list).Single(x => x.PlasiyerKodu == "P02" && x.StokKodu == "STK007");
            Assert.Equal((3.0, 630.0), (satir.SatışIadeMiktarı, satir.SatışIadeTutarı));
            // Net quantity and amount are sales less returns: 3 units and 630 for this row.
            Assert.Equal((satir.SatışMiktarı - 3, satir.SatışTutarı - 630), (satir.SatışNetMiktarı, satir.SatışNetTutarı));
            Assert.True(satir.SatışMiktarı >= 51 && satir.SatışTutarı >= 11350); // the seed's four sales of it

            // Filters by the rep code text; Assert.All passes on an empty list, so this line only
            // checks the rows that remain.
            Alan<SearchBar>(page, "filterText").Text = "P01";
            Assert.All(Satirlar<PlasiyerSatisveStokDetayliTahsilatRaporuModel>(list), x => Assert.Equal("P01", x.PlasiyerKodu));
        }

        [Fact]
        public void SalesAndDetailedCollectionReportShowsEachRepsFigures()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = SayfaAc<Plasiyer.SatisveDetaylıTahsilatRaporu>(md, "MOBIL_PLASIYER", "MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu");
            var list = Alan<ListView>(page, "listView");

            Bas(page, "BtnGetir");
            Olmali(() => Satirlar<PlasiyerSatisveDetayliTahsilatRaporuModel>(list).Count == 2);
            var p01 = Satirlar<PlasiyerSatisveDetayliTahsilatRaporuModel>(list).Single(x => x.PlasiyerKodu == "P01");
            // Only "Satis" rows are used, so returns stay out of the gross quantity and taxed
            // amount.
            var satislar = f.Server.Tables.StokHareketleri.Where(h => h.PersonelKodu == "P01" && h.Tip == "Satis").ToList();
            // The taxed amount is the sum of Tutar + Kdv, rounded to 2 decimals; the quantity is
            // compared unrounded.
            Assert.Equal((satislar.Sum(h => h.Miktar), Math.Round(satislar.Sum(h => h.Tutar + h.Kdv), 2)), (p01.SatışMiktarı, p01.SatışTutarıVergili));
            // The net column must equal sales less returns, the same figure as NetSatis.
            Assert.Equal(NetSatis("P01"), p01.SatışNetTutarı);

            Basliga(page, "Satış Miktarı");
            // Tapping the quantity header must leave the rows ascending by quantity.
            Assert.Equal(Satirlar<PlasiyerSatisveDetayliTahsilatRaporuModel>(list).OrderBy(x => x.SatışMiktarı), Satirlar<PlasiyerSatisveDetayliTahsilatRaporuModel>(list));
        }

        /// <summary>Payment or collection: customer, type (0 cash, 1 credit card), cash box or bank and amount; the movement lands in the customer's balance.</summary>
        void CariHareketKaydet<T>(string sayfa, string kod, double etki, int tip, string hesap, string hesapAdi) where T : Page
        {
            // Shared body of the payment and collection tests; each caller passes the page, the
            // account code, the expected balance change etki, the type index and the cash-box or
            // bank code and name.
            var md = GirisYap(f, "admin", "1234");
            // The customer picker reads the phone's list, so it is refreshed first.
            CarileriGuncelle(md, f.Server.Tables.Cariler.Count);
            var page = SayfaAc<T>(md, "MOBIL_FINANS", sayfa);
            // The balance is read before saving, so the last assertion can check that it moved by
            // exactly etki.
            double bakiye = f.Server.Tables.Read(() => f.Server.Tables.CariBakiye(kod));

            CariSec(md, page, "BtnCari", kod);
            Olmali(() => Alan<Entry>(page, "EntryCarikodu").Text == kod);
            // The type must be set before BtnKasa, because the test expects the list that BtnKasa
            // opens to match it.
            Alan<Picker>(page, "PckrTip").SelectedIndex = tip;
            // BtnKasa pushes a list page, and the test waits until it has replaced the current
            // page.
            Bas(page, "BtnKasa");
            var nav = (NavigationPage)md.Detail;
            Olmali(() => nav.CurrentPage != page);
            var liste = Alan<ListView>(nav.CurrentPage, "liste_bilgi");
            // Either type lists two accounts in the seed.
            Olmali(() => Satirlar<KasaListe>(liste).Count == 2);
            // A KasaListe row carries kas_kod for a cash box or ban_kod for a bank, and ?? takes
            // whichever is set.
            SatiraDokun(liste, Satirlar<KasaListe>(liste).Single(k => (k.kas_kod ?? k.ban_kod) == hesap));
            // The failure message shows the entry's text and the page on top, to show where the
            // pick stopped.
            Assert.True(Phone.WaitFor(() => Alan<Entry>(page, "EntryKasa").Text == hesapAdi), "EntryKasa: " + Alan<Entry>(page, "EntryKasa").Text + " " + nav.CurrentPage);
            // The amount is typed with a comma decimal separator, and it is expected to save as
            // 1500.50.
            Yaz(page, "EntryTutar", "1500,50");
            Alan<Editor>(page, "EntryAciklama").Text = "elden";
            Bas(page, "BtnKaydet");

            // "Eklendi" confirms the save before the newest movement is read.
            Assert.Equal("Eklendi", Phone.WaitForAlert().Message);
            // The new movement is taken as the last row of CariHareketleri; its date must be
            // today.
            var h = f.Server.Tables.CariHareketleri.Last();
            Assert.Equal((kod, hesap, DateTime.Today, "elden"), (h.CariKodu, h.KasaKodu, h.Tarih, h.Aciklama));
            // Compared to 2 decimal places: old balance plus 1500.50 for a payment, or minus
            // 1500.50 for a collection.
            Assert.Equal(bakiye + etki, f.Server.Tables.Read(() => f.Server.Tables.CariBakiye(kod)), 2);
        }

        /// <summary>
        /// A payment of 1500,50 in cash (type 0) through cash box K01 to account 320.01.001 must
        /// raise its balance by 1500.50.
        /// </summary>
        [Fact]
        public void PaymentRaisesTheSuppliersBalance() =>
            CariHareketKaydet<Finans.Odeme>("MOBIL_FINANS_Odeme", "320.01.001", +1500.50, 0, "K01", "Merkez TL Kasa");

        /// <summary>
        /// A credit-card collection (type 1) through bank BNK01 from account 120.01.005 must lower
        /// its balance by 1500.50.
        /// </summary>
        [Fact]
        public void CollectionByCreditCardLowersTheCustomersBalance() =>
            CariHareketKaydet<Finans.Tahsilat>("MOBIL_FINANS_Tahsilat", "120.01.005", -1500.50, 1, "BNK01", "Ziraat Bankası Kadıköy TL");

        [Fact]
        public void PaymentWithoutACustomerIsRefused()
        {
            var md = GirisYap(f, "admin", "1234");
            var page = SayfaAc<Finans.Odeme>(md, "MOBIL_FINANS", "MOBIL_FINANS_Odeme");
            // The movement count is taken before the attempt, so the last line can show that
            // nothing was written.
            int once = f.Server.Tables.CariHareketleri.Count;
            Yaz(page, "EntryTutar", "100");

            Bas(page, "BtnKaydet");

            // The expected message is matched exactly, including its double space.
            Assert.Equal("Lütfen Cari Seçin ve  Bilgileri Doldurun!", Phone.WaitForAlert().Message);
            Assert.Equal(once, f.Server.Tables.CariHareketleri.Count);
        }

        [Fact]
        public void NewCustomerIsSavedWithItsRegionGroupRepAndCity()
        {
            // Before the page opens, the next statement adds a region whose name contains "Ege",
            // so the region picker must map the chosen name exactly.
            var md = GirisYap(f, "admin", "1234");
            // A region whose name holds another's ("Güney Ege" beside "Ege") does not give "Ege" its code.
            f.Server.Tables.Write(() => { f.Server.Tables.Bolgeler.Add(new EkoServer.Rows.Kod { Kodu = "B04", Adi = "Güney Ege" }); return 0; });
            var page = SayfaAc<Cari.CariEkle>(md, "MOBIL_CARI", "MOBIL_CARI_CariEkle");
            Picker bolge = Alan<Picker>(page, "PckrBolge"), grup = Alan<Picker>(page, "PckrGrup"), plasiyer = Alan<Picker>(page, "PckrPlasiyer");
            // The pickers fill after the page opens, so the test waits until each holds a known
            // item.
            Olmali(() => bolge.Items.Contains("Ege") && grup.Items.Contains("Toptancı") && plasiyer.Items.Contains("Mehmet Demir"));
            var tip = Alan<Picker>(page, "PckrCariTip");
            // The item counts are captured so the check after the city list can show that the
            // pickers were not filled a second time.
            var adet = (bolge.Items.Count, tip.Items.Count, grup.Items.Count, plasiyer.Items.Count);

            // BtnListele_Il pushes the city list page.
            Bas(page, "BtnListele_Il");
            var iller = Acilan<Depolar.Iller>(md);
            var liste = Alan<ListView>(iller, "Liste_Iller");
            Olmali(() => liste.ItemsSource != null && liste.ItemsSource.Cast<object>().Any());
            // The row type is read by reflection through its Adi property; the row for İzmir is
            // the one tapped.
            SatiraDokun(liste, liste.ItemsSource.Cast<object>().First(x => (string)x.GetType().GetProperty("Adi").GetValue(x) == "İzmir"));
            // The pick is done when the form is back on top and EntryIl shows the city.
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == page && Alan<Entry>(page, "EntryIl").Text == "İzmir");
            // back from the city list, the pickers are not filled a second time
            Sakin();
            // The counts must be equal to the ones captured before; a second fill would raise
            // them.
            Assert.Equal(adet, (bolge.Items.Count, tip.Items.Count, grup.Items.Count, plasiyer.Items.Count));
            Yaz(page, "Entry_kodu", "120.01.099");
            Yaz(page, "Entry_adi", "Körfez Gıda");
            Yaz(page, "EntryVergiDaireNo", "1234567890");
            Yaz(page, "Entry_adres", "Kazımdirik Mah. 372. Sok. No:5");
            // The pickers are set by display text, and the save must store the codes behind them.
            bolge.SelectedItem = "Ege";
            grup.SelectedItem = "Toptancı";
            plasiyer.SelectedItem = "Mehmet Demir";
            Bas(page, "Btn_ileri");

            Assert.Equal("Kaydedildi!", Phone.WaitForAlert().Message);
            var c = f.Server.Tables.Read(() => f.Server.Tables.Cari("120.01.099"));
            // "Ege" must save as B02, not B04, whose name only contains it; the other pickers map
            // to G01 and P02, and the city to il code 35.
            Assert.Equal(("Körfez Gıda", "B02", "G01", "P02", "35", "1234567890"), (c.Adi, c.BolgeKodu, c.GrupKodu, c.TemsilciKodu, c.IlKodu, c.VergiNo));
            // The address typed in the form becomes the customer's single address.
            Assert.Equal("Kazımdirik Mah. 372. Sok. No:5", c.Adresler.Single().Metin);

            // the next customer, with the pickers left empty, takes none of those codes
            Yaz(page, "Entry_kodu", "120.01.100");
            // Only the code and name are typed for the second customer.
            Yaz(page, "Entry_adi", "Liman Gıda");
            Bas(page, "Btn_ileri");
            // Phone.Alerts still holds the first save's alert, so the test waits for two
            // "Kaydedildi!" messages.
            Olmali(() => Phone.Alerts.Count(a => a.Message == "Kaydedildi!") == 2);
            c = f.Server.Tables.Read(() => f.Server.Tables.Cari("120.01.100"));
            // The region, group and rep codes must all be null for the second customer.
            Assert.Equal(("Liman Gıda", null, null, null), (c.Adi, c.BolgeKodu, c.GrupKodu, c.TemsilciKodu));
        }

        [Fact]
        public void CustomerAnalysisShowsTheTotalsAndOpensItsDetailPages()
        {
            var md = GirisYap(f, "admin", "1234");
            // The analysis page's customer picker reads the phone's list, so the list is refreshed
            // first.
            CarileriGuncelle(md, f.Server.Tables.Cariler.Count);
            var page = SayfaAc<Cari.CariAnalizV2>(md, "MOBIL_CARI", "MOBIL_CARI_CariAnaliz");
            // nav is kept so the detail pages can be popped later.
            var nav = (NavigationPage)md.Detail;
            Bas(page, "Btn_TL"); // before a customer is chosen: nothing to show yet

            // On this page the customer picker is opened by BtnListele_CariAdi.
            CariSec(md, page, "BtnListele_CariAdi", "120.01.002");
            Func<string, string> etiket = ad => Alan<Label>(page, ad).Text;
            // The labels use Turkish number format, with dots for thousands and commas for
            // decimals; the message shows the actual texts on failure.
            Assert.True(Phone.WaitFor(() => (etiket("Bakiye"), etiket("Cek"), etiket("Diger")) == ("4.705,80", "3.000,00", "5.000,00")),
                etiket("Bakiye") + " " + etiket("Cek") + " " + etiket("Diger"));

            // Opens one detail page, requires that it shows at least one row, then pops it and
            // waits until the analysis page is back, so the next button is pressed on the right
            // page.
            void Detay<T>(string button, Func<T, int> satirlar) where T : Page
            {
                Bas(page, button);
                var detay = Acilan<T>(md);
                Assert.True(Phone.WaitFor(() => satirlar(detay) > 0), typeof(T).Name + " has no rows");
                nav.PopAsync().Wait();
                Olmali(() => nav.CurrentPage == page);
            }
            // A grid whose View is not created yet counts as 0 rows, so the condition fails
            // instead of throwing.
            int Kayit(Page p) => Alan<SfDataGrid>(p, "dataGrid").View?.Records.Count ?? 0;
            // Each of the six detail pages is checked in turn through its own button, and each
            // shows its rows in a grid named dataGrid.
            Detay<Ortak.FaturaDetay>("Btn_Detay_Bakiye", Kayit);
            Detay<Ortak.Aylar>("Btn_AyBazli_Bakiye", Kayit);
            Detay<Ortak.FaturaDetayCekSenet>("Btn_Detay_Cek", Kayit);
            Detay<Ortak.StokAnaliziMiktarsal>("Btn_Miktarsal", Kayit);
            Detay<Ortak.StokAnaliziFinansal>("Btn_Finansal", Kayit);
            Detay<Ortak.CariEkstresi>("Btn_CariEkstre", Kayit);
        }
    }
}
