using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>
    /// The host side of UIView: a view open in a window of the drawing area, with where the window stands on the
    /// screen, the region of the model it is zoomed to, and how often it has been redrawn.
    /// </summary>
    public class UIViewProxy : UIProxy
    {
        public UIViewProxy(View view)
        {
            View = view;
            // A view opens zoomed to its crop box.
            ZoomCorners = new[] { view.CropBox.Min, view.CropBox.Max };
        }

        public View View { get; }

        /// <summary>The window in screen pixels: it fills the drawing area of the host's main window.</summary>
        public Rectangle WindowRectangle { get; set; } = new Rectangle(0, 0, 1600, 900);

        /// <summary>The lower-left and upper-right corners, in model coordinates, of the region the window shows.</summary>
        public XYZ[] ZoomCorners { get; set; }

        /// <summary>How often the window has been redrawn.</summary>
        public int Redraws { get; private set; }

        public void Redraw() => Redraws++;
    }
}
