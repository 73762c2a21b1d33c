using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of DockablePaneId: the Guid it is known by.</summary>
    public class DockablePaneIdProxy : UIProxy
    {
        public DockablePaneIdProxy(Guid guid) => Guid = guid;

        public DockablePaneIdProxy(string guidString) : this(ParseGuid(guidString))
        {
        }

        public Guid Guid { get; }
    }
}
