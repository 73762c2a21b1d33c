// Stand-in for the desktop presentation framework (runs where that framework is missing): HorizontalAlignment, how an element sits across its parent's space.
namespace System.Windows
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }
}
