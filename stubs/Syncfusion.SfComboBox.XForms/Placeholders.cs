// Stand-in for Syncfusion.SfComboBox.XForms (outside package), written for DranoTor from the app's callers.
// The app names this namespace only in a `using` line; it holds one empty type so the namespace exists.

namespace Syncfusion.SfComboBox.XForms
{
    public static class SfComboBoxNamespace { }
}
