/*
 * Wraps a native Conduit by casting its pointer to CableTrayConduitBase and passing it, with or
 * without an ownership flag, to the base proxy. Dispose runs the empty ReleaseUnmanagedResources
 * hook first. Its finally block then hands the same flag to base.Dispose, even if the hook throws.
 */
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Autodesk.Revit.Proxy.DB.Electrical
{
    /// <summary>
    /// Member ConduitProxy : wraps Conduit
    /// </summary>

    internal class ConduitProxy : CableTrayConduitBaseProxy
    {
internal unsafe  ConduitProxy(Conduit* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
      : base( (CableTrayConduitBase*) @object, owned)
{
}


internal unsafe  ConduitProxy(Conduit* @object)
      : base( (CableTrayConduitBase*) @object)
{
}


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
