using System;
using Autodesk.Revit.Proxy.Exceptions;

using Autodesk.Revit;
using System.Runtime.InteropServices;

// This is a generated file, please do not edit.

namespace Autodesk.Revit
{
internal class ReinforcementDataWeakReference : System.IDisposable
{
	//! Finalizes an instance of the <see cref="ReinforcementDataWeakReference"/> class.
	/// <remarks>Allows an object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection. </remarks>
	~ReinforcementDataWeakReference()
	{
		deleteWeakPointer();
	}
	/// <summary>
	/// Drops any earlier link, then binds a new 8-byte native link to pObject.
	/// </summary>
	internal unsafe void assign(global::ReinforcementData* pObject)
	{
		deleteWeakPointer();
		global::ReinforcementDataWeakHandle* pWeakPtr = (global::ReinforcementDataWeakHandle*)Module1.@new(8ul);
		Module1.mon((global::ProxyLink*)pWeakPtr, Module1.mom((global::ReferenceableClass*)pObject));
		m_weakPtr = pWeakPtr;
	}

	/// <summary>
	/// True while the link exists and still leads to a native object.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe bool isValid()
	{
		bool valid = m_weakPtr != null && Module1.mof((global::ProxyLink*)m_weakPtr) != null;
		GC.KeepAlive(this);
		return valid;
	}

	internal unsafe global::ReinforcementData* getValidPtr()
	{
		Module1.validateManagedInstance(m_weakPtr);
		global::ReinforcementData* ret = (global::ReinforcementData*)Module1.mof((global::ProxyLink*)m_weakPtr);
		Module1.validateNativeInstance(ret);
		GC.KeepAlive(this);
		return ret;
	}

	//! Releases the native weak pointer held by the ReinforcementDataWeakReference.
	private unsafe void deleteWeakPointer()
	{
		try
		{
			unsafe
			{			
				ReinforcementDataWeakHandle* toDelete = m_weakPtr;
				if(null != toDelete)
				{
					// invoke the native destructor:
					Module1.weakpointer_ReinforcementData_Delete(toDelete, 1u);
				
				}
			}
		}
		finally
		{			
			unsafe
			{
				m_weakPtr = (ReinforcementDataWeakHandle*)null;
			}
		}
	}
	//! Implements the non-public virtual Dispose method.
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)		{
		if (disposing)
			deleteWeakPointer();
		else
		{
			deleteWeakPointer();
		}
	}
	/// <summary>
	/// Releases resources of the ReinforcementDataWeakReference.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
	private unsafe ReinforcementDataWeakHandle* m_weakPtr = null;
}
}
