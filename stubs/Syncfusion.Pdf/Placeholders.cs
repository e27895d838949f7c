// Stand-in for Syncfusion.Pdf.Portable (outside package), written for DranoTor from the app's callers.
// The app names these namespaces only in `using` lines; each holds one empty type so the namespace exists.

namespace Syncfusion.Pdf.Parsing
{
    public static class ParsingNamespace { }
}

namespace Syncfusion.Pdf.Grid
{
    public static class GridNamespace { }
}
