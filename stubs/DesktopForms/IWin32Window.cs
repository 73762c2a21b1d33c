// Stand-in for the desktop forms library (runs where that framework is missing): IWin32Window, an object that owns a window handle.
namespace System.Windows.Forms
{
    public interface IWin32Window
    {
        IntPtr Handle { get; }
    }
}
