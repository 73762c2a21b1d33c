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
internal class RebarContainerParameterManagerProxy : System.IDisposable
{
	//! Weak pointer to local ref object.
	protected readonly Autodesk.Revit.RebarContainerParameterManagerWeakReference m_wpRefObject = null;
	//! Owned data stuff.
	protected unsafe global::RebarContainerParameterManager* m_pOwnedObject = null;
	/// <summary>
	/// An owned object is freed by this proxy; a borrowed one is reached only through the weak link.
	/// </summary>
	internal unsafe RebarContainerParameterManagerProxy(global::RebarContainerParameterManager* @object, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
	{
		m_wpRefObject = new Autodesk.Revit.RebarContainerParameterManagerWeakReference();
		if (owned) m_pOwnedObject = @object;
		else m_wpRefObject.assign(@object);
	}
	/// <summary>
	/// Finalizes an instance of the <see cref="RebarContainerParameterManagerProxy"/> class.
	/// </summary>
	/// <remarks>Allows an object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection. </remarks>
	~RebarContainerParameterManagerProxy()
	{
		ReleaseUnmanagedResources(false);
	}
	//! Releases the unmanaged resources used by the RebarContainerParameterManagerProxy and optionally releases the managed resources.
	internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		unsafe
		{
			global::RebarContainerParameterManager* pNativeObject = m_pOwnedObject;
			if (null != pNativeObject)
			{
				if(disposing)
				{
					// Dispose method call: delete owned object now.
					global::RebarContainerParameterManager* pNativeLoc = pNativeObject;
					Module1.deleteRebarContainerParameterManager(pNativeLoc);
					Module1.freeRebarContainerParameterManager(pNativeLoc);
				}
				else
				{
					// If in API context, add to hospice to protect against GC issue during API commit:
					// If not in API context, this will be True and object will be deleted.
					if (Module1.hospiceForCurrentAPIContext() != null)
					{
						global::DiscardedObjectsHospice* pHospice = Module1.getDiscardedObjectsHospice(Module1.hospiceForCurrentAPIContext());
						pNativeObject = m_pOwnedObject;
						Module1.addNativeObjectToHospice(pHospice, pNativeObject);
					}
					else if (Module1.destructorIsForced())
					{
						// We're in context with no hospice, but we're still being invoked from the destructor
						// so go ahead and free the underlying resources:
						pNativeObject = m_pOwnedObject;
						global::RebarContainerParameterManager* pNativeLoc = pNativeObject;
						if (null != pNativeLoc)
						{
							Module1.deleteRebarContainerParameterManager(pNativeLoc);
							Module1.freeRebarContainerParameterManager(pNativeLoc);
						}
					}
				}
				m_pOwnedObject = null;
			}
		}
	}
	/// <summary>
	/// True if the C++ object has not been destroyed yet. This is not the same as the managed object being alive.
	/// </summary>
	public unsafe bool IsValidObject
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool bRet;
			
			if (null !=  m_pOwnedObject)
				bRet = true;
			else
				bRet = m_wpRefObject.isValid();
			GC.KeepAlive(this);
			return bRet;
		}
	}
	//! The "get" access to the native pointer. If underlying pointer is null, throws an exception.
	protected unsafe global::RebarContainerParameterManager* getValidObject()
	{
		global::RebarContainerParameterManager* pRetPtr;
		global::RebarContainerParameterManager* pTPtr = m_pOwnedObject;
		if (null != pTPtr)
		{
			pRetPtr = pTPtr;
		}
		else
			pRetPtr = m_wpRefObject.getValidPtr();
		if (null == pRetPtr)
		{
			throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\gensrc\APIRebarContainerParamManagerProxy.cpp", 388, "Autodesk::Revit::Proxy::DB::Structure::RebarContainerParameterManagerProxy::getValidObject"), "Cannot access disposed object of type RebarContainerParameterManager.");
		}
		GC.KeepAlive(this);
		return pRetPtr;
	}
	//! Returns the underlying native object as an RebarContainerParameterManager.
	internal unsafe global::RebarContainerParameterManager* getNativeObjectAsRebarContainerParameterManager()
	{
		return getValidObject();
	}
	/// <summary>
	/// Implements the non-public virtual Dispose method.
	/// </summary>
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				ReleaseUnmanagedResources(true);
			}
			finally
			{
				m_wpRefObject.Dispose();
			}
		}
		else
		{
			ReleaseUnmanagedResources(false);
		}
	}
	/// <summary>
	/// Releases resources of the RebarContainerParameterManagerProxy.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

}

}
