// Stand-in for the Rg.Plugins.Popup package (navigation), written for DranoTor from the app's
// calls. Pushing a popup puts it on PopupStack and sends it Appearing; popping takes the top one
// off and sends it Disappearing. Pushed/Popped let a headless host follow the stack.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page, bool isAnimated)
        {
            Page = page;
            IsAnimated = isAnimated;
        }

        public PopupPage Page { get; }
        public bool IsAnimated { get; }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        /// <summary>The popups shown, bottom first (a copy).</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        /// <summary>Raised after a popup was put on the stack, before it gets Appearing.</summary>
        event EventHandler<PopupNavigationEventArgs> Pushed;

        /// <summary>Raised after a popup was taken off the stack, before it gets Disappearing.</summary>
        event EventHandler<PopupNavigationEventArgs> Popped;

        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    /// <summary>Entry point the app uses: the static calls and <c>Instance</c> act on the same stack.</summary>
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        public static Task PushAsync(PopupPage page, bool animate = true) => Instance.PushAsync(page, animate);

        public static Task PopAsync(bool animate = true) => Instance.PopAsync(animate);
    }

    /// <summary>The popup stack of this process.</summary>
    sealed class PopupStackNavigation : IPopupNavigation
    {
        readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (_stack) return _stack.ToArray(); }
        }

        public event EventHandler<PopupNavigationEventArgs> Pushed;
        public event EventHandler<PopupNavigationEventArgs> Popped;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                return Task.FromException(new ArgumentNullException(nameof(page)));
            lock (_stack)
            {
                if (_stack.Contains(page))
                    return Task.FromException(new InvalidOperationException("This popup is already shown."));
                _stack.Add(page);
            }
            // A popup belongs to the application (resources, Application.PageAppearing).
            if (page.Parent == null && Application.Current != null)
                page.Parent = Application.Current;
            Pushed?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (_stack)
            {
                if (_stack.Count == 0)
                    return Task.FromException(new InvalidOperationException("There is no popup to pop."));
                page = _stack[_stack.Count - 1];
                _stack.RemoveAt(_stack.Count - 1);
            }
            Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            page.SendDisappearing();
            if (page.Parent is Application)
                page.Parent = null;
            return Task.CompletedTask;
        }
    }
}
