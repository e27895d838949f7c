// Stand-in for Syncfusion.SfDataGrid.XForms (outside package), written for DranoTor from the app's callers.
using System;
using System.Collections.Generic;

namespace Syncfusion.SfDataGrid.XForms
{
    public class GridTappedEventArgs : EventArgs
    {
        public GridTappedEventArgs(object rowData)
        {
            RowData = rowData;
        }

        public object RowData { get; }
    }

    public class GridSelectionChangedEventArgs : EventArgs
    {
        public GridSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }
        public IList<object> RemovedItems { get; }
    }

    /// <summary>Raised for each shown cell (column and row) when the grid's rows are read.</summary>
    public class QueryCellStyleEventArgs : EventArgs
    {
        public QueryCellStyleEventArgs(GridColumn column, object rowData)
        {
            Column = column;
            RowData = rowData;
        }

        public GridColumn Column { get; }
        public object RowData { get; }
    }
}
