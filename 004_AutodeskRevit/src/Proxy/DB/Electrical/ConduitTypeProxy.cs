/*
 * Wraps a native ConduitType by casting its pointer to AbsCurveType, the pointer type
 * MEPCurveTypeProxy takes, with an optional ownership flag. Dispose runs the empty
 * ReleaseUnmanagedResources hook through dispose or finalize. In a finally block it forwards the
 * same flag to the base Dispose, so the base proxy still releases if the hook throws.
 */
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Autodesk.Revit.Proxy.DB.Electrical
{
    /// <summary>
    /// Member ConduitTypeProxy : wraps ConduitType
    /// </summary>

    internal class ConduitTypeProxy : Autodesk.Revit.Proxy.DB.MEPCurveTypeProxy
    {
internal unsafe  ConduitTypeProxy(ConduitType* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
      : base( (AbsCurveType*) @object, owned)
{
}


internal unsafe  ConduitTypeProxy(ConduitType* @object)
      : base( (AbsCurveType*) @object)
{
}


private   void dispose(
    )
{
    ReleaseUnmanagedResources(true);
}


private   void   finalize(
    )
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
