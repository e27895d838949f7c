using Syncfusion.SfDataGrid.XForms;

namespace DranoTor.GridRengi
{
    /// <summary>
    /// The app's dark data grid style, given to the grids as GridStyle="{StaticResource dark}".
    /// </summary>
    public class Dark : DataGridStyle
    {
    }
}
