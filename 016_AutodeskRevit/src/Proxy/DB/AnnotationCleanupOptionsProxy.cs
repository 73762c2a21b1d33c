/*
 * A managed proxy that reaches a native AnnotationCleanupOptions object in one of two ways. If it
 * owns the object, it uses the owned pointer. If it owns none, it goes through an
 * AnnotationCleanupOptionsWeakPointer to an object owned elsewhere. IsValidObject and
 * getValidObject try the owned pointer first and fall back to the weak pointer, while
 * ReleaseUnmanagedResources destroys only the owned object. Explicit disposal releases the owned
 * object and then disposes the weak pointer wrapper. Finalization releases only the owned object.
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
internal class AnnotationCleanupOptionsProxy:IDisposable
{
/// <summary>
/// Consulted only when m_pOwnedObject is null; it never destroys the object it points to.
/// </summary>
protected readonly Autodesk.Revit.AnnotationCleanupOptionsWeakPointer m_wpRefObject;
/// <summary>
/// Non-null only while this proxy owns the native object; cleared when released.
/// </summary>
protected unsafe AnnotationCleanupOptions* m_pOwnedObject;

// instance methods

private void __dispose()
{
ReleaseUnmanagedResources(true);
global::System.GC.SuppressFinalize( this);
}

~AnnotationCleanupOptionsProxy()
{
ReleaseUnmanagedResources(false);
}

internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
{
AnnotationCleanupOptions* nativeObject;
AnnotationCleanupOptions* ownedObject = m_pOwnedObject;
if (ownedObject != null)
{
if (disposing)
{
// Disposing path: native destructor first, then the memory is freed through delete.
nativeObject = ownedObject;
delete_AnnotationCleanupOptions(nativeObject);
delete(nativeObject, 56u);
}
else if (get_GarbageCollector() != null)
{
// During finalization with a collector present, the object is handed to the hospice rather than
// destroyed here.
DiscardedObjectsHospice* hospice = Hospice(get_GarbageCollector());
AnnotationCleanupOptions* proxy = m_pOwnedObject;
DiscardAnnotationCleanupOptions(hospice, proxy);
}
else if (IsHandleCreated())
{
nativeObject = m_pOwnedObject;
if (nativeObject != null)
{
delete_AnnotationCleanupOptions(nativeObject);
delete(nativeObject, 56u);
}
}
// Nulling the field makes repeated releases no-ops. Later lookups then go to the weak pointer.
m_pOwnedObject = null;
}
}

// properties
public unsafe bool IsValidObject
{
// Marshals the flag as a single byte for native callers.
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
result = m_wpRefObject.isValid();
}
global::System.GC.KeepAlive(this);
// Both branches assign result, so the default fallback (false) is never taken here.
return result??default;
}
}

// protected member functions

protected unsafe AnnotationCleanupOptions* getValidObject()
{
AnnotationCleanupOptions* validObject = null;
AnnotationCleanupOptions* rawPtr = m_pOwnedObject;
if (rawPtr != null)
{
validObject = rawPtr;
}
else
{
// getValidPtr validates the weak handle and the native object it resolves to before returning.
AnnotationCleanupOptions* wrTemp = m_wpRefObject.getValidPtr();
validObject = wrTemp;
}
if (validObject == null)
{
string exceptionMessage = "Cannot access disposed object of type AnnotationCleanupOptions.";
InvalidObjectExceptionProxy managedException = new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\gensrc\\APIAnnotationCleanupOptionsProxy.cpp", 350, "Autodesk::Revit::Proxy::DB::AnnotationCleanupOptionsProxy::getValidObject"), exceptionMessage);
throw managedException;
}
global::System.GC.KeepAlive(this);
return validObject;
}

// internal member functions

internal unsafe AnnotationCleanupOptions* getNativeObjectAsAnnotationCleanupOptions()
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
// Runs in finally so the weak handle is released even if deleting the owned object throws.
m_wpRefObject.Dispose();
}
}
else
{
// The finalizer path leaves m_wpRefObject alone; that wrapper releases its handle through its own
// finalizer.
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
