using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of DockableFrameVisibilityChangedEventArgs: the pane and whether it is now shown.</summary>
    public class DockableFrameVisibilityChangedEventArgsProxy : UIProxy
    {
        public DockablePaneIdProxy PaneId { get; set; }

        public bool DockableFrameShown { get; set; }
    }
}
