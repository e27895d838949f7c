// Stand-in for the Rg.Plugins.Popup package (INavigation extension), written for DranoTor from
// the app's calls: Navigation.PushPopupAsync(page) pushes onto the one popup stack.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.PushAsync(page, animate);
    }
}
