// Stand-in for the desktop presentation framework (runs where that framework is missing): VerticalAlignment, how an element sits down its parent's space.
namespace System.Windows
{
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }
}
