// Stand-in for the vendor's desktop window library: RectExtensions, fitting saved window bounds onto the screens.
using System;
using System.Windows;

namespace Autodesk.UI.Windows
{
    public static class RectExtensions
    {
        /// <summary>The rectangle moved (and shrunk if needed) to lie within the virtual screen.</summary>
        public static Rect FitRectOnScreen(this Rect rect)
        {
            var screen = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop, SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
            double width = Math.Min(rect.Width, screen.Width), height = Math.Min(rect.Height, screen.Height);
            double left = Math.Max(screen.Left, Math.Min(rect.Left, screen.Right - width));
            double top = Math.Max(screen.Top, Math.Min(rect.Top, screen.Bottom - height));
            return new Rect(left, top, width, height);
        }
    }
}
