/*
 * A proxy for an arc length dimension that keeps no native state of its own. The native
 * ArcLengthDim pointer is cast to AngularDim* and passed to AngularDimensionProxy, with or without
 * the ownership flag. Disposal runs the empty local release step and then, inside finally, the
 * base Dispose with the same disposing value.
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
internal class ArcLengthDimensionProxy:Autodesk.Revit.Proxy.DB.AngularDimensionProxy
{
/// <summary>
/// Ownership is passed on unchanged to the base constructor.
/// </summary>
internal unsafe ArcLengthDimensionProxy(ArcLengthDim* @object, bool owned):base((AngularDim*)@object, owned)
{

}

internal unsafe ArcLengthDimensionProxy(ArcLengthDim* @object):base((AngularDim*)@object)
{

}

private void __dispose()
{
ReleaseUnmanagedResources(true);
global::System.GC.SuppressFinalize( this);
}

~ArcLengthDimensionProxy()
{
ReleaseUnmanagedResources(false);
}

/// <summary>
/// Empty: the only native pointer belongs to the base proxy.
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
// In finally so the base always releases, even if the local step throws.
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
// The non-disposing path also chains to the base.
base.Dispose(false);
}
}

}}
}
}
