/*
 * A managed proxy for a base point element that adds no state to ElementProxy. Disposal first runs
 * this class's empty release step, then the base Dispose with the same disposing value. The base
 * call is made in a finally block, so base cleanup still happens if the local step throws.
 */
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
internal class BasePointProxy:Autodesk.Revit.Proxy.DB.ElementProxy
{

private void __dispose()
{
ReleaseUnmanagedResources(true);
global::System.GC.SuppressFinalize( this);
}

~BasePointProxy()
{
ReleaseUnmanagedResources(false);
}

/// <summary>
/// Empty because all native state lives in ElementProxy.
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
// Runs in finally so ElementProxy releases its resources regardless of the step above.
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
