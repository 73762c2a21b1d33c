// Stand-in for the desktop forms library: the border of a form (the library's values).
namespace System.Windows.Forms
{
    public enum FormBorderStyle
    {
        None = 0, FixedSingle = 1, Fixed3D = 2, FixedDialog = 3, Sizable = 4, FixedToolWindow = 5, SizableToolWindow = 6
    }
}
