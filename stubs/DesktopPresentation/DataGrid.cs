// Stand-in for the desktop presentation framework (runs where that framework is missing): DataGrid, a table of rows; nothing generates or shows rows here.
namespace System.Windows.Controls
{
    public class DataGrid : Primitives.Selector
    {
    }
}
