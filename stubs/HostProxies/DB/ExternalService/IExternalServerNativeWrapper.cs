// Stand-in for the CAD host's managed proxy layer: IExternalServerNativeWrapper, the base of the wrappers around a server the host implements natively.
using System;

namespace Autodesk.Revit.Proxy.DB.ExternalService;

public class IExternalServerNativeWrapper : IExternalServerBase, IDisposable
{
    /// <summary>Holds nothing of its own; derived wrappers release their native state and then call this.</summary>
    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
