/*
 * Tracks a native area-based load boundary line data accessor through a weak pointer, so proxies
 * can detect when that accessor has gone away. Lookups resolve the handle with get_PtrToNative and
 * cast the result to AreaBasedLoadBoundaryLineDataAccessor. All disposal routes and the finalizer
 * converge on deleteWeakPointer. Nulling the field there makes a second release call do nothing.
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
internal class AreaBasedLoadBoundaryLineDataWeakPointer:IDisposable
{
/// <summary>
/// Native weak handle to the accessor; null after release.
/// </summary>
private unsafe NativeAreaBasedLoadBoundaryLineDataWeakPtr* m_weakPtr;

private void __dispose()
{
deleteWeakPointer();
}

~AreaBasedLoadBoundaryLineDataWeakPointer()
{
deleteWeakPointer();
}

// internal member functions

internal unsafe bool isValid()
{
// True only when the wrapper still holds its handle and that handle still resolves to a live
// native object.
bool result = m_weakPtr!=null && get_PtrToNative((ProxyLink*)m_weakPtr)!=null;
global::System.GC.KeepAlive(this);
return result;
}

internal unsafe AreaBasedLoadBoundaryLineDataAccessor* getValidPtr()
{
// The handle is checked before use, and the resolved accessor pointer is checked after the cast.
validateManagedInstance(m_weakPtr);
AreaBasedLoadBoundaryLineDataAccessor* result = (AreaBasedLoadBoundaryLineDataAccessor*)get_PtrToNative((ProxyLink*)m_weakPtr);
validateNativeInstance(result);
global::System.GC.KeepAlive(this);
return result;
}

// private member functions

private unsafe void deleteWeakPointer()
{
try
{
// Works on a local copy. The field itself is nulled in finally, whether or not the native delete
// succeeds.
NativeAreaBasedLoadBoundaryLineDataWeakPtr* weakPtr = m_weakPtr;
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
// Explicit disposal has already released the handle, so the finalizer is no longer needed.
global::System.GC.SuppressFinalize(this);
global::System.GC.KeepAlive(this);
}// end of method Dispose

}
}
