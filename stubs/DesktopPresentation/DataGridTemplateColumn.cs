// Stand-in for the desktop presentation framework (runs where that framework is missing): DataGridTemplateColumn, a column whose cells are built from a template.
namespace System.Windows.Controls
{
    public class DataGridTemplateColumn : DataGridColumn
    {
        public DataTemplate CellTemplate { get; set; }
    }
}
