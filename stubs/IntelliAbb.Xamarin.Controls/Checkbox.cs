// Stand-in for the IntelliAbb.Xamarin.Controls package, written for DranoTor.
// The app's XAML only declares this namespace (xmlns:ia) and uses no element of it, so one
// placeholder type is enough for XamlC to resolve the assembly and namespace.
using Xamarin.Forms;

namespace IntelliAbb.Xamarin.Controls
{
    /// <summary>Placeholder check box; nothing in the app creates one.</summary>
    public class Checkbox : View
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay);

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
