/*
 * A managed proxy for radial dimension geometry options with no native state of its own.
 * DiameterDimensionGeometryOptionsProxy uses it as its base. Its constructors cast the native
 * pointer to DimensionGeometryOptions* and forward it, with or without the ownership flag, to
 * DimensionGeometryOptionsProxy. Disposal runs the empty local release step, then the base Dispose
 * with the same disposing value inside finally.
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
internal class RadialDimensionGeometryOptionsProxy:Autodesk.Revit.Proxy.DB.DimensionGeometryOptionsProxy
{
/// <summary>
/// The ownership flag is forwarded unchanged to the base.
/// </summary>
internal unsafe RadialDimensionGeometryOptionsProxy(RadialDimensionGeometryOptions* @object, bool owned):base((DimensionGeometryOptions*)@object, owned)
{

}

internal unsafe RadialDimensionGeometryOptionsProxy(RadialDimensionGeometryOptions* @object):base((DimensionGeometryOptions*)@object)
{

}

private void __dispose()
{
ReleaseUnmanagedResources(true);
global::System.GC.SuppressFinalize( this);
}

~RadialDimensionGeometryOptionsProxy()
{
ReleaseUnmanagedResources(false);
}

/// <summary>
/// Empty because the native pointer is held by DimensionGeometryOptionsProxy.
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
// In finally so the base releases its pointer even if the local step throws.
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
