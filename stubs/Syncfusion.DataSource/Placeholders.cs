// Stand-in for Syncfusion.DataSource (outside package), written for DranoTor from the app's callers.
// The app names these namespaces only in `using` lines; each holds one empty type so the namespace exists.

namespace Syncfusion.DataSource
{
    public static class DataSourceNamespace { }
}

namespace Syncfusion.DataSource.Extensions
{
    public static class DataSourceExtensionsNamespace { }
}
