// Stand-in for the desktop presentation framework (runs where that framework is missing): Grid, the panel web-view controls put their browser in; nothing lays it out here.
namespace System.Windows.Controls
{
    public class Grid : Panel
    {
        public RowDefinitionCollection RowDefinitions { get; } = new RowDefinitionCollection();

        /// <summary>Puts the element in a row; nothing lays the grid out here, so the row is not kept.</summary>
        public static void SetRow(UIElement element, int value)
        {
        }
    }
}
