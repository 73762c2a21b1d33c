/*
 * Owns a native AnnotationMultipleAlignmentHelper through m_pOwnedObject, which the constructor
 * requires to be non-null. getValidObject hands out that pointer, as does
 * getNativeObjectAsAnnotationMultipleAlignmentHelper through it. Once the pointer is null,
 * getValidObject throws InvalidObjectExceptionProxy. Explicit disposal and finalization both go
 * through ReleaseUnmanagedResources: it receives true from Dispose and __dispose, and false from
 * the finalizer and from Dispose(false).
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
using Autodesk.Revit.Proxy.Exceptions;
using static Autodesk.Revit.Proxy.Functions;

namespace Autodesk.Revit.Proxy.DB
{
internal partial class AnnotationMultipleAlignmentUtilsProxy:IDisposable
{
/// <summary>
/// Only reference to the native helper held by this proxy.
/// </summary>
protected unsafe AnnotationMultipleAlignmentHelper* m_pOwnedObject;
internal unsafe AnnotationMultipleAlignmentUtilsProxy(AnnotationMultipleAlignmentHelper* @object)
{
{

// Stored before the null check, so when a null argument throws, the field is already null for the
// finalizer.
m_pOwnedObject = @object;
if (@object == null)
{
string argument_name = "object";
ArgumentNullExceptionProxy managedException = new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\gensrc\\APIAnnotationMultipleAlignmentHelperProxy.cpp", 25, "Autodesk::Revit::Proxy::DB::AnnotationMultipleAlignmentUtilsProxy::AnnotationMultipleAlignmentUtilsProxy"), argument_name);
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

~AnnotationMultipleAlignmentUtilsProxy()
{
// Passing false tells ReleaseUnmanagedResources the call comes from finalization, not explicit
// disposal.
ReleaseUnmanagedResources(false);
}

// protected member functions

protected unsafe AnnotationMultipleAlignmentHelper* getValidObject()
{
AnnotationMultipleAlignmentHelper* nativeObject = m_pOwnedObject;
// A null pointer here means the helper was released or never supplied.
if (nativeObject == null)
{
string exceptionMessage = "Cannot access disposed object of type AnnotationMultipleAlignmentHelper.";
InvalidObjectExceptionProxy managedException = new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\gensrc\\APIAnnotationMultipleAlignmentHelperProxy.cpp", 125, "Autodesk::Revit::Proxy::DB::AnnotationMultipleAlignmentUtilsProxy::getValidObject"), exceptionMessage);
throw managedException;
}
return nativeObject;
}

// internal member functions

internal unsafe AnnotationMultipleAlignmentHelper* getNativeObjectAsAnnotationMultipleAlignmentHelper()
{
return getValidObject();
}

protected virtual void Dispose(bool disposing)
{
{

if (disposing)
{
// __dispose releases with true and suppresses finalization; Dispose() then suppresses it again
// with no extra effect.
__dispose();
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
// Keeps the proxy reachable until release has finished.
global::System.GC.KeepAlive(this);
}// end of method Dispose

}
}
