using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>A server of the host's own behind ICustomFieldEditPropertiesServer.</summary>
    public class ICustomFieldEditPropertiesServerNativeWrapper : ICustomFieldEditPropertiesServerBase
    {
    }
}
