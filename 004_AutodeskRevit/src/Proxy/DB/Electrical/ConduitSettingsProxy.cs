/*
 * Adds only a disposal chain on top of ElementProxy. Dispose calls the empty
 * ReleaseUnmanagedResources hook through dispose or finalize. Its finally block passes the same
 * flag to ElementProxy.Dispose, so the base proxy is released even if the hook throws.
 */
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Autodesk.Revit.Proxy.DB.Electrical
{
    /// <summary>
    /// Member ConduitSettingsProxy : wraps ConduitSettings
    /// </summary>

    internal class ConduitSettingsProxy : Autodesk.Revit.Proxy.DB.ElementProxy
    {

private   void dispose()
{
    ReleaseUnmanagedResources(true);
}


private   void   finalize()
{
    ReleaseUnmanagedResources(false);
}


    internal virtual   void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
{
}

/// <inheritdoc />

    protected  override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
{
    try
{
if (disposing)
{
    dispose();
}
else
{
    finalize();
}
}
finally
{
    base.Dispose(disposing);
}
}
    }
}
