using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>
    /// Makes the host-side wrapper of an add-in's interface object. Each creator declares its own
    /// createManagedWrapper(object) and registers itself in MapOfManagedWrapperCreators.
    /// </summary>
    public abstract class InterfaceManagedWrapperCreator
    {
    }
}
