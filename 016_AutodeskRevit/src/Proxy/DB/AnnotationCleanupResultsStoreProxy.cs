/*
 * A managed proxy for a native AnnotationCleanupResultsStore, which it reaches either through a
 * pointer it owns or through an AnnotationCleanupResultsStoreWeakPointer. The owned pointer takes
 * priority in IsValidObject and getValidObject. The weak pointer is consulted only when no object
 * is owned. Only the owned store is destroyed by ReleaseUnmanagedResources. Dispose(true) also
 * disposes the weak pointer wrapper, while the finalizer leaves that wrapper to its own finalizer.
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

namespace Autodesk.Revit.Proxy.DB
{
internal class AnnotationCleanupResultsStoreProxy:IDisposable
{
/// <summary>
/// Weak route to a store owned elsewhere; used only when m_pOwnedObject is null.
/// </summary>
protected readonly Autodesk.Revit.AnnotationCleanupResultsStoreWeakPointer m_wpRefObject;
/// <summary>
/// Set while this proxy owns the store; cleared once released.
/// </summary>
protected unsafe AnnotationCleanupResultsStore* m_pOwnedObject;

// instance methods

private void __dispose()
{
ReleaseUnmanagedResources(true);
global::System.GC.SuppressFinalize( this);
}

~AnnotationCleanupResultsStoreProxy()
{
ReleaseUnmanagedResources(false);
}

internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
{
AnnotationCleanupResultsStore* nativeObject;
AnnotationCleanupResultsStore* ownedObject = m_pOwnedObject;
if (ownedObject != null)
{
if (disposing)
{
nativeObject = ownedObject;
// Explicit disposal: destructor first, then the memory is freed through delete.
delete_AnnotationCleanupResultsStore(nativeObject);
delete(nativeObject, 16u);
}
else if (get_GarbageCollector() != null)
{
DiscardedObjectsHospice* hospice = Hospice(get_GarbageCollector());
AnnotationCleanupResultsStore* proxy = m_pOwnedObject;
// During finalization with a collector present, the store is discarded into the hospice rather
// than destroyed here.
DiscardAnnotationCleanupResultsStore(hospice, proxy);
}
else if (IsHandleCreated())
{
nativeObject = m_pOwnedObject;
if (nativeObject != null)
{
// No collector: the store is deleted only when IsHandleCreated returns true.
delete_AnnotationCleanupResultsStore(nativeObject);
delete(nativeObject, 16u);
}
}
// Later calls see null and skip release; lookups fall through to the weak pointer.
m_pOwnedObject = null;
}
}

// properties
public unsafe bool IsValidObject
{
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
// With no owned store, validity depends entirely on whether the weak handle still resolves.
result = m_wpRefObject.isValid();
}
global::System.GC.KeepAlive(this);
// The null-coalescing fallback cannot apply, since both branches assign result.
return result??default;
}
}

// protected member functions

protected unsafe AnnotationCleanupResultsStore* getValidObject()
{
AnnotationCleanupResultsStore* validObject = null;
AnnotationCleanupResultsStore* rawPtr = m_pOwnedObject;
if (rawPtr != null)
{
validObject = rawPtr;
}
else
{
// Validates the weak handle and the resolved store before returning the pointer.
AnnotationCleanupResultsStore* wrTemp = m_wpRefObject.getValidPtr();
validObject = wrTemp;
}
// Reached when neither route yields a live store.
if (validObject == null)
{
string exceptionMessage = "Cannot access disposed object of type AnnotationCleanupResultsStore.";
InvalidObjectExceptionProxy managedException = new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\gensrc\\APIAnnotationCleanupResultsStoreProxy.cpp", 101, "Autodesk::Revit::Proxy::DB::AnnotationCleanupResultsStoreProxy::getValidObject"), exceptionMessage);
throw managedException;
}
global::System.GC.KeepAlive(this);
return validObject;
}

// internal member functions

internal unsafe AnnotationCleanupResultsStore* getNativeObjectAsAnnotationCleanupResultsStore()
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
// In finally so the weak handle is released even if the owned store's deletion throws.
m_wpRefObject.Dispose();
}
}
else
{
// Only the owned store is released here; the weak pointer wrapper is finalizable on its own.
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
