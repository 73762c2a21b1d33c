/*
 * Hosts the CefSharp HwndHost browser inside a native child window of its own and paints that
 * window's background itself. BuildWindowCore creates the host window through user32 and stores it
 * in the base class before the base builds its part. WndProc then answers every background-erase
 * request by filling the window's area with BackGroundBrush instead of letting default handling
 * run.
 */
using CefSharp;
using CefSharp.Wpf.HwndHost;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Autodesk.UI.Windows.WebOnDesktop
{
    class HwndHostChromiumWebBrowser : ChromiumWebBrowser
    {
        //DllImport User32
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr CreateWindowEx(int dwExStyle, string lpszClassName, string lpszWindowName, int style, int x, int y, int width, int height, IntPtr hwndParent, IntPtr hMenu, IntPtr hInst, [MarshalAs(UnmanagedType.AsAny)] object pvParam);

        //dllimport call to get window info
        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hwnd, out RECT lpRect);
        private const int WS_CHILD = 0x40000000; //child window
        private const int WS_VISIBLE = 0X10000000; //visible window
        private const int WS_CLIPCHILDREN = 0X02000000; //clips child windows
        /// <summary>
        /// Passed as the hMenu argument, which for a child window is its control identifier rather
        /// than a menu.
        /// </summary>
        private const int HOST_ID = 0x00000002;

        private const int WM_ERASEBKGND = 0X0014;

        /// <summary>
        /// Opaque gray (red, green and blue all 204), read on each WM_ERASEBKGND.
        /// </summary>
        public SolidBrush BackGroundBrush { get; } = new SolidBrush(Color.FromArgb(255, 204, 204, 204));

        protected override System.Runtime.InteropServices.HandleRef BuildWindowCore(System.Runtime.InteropServices.HandleRef hwndParent)
        {
            // Reads the base class's private hwndHost field by reflection. The base type must keep
            // an instance field with exactly this name holding an IntPtr, or GetField returns null
            // and the next line throws.
            var field = typeof(HwndHostChromiumWebBrowser).BaseType.GetField("hwndHost", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            IntPtr hwndHost = (IntPtr)field.GetValue(this);
            // A window is only created while the base holds none, so a repeated BuildWindowCore
            // reuses the existing host.
            if (hwndHost == IntPtr.Zero)
            {
                // A visible "static" child window that clips its children, placed at the parent's
                // origin with a fixed 7680 by 4320 size.
                IntPtr host = CreateWindowEx(0, "static", "", WS_CHILD | WS_VISIBLE | WS_CLIPCHILDREN, 0, 0, 7680, 4320, hwndParent.Handle, new IntPtr(HOST_ID), IntPtr.Zero, 0);
                field.SetValue(this, host);
            }
            // The base call comes after the field is set, so it sees the window created above.
            return base.BuildWindowCore(hwndParent);
        }

        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_ERASEBKGND)
            {
                using (var g = Graphics.FromHdc(wParam))
                {
                    RECT rect = new RECT();
                    GetWindowRect(hwnd, out rect);
                    // The size comes from the window rect, e.g. left 100, right 900, top 50,
                    // bottom 650 fills 800 by 600 from the device context's origin.
                    g.FillRectangle(BackGroundBrush, new RectangleF(0, 0, rect.right - rect.left, rect.bottom - rect.top));
                }
                // Marking the message handled with a zero result keeps default erasing from
                // painting over the fill.
                handled = true;
                return IntPtr.Zero;
            }

            return base.WndProc(hwnd, msg, wParam, lParam, ref handled);
        }
    }
}
