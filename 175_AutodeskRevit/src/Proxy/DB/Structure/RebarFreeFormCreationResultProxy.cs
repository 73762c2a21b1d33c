using System;
using Autodesk.Revit.Proxy.Exceptions;

using Autodesk.Revit;
using System.Runtime.InteropServices;

// This is a generated file, please do not edit.

namespace Autodesk.Revit.Proxy.DB.Structure
{
/// <summary>
/// Provides access to native Revit objects.
/// </summary>
internal class RebarFreeFormCreationResultProxy : System.IDisposable
{
	//! Owned data stuff.
	protected unsafe global::RebarFreeFormCreationResult* m_pOwnedObject = null;
	internal unsafe RebarFreeFormCreationResultProxy(global::RebarFreeFormCreationResult* @object)
	{
		m_pOwnedObject = @object;
		if (null == @object)
		{
			throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\gensrc\APIRebarProxy.cpp", 84, "Autodesk::Revit::Proxy::DB::Structure::RebarFreeFormCreationResultProxy::RebarFreeFormCreationResultProxy"), "object");
		}
	}
	/// <summary>
	/// Finalizes an instance of the <see cref="RebarFreeFormCreationResultProxy"/> class.
	/// </summary>
	/// <remarks>Allows an object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection. </remarks>
	~RebarFreeFormCreationResultProxy()
	{
		ReleaseUnmanagedResources(false);
	}
	//! Releases the unmanaged resources used by the RebarFreeFormCreationResultProxy and optionally releases the managed resources.
	internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		unsafe
		{
			global::RebarFreeFormCreationResult* pNativeObject = m_pOwnedObject;
			if (null != pNativeObject)
			{
				if(disposing)
				{
					// Dispose method call: delete owned object now.
					Module1.@delete(m_pOwnedObject,(ulong) 16);
				}
				else
				{
					// If in API context, add to hospice to protect against GC issue during API commit:
					// If not in API context, this will be True and object will be deleted.
					if (Module1.hospiceForCurrentAPIContext() != null)
					{
						Module1.addNativeObjectToHospice(Module1.getDiscardedObjectsHospice(Module1.hospiceForCurrentAPIContext()), m_pOwnedObject);
					}
					else if (Module1.destructorIsForced())
					{
						// We're in context with no hospice, but we're still being invoked from the destructor
						// so go ahead and free the underlying resources:
							Module1.@delete(m_pOwnedObject,(ulong) 16);
					}
				}
				m_pOwnedObject = null;
			}
		}
	}
	//! The get access to the native pointer. If underlying pointer is null, throws an exception.
	protected unsafe global::RebarFreeFormCreationResult* getValidObject()
	{
			unsafe
			{
				global::RebarFreeFormCreationResult* pWorkerPtr = m_pOwnedObject;
				if (null == pWorkerPtr)
				{
					throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\gensrc\APIRebarProxy.cpp", 159, "Autodesk::Revit::Proxy::DB::Structure::RebarFreeFormCreationResultProxy::getValidObject"), "Cannot access disposed object of type RebarFreeFormCreationResult.");
				}
				return pWorkerPtr;
			}
	}
	//! Returns the underlying native object as an RebarFreeFormCreationResult.
	internal unsafe global::RebarFreeFormCreationResult* getNativeObjectAsRebarFreeFormCreationResult()
	{
		return getValidObject();
	}
	/// <summary>
	/// Implements the non-public virtual Dispose method.
	/// </summary>
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
			ReleaseUnmanagedResources(true);
		else
		{
			   ReleaseUnmanagedResources(false);
		}
	}
	/// <summary>
	/// Releases resources of the RebarFreeFormCreationResultProxy.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

}

}
