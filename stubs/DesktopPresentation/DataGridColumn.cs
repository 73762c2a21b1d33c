// Stand-in for the desktop presentation framework (runs where that framework is missing): DataGridColumn, a column of a data grid.
namespace System.Windows.Controls
{
    public abstract class DataGridColumn
    {
        public Visibility Visibility { get; set; }
    }
}
