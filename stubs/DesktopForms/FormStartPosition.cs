// Stand-in for the desktop forms library: where a form first opens (the library's values).
namespace System.Windows.Forms
{
    public enum FormStartPosition
    {
        Manual = 0, CenterScreen = 1, WindowsDefaultLocation = 2, WindowsDefaultBounds = 3, CenterParent = 4
    }
}
