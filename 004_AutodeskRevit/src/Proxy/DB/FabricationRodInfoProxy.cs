/*
 * Wraps a native FabricationRodInfo, either owning it or reaching it through a WeakObjectRef
 * assigned in the constructor. getNativeObjectAsFabricationRodInfo returns the owned pointer
 * first, else the weak one, and throws if the result is null. Dispose frees the owned object
 * through Module1 and then disposes the weak reference.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB;

internal class FabricationRodInfoProxy : IDisposable
{
	protected readonly WeakObjectRef m_wpRefObject;

	/// <summary>
	/// Non-null only while an owned object is held; ReleaseUnmanagedResources clears it on every
	/// path past its null check.
	/// </summary>
	protected unsafe FabricationRodInfo* m_pOwnedObject;

	/// <summary>
	/// With <paramref name="owned"/> the proxy keeps the native object and releases it on dispose;
	/// otherwise it only holds a weak link to it.
	/// </summary>
	internal unsafe FabricationRodInfoProxy(FabricationRodInfo* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		m_wpRefObject = new WeakObjectRef();
		if (owned)
		{
			m_pOwnedObject = @object;
		}
		else
		{
			m_wpRefObject.assign(@object);
		}
	}

	internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		FabricationRodInfo* ownedObject = m_pOwnedObject;
		if (ownedObject == null)
		{
			return;
		}
		// Dispose deletes at once. Without disposing, a non-null Module1.wrr() sends the object to
		// its hospice; otherwise deletion depends on Module1.wrq().
		if (disposing)
		{
			FabricationRodInfo* disposedObject = ownedObject;
			Module1.ucy(disposedObject);
			Module1.ucw(disposedObject);
		}
		else if (Module1.wrr() != null)
		{
			DiscardedObjectsHospice* hospice = Module1.twb(Module1.wrr());
			ownedObject = m_pOwnedObject;
			Module1.qjq(hospice, ownedObject);
		}
		else if (Module1.wrq())
		{
			ownedObject = m_pOwnedObject;
			FabricationRodInfo* finalizedObject = ownedObject;
			if (finalizedObject != null)
			{
				Module1.ucy(finalizedObject);
				Module1.ucw(finalizedObject);
			}
		}
		m_pOwnedObject = null;
	}

	public unsafe bool IsValidObject
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			// An owned pointer is valid without further checks; otherwise WeakObjectRef.isValid
			// decides.
			bool valid = ((m_pOwnedObject != null) ? true : (m_wpRefObject.isValid() ? true : false));
			GC.KeepAlive(this);
			return valid;
		}
	}

	protected unsafe FabricationRodInfo* getValidObject()
	{
		FabricationRodInfo* ownedObject = m_pOwnedObject;
		FabricationRodInfo* validObject = ((ownedObject != null) ? ownedObject : m_wpRefObject.getValidPtr());
		if (validObject == null)
		{
			throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIFabricationRodInfoProxy.cpp", 406, "Autodesk::Revit::Proxy::DB::FabricationRodInfoProxy::getValidObject"), "Cannot access disposed object of type FabricationRodInfo.");
		}
		GC.KeepAlive(this);
		return validObject;
	}

	internal unsafe FabricationRodInfo* getNativeObjectAsFabricationRodInfo()
	{
		return getValidObject();
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			// Disposing frees the owned object and then, in finally, the weak reference; the other
			// path leaves the weak reference alone.
			try
			{
				ReleaseUnmanagedResources(disposing: true);
			}
			finally
			{
				m_wpRefObject.Dispose();
			}
		}
		else
		{
			ReleaseUnmanagedResources(disposing: false);
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
