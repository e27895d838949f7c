// The headless stand-in for the phone, written for DranoTor: what is on the screen. It follows
// the shown Application's page tree (MainPage, the modal stack, navigation stacks, flyout
// detail/master, carousel and tab children, Rg popups) and does what a phone's renderers do:
// each page in the tree becomes platform-enabled (so DisplayAlert reaches the phone), and the
// pages that come on screen get Appearing, those that leave it Disappearing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace DranoTor.Host
{
    static class Screen
    {
        // How often the whole tree is walked, as a safety net behind the events.
        const int WalkMilliseconds = 20;

        static readonly object Gate = new object();
        static readonly ConditionalWeakTable<Page, object> Hooked = new ConditionalWeakTable<Page, object>();
        static Application _app;
        static List<Page> _visible = new List<Page>();
        static bool _updating;
        static bool _again;
        static int _updater;
        static Timer _walker;
        static int _walkQueued;

        public static Application App
        {
            get { lock (Gate) return _app; }
        }

        /// <summary>The pages on screen (per the last update), outermost first.</summary>
        public static IReadOnlyList<Page> Visible
        {
            get { lock (Gate) return _visible.ToArray(); }
        }

        /// <summary>Starts following the app; false if it was already the one shown.</summary>
        public static bool Attach(Application app)
        {
            Application previous;
            lock (Gate)
            {
                previous = _app;
                if (previous == app)
                    return false;
                _app = app;
                // The previous app's screen is gone; its pages get no Disappearing.
                _visible = new List<Page>();
                if (_walker == null)
                    _walker = new Timer(_ =>
                    {
                        // The walk runs on the main thread, as the app's navigation does; one at a time in its queue.
                        if (Interlocked.Exchange(ref _walkQueued, 1) == 0)
                            MainThread.Context.Post(__ => { _walkQueued = 0; Walk(); }, null);
                    }, null, WalkMilliseconds, WalkMilliseconds);
            }
            if (previous != null)
            {
                previous.ModalPushed -= OnModalChanged;
                previous.ModalPopped -= OnModalChanged;
                previous.PropertyChanged -= OnAppPropertyChanged;
                previous.DescendantAdded -= OnDescendantAdded;
                // Popups are global: take the previous app's off the screen.
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(false);
            }
            app.ModalPushed += OnModalChanged;
            app.ModalPopped += OnModalChanged;
            app.PropertyChanged += OnAppPropertyChanged;
            app.DescendantAdded += OnDescendantAdded;
            Update();
            return true;
        }

        static void Walk()
        {
            try
            {
                Update(wait: false);
            }
            catch (Exception ex)
            {
                Phone.RecordError("screen update", ex);
            }
        }

        static void OnModalChanged(object sender, EventArgs e) => Update();

        static void OnAppPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                Update();
        }

        static void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is Page)
                Update();
        }

        static void OnPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentPage":
                case "Detail":
                case "Flyout":
                case "Master":
                case "IsPresented":
                    Update();
                    break;
            }
        }

        static void OnNavigated(object sender, NavigationEventArgs e) => Update();

        static void OnPagesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => Update();

        /// <summary>
        /// Brings the screen up to date with the page tree. Called from the tree's events on the
        /// app's thread (so a push is on screen, its OnAppearing called, when the push returns) and
        /// from the walker. One update runs at a time: a call during an update on the same thread
        /// (app code run by the update pushed a page) makes that update run once more; a call from
        /// another thread also waits for it, at most <see cref="WaitMilliseconds"/>, unless it is the walker.
        /// </summary>
        public static void Update() => Update(wait: true);

        const int WaitMilliseconds = 5000;

        static void Update(bool wait)
        {
            var me = Environment.CurrentManagedThreadId;
            lock (Gate)
            {
                if (_updating)
                {
                    _again = true;
                    if (!wait || _updater == me)
                        return;
                    var deadline = DateTime.UtcNow.AddMilliseconds(WaitMilliseconds);
                    while (_updating)
                    {
                        var left = deadline - DateTime.UtcNow;
                        if (left <= TimeSpan.Zero || !Monitor.Wait(Gate, left))
                            break;
                    }
                    return;
                }
                _updating = true;
                _updater = me;
            }
            try
            {
                while (true)
                {
                    lock (Gate)
                        _again = false;
                    UpdateOnce();
                    lock (Gate)
                    {
                        // Checked and cleared together: a caller that set _again gets one more pass.
                        if (!_again)
                        {
                            _updating = false;
                            Monitor.PulseAll(Gate);
                            return;
                        }
                    }
                }
            }
            finally
            {
                lock (Gate)
                {
                    if (_updating && _updater == me)
                    {
                        _updating = false;
                        Monitor.PulseAll(Gate);
                    }
                }
            }
        }

        static void UpdateOnce()
        {
            Application app;
            List<Page> before;
            lock (Gate)
            {
                app = _app;
                before = _visible;
            }
            if (app == null)
                return;

            var tree = new List<Page>();
            var visible = new List<Page>();
            try
            {
                CollectTree(app, tree);
                CollectVisible(app, visible);
            }
            catch (InvalidOperationException)
            {
                // A collection changed under the walk (the app runs on other threads): next time.
                return;
            }
            catch (ArgumentException)
            {
                return;
            }

            foreach (var page in tree)
                Hook(page);
            foreach (var page in visible)
                Hook(page);

            var gone = before.Where(p => !visible.Contains(p)).Reverse().ToList();
            var come = visible.Where(p => !before.Contains(p)).ToList();
            lock (Gate)
            {
                if (_app != app)
                    return;
                _visible = visible;
            }

            foreach (var page in gone)
                Call(page, p => p.SendDisappearing(), "OnDisappearing");
            foreach (var page in come)
                Phone.RecordShown(page);
            // A page whose renderer exists is platform-enabled: its queued DisplayAlert calls go out now.
            foreach (var page in tree.Concat(visible))
                Enable(page);
            // Outermost first; Xamarin.Forms guards against a second Appearing of the same showing
            // (a container passes Appearing on to its current page itself).
            foreach (var page in come)
                Call(page, p => p.SendAppearing(), "OnAppearing");
        }

        static void Enable(Page page)
        {
            if (page.IsPlatformEnabled)
                return;
            try
            {
                page.IsPlatformEnabled = true;
            }
            catch (Exception ex)
            {
                Phone.RecordError(page.GetType().FullName + " (platform enabled)", ex);
            }
        }

        static void Call(Page page, Action<Page> action, string what)
        {
            try
            {
                action(page);
            }
            catch (Exception ex)
            {
                // On a phone this would end the app; here it is recorded in Phone.Errors.
                Phone.RecordError(page.GetType().FullName + "." + what, ex);
            }
        }

        /// <summary>Every page the app holds: MainPage, modal pages and popups, with all pages under them.</summary>
        static void CollectTree(Application app, List<Page> pages)
        {
            AddTree(app.MainPage, pages);
            foreach (var modal in app.NavigationProxy.ModalStack.ToArray())
                AddTree(modal, pages);
            foreach (var popup in PopupNavigation.Instance.PopupStack)
                AddTree(popup, pages);
        }

        static void AddTree(Page page, List<Page> pages)
        {
            if (page == null || pages.Contains(page))
                return;
            pages.Add(page);
            // Navigation stacks, flyout master/detail and multi-page children are logical children.
            foreach (var child in ((IElementController)page).LogicalChildren.ToArray())
            {
                if (child is Page childPage)
                    AddTree(childPage, pages);
            }
        }

        /// <summary>The pages on screen: the top modal page (else MainPage) down its current pages, then the popups.</summary>
        static void CollectVisible(Application app, List<Page> pages)
        {
            var modals = app.NavigationProxy.ModalStack.ToArray();
            AddVisible(modals.Length > 0 ? modals[modals.Length - 1] : app.MainPage, pages);
            // Popups lie over the page: it stays on screen.
            foreach (var popup in PopupNavigation.Instance.PopupStack)
                AddVisible(popup, pages);
        }

        static void AddVisible(Page page, List<Page> pages)
        {
            if (page == null || pages.Contains(page))
                return;
            pages.Add(page);
            switch (page)
            {
                case FlyoutPage flyout: // MasterDetailPage too
                    AddVisible(flyout.Detail, pages);
                    if (flyout.IsPresented)
                        AddVisible(flyout.Flyout, pages);
                    break;
                case IPageContainer<Page> container: // NavigationPage, TabbedPage, CarouselPage (the interface is covariant)
                    AddVisible(container.CurrentPage, pages);
                    break;
            }
        }

        /// <summary>Follows the page's own navigation (once per page).</summary>
        static void Hook(Page page)
        {
            lock (Hooked)
            {
                if (Hooked.TryGetValue(page, out _))
                    return;
                Hooked.Add(page, null);
            }
            page.PropertyChanged += OnPagePropertyChanged;
            switch (page)
            {
                case NavigationPage navigation:
                    navigation.Pushed += OnNavigated;
                    navigation.Popped += OnNavigated;
                    navigation.PoppedToRoot += OnNavigated;
                    break;
                case MultiPage<Page> tabs:
                    tabs.PagesChanged += OnPagesChanged;
                    break;
                case MultiPage<ContentPage> carousel:
                    carousel.PagesChanged += OnPagesChanged;
                    break;
            }
        }
    }
}
