// Stand-in for the desktop presentation framework (runs where that framework is missing): WindowInteropHelper, which gives a window a native owner window.
namespace System.Windows.Interop
{
    public sealed class WindowInteropHelper
    {
        public WindowInteropHelper(Window window)
        {
        }

        public IntPtr Owner { get; set; }
    }
}
