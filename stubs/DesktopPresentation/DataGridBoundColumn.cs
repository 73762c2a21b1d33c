// Stand-in for the desktop presentation framework (runs where that framework is missing): DataGridBoundColumn, a column whose cells show a bound value.
namespace System.Windows.Controls
{
    public abstract class DataGridBoundColumn : DataGridColumn
    {
        public Data.BindingBase Binding { get; set; }
    }
}
