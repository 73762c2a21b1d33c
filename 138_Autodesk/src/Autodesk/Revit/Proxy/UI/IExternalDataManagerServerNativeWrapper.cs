using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>A server of the host's own behind IExternalDataManagerServer.</summary>
    public class IExternalDataManagerServerNativeWrapper : IExternalDataManagerServerBase
    {
    }
}
