/*
 * Wraps a native ConduitRun by casting its pointer to CableTrayConduitRunBase, the type the base
 * proxy stores, and passes the ownership flag through when one is given. Dispose calls the empty
 * ReleaseUnmanagedResources hook via dispose or finalize. The finally block still reaches
 * base.Dispose with the same flag if that hook throws.
 */
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Autodesk.Revit.Proxy.DB.Electrical
{
    /// <summary>
    /// Member ConduitRunProxy : wraps ConduitRun
    /// </summary>

    internal class ConduitRunProxy : CableTrayConduitRunBaseProxy
    {
internal unsafe  ConduitRunProxy(ConduitRun* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
      : base( (CableTrayConduitRunBase*) @object, owned)
{
}


internal unsafe  ConduitRunProxy(ConduitRun* @object)
      : base( (CableTrayConduitRunBase*) @object)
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
