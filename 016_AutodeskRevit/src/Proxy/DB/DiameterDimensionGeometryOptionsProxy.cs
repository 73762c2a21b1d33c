/*
 * A proxy for diameter dimension geometry options that reuses RadialDimensionGeometryOptionsProxy
 * entirely. Its one constructor takes a RadialDimensionGeometryOptions pointer and the ownership
 * flag and passes both through unchanged. Disposal runs the empty local release step, then the
 * base Dispose with the same disposing value inside finally.
 */
using static System.Runtime.CompilerServices.RuntimeHelpers;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Collections.Immutable;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Infrastructure;
using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using Autodesk.Revit.Proxy.DB.Analysis;
using Autodesk.Revit.Proxy.DB.Electrical;
using Autodesk.Revit.Proxy.DB.Mechanical;
using Autodesk.Revit.Proxy.DB.Plumbing;
using Autodesk.Revit.Proxy.DB.Structure;
using Autodesk.Revit.Proxy.IFC;
using Autodesk.Revit.Proxy.DB.Analytical;
using Autodesk.Revit.Proxy.ExtensibleStorageProxy;
using Autodesk.Revit.Proxy.ExtensibleStorageProxy.Schemas;
using static Autodesk.Revit.Proxy.Functions;

namespace Autodesk.Revit.Proxy.DB
{
internal class DiameterDimensionGeometryOptionsProxy:Autodesk.Revit.Proxy.DB.RadialDimensionGeometryOptionsProxy
{
/// <summary>
/// Takes the radial options pointer directly, so no cast is needed before calling the base.
/// </summary>
internal unsafe DiameterDimensionGeometryOptionsProxy(RadialDimensionGeometryOptions* @object, bool owned):base(@object, owned)
{

}

private void __dispose()
{
ReleaseUnmanagedResources(true);
global::System.GC.SuppressFinalize( this);
}

~DiameterDimensionGeometryOptionsProxy()
{
ReleaseUnmanagedResources(false);
}

/// <summary>
/// Empty; the native pointer is held and released by the base chain.
/// </summary>
internal virtual void ReleaseUnmanagedResources(bool disposing)
{
}

protected override void Dispose(bool disposing)
{
{
if (disposing)
{
try
{
__dispose();
}
finally
{
// In finally so the radial base still cleans up if the local step throws.
base.Dispose(true);
}
}
else
{
try
{
ReleaseUnmanagedResources(false);
}
finally
{
base.Dispose(false);
}
}

}}
}
}
