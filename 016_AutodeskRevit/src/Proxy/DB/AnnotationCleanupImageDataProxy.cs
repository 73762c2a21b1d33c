/*
 * Owns a native AnnotationCleanupImageData object and destroys it when the proxy is disposed or
 * finalized. The constructor stores the pointer. getValidObject and
 * getNativeObjectAsAnnotationCleanupImageData hand it out until disposal.
 * ReleaseUnmanagedResources then destroys it and clears m_pOwnedObject, and after that
 * getValidObject throws. Explicit disposal deletes the object directly. Finalization instead
 * passes it to the collector's hospice when a collector exists, or deletes it when IsHandleCreated
 * returns true.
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
using Autodesk.Revit.Proxy.Exceptions;
using static Autodesk.Revit.Proxy.Functions;

namespace Autodesk.Revit.Proxy.DB
{
internal class AnnotationCleanupImageDataProxy:IDisposable
{
/// <summary>
/// Sole owner of the native object; null after release or after a rejected null argument.
/// </summary>
protected unsafe AnnotationCleanupImageData* m_pOwnedObject;
internal unsafe AnnotationCleanupImageDataProxy(AnnotationCleanupImageData* @object)
{
{

// The field is set before the null check. A rejected null therefore leaves it null, and the
// finalizer, which still runs for the half-built object, finds nothing to release.
m_pOwnedObject = @object;
if (@object == null)
{
string argument_name = "object";
ArgumentNullExceptionProxy managedException = new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\gensrc\\APIAnnotationCleanupImageDataProxy.cpp", 26, "Autodesk::Revit::Proxy::DB::AnnotationCleanupImageDataProxy::AnnotationCleanupImageDataProxy"), argument_name);
throw managedException;
}
}
}

// instance methods

private void __dispose()
{
ReleaseUnmanagedResources(true);
global::System.GC.SuppressFinalize( this);
}

~AnnotationCleanupImageDataProxy()
{
ReleaseUnmanagedResources(false);
}

internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
{
AnnotationCleanupImageData* nativeObject;
AnnotationCleanupImageData* ownedObject = m_pOwnedObject;
if (ownedObject != null)
{
if (disposing)
{
nativeObject = ownedObject;
// Disposing path: runs the native destructor, then frees the memory through delete.
delete_AnnotationCleanupImageData(nativeObject);
delete(nativeObject, 104u);
}
else if (get_GarbageCollector() != null)
{
// Finalizer path with a collector present: the pointer is handed to the hospice through
// DiscardAnnotationCleanupImageData and is not destroyed here.
DiscardedObjectsHospice* hospice = Hospice(get_GarbageCollector());
AnnotationCleanupImageData* proxy = m_pOwnedObject;
DiscardAnnotationCleanupImageData(hospice, proxy);
}
else if (IsHandleCreated())
{
// Reached only when no collector exists. If IsHandleCreated is also false, the object is neither
// deleted nor discarded, but the field is still cleared below.
nativeObject = m_pOwnedObject;
if (nativeObject != null)
{
delete_AnnotationCleanupImageData(nativeObject);
delete(nativeObject, 104u);
}
}
// Clearing the pointer turns any later release call into a no-op and makes getValidObject throw
// from then on.
m_pOwnedObject = null;
}
}

// protected member functions

protected unsafe AnnotationCleanupImageData* getValidObject()
{
AnnotationCleanupImageData* nativeObject = m_pOwnedObject;
if (nativeObject == null)
{
// Thrown for any use after disposal, because the owned pointer is the only route to the object.
string exceptionMessage = "Cannot access disposed object of type AnnotationCleanupImageData.";
InvalidObjectExceptionProxy managedException = new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\gensrc\\APIAnnotationCleanupImageDataProxy.cpp", 102, "Autodesk::Revit::Proxy::DB::AnnotationCleanupImageDataProxy::getValidObject"), exceptionMessage);
throw managedException;
}
return nativeObject;
}

// internal member functions

internal unsafe AnnotationCleanupImageData* getNativeObjectAsAnnotationCleanupImageData()
{
return getValidObject();
}

protected virtual void Dispose(bool disposing)
{
{

if (disposing)
{
ReleaseUnmanagedResources(true);
// Dispose() calls SuppressFinalize again afterwards; the repeat has no further effect.
global::System.GC.SuppressFinalize( this);
}
else
{
ReleaseUnmanagedResources(false);
}
}}// end of method Dispose

// Named interface IDisposable methods
public void Dispose()
{
Dispose(true);
global::System.GC.SuppressFinalize(this);
// Keeps the proxy alive until disposal has fully finished.
global::System.GC.KeepAlive(this);
}// end of method Dispose

}
}
