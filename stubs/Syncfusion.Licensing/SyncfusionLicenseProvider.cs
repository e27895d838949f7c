// Stand-in for Syncfusion.Licensing (outside package), written for DranoTor from the app's callers.

namespace Syncfusion.Licensing
{
    /// <summary>Keeps the key it is given. Nothing checks or reads it: no key is valid here.</summary>
    public static class SyncfusionLicenseProvider
    {
        static string registeredKey;

        public static void RegisterLicense(string licenseKey)
        {
            registeredKey = licenseKey;
        }
    }
}
