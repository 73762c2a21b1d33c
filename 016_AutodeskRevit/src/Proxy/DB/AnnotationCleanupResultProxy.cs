/*
 * Owns a native AnnotationCleanupResult and ties its lifetime to this proxy. The constructor
 * rejects a null pointer. getValidObject, and getNativeObjectAsAnnotationCleanupResult through it,
 * return the pointer until ReleaseUnmanagedResources destroys the object and clears the field.
 * Dispose(true) deletes directly. The finalizer either passes the object to the collector's
 * hospice or, with no collector, deletes it if IsHandleCreated is true.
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
internal class AnnotationCleanupResultProxy:IDisposable
{
/// <summary>
/// Only reference to the native result; null after release.
/// </summary>
protected unsafe AnnotationCleanupResult* m_pOwnedObject;
internal unsafe AnnotationCleanupResultProxy(AnnotationCleanupResult* @object)
{
{

// Assigned before validation, so a null argument leaves nothing for the finalizer to free when the
// constructor throws.
m_pOwnedObject = @object;
if (@object == null)
{
string argument_name = "object";
ArgumentNullExceptionProxy managedException = new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\gensrc\\APIAnnotationCleanupResultProxy.cpp", 26, "Autodesk::Revit::Proxy::DB::AnnotationCleanupResultProxy::AnnotationCleanupResultProxy"), argument_name);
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

~AnnotationCleanupResultProxy()
{
ReleaseUnmanagedResources(false);
}

internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
{
AnnotationCleanupResult* nativeObject;
AnnotationCleanupResult* ownedObject = m_pOwnedObject;
// A null field means the object was already released, so nothing is done twice.
if (ownedObject != null)
{
if (disposing)
{
nativeObject = ownedObject;
delete_AnnotationCleanupResult(nativeObject);
// The native destructor must run before delete frees the memory.
delete(nativeObject, 32u);
}
else if (get_GarbageCollector() != null)
{
DiscardedObjectsHospice* hospice = Hospice(get_GarbageCollector());
AnnotationCleanupResult* proxy = m_pOwnedObject;
// The finalizer does not destroy the object itself when a collector exists; the hospice receives
// the pointer instead.
DiscardAnnotationCleanupResult(hospice, proxy);
}
else if (IsHandleCreated())
{
nativeObject = m_pOwnedObject;
if (nativeObject != null)
{
// Fallback when there is no collector: delete only when IsHandleCreated returns true, otherwise
// leave the object untouched.
delete_AnnotationCleanupResult(nativeObject);
delete(nativeObject, 32u);
}
}
// Set on every branch, so getValidObject fails on any later access.
m_pOwnedObject = null;
}
}

// protected member functions

protected unsafe AnnotationCleanupResult* getValidObject()
{
AnnotationCleanupResult* nativeObject = m_pOwnedObject;
if (nativeObject == null)
{
// Raised on access after disposal, or after construction failed on a null pointer.
string exceptionMessage = "Cannot access disposed object of type AnnotationCleanupResult.";
InvalidObjectExceptionProxy managedException = new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\gensrc\\APIAnnotationCleanupResultProxy.cpp", 102, "Autodesk::Revit::Proxy::DB::AnnotationCleanupResultProxy::getValidObject"), exceptionMessage);
throw managedException;
}
return nativeObject;
}

// internal member functions

internal unsafe AnnotationCleanupResult* getNativeObjectAsAnnotationCleanupResult()
{
return getValidObject();
}

protected virtual void Dispose(bool disposing)
{
{

if (disposing)
{
ReleaseUnmanagedResources(true);
// The finalizer is suppressed here and again in Dispose(); repeating the call is harmless.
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
global::System.GC.KeepAlive(this);
}// end of method Dispose

}
}
