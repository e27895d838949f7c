// Stand-in for Syncfusion.SfDataGrid.XForms (outside package), written for DranoTor from the app's callers.
//
// What a test uses to drive it like a user:
//   grid.View.Records          the row objects the grid shows now (ItemsSource after View.Filter), in order.
//   grid.TapRow(rowData)       taps a shown row: with SelectionMode other than None it selects the row
//                              (SelectedItem, SelectionChanged), then it raises GridTapped with that RowData.
// The grid re-reads ItemsSource when it is set and on View.Refresh()/View.RefreshFilter().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public class SfDataGrid : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfDataGrid), null,
                propertyChanged: (b, o, n) => ((SfDataGrid)b).View.Refresh());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfDataGrid), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfDataGrid), SelectionMode.None);

        public static readonly BindableProperty GridStyleProperty =
            BindableProperty.Create(nameof(GridStyle), typeof(DataGridStyle), typeof(SfDataGrid), null);

        public static readonly BindableProperty RowHeightProperty =
            BindableProperty.Create(nameof(RowHeight), typeof(double), typeof(SfDataGrid), 50d);

        public static readonly BindableProperty ColumnSizerProperty =
            BindableProperty.Create(nameof(ColumnSizer), typeof(ColumnSizer), typeof(SfDataGrid), ColumnSizer.None);

        public static readonly BindableProperty VerticalOverScrollModeProperty =
            BindableProperty.Create(nameof(VerticalOverScrollMode), typeof(VerticalOverScrollMode), typeof(SfDataGrid), VerticalOverScrollMode.Bounce);

        public static readonly BindableProperty AutoGenerateColumnsProperty =
            BindableProperty.Create(nameof(AutoGenerateColumns), typeof(bool), typeof(SfDataGrid), true);

        public static readonly BindableProperty AllowSortingProperty =
            BindableProperty.Create(nameof(AllowSorting), typeof(bool), typeof(SfDataGrid), false);

        public static readonly BindableProperty AllowMultiSortingProperty =
            BindableProperty.Create(nameof(AllowMultiSorting), typeof(bool), typeof(SfDataGrid), false);

        public static readonly BindableProperty AllowTriStateSortingProperty =
            BindableProperty.Create(nameof(AllowTriStateSorting), typeof(bool), typeof(SfDataGrid), false);

        public SfDataGrid()
        {
            View = new GridView(this);
        }

        public event EventHandler<GridTappedEventArgs> GridTapped;
        public event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<QueryCellStyleEventArgs> QueryCellStyle;

        /// <summary>Any enumerable of row objects (a list, a LINQ query) or null.</summary>
        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        /// <summary>The rows the grid shows, with the filter applied.</summary>
        public GridView View { get; }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public DataGridStyle GridStyle
        {
            get => (DataGridStyle)GetValue(GridStyleProperty);
            set => SetValue(GridStyleProperty, value);
        }

        public double RowHeight
        {
            get => (double)GetValue(RowHeightProperty);
            set => SetValue(RowHeightProperty, value);
        }

        public ColumnSizer ColumnSizer
        {
            get => (ColumnSizer)GetValue(ColumnSizerProperty);
            set => SetValue(ColumnSizerProperty, value);
        }

        public VerticalOverScrollMode VerticalOverScrollMode
        {
            get => (VerticalOverScrollMode)GetValue(VerticalOverScrollModeProperty);
            set => SetValue(VerticalOverScrollModeProperty, value);
        }

        public bool AutoGenerateColumns
        {
            get => (bool)GetValue(AutoGenerateColumnsProperty);
            set => SetValue(AutoGenerateColumnsProperty, value);
        }

        public bool AllowSorting
        {
            get => (bool)GetValue(AllowSortingProperty);
            set => SetValue(AllowSortingProperty, value);
        }

        public bool AllowMultiSorting
        {
            get => (bool)GetValue(AllowMultiSortingProperty);
            set => SetValue(AllowMultiSortingProperty, value);
        }

        public bool AllowTriStateSorting
        {
            get => (bool)GetValue(AllowTriStateSortingProperty);
            set => SetValue(AllowTriStateSortingProperty, value);
        }

        /// <summary>
        /// Taps a row the grid shows, as a finger would: selects it unless SelectionMode is None
        /// (SelectedItem, then SelectionChanged), then raises GridTapped with <paramref name="rowData"/>.
        /// </summary>
        public void TapRow(object rowData)
        {
            if (!View.Records.Contains(rowData))
                throw new ArgumentException("The grid does not show this row.", nameof(rowData));

            if (SelectionMode != SelectionMode.None && !Equals(SelectedItem, rowData))
            {
                var removed = SelectedItem == null ? new List<object>() : new List<object> { SelectedItem };
                SelectedItem = rowData;
                SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs(new List<object> { rowData }, removed));
            }
            GridTapped?.Invoke(this, new GridTappedEventArgs(rowData));
        }

        internal void OnRecordsChanged(IReadOnlyList<object> records)
        {
            var handler = QueryCellStyle;
            if (handler == null)
                return;
            foreach (var record in records)
                foreach (var column in Columns)
                    handler(this, new QueryCellStyleEventArgs(column, record));
        }
    }

    /// <summary>The grid's rows: its ItemsSource read through <see cref="Filter"/>.</summary>
    public class GridView
    {
        readonly SfDataGrid grid;
        IReadOnlyList<object> records = new List<object>();

        internal GridView(SfDataGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>Rows for which this returns false are not shown. Applied by RefreshFilter.</summary>
        public Predicate<object> Filter { get; set; }

        /// <summary>The row objects shown, in ItemsSource order.</summary>
        public IReadOnlyList<object> Records => records;

        /// <summary>Reads ItemsSource again.</summary>
        public void Refresh() => Load();

        public void RefreshFilter() => Load();

        /// <summary>The argument is kept for the callers; every refresh here reads the rows again.</summary>
        public void RefreshFilter(bool value) => Load();

        void Load()
        {
            var source = (grid.ItemsSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
            var filter = Filter;
            records = (filter == null ? source : source.Where(r => filter(r))).ToList();
            grid.OnRecordsChanged(records);
        }
    }

    /// <summary>Colours of a grid; the app derives its own styles from it.</summary>
    public class DataGridStyle
    {
    }
}
