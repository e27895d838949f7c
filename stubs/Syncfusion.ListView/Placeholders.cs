// Stand-in for Syncfusion.SfListView.XForms (outside package), written for DranoTor from the app's callers.
// The app names these namespaces only in `using` lines; each holds one empty type so the namespace exists.

namespace Syncfusion.ListView
{
    public static class ListViewNamespace { }
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    public static class HelpersNamespace { }
}

namespace Syncfusion.SfListView.XForms
{
    public static class SfListViewNamespace { }
}
