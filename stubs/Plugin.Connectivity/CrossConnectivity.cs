// Stand-in for the Xam.Plugin.Connectivity package, written for DranoTor from the app's calls.
// The app only reads CrossConnectivity.Current.IsConnected; a host or test sets it.
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>The device's network state, as the app reads it.</summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    /// <summary>A network state that a host or test sets; connected by default.</summary>
    public class SettableConnectivity : IConnectivity
    {
        public bool IsConnected { get; set; } = true;
    }

    /// <summary>Entry point the app uses: <c>CrossConnectivity.Current.IsConnected</c>.</summary>
    public static class CrossConnectivity
    {
        static readonly SettableConnectivity Default = new SettableConnectivity();
        static IConnectivity _current = Default;

        /// <summary>The network state in use (a <see cref="SettableConnectivity"/> unless replaced).</summary>
        public static IConnectivity Current
        {
            get => _current;
            set => _current = value ?? Default;
        }

        /// <summary>Sets what <c>Current.IsConnected</c> answers (puts the default state back if Current was replaced).</summary>
        public static void SetIsConnected(bool connected)
        {
            if (_current is SettableConnectivity settable)
                settable.IsConnected = connected;
            else
            {
                Default.IsConnected = connected;
                _current = Default;
            }
        }
    }
}
