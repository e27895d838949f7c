// Stand-in for Syncfusion.SfDataGrid.XForms (outside package), written for DranoTor from the app's callers.
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>One grid column: which property of the row it shows (MappingName) and how.</summary>
    public abstract class GridColumn
    {
        public string HeaderText { get; set; }
        public string MappingName { get; set; }
        public string Format { get; set; }
        public double CellTextSize { get; set; } = 14;
        public FontAttributes HeaderFontAttribute { get; set; }
        public TextAlignment TextAlignment { get; set; } = TextAlignment.Start;
        public ColumnSizer ColumnSizer { get; set; } = ColumnSizer.None;
        public double Width { get; set; } = double.NaN;
    }

    public class GridTextColumn : GridColumn
    {
    }

    public class GridNumericColumn : GridColumn
    {
    }
}
