// Stand-in for Syncfusion.Compression (outside package), written for DranoTor from the app's callers.
// The app names these namespaces only in `using` lines; each holds one empty type so the namespace exists.

namespace Syncfusion.Compression
{
    public static class CompressionNamespace { }
}

namespace Syncfusion.Compression.Zlib
{
    public static class ZlibNamespace { }
}

namespace Syncfusion.Compression.Zip
{
    public static class ZipNamespace { }
}
