// Stand-in for the desktop presentation framework (runs where that framework is missing): HwndHost, an element hosting a native window; nothing builds its window here.
using System.Runtime.InteropServices;

namespace System.Windows.Interop
{
    public abstract class HwndHost : FrameworkElement
    {
        protected abstract HandleRef BuildWindowCore(HandleRef hwndParent);

        protected abstract void DestroyWindowCore(HandleRef hwnd);

        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) => IntPtr.Zero;
    }
}
