/*
 * Wraps a native weak pointer to an annotation cleanup options object, so proxies can ask whether
 * that object still exists and get its address. isValid and getValidPtr both resolve the handle
 * through get_PtrToNative. Dispose, Dispose(bool), the finalizer and __dispose all end in
 * deleteWeakPointer. That method clears the field every time, so whichever release runs second
 * finds null and does nothing.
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

namespace Autodesk.Revit
{
internal class AnnotationCleanupOptionsWeakPointer:IDisposable
{
/// <summary>
/// Native weak handle; null once it has been released.
/// </summary>
private unsafe NativeAnnotationCleanupOptionsWeakPtr* m_weakPtr;

private void __dispose()
{
deleteWeakPointer();
}

~AnnotationCleanupOptionsWeakPointer()
{
deleteWeakPointer();
}

// internal member functions

internal unsafe bool isValid()
{
// False in two cases: the handle was already released, or the native object it tracks no longer
// exists.
bool result = m_weakPtr!=null && get_PtrToNative((ProxyLink*)m_weakPtr)!=null;
// Keeps this wrapper reachable until the native lookup returns, so the finalizer cannot free the
// handle in the middle of the call.
global::System.GC.KeepAlive(this);
return result;
}

internal unsafe AnnotationCleanupOptions* getValidPtr()
{
validateManagedInstance(m_weakPtr);
AnnotationCleanupOptions* result = (AnnotationCleanupOptions*)get_PtrToNative((ProxyLink*)m_weakPtr);
validateNativeInstance(result);
global::System.GC.KeepAlive(this);
return result;
}

// private member functions

private unsafe void deleteWeakPointer()
{
try
{
// The finally block nulls the field even if the native delete throws, so Dispose followed by the
// finalizer never deletes the same handle twice.
NativeAnnotationCleanupOptionsWeakPtr* weakPtr = m_weakPtr;
if(weakPtr!=null)
{
void* deleted = delete_WeakPointer(weakPtr, 1u);
}
}
finally
{
m_weakPtr = null;
}
}

protected virtual void Dispose(bool disposing)
{
{

if (disposing)
{
deleteWeakPointer();
}
else
{
deleteWeakPointer();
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
