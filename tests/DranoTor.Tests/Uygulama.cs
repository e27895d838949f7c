using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DranoTor.Host;
using DranoTor.MasterPage;
using EkoServer;
using Xamarin.Forms;
using Xunit;

namespace DranoTor.Tests
{
    /// <summary>An EkoServer with fresh seed data for each test class, and the headless phone.</summary>
    public sealed class UygulamaFixture : IAsyncLifetime
    {
        public Server Server { get; private set; }

        public async Task InitializeAsync()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "dranotor-" + Guid.NewGuid()));
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify));
            Server = await Server.StartAsync(0);
            Phone.Start();
        }

        public async Task DisposeAsync()
        {
            // Pages may still have a request on its way (their handlers are async void): let it finish.
            Phone.WaitForIdle();
            await Server.DisposeAsync();
        }
    }

    [CollectionDefinition("Uygulama", DisableParallelization = true)]
    public class UygulamaCollection { }

    /// <summary>What a user does on the screen: typing, pressing, tapping.</summary>
    public static class Kullanici
    {
        /// <summary>A control of a page: by its x:Name (XAML pages) or by its field name (pages laid out in code).</summary>
        public static T Alan<T>(Page page, string ad) where T : class =>
            page.FindByName<T>(ad) ?? page.GetType().GetField(ad, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(page) as T;

        /// <summary>The user acts once the screen has settled: the app has finished what it started.</summary>
        public static void Sakin() => Assert.True(Phone.WaitForIdle(), "the app is still busy");

        /// <summary>Waits until the condition holds; a failure names the condition waited for.</summary>
        public static void Olmali(Func<bool> kosul, TimeSpan? sure = null, [CallerArgumentExpression(nameof(kosul))] string ne = null) =>
            Assert.True(Phone.WaitFor(kosul, sure), "waited for " + ne);

        public static void Yaz(Page page, string entry, string text)
        {
            Sakin();
            Alan<Entry>(page, entry).Text = text;
        }

        public static void Bas(Page page, string button)
        {
            Sakin();
            ((IButtonController)Alan<Button>(page, button)).SendClicked();
        }

        public static void Dokun(View view)
        {
            Sakin();
            ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);
        }

        /// <summary>Starts the app and logs in through MainPage; returns MasterDetail once its first page has its tiles and the side menu its items.</summary>
        public static MasterDetail GirisYap(UygulamaFixture f, string user, string sifre)
        {
            Phone.Reset();
            var app = new App();
            Phone.Show(app);
            var login = (MainPage)app.MainPage;
            Yaz(login, "EntryIP", "127.0.0.1");
            Yaz(login, "EntryPort", f.Server.Port.ToString());
            Yaz(login, "EntryKullaniciAdi", user);
            Yaz(login, "EntrySifre", sifre);
            Bas(login, "BtnGiris");
            var md = Phone.WaitForPage<MasterDetail>();
            Assert.NotNull(md);
            var yan = md.FindByName<ListView>("ListMenu");
            Olmali(() => md.FindByName<Label>("EntryKullaniciAdi").Text.StartsWith("Kul.Adı") && Eko(md).FindByName<Image>("Name_1").ClassId != ""
                && ((IEnumerable<Modull.Menu>)yan.ItemsSource).Any(m => m.Icon == "MOBIL_VERIGUNCELLE"));
            return md;
        }

        public static CarouselPage Carousel(MasterDetail md) => (CarouselPage)((NavigationPage)md.Detail).RootPage;

        public static PaketlerMenu.Eko Eko(MasterDetail md) => (PaketlerMenu.Eko)Carousel(md).Children[0];

        /// <summary>The tile (Name_1..) of a menu page that shows the given page key.</summary>
        public static Image Tile(Page menu, string key) =>
            Enumerable.Range(1, 20).Select(i => menu.FindByName<Image>("Name_" + i)).FirstOrDefault(t => t != null && t.ClassId == key);

        /// <summary>Opens a page as its menu does: taps the module's tile on Eko/Eko1, then the page's tile in the module menu.</summary>
        public static T SayfaAc<T>(MasterDetail md, string modul, string sayfa) where T : Page
        {
            var nav = (NavigationPage)md.Detail;
            nav.PopToRootAsync(false).Wait();
            var carousel = Carousel(md);
            Dokun(Yerlesik(carousel, modul));
            Olmali(() => nav.CurrentPage != carousel);
            Dokun(Yerlesik(nav.CurrentPage, sayfa));
            return Acilan<T>(md);
        }

        /// <summary>
        /// The tile of a module on the carousel's pages, once the page has settled: a page refills its
        /// tiles each time it appears. On a carousel, swipes to the page that holds the tile, trying each page.
        /// </summary>
        static Image Yerlesik(Page menu, string modul)
        {
            var carousel = menu as CarouselPage;
            var pages = carousel != null ? carousel.Children.Cast<Page>().ToList() : new List<Page> { menu };
            for (int i = 0; i <= 2 * pages.Count; i++)
            {
                Sakin();
                var page = pages.FirstOrDefault(p => Tile(p, modul) != null);
                if (page != null && (carousel == null || carousel.CurrentPage == page))
                    return Tile(page, modul);
                if (carousel == null)
                    break;
                carousel.CurrentPage = (ContentPage)(page ?? carousel.Children[(carousel.Children.IndexOf(carousel.CurrentPage) + 1) % carousel.Children.Count]);
            }
            throw new Xunit.Sdk.XunitException(modul + " has no tile");
        }

        /// <summary>SayfaAc for a page type that a theory's row names.</summary>
        public static Page SayfaAc(MasterDetail md, string modul, string sayfa, Type tip) =>
            (Page)typeof(Kullanici).GetMethods().Single(m => m.Name == nameof(SayfaAc) && m.IsGenericMethodDefinition)
                .MakeGenericMethod(tip).Invoke(null, new object[] { md, modul, sayfa });

        /// <summary>Opens a page from the side menu's list, once the menu has settled.</summary>
        public static T YanMenudenAc<T>(MasterDetail md, string key) where T : Page
        {
            var list = md.FindByName<ListView>("ListMenu");
            Func<List<Modull.Menu>> items = () => ((IEnumerable<Modull.Menu>)list.ItemsSource)?.ToList() ?? new List<Modull.Menu>();
            Olmali(() => items().Any(m => m.Icon == key));
            Sakin();
            list.NotifyRowTapped(items().FindIndex(m => m.Icon == key), null);
            return Acilan<T>(md);
        }

        /// <summary>Taps a row of a Xamarin.Forms ListView, at once: the row is one of the list as it is now.</summary>
        public static void SatiraDokun(ListView list, object item) =>
            list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().IndexOf(item), null);

        /// <summary>Scans a barcode the server does not know (it answers null), types a quantity and presses Ekle: the page must say so.</summary>
        public static void BilinmeyenBarkodlaEkle(Page page, string barkodKutusu)
        {
            Yaz(page, barkodKutusu, "8690000000000");
            ((IEntryController)Alan<Entry>(page, barkodKutusu)).SendCompleted();
            Sakin();
            Yaz(page, "Entry_Miktar", "2");
            Bas(page, "Btn_Ekle");
            Phone.WaitForAlert(a => a.Message == "Lütfen Stok Seçiniz");
        }

        /// <summary>Gives a stock, on the server, a Code 39 barcode (one with a "+" in it) and returns it.</summary>
        public static string Code39Barkod(UygulamaFixture f, string stok) => f.Server.Tables.Write(() =>
        {
            var s = f.Server.Tables.Stok(stok);
            if (!s.Barkodlar.Any(b => b.Kodu == stok + "+39")) s.Barkodlar.Add(new EkoServer.Rows.Barkod { Kodu = stok + "+39" });
            return stok + "+39";
        });

        /// <summary>Picks a lot from the lot list (its search box starts with the entry's "-") and waits to be back on the page.</summary>
        public static void LotSec(MasterDetail md, Page page, string partiKodu)
        {
            Bas(page, "BtnListele_Parti");
            var partiler = Acilan<Ortak.Partiler>(md);
            Alan<SearchBar>(partiler, "filterText").Text = "";
            var lotlar = partiler.FindByName<Syncfusion.SfDataGrid.XForms.SfDataGrid>("dataGrid");
            object lot = null;
            Olmali(() => (lot = lotlar.View?.Records.Cast<Modull.PartiMiktar>().FirstOrDefault(x => x.PartiKodu == partiKodu)) != null);
            Sakin(); // the search box's filter settles, as in the consumption test's lot pick
            lotlar.TapRow(lot);
            Olmali(() => ((NavigationPage)md.Detail).CurrentPage == page && Alan<Entry>(page, "EntryParti").Text == partiKodu + "-1");
        }

        public static T Acilan<T>(MasterDetail md) where T : Page
        {
            var nav = (NavigationPage)md.Detail;
            Assert.True(Phone.WaitFor(() => nav.CurrentPage is T), "expected " + typeof(T).Name + ", shown " + nav.CurrentPage.GetType().Name);
            Sakin();
            return (T)nav.CurrentPage;
        }
    }
}
