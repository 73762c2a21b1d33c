using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of DockablePaneState: where a pane sits and how small it may get.</summary>
    public class DockablePaneStateProxy : UIProxy
    {
        public DockPositionProxy DockPosition { get; set; }

        public Guid TabBehind { get; set; }

        /// <summary>The floating rectangle, kept boxed so that the state loads where the desktop framework is missing.</summary>
        public object FloatingRectangle { get; set; }

        public int MinimumWidth { get; set; }

        public int MinimumHeight { get; set; }

        internal unsafe void* getNativeObjectAsDockablePaneState() => getNativeObject();
    }
}
