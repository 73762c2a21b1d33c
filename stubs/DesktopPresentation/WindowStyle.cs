// Stand-in for the desktop presentation framework (runs where that framework is missing): WindowStyle, a window's border.
namespace System.Windows
{
    public enum WindowStyle
    {
        None = 0,
        SingleBorderWindow = 1
    }
}
