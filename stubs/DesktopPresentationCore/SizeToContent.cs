// Stand-in for the desktop presentation core (runs where that framework is missing): SizeToContent, which dimensions of a window follow its content.
namespace System.Windows
{
    public enum SizeToContent
    {
        Manual = 0,
        Width = 1,
        Height = 2,
        WidthAndHeight = 3
    }
}
