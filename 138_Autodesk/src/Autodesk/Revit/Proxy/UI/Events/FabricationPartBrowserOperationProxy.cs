using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host's native values of FabricationPartBrowserOperation.</summary>
    public enum FabricationPartBrowserOperationProxy
    {
    }
}
