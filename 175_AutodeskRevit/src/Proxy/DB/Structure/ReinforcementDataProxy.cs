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
internal partial class ReinforcementDataProxy : System.IDisposable
{
	//! Weak pointer to local ref object.
	protected readonly Autodesk.Revit.ReinforcementDataWeakReference m_wpRefObject = null;
	//! Owned data stuff.
	protected unsafe global::ReinforcementData* m_pOwnedObject = null;
	/// <summary>
	/// An owned object is freed by this proxy; a borrowed one is reached only through the weak link.
	/// </summary>
	internal unsafe ReinforcementDataProxy(global::ReinforcementData* @object, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
	{
		m_wpRefObject = new Autodesk.Revit.ReinforcementDataWeakReference();
		if (owned) m_pOwnedObject = @object;
		else m_wpRefObject.assign(@object);
	}
	/// <summary>
	/// Finalizes an instance of the <see cref="ReinforcementDataProxy"/> class.
	/// </summary>
	/// <remarks>Allows an object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection. </remarks>
	~ReinforcementDataProxy()
	{
		ReleaseUnmanagedResources(false);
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
	protected unsafe global::ReinforcementData* getValidObject()
	{
		global::ReinforcementData* pRetPtr;
		global::ReinforcementData* pTPtr = m_pOwnedObject;
		if (null != pTPtr)
		{
			pRetPtr = pTPtr;
		}
		else
			pRetPtr = m_wpRefObject.getValidPtr();
		if (null == pRetPtr)
		{
			throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\gensrc\APIReinforcementDataProxy.cpp", 70, "Autodesk::Revit::Proxy::DB::Structure::ReinforcementDataProxy::getValidObject"), "Cannot access disposed object of type ReinforcementData.");
		}
		GC.KeepAlive(this);
		return pRetPtr;
	}
	//! Returns the underlying native object as an ReinforcementData.
	internal unsafe global::ReinforcementData* getNativeObjectAsReinforcementData()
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
	/// Releases resources of the ReinforcementDataProxy.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

}

}
