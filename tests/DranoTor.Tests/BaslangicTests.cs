/*
 * Tests that drive the app as a user would, through the Kullanici helpers, against the fixture's
 * local EkoServer: login with right and wrong passwords, logout, the module tiles on the carousel
 * pages, each module's menu, and the side menu's quick access. Each test starts a fresh App,
 * either through GirisYap or through Phone.Reset and Show. The "Uygulama" collection runs these
 * tests one at a time. The server's tables live for the whole class, so a test that changes them
 * puts them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DranoTor.Host;
using DranoTor.MasterPage;
using DranoTor.Modull;
using Xamarin.Forms;
using Xunit;
using static DranoTor.Tests.Kullanici;

namespace DranoTor.Tests
{
    /// <summary>The start: login, the module tiles, the module menus and the side menu's quick access.</summary>
    [Collection("Uygulama")]
    public class BaslangicTests : IClassFixture<UygulamaFixture>
    {
        /// <summary>
        /// One fixture serves every test of this class, so all of them see the same server and its
        /// rows.
        /// </summary>
        readonly UygulamaFixture f;
        public BaslangicTests(UygulamaFixture fixture) => f = fixture;

        /// <summary>
        /// A tile's ClassId holds the module key it opens, and an empty string means an unused
        /// slot; each of Name_1 to Name_9 must exist on the page, or the read throws.
        /// </summary>
        static string[] Tiles(Page page) =>
            Enumerable.Range(1, 9).Select(i => page.FindByName<Image>("Name_" + i).ClassId).ToArray();

        [Fact]
        public void LoginLandsOnMasterDetailWithTheUsersModules()
        {
            var md = GirisYap(f, "plasiyer", "1111");

            // The MasterDetail is pushed modally over the login page, so it must be the first
            // modal page.
            Assert.Same(md, Application.Current.MainPage.Navigation.ModalStack.First());
            var moduller = new[] { "MOBIL_PLASIYER", "MOBIL_PATRON", "MOBIL_URETIM", "MOBIL_CARI", "MOBIL_FINANS", "MOBIL_STOK", "", "", "" };
            // The tiles fill after the login settles, so the test waits. The plasiyer has six
            // modules, in this order, followed by three empty slots. On failure, the message lists
            // the tiles that were seen.
            Assert.True(Phone.WaitFor(() => Tiles(Eko(md)).SequenceEqual(moduller)), string.Join(",", Tiles(Eko(md))));
            // Login stores exactly one settings row, with the host and port encrypted; decrypting
            // them must give back what was typed.
            var ayar = App.Database.VerileriGetirAsync().Result.Single();
            Assert.Equal("127.0.0.1", Sifrele.DBTdecrypt(ayar.VeriTabaniYolu));
            Assert.Equal(f.Server.Port.ToString(), Sifrele.DBTdecrypt(ayar.Port));
            Assert.Equal("plasiyer", ayar.login_kul_adi);
            Assert.Equal(f.Server.Tables.Users.Single(u => u.User_name == "plasiyer").OnlineKod, ayar.OnlineKod);

            // All six of the plasiyer's modules fit on the first page, so after a swipe to the
            // second page its first tile is empty.
            var eko1 = Carousel(md).Children[1];
            Carousel(md).CurrentPage = eko1;
            Olmali(() => eko1.FindByName<Image>("Name_1").ClassId == "");
        }

        [Fact]
        public void LogoutShowsTheLoginAgain()
        {
            // The admin account is used here. The first toolbar item of the second carousel page
            // logs out.
            var md = GirisYap(f, "admin", "1234");
            var eko1 = Carousel(md).Children[1];

            ((IMenuItemController)eko1.ToolbarItems[0]).Activate();

            // Logout counts as done when no modal page is left and the phone shows the login page
            // again.
            Olmali(() => Application.Current.MainPage.Navigation.ModalStack.Count == 0 && Phone.CurrentPage is MainPage);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            // There is no GirisYap here, because it would wait for a MasterDetail that a refused
            // login never shows.
            Phone.Reset();
            var app = new App();
            Phone.Show(app);
            var login = (MainPage)app.MainPage;
            Yaz(login, "EntryIP", "127.0.0.1");
            Yaz(login, "EntryPort", f.Server.Port.ToString());
            Yaz(login, "EntryKullaniciAdi", "admin");
            Yaz(login, "EntrySifre", "yanlis");
            Bas(login, "BtnGiris");

            var alert = Phone.WaitForAlert();
            Assert.Equal("Kullanıcı adı veya şifre hatalı!", alert.Message);
            // The modal stack is empty, which means no MasterDetail was opened.
            Assert.Empty(app.MainPage.Navigation.ModalStack);
        }

        [Fact]
        public void EachModuleTileOpensItsMenu()
        {
            var md = GirisYap(f, "admin", "1234");
            var beklenen = new Dictionary<string, Func<Page, bool>>
            {
                ["MOBIL_PLASIYER"] = p => p is CarouselPage c && c.Children[0] is Plasiyer.PlasiyerMenu,
                ["MOBIL_PATRON"] = p => p is CarouselPage c && c.Children[0] is Patron.PatronMenu,
                ["MOBIL_URETIM"] = p => p is Uretim.UretimMenu,
                ["MOBIL_CARI"] = p => p is Cari.CariMenu,
                ["MOBIL_DEPO"] = p => p is UretimDepo.UretimDepoMenu,
                ["MOBIL_FINANS"] = p => p is Finans.FinansMenu,
                ["MOBIL_RAPOR"] = p => p is CarouselPage c && c.Children[0] is Rapor.RaporMenu,
                ["MOBIL_SATINALMA"] = p => p is SatinAlma.SatinAlmaMenu,
                ["MOBIL_SATIS"] = p => p is Satis.SatisMenu,
                ["MOBIL_SIPARISDURUMU"] = p => p is SiparisDurumu.SiparisMenu,
                ["MOBIL_TEKLIFDURUMU"] = p => p is TeklifDurumu.TeklifMenu,
                ["MOBIL_STOK"] = p => p is Stok.StokMenu,
                ["MOBIL_TEKSTIL"] = p => p is Tekstil.TektstilMenu,
            };
            var nav = (NavigationPage)md.Detail;
            var eko1 = Carousel(md).Children[1];
            Carousel(md).CurrentPage = eko1;
            // The admin has thirteen modules: nine on the first page and four on the second. The
            // test waits until both pages have filled in.
            Olmali(() => Tiles(eko1).Count(k => k != "") == 4 && Tiles(Eko(md)).Count(k => k != "") == 9);

            // acilan keeps a module that shows on both pages from being opened twice. Each tap
            // pushes the menu, and PopAsync returns to the carousel before the next tap.
            var acilan = new List<string>();
            foreach (var page in new[] { Eko(md), eko1 })
                foreach (var modul in Tiles(page).Where(k => k != "" && !acilan.Contains(k)).Distinct().ToList())
                {
                    Image tile = null;
                    // Tiles refill when a page appears, so the test waits until this key's tile is
                    // present.
                    Olmali(() => (tile = Tile(page, modul)) != null);
                    Dokun(tile);
                    Assert.True(Phone.WaitFor(() => beklenen[modul](nav.CurrentPage)), modul + " opened " + nav.CurrentPage);
                    acilan.Add(modul);
                    nav.PopAsync().Wait();
                }
            // Sorting both lists makes the check about the set: every expected module opened, and
            // no other.
            Assert.Equal(beklenen.Keys.OrderBy(k => k), acilan.OrderBy(k => k));
        }

        [Fact]
        public void QuickAccessStarAddsThePageToTheSideMenuAndRemovesIt()
        {
            var md = GirisYap(f, "admin", "1234");
            var tahsilat = SayfaAc<Finans.Tahsilat>(md, "MOBIL_FINANS", "MOBIL_FINANS_Tahsilat");
            var star = tahsilat.FindByName<Image>("HizliErisim");
            var list = md.FindByName<ListView>("ListMenu");
            // The page counts as in the side menu when some item's Icon equals its page key.
            Func<bool> listede = () => ((IEnumerable<Modull.Menu>)list.ItemsSource).Any(m => m.Icon == "MOBIL_FINANS_Tahsilat");

            Dokun(star);
            Olmali(() => star.ClassId == "DOLU" && listede());
            // The star also saves the key in the user's row on the server.
            Assert.Contains("MOBIL_FINANS_Tahsilat", f.Server.Tables.Users.Single(u => u.User_name == "admin").HizliErisimListesi);

            // A second tap empties the star and removes the entry. This leaves the server row as
            // it was for the other tests.
            Dokun(star);
            Olmali(() => star.ClassId == "BOS" && !listede());
        }

        [Fact]
        public void SideMenuItemOpensItsPage()
        {
            var md = GirisYap(f, "admin", "1234");

            // YanMenudenAc waits for the item, taps its row and fails unless an Odeme page is
            // shown.
            YanMenudenAc<Finans.Odeme>(md, "MOBIL_FINANS_Odeme");
        }
    }
}
