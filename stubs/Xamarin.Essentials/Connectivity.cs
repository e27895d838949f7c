// Stand-in for Xamarin.Essentials (Connectivity), written for DranoTor from the app's calls:
// the app compares Connectivity.NetworkAccess with NetworkAccess.Internet.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        /// <summary>Internet unless a host or test sets another.</summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }
}
