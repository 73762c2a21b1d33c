using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Shapes;

namespace Advance.AdvPalette
{
    /// <summary>
    /// Resizes a borderless window from its edge rectangles. The edge is read from the end of the
    /// rectangle's name ("rcResizeBottom", "rcResizeTopLeft", ...); the system's own sizing loop
    /// does the resizing, so resizeWindow returns when the mouse button is released.
    /// </summary>
    public class WindowResizer
    {
        private const uint WM_SYSCOMMAND = 0x112;
        private const int SC_SIZE = 0xF000;
        private enum ResizeDirection { Left = 1, Right = 2, Top = 3, TopLeft = 4, TopRight = 5, Bottom = 6, BottomLeft = 7, BottomRight = 8 }

        private readonly Window m_Window;

        public WindowResizer(Window window)
        {
            m_Window = window;
        }

        private static ResizeDirection? DirectionOf(object sender)
        {
            string name = (sender as FrameworkElement)?.Name ?? "";
            // longest names first, so "BottomRight" is not read as "Right"
            foreach (ResizeDirection d in new[] { ResizeDirection.TopLeft, ResizeDirection.TopRight, ResizeDirection.BottomLeft, ResizeDirection.BottomRight,
                                                  ResizeDirection.Bottom, ResizeDirection.Left, ResizeDirection.Right, ResizeDirection.Top })
                if (name.EndsWith(d.ToString(), StringComparison.Ordinal))
                    return d;
            return null;
        }

        public void displayResizeCursor(object sender)
        {
            switch (DirectionOf(sender))
            {
                case ResizeDirection.Left:
                case ResizeDirection.Right: m_Window.Cursor = Cursors.SizeWE; break;
                case ResizeDirection.Top:
                case ResizeDirection.Bottom: m_Window.Cursor = Cursors.SizeNS; break;
                case ResizeDirection.TopLeft:
                case ResizeDirection.BottomRight: m_Window.Cursor = Cursors.SizeNWSE; break;
                case ResizeDirection.TopRight:
                case ResizeDirection.BottomLeft: m_Window.Cursor = Cursors.SizeNESW; break;
            }
        }

        public void resetCursor()
        {
            if (Mouse.LeftButton != MouseButtonState.Pressed)
                m_Window.Cursor = Cursors.Arrow;
        }

        public void resizeWindow(object sender)
        {
            ResizeDirection? direction = DirectionOf(sender);
            if (direction == null)
                return;
            IntPtr hWnd = new WindowInteropHelper(m_Window).Handle;
            NativeMethods.SendMessage(hWnd, WM_SYSCOMMAND, SC_SIZE + (int)direction.Value, IntPtr.Zero);
        }
    }
}
