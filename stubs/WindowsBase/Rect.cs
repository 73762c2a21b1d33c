// Stand-in for the desktop framework's base library (runs where that framework is missing): Rect, a window's bounds, which window settings keep; nothing here measures one, so it holds no members.
namespace System.Windows
{
    public struct Rect
    {
    }
}
