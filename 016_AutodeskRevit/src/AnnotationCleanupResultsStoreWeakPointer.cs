/*
 * Holds a native weak pointer to an annotation cleanup results store and answers whether the store
 * is still alive. isValid returns a flag. getValidPtr returns the resolved address after
 * validating both the handle and the result. The handle is freed by deleteWeakPointer, which every
 * disposal path and the finalizer call. Because the field is nulled in a finally block, calling
 * release more than once is harmless.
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
internal class AnnotationCleanupResultsStoreWeakPointer:IDisposable
{
/// <summary>
/// Native weak handle shared by the lookup methods; set to null when released.
/// </summary>
private unsafe NativeAnnotationCleanupResultsStoreWeakPtr* m_weakPtr;

private void __dispose()
{
deleteWeakPointer();
}

~AnnotationCleanupResultsStoreWeakPointer()
{
deleteWeakPointer();
}

// internal member functions

internal unsafe bool isValid()
{
// Checks the handle first, so a released wrapper reports false without calling into native code.
bool result = m_weakPtr!=null && get_PtrToNative((ProxyLink*)m_weakPtr)!=null;
global::System.GC.KeepAlive(this);
return result;
}

internal unsafe AnnotationCleanupResultsStore* getValidPtr()
{
// Validates the handle before it is dereferenced, then validates the native pointer it resolves
// to.
validateManagedInstance(m_weakPtr);
AnnotationCleanupResultsStore* result = (AnnotationCleanupResultsStore*)get_PtrToNative((ProxyLink*)m_weakPtr);
validateNativeInstance(result);
// Prevents the finalizer from releasing the handle while the pointer is being resolved.
global::System.GC.KeepAlive(this);
return result;
}

// private member functions

private unsafe void deleteWeakPointer()
{
try
{
NativeAnnotationCleanupResultsStoreWeakPtr* weakPtr = m_weakPtr;
if(weakPtr!=null)
{
void* deleted = delete_WeakPointer(weakPtr, 1u);
}
}
finally
{
// Cleared on every path, including a throwing delete, so repeated release calls are no-ops.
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
