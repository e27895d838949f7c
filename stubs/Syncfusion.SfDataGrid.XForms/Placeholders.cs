// Stand-in for Syncfusion.SfDataGrid.XForms (outside package), written for DranoTor from the app's callers.
// The app names these namespaces only in `using` lines; each holds one empty type so the namespace exists.

namespace Syncfusion.SfDataGrid
{
    public static class SfDataGridNamespace { }
}

namespace Syncfusion.SfDataGrid.XForms.Renderers
{
    public static class RenderersNamespace { }
}

namespace Syncfusion.SfDataGrid.XForms.Exporting
{
    public static class ExportingNamespace { }
}

namespace Syncfusion.SfDataGrid.XForms.Control
{
    public static class ControlNamespace { }
}
