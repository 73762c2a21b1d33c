// Stand-in for the desktop presentation framework (runs where that framework is missing): Orientation.
namespace System.Windows.Controls
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }
}
