using System;
using Autodesk.Revit.Proxy.Exceptions;

using Autodesk.Revit;
using System.Runtime.InteropServices;

// This is a generated file, please do not edit.

namespace Autodesk.Revit
{
internal class RebarContainerParameterManagerWeakReference : System.IDisposable
{
	//! Finalizes an instance of the <see cref="RebarContainerParameterManagerWeakReference"/> class.
	/// <remarks>Allows an object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection. </remarks>
	~RebarContainerParameterManagerWeakReference()
	{
		deleteWeakPointer();
	}
	//! Releases the native weak pointer held by the RebarContainerParameterManagerWeakReference.
	private unsafe void deleteWeakPointer()
	{
		try
		{
			unsafe
			{			
				RebarContainerParameterManagerWeakHandle* toDelete = m_weakPtr;
				if(null != toDelete)
				{
					// invoke the native destructor:
					Module1.weakpointer_RebarContainerParameterManager_Delete(toDelete, 1u);
				
				}
			}
		}
		finally
		{			
			unsafe
			{
				m_weakPtr = (RebarContainerParameterManagerWeakHandle*)null;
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
	/// Releases resources of the RebarContainerParameterManagerWeakReference.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
	private unsafe RebarContainerParameterManagerWeakHandle* m_weakPtr = null;
}
}
