/*
 * A managed proxy for a native AreaBasedLoadBoundaryLineDataAccessor, reached either through a
 * pointer it owns or through an AreaBasedLoadBoundaryLineDataWeakPointer. IsValidObject and
 * getValidObject use the owned pointer when it is set and otherwise fall back to the weak pointer.
 * Only the owned accessor is destroyed by ReleaseUnmanagedResources. Explicit disposal releases
 * the owned accessor and then disposes the weak pointer wrapper. The finalizer releases only the
 * owned accessor.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Collections.Immutable;
using System.Runtime.InteropServices;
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
using Autodesk.Revit.Proxy.Exceptions;
using static Autodesk.Revit.Proxy.Functions;

namespace Autodesk.Revit.Proxy.DB.Electrical
{
internal class AreaBasedLoadBoundaryLineDataProxy:IDisposable
{
/// <summary>
/// Weak route to an accessor owned elsewhere; never used to destroy it.
/// </summary>
protected readonly Autodesk.Revit.AreaBasedLoadBoundaryLineDataWeakPointer m_wpRefObject;
/// <summary>
/// Non-null only while this proxy owns the accessor.
/// </summary>
protected unsafe AreaBasedLoadBoundaryLineDataAccessor* m_pOwnedObject;

// instance methods

private void __dispose()
{
ReleaseUnmanagedResources(true);
global::System.GC.SuppressFinalize( this);
}

~AreaBasedLoadBoundaryLineDataProxy()
{
ReleaseUnmanagedResources(false);
}

internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
{
AreaBasedLoadBoundaryLineDataAccessor* nativeObject;
AreaBasedLoadBoundaryLineDataAccessor* ownedObject = m_pOwnedObject;
if (ownedObject != null)
{
if (disposing)
{
nativeObject = ownedObject;
// Disposing path: the native destructor runs, then delete frees the memory.
delete_AreaBasedLoadBoundaryLineDataAccessor(nativeObject);
delete(nativeObject, 32u);
}
else if (get_GarbageCollector() != null)
{
DiscardedObjectsHospice* hospice = Hospice(get_GarbageCollector());
AreaBasedLoadBoundaryLineDataAccessor* proxy = m_pOwnedObject;
// During finalization with a collector present, the accessor is handed to the hospice rather than
// destroyed here.
DiscardAreaBasedLoadBoundaryLineDataAccessor(hospice, proxy);
}
else if (IsHandleCreated())
{
nativeObject = m_pOwnedObject;
if (nativeObject != null)
{
// Without a collector, the accessor is deleted only if IsHandleCreated is true; otherwise it is
// left alone.
delete_AreaBasedLoadBoundaryLineDataAccessor(nativeObject);
delete(nativeObject, 32u);
}
}
// Nulling the field makes later release calls no-ops and sends lookups to the weak pointer.
m_pOwnedObject = null;
}
}

// properties
public unsafe bool IsValidObject
{
// Returned as a one-byte value for native callers.
[return: MarshalAs(UnmanagedType.U1)]
get
{
bool? result;
if(m_pOwnedObject!=null)
{
result = true;
}
else
{
// With no owned accessor, the result is whatever the weak handle reports.
result = m_wpRefObject.isValid();
}
global::System.GC.KeepAlive(this);
return result??default;
}
}

// protected member functions

protected unsafe AreaBasedLoadBoundaryLineDataAccessor* getValidObject()
{
AreaBasedLoadBoundaryLineDataAccessor* validObject = null;
AreaBasedLoadBoundaryLineDataAccessor* rawPtr = m_pOwnedObject;
if (rawPtr != null)
{
validObject = rawPtr;
}
else
{
// getValidPtr validates the weak handle and the resolved accessor before returning.
AreaBasedLoadBoundaryLineDataAccessor* wrTemp = m_wpRefObject.getValidPtr();
validObject = wrTemp;
}
// Reached when the proxy owns nothing and the weak pointer yields null.
if (validObject == null)
{
string exceptionMessage = "Cannot access disposed object of type AreaBasedLoadBoundaryLineDataAccessor.";
InvalidObjectExceptionProxy managedException = new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\gensrc\\APIAreaBasedLoadBoundaryLineDataAccessorProxy.cpp", 204, "Autodesk::Revit::Proxy::DB::Electrical::AreaBasedLoadBoundaryLineDataProxy::getValidObject"), exceptionMessage);
throw managedException;
}
global::System.GC.KeepAlive(this);
return validObject;
}

// internal member functions

internal unsafe AreaBasedLoadBoundaryLineDataAccessor* getNativeObjectAsAreaBasedLoadBoundaryLineDataAccessor()
{
return getValidObject();
}

protected virtual void Dispose(bool disposing)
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
// In finally so the weak handle is freed even if deleting the owned accessor throws.
m_wpRefObject.Dispose();
}
}
else
{
// The weak pointer wrapper is left to its own finalizer on this path.
ReleaseUnmanagedResources(false);
}

}}// end of method Dispose

// Named interface IDisposable methods
public void Dispose()
{
Dispose(true);
global::System.GC.SuppressFinalize(this);
global::System.GC.KeepAlive(this);
}// end of method Dispose

}
}
