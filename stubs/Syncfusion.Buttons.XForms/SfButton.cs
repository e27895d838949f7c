// Stand-in for Syncfusion.Buttons.XForms (outside package), written for DranoTor from the app's callers.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// A Xamarin.Forms <see cref="Button"/> (Text, TextColor, Clicked, Command, BorderWidth... all
    /// work as in Button; press it with <c>((IButtonController)button).SendClicked()</c>) whose
    /// corner radius is a <see cref="Thickness"/>: XAML writes <c>CornerRadius="8"</c>, C# writes
    /// <c>7</c> or <c>new Thickness(8)</c>.
    /// </summary>
    public class SfButton : Button
    {
        public static new readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfButton), default(Thickness));

        public new Thickness CornerRadius
        {
            get => (Thickness)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
