// Stand-in for the vendor's desktop window library: WindowsUtils, helpers over the visual tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace Autodesk.UI.Windows
{
    public static class WindowsUtils
    {
        /// <summary>The first descendant of the given type, depth first; null when there is none.</summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject => FindVisualChildren<T>(parent).FirstOrDefault();

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT { public int Left, Top, Right, Bottom; }

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        [DllImport("user32.dll")]
        private static extern uint GetDpiForWindow(IntPtr hWnd);

        /// <summary>The window's screen rectangle in device-independent units (1/96 inch); empty-sized when it can't be read.</summary>
        public static Rect GetWindowRectAsLogicalUnits(IntPtr hWnd)
        {
            try
            {
                if (hWnd == IntPtr.Zero || !GetWindowRect(hWnd, out RECT r)) return new Rect();
                uint dpi = GetDpiForWindow(hWnd);
                double scale = dpi == 0 ? 1.0 : 96.0 / dpi;
                return new Rect(r.Left * scale, r.Top * scale, (r.Right - r.Left) * scale, (r.Bottom - r.Top) * scale);
            }
            catch (DllNotFoundException) { return new Rect(); }
            catch (EntryPointNotFoundException) { return new Rect(); }
        }

        /// <summary>Every descendant of the given type, depth first.</summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found) yield return found;
                foreach (T descendant in FindVisualChildren<T>(child)) yield return descendant;
            }
        }
    }
}
