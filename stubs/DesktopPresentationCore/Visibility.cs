// Stand-in for the desktop presentation core (runs where that framework is missing): Visibility, whether an element is shown.
namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible,
        Hidden,
        Collapsed
    }
}
