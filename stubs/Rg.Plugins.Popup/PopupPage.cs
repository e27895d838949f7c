// Stand-in for the Rg.Plugins.Popup package (pages and animations), written for DranoTor from
// the app's calls and XAML: a popup is a ContentPage shown over the current page; its
// animation is only described (nothing is drawn).
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    /// <summary>Where a popup slides in from / out to.</summary>
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>How a popup is animated in and out.</summary>
    public interface IPopupAnimation
    {
    }

    /// <summary>Grows/shrinks the popup while it comes in and goes out (XAML: ScaleIn="1.2", EasingIn="SinOut"...).</summary>
    public class ScaleAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.Linear;
        public Easing EasingOut { get; set; } = Easing.Linear;
        public bool HasBackgroundAnimation { get; set; } = true;
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Center;
        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Center;
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
    }
}

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>A page shown over the current page through PopupNavigation.</summary>
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage), null);

        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }
    }
}

namespace Rg.Plugins.Popup.Views
{
    /// <summary>Placeholder: the app names this namespace in a using directive only.</summary>
    public static class PopupViewsPlaceholder
    {
    }
}
