using System;
using Autodesk.Revit.Proxy.Exceptions;

using Autodesk.Revit;
using System.Runtime.InteropServices;

// This is a generated file, please do not edit.

namespace Autodesk.Revit
{
internal class RebarHostDataWeakReference : System.IDisposable
{
	//! Finalizes an instance of the <see cref="RebarHostDataWeakReference"/> class.
	/// <remarks>Allows an object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection. </remarks>
	~RebarHostDataWeakReference()
	{
		deleteWeakPointer();
	}
	//! Releases the native weak pointer held by the RebarHostDataWeakReference.
	private unsafe void deleteWeakPointer()
	{
		try
		{
			unsafe
			{			
				RebarHostDataWeakHandle* toDelete = m_weakPtr;
				if(null != toDelete)
				{
					// invoke the native destructor:
					Module1.weakpointer_RebarHostData_Delete(toDelete, 1u);
				
				}
			}
		}
		finally
		{			
			unsafe
			{
				m_weakPtr = (RebarHostDataWeakHandle*)null;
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
	/// Releases resources of the RebarHostDataWeakReference.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
	private unsafe RebarHostDataWeakHandle* m_weakPtr = null;
}
}
