// Stand-in for Syncfusion.Data (outside package), written for DranoTor from the app's callers.
// The app names these namespaces only in `using` lines; each holds one empty type so the namespace exists.

namespace Syncfusion.Data
{
    public static class DataNamespace { }
}

namespace Syncfusion.Data.Extensions
{
    public static class DataExtensionsNamespace { }
}
