using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>A server of the host's own behind IExtendedPropertiesUIServer.</summary>
    public class IExtendedPropertiesUIServerNativeWrapper : IExtendedPropertiesUIServerBase
    {
    }
}
