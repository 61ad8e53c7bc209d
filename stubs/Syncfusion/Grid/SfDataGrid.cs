// Stand-in for the vendor's WPF data grid (plain stand-in: a WPF DataGrid).
namespace Syncfusion.UI.Xaml.Grid
{
    /// <summary>The data grid control.</summary>
    public class SfDataGrid : System.Windows.Controls.DataGrid
    {
    }
}
