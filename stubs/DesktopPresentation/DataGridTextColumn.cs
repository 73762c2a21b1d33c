// Stand-in for the desktop presentation framework (runs where that framework is missing): DataGridTextColumn, a column of text cells.
namespace System.Windows.Controls
{
    public class DataGridTextColumn : DataGridBoundColumn
    {
    }
}
