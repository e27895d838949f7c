// Stand-in for Syncfusion.Core.XForms (outside package), written for DranoTor from the app's callers.
// The app names these namespaces only in `using` lines; each holds one empty type so the namespace exists.

namespace Syncfusion.XForms
{
    public static class XFormsNamespace { }
}

namespace Syncfusion.XForms.PullToRefresh
{
    public static class PullToRefreshNamespace { }
}
