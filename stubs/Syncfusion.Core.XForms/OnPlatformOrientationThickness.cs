// Stand-in for Syncfusion.Core.XForms (outside package), written for DranoTor from the app's callers.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Syncfusion.XForms.Core
{
    /// <summary>
    /// A thickness per device kind and orientation. Used as a XAML element (<c>&lt;Grid.Margin&gt;</c>),
    /// as a markup extension, and from C# through <see cref="IMarkupExtension.ProvideValue"/>.
    /// ProvideValue returns the boxed <see cref="Thickness"/> for the current idiom and orientation;
    /// a phone (or an unknown idiom) in portrait gets <see cref="PhonePortrait"/>.
    /// </summary>
    public class OnPlatformOrientationThickness : IMarkupExtension
    {
        public Thickness PhonePortrait { get; set; }
        public Thickness PhoneLandscape { get; set; }
        public Thickness TabletPortrait { get; set; }
        public Thickness TabletLandscape { get; set; }
        public Thickness Desktop { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Desktop:
                    return Desktop;
                case TargetIdiom.Tablet:
                    return IsLandscape() ? TabletLandscape : TabletPortrait;
                default:
                    return IsLandscape() ? PhoneLandscape : PhonePortrait;
            }
        }

        static bool IsLandscape()
        {
            try
            {
                return Device.Info.CurrentOrientation.IsLandscape();
            }
            catch (InvalidOperationException)
            {
                // No platform has set Device.Info: treat the device as upright.
                return false;
            }
        }
    }
}
