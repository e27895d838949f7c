// Stand-in for the Acr.UserDialogs package, written for DranoTor from the app's calls.
// Only the members the app calls exist. The default implementation shows nothing: it records
// each dialog (a test reads RecordingUserDialogs.Records / Messages / IsLoading) and writes
// alerts and toasts to the console.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>How the loading indicator dims the screen behind it.</summary>
    public enum MaskType
    {
        Black,
        Clear,
        Gradient,
        None
    }

    /// <summary>A short message at the bottom of the screen.</summary>
    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
        public Color MessageTextColor { get; set; }
        public Color BackgroundColor { get; set; }
    }

    /// <summary>The dialogs the app opens.</summary>
    public interface IUserDialogs
    {
        /// <summary>True while a loading indicator is up.</summary>
        bool IsShowing { get; }

        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();

        /// <summary>Shows a loading indicator until the returned object is disposed.</summary>
        IDisposable Loading(string title = null, MaskType? maskType = null);

        IDisposable Alert(string message, string title = null, string okText = null);
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);

        IDisposable Toast(string message);
        IDisposable Toast(ToastConfig config);
    }

    /// <summary>Entry point the app uses: <c>UserDialogs.Instance</c>.</summary>
    public static class UserDialogs
    {
        /// <summary>The dialogs in use; a <see cref="RecordingUserDialogs"/> unless a host replaces it.</summary>
        public static IUserDialogs Instance { get; set; } = new RecordingUserDialogs();
    }

    /// <summary>One dialog that was shown: Kind is "Alert", "Toast" or "Loading".</summary>
    public sealed class DialogRecord
    {
        public DialogRecord(string kind, string title, string message)
        {
            Kind = kind;
            Title = title;
            Message = message;
        }

        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }

        public override string ToString() => Title == null ? $"{Kind}: {Message}" : $"{Kind}: {Title} | {Message}";
    }

    /// <summary>
    /// Headless dialogs: nothing is drawn, everything is recorded. Alerts complete at once
    /// (as if OK was tapped). Thread-safe: the app calls it on the phone's main thread, a test reads it from its own.
    /// </summary>
    public class RecordingUserDialogs : IUserDialogs
    {
        readonly object _gate = new object();
        readonly List<DialogRecord> _records = new List<DialogRecord>();
        int _loadingDepth;
        string _loadingTitle;

        /// <summary>When true (default) alerts and toasts are written to the console.</summary>
        public bool WriteToConsole { get; set; } = true;

        /// <summary>Every alert, toast and loading indicator shown, in order (a copy).</summary>
        public IReadOnlyList<DialogRecord> Records
        {
            get { lock (_gate) return _records.ToArray(); }
        }

        /// <summary>The texts of the alerts and toasts shown, in order (a copy).</summary>
        public IReadOnlyList<string> Messages
        {
            get
            {
                lock (_gate)
                {
                    var list = new List<string>();
                    foreach (var r in _records)
                        if (r.Kind != "Loading")
                            list.Add(r.Message);
                    return list;
                }
            }
        }

        /// <summary>True while a loading indicator is up.</summary>
        public bool IsLoading
        {
            get { lock (_gate) return _loadingDepth > 0; }
        }

        /// <summary>Title of the loading indicator that is up, or null.</summary>
        public string LoadingTitle
        {
            get { lock (_gate) return _loadingDepth > 0 ? _loadingTitle : null; }
        }

        public bool IsShowing => IsLoading;

        /// <summary>Forgets the records and takes the loading indicator down.</summary>
        public void Clear()
        {
            lock (_gate)
            {
                _records.Clear();
                _loadingDepth = 0;
                _loadingTitle = null;
            }
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            lock (_gate)
            {
                // The real indicator is one overlay: showing it again only changes its title.
                _loadingDepth = 1;
                _loadingTitle = title;
                _records.Add(new DialogRecord("Loading", null, title));
            }
        }

        public void HideLoading()
        {
            lock (_gate)
            {
                _loadingDepth = 0;
                _loadingTitle = null;
            }
        }

        public IDisposable Loading(string title = null, MaskType? maskType = null)
        {
            ShowLoading(title, maskType);
            return new Disposer(HideLoading);
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            Add("Alert", title, message);
            return new Disposer(null);
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            Add("Alert", title, message);
            return Task.CompletedTask;
        }

        public IDisposable Toast(string message) => Toast(new ToastConfig(message));

        public IDisposable Toast(ToastConfig config)
        {
            Add("Toast", null, config?.Message);
            return new Disposer(null);
        }

        void Add(string kind, string title, string message)
        {
            var record = new DialogRecord(kind, title, message);
            lock (_gate)
                _records.Add(record);
            if (WriteToConsole)
                Console.WriteLine("dialog " + kind.ToLowerInvariant() + ": " + (title == null ? "" : title + " | ") + message);
        }

        sealed class Disposer : IDisposable
        {
            Action _action;

            public Disposer(Action action)
            {
                _action = action;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref _action, null)?.Invoke();
            }
        }
    }
}
