// Stand-in for Syncfusion.SfDataGrid.XForms (outside package), written for DranoTor from the app's callers.

namespace Syncfusion.SfDataGrid.XForms
{
    public enum SelectionMode
    {
        None,
        Single
    }

    public enum VerticalOverScrollMode
    {
        Bounce,
        None
    }

    public enum ColumnSizer
    {
        None,
        LastColumnFill,
        Star,
        SizeToHeader,
        AutoWithLastColumnFill
    }

    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
