using System;
using Autodesk.Revit.Proxy.Exceptions;

using Autodesk.Revit;
using System.Runtime.InteropServices;

// This is a generated file, please do not edit.

namespace Autodesk.Revit
{
internal class RebarShapeDrivenAccessorWeakReference : System.IDisposable
{
	//! Finalizes an instance of the <see cref="RebarShapeDrivenAccessorWeakReference"/> class.
	/// <remarks>Allows An object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection. </remarks>
	~RebarShapeDrivenAccessorWeakReference()
	{
		deleteWeakPointer();
	}
	internal unsafe RebarShapeDrivenAccessor* getValidPtr()
	{
			unsafe
			{
				Module1.validateManagedInstance(m_weakPtr);
				RebarShapeDrivenAccessor* ret = (RebarShapeDrivenAccessor*)(Module1.getRealProxy((ProxyLink*)m_weakPtr));
				Module1.validateNativeInstance(ret);
				GC.KeepAlive(this);
				return ret;
			}
	}
	//! Releases the native weak pointer held by the RebarShapeDrivenAccessorWeakReference.
	private unsafe void deleteWeakPointer()
	{
		try
		{
			unsafe
			{			
				RebarShapeDrivenAccessorWeakHandle* toDelete = m_weakPtr;
				if(null != toDelete)
				{
					// invoke the native destructor:
					Module1.weakpointer_RebarShapeDrivenAccessor_Delete(toDelete, 1u);
				
				}
			}
		}
		finally
		{			
			unsafe
			{
				m_weakPtr = (RebarShapeDrivenAccessorWeakHandle*)null;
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
	/// Releases resources of the RebarShapeDrivenAccessorWeakReference.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
	private unsafe RebarShapeDrivenAccessorWeakHandle* m_weakPtr = null;
}
}
