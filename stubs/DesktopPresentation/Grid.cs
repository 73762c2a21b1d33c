// Stand-in for the desktop presentation framework (runs where that framework is missing): Grid, the panel web-view controls put their browser in; nothing lays it out here.
namespace System.Windows.Controls
{
    public class Grid : FrameworkElement
    {
    }
}
