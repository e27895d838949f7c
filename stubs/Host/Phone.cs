// The headless stand-in for the phone, written for DranoTor: the entry point that the example
// program and the tests call. It sets up the platform, shows an Application, answers and records
// alerts and action sheets, and lets a test set the device state (network, location, orientation).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Essentials = Xamarin.Essentials;

namespace DranoTor.Host
{
    /// <summary>One alert, action sheet or prompt that a page showed, and how the phone answered it.</summary>
    public sealed class AlertRecord
    {
        internal AlertRecord(string kind, Page page, string title, string message, string accept, string cancel,
            string destruction, IReadOnlyList<string> buttons)
        {
            Kind = kind;
            Page = page?.GetType().FullName;
            Title = title;
            Message = message;
            Accept = accept;
            Cancel = cancel;
            Destruction = destruction;
            Buttons = buttons ?? Array.Empty<string>();
        }

        /// <summary>"Alert" (DisplayAlert), "ActionSheet" (DisplayActionSheet) or "Prompt" (DisplayPromptAsync).</summary>
        public string Kind { get; }

        /// <summary>Full type name of the page that asked.</summary>
        public string Page { get; }

        public string Title { get; }
        public string Message { get; }
        public string Accept { get; }
        public string Cancel { get; }

        /// <summary>Action sheets only: the destructive button, if any.</summary>
        public string Destruction { get; }

        /// <summary>Action sheets only: the other buttons, in order.</summary>
        public IReadOnlyList<string> Buttons { get; }

        /// <summary>The text of the button chosen (an action sheet's choice; a prompt's typed text, null if cancelled).</summary>
        public string Answer { get; internal set; }

        /// <summary>Alerts: true when the accept button was chosen. Prompts: true when OK was chosen.</summary>
        public bool Accepted { get; internal set; }

        public override string ToString()
        {
            switch (Kind)
            {
                case "ActionSheet":
                    return $"action sheet: {Title} | [{string.Join(", ", Buttons)}] -> {Answer}";
                case "Prompt":
                    return $"prompt: {Title} | {Message} -> {Answer}";
                default:
                    return $"alert: {Title} | {Message}";
            }
        }
    }

    /// <summary>
    /// The phone. Call <see cref="Start"/> before creating the Application (Xamarin.Forms needs the
    /// platform first), then <see cref="Show"/> with it.
    /// </summary>
    public static class Phone
    {
        static readonly object Gate = new object();
        // MessagingCenter holds subscribers weakly: this one lives as long as the process.
        static readonly object Subscriber = new object();
        static bool _started;
        static TextWriter _output;

        static readonly List<string> Shown = new List<string>();
        static readonly List<AlertRecord> AlertList = new List<AlertRecord>();
        static readonly List<string> ErrorList = new List<string>();
        static readonly List<string> UriList = new List<string>();
        static readonly Queue<bool> AlertAnswers = new Queue<bool>();
        static readonly Queue<string> SheetAnswers = new Queue<string>();
        static readonly Queue<string> PromptAnswers = new Queue<string>();

        /// <summary>Where the phone prints what it shows (default: the console; TextWriter.Null silences it).</summary>
        public static TextWriter Output
        {
            get => _output ?? Console.Out;
            set => _output = value;
        }

        /// <summary>
        /// Sets up the headless platform: Device.PlatformServices, Device.Info (a portrait phone),
        /// Device.Idiom = Phone, the system resources, and the answering of alerts. Idempotent.
        /// </summary>
        public static void Start()
        {
            lock (Gate)
            {
                if (_started)
                    return;

                Device.PlatformServices = new HeadlessPlatformServices();
                Device.Info = new HeadlessDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                // The phone's region is Turkey: the app reads dates as dd.MM.yyyy.
                var turkce = new System.Globalization.CultureInfo("tr-TR");
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = turkce;
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = turkce;
                System.Globalization.CultureInfo.CurrentCulture = turkce;
                System.Globalization.CultureInfo.CurrentUICulture = turkce;
                DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();

                MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, OnAlert);
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, OnActionSheet);
                MessagingCenter.Subscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName, OnPrompt);

                PopupNavigation.Instance.Pushed += (s, e) => Screen.Update();
                PopupNavigation.Instance.Popped += (s, e) => Screen.Update();

                RegisterDeviceServices();
                _started = true;
            }
        }

        /// <summary>
        /// The app's own device services, which a phone project would register: ISave saves the
        /// app's PDFs under the local data folder, IQrScanningService returns the codes held up
        /// with <see cref="Scan"/>.
        /// </summary>
        static void RegisterDeviceServices()
        {
            Register<DranoTor.ISave>(new FileSaver());
            Register<DranoTor.QRServis.IQrScanningService>(new Scanner());
        }

        /// <summary>Files the app saved through ISave, full paths in order.</summary>
        public static IReadOnlyList<string> SavedFiles
        {
            get { lock (FileSaver.Saved) return FileSaver.Saved.ToArray(); }
        }

        /// <summary>Holds a code up to the camera for the app's next scan.</summary>
        public static void Scan(string code) => Scanner.Codes.Enqueue(code);

        /// <summary>Registers a device service for DependencyService.Get&lt;TService&gt;() (one instance for all callers).</summary>
        public static void Register<TService>(TService implementation) where TService : class
        {
            DependencyService.RegisterSingleton(implementation);
        }

        /// <summary>
        /// Shows the app as a phone would: from now on every page it shows (MainPage, modal and
        /// navigation pushes, flyout detail, carousel/tab pages, popups) is platform-enabled, gets
        /// Appearing/Disappearing, and is recorded in <see cref="ShownPages"/>. Calls the app's OnStart.
        /// A later call with another Application replaces the first (the popup stack is emptied).
        /// The calling thread acts for the main thread from now on: what the app started there goes
        /// on on the main thread, which runs while this thread waits in <see cref="WaitFor"/>.
        /// </summary>
        public static void Show(Application app)
        {
            if (app == null)
                throw new ArgumentNullException(nameof(app));
            Start();
            SynchronizationContext.SetSynchronizationContext(MainThread.Context);
            if (Screen.Attach(app))
            {
                try
                {
                    app.SendStart();
                }
                catch (Exception ex)
                {
                    RecordError("Application.OnStart", ex);
                }
            }
        }

        /// <summary>The application shown, or null.</summary>
        public static Application App => Screen.App;

        /// <summary>Full type names of the pages shown, in order (a page that shows again is listed again).</summary>
        public static IReadOnlyList<string> ShownPages
        {
            get { lock (Gate) return Shown.ToArray(); }
        }

        /// <summary>The pages on screen now, outermost first; the last is the one on top.</summary>
        public static IReadOnlyList<Page> VisiblePages => Screen.Visible;

        /// <summary>The page on top (a popup, else the innermost page of the top modal page or of MainPage).</summary>
        public static Page CurrentPage
        {
            get
            {
                var visible = Screen.Visible;
                return visible.Count == 0 ? null : visible[visible.Count - 1];
            }
        }

        /// <summary>The alerts, action sheets and prompts shown, in order.</summary>
        public static IReadOnlyList<AlertRecord> Alerts
        {
            get { lock (Gate) return AlertList.ToArray(); }
        }

        /// <summary>Exceptions thrown by the app's code that the phone called (OnAppearing, timers...).</summary>
        public static IReadOnlyList<string> Errors
        {
            get { lock (Gate) return ErrorList.ToArray(); }
        }

        /// <summary>Addresses the app asked the phone to open (Device.OpenUri / Launcher).</summary>
        public static IReadOnlyList<string> OpenedUris
        {
            get { lock (Gate) return UriList.ToArray(); }
        }

        /// <summary>Queues the answer for the next two-button DisplayAlert (without one: accept).</summary>
        public static void Answer(bool accept)
        {
            lock (Gate)
                AlertAnswers.Enqueue(accept);
        }

        /// <summary>Queues the choice for the next DisplayActionSheet (without one: its first button).</summary>
        public static void Answer(string choice)
        {
            lock (Gate)
                SheetAnswers.Enqueue(choice);
        }

        /// <summary>Queues the text typed into the next DisplayPromptAsync; null cancels it (without one: its initial value, accepted).</summary>
        public static void AnswerPrompt(string text)
        {
            lock (Gate)
                PromptAnswers.Enqueue(text);
        }

        /// <summary>
        /// Between tests: lets the app finish what it started (<see cref="WaitForIdle"/>), then forgets
        /// the shown pages, alerts, errors, opened addresses, queued answers and
        /// the Acr.UserDialogs records, and puts the device back to its defaults (connected, no known
        /// location, portrait, empty SecureStorage and Preferences). The app and its pages stay.
        /// </summary>
        public static void Reset()
        {
            WaitForIdle();
            lock (Gate)
            {
                Shown.Clear();
                AlertList.Clear();
                ErrorList.Clear();
                UriList.Clear();
                AlertAnswers.Clear();
                SheetAnswers.Clear();
                PromptAnswers.Clear();
            }
            lock (FileSaver.Saved) FileSaver.Saved.Clear();
            while (Scanner.Codes.TryDequeue(out _)) { }
            (UserDialogs.Instance as RecordingUserDialogs)?.Clear();
            IsConnected = true;
            ClearLocation();
            Essentials.Geolocation.LastKnownLocationError = null;
            Landscape = false;
            Essentials.SecureStorage.RemoveAll();
            Essentials.Preferences.Clear();
        }

        /// <summary>Network: sets Plugin.Connectivity's IsConnected and Xamarin.Essentials' NetworkAccess together (default: connected).</summary>
        public static bool IsConnected
        {
            get => CrossConnectivity.Current.IsConnected;
            set
            {
                CrossConnectivity.SetIsConnected(value);
                Essentials.Connectivity.NetworkAccess = value ? Essentials.NetworkAccess.Internet : Essentials.NetworkAccess.None;
            }
        }

        /// <summary>The location Geolocation.GetLastKnownLocationAsync answers.</summary>
        public static void SetLocation(double latitude, double longitude)
        {
            Essentials.Geolocation.LastKnownLocation = new Essentials.Location(latitude, longitude);
        }

        /// <summary>No known location: Geolocation.GetLastKnownLocationAsync answers null (the default).</summary>
        public static void ClearLocation()
        {
            Essentials.Geolocation.LastKnownLocation = null;
        }

        /// <summary>Turns the phone: sets DeviceDisplay.MainDisplayInfo and Device.Info together (default: portrait).</summary>
        public static bool Landscape
        {
            get => Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Essentials.DisplayOrientation.Landscape;
            set
            {
                Essentials.DeviceDisplay.MainDisplayInfo = new Essentials.DisplayInfo(
                    value ? Essentials.DisplayOrientation.Landscape : Essentials.DisplayOrientation.Portrait);
                if (Device.Info != null)
                    Device.Info.CurrentOrientation = value ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
            }
        }

        /// <summary>
        /// Waits until the condition holds; false if it did not within the timeout (default 10 s).
        /// Meanwhile the main thread runs what the app queued for it; the condition is checked between two pieces of it.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, TimeSpan? timeout = null)
        {
            var deadline = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(10));
            while (true)
            {
                MainThread.Context.RunQueued();
                if (condition())
                    return true;
                if (DateTime.UtcNow >= deadline)
                    return false;
                MainThread.Context.WaitForWork(10);
            }
        }

        /// <summary>
        /// Waits until the app has nothing left to do, as a user waits for the screen to settle: the
        /// main thread's queue is empty and every handler it started has finished; false if not within the timeout.
        /// </summary>
        public static bool WaitForIdle(TimeSpan? timeout = null) => WaitFor(() => MainThread.Context.Idle, timeout);

        /// <summary>Waits until a page of type T is on screen and returns it (the topmost such); throws TimeoutException.</summary>
        public static T WaitForPage<T>(TimeSpan? timeout = null) where T : Page
        {
            T found = null;
            if (!WaitFor(() => (found = Screen.Visible.OfType<T>().LastOrDefault()) != null, timeout))
                throw new TimeoutException($"No {typeof(T).FullName} was shown. On screen: {string.Join(", ", Screen.Visible.Select(p => p.GetType().FullName))}");
            return found;
        }

        /// <summary>Waits until an alert (of any kind) matching the condition was recorded and returns the first; throws TimeoutException.</summary>
        public static AlertRecord WaitForAlert(Func<AlertRecord, bool> match = null, TimeSpan? timeout = null)
        {
            AlertRecord found = null;
            if (!WaitFor(() => (found = Alerts.FirstOrDefault(a => match == null || match(a))) != null, timeout))
                throw new TimeoutException("No such alert. Alerts: " + string.Join(" / ", Alerts));
            return found;
        }

        // ---- answering the page's dialogs (MessagingCenter, as a platform does) ----

        static void OnAlert(Page page, AlertArguments args)
        {
            var record = new AlertRecord("Alert", page, args.Title, args.Message, args.Accept, args.Cancel, null, null);
            bool accept;
            lock (Gate)
            {
                // A one-button alert has nothing to choose: it does not use a queued answer.
                accept = args.Accept != null && (AlertAnswers.Count == 0 || AlertAnswers.Dequeue());
                record.Accepted = accept;
                record.Answer = accept ? args.Accept : args.Cancel;
                AlertList.Add(record);
            }
            Write(record.ToString());
            // The user taps a moment later: the page's await continues on another thread, not inside Send.
            System.Threading.Tasks.Task.Run(() => args.SetResult(accept));
        }

        static void OnActionSheet(Page page, ActionSheetArguments args)
        {
            var buttons = args.Buttons?.Where(b => b != null).ToArray() ?? Array.Empty<string>();
            var record = new AlertRecord("ActionSheet", page, args.Title, null, null, args.Cancel, args.Destruction, buttons);
            string choice;
            lock (Gate)
            {
                choice = SheetAnswers.Count > 0
                    ? SheetAnswers.Dequeue()
                    : buttons.FirstOrDefault() ?? args.Destruction ?? args.Cancel;
                record.Answer = choice;
                record.Accepted = choice != null && choice != args.Cancel;
                AlertList.Add(record);
            }
            Write(record.ToString());
            if (choice != null && choice != args.Cancel && choice != args.Destruction && !buttons.Contains(choice))
                Write($"warning: the queued answer '{choice}' is not a button of this action sheet");
            System.Threading.Tasks.Task.Run(() => args.SetResult(choice));
        }

        static void OnPrompt(Page page, PromptArguments args)
        {
            var record = new AlertRecord("Prompt", page, args.Title, args.Message, args.Accept, args.Cancel, null, null);
            string text;
            lock (Gate)
            {
                text = PromptAnswers.Count > 0 ? PromptAnswers.Dequeue() : args.InitialValue ?? string.Empty;
                record.Answer = text;
                record.Accepted = text != null;
                AlertList.Add(record);
            }
            Write(record.ToString());
            System.Threading.Tasks.Task.Run(() => args.SetResult(text));
        }

        // ---- records written by the other parts of the host ----

        internal static void RecordShown(Page page)
        {
            var name = page.GetType().FullName;
            lock (Gate)
                Shown.Add(name);
            Write("shown: " + name);
        }

        internal static void RecordError(string where, Exception ex)
        {
            var text = $"{where}: {ex.GetType().FullName}: {ex.Message}";
            lock (Gate)
                ErrorList.Add(text + Environment.NewLine + ex);
            Write("error in " + text);
        }

        internal static void RecordOpenedUri(Uri uri)
        {
            lock (Gate)
                UriList.Add(uri?.ToString());
            Write("open uri: " + uri);
        }

        internal static void Write(string line)
        {
            try
            {
                var output = Output;
                lock (output)
                    output.WriteLine(line);
            }
            catch (ObjectDisposedException)
            {
                // A test runner may close its writer while pages still run.
            }
        }
    }
}
