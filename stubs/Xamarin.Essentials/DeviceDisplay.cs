// Stand-in for Xamarin.Essentials (DeviceDisplay), written for DranoTor from the app's calls.
// The app only compares MainDisplayInfo.Orientation with DisplayOrientation.Landscape.
namespace Xamarin.Essentials
{
    public enum DisplayOrientation
    {
        Unknown,
        Portrait,
        Landscape
    }

    /// <summary>What the app reads about the screen.</summary>
    public readonly struct DisplayInfo
    {
        public DisplayInfo(DisplayOrientation orientation)
        {
            Orientation = orientation;
        }

        public DisplayOrientation Orientation { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The screen; portrait unless a host or test sets another.</summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(DisplayOrientation.Portrait);
    }
}
