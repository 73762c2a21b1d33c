using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB;

internal partial class FabricationServiceButtonProxy : IDisposable
{
	/// <summary>
	/// The owned pointer takes precedence over this weak reference in IsValidObject and
	/// getValidObject.
	/// </summary>
	protected readonly FabricationServiceButtonWeakRef m_wpRefObject;

	protected unsafe FabricationServiceButton* m_pOwnedObject;

	/// <summary>
	/// With <paramref name="owned"/> the proxy keeps the native object and releases it on dispose;
	/// otherwise it only holds a weak link to it.
	/// </summary>
	internal unsafe FabricationServiceButtonProxy(FabricationServiceButton* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		m_wpRefObject = new FabricationServiceButtonWeakRef();
		if (owned)
		{
			m_pOwnedObject = @object;
		}
		else
		{
			m_wpRefObject.assign(@object);
		}
	}

	/// <summary>
	/// Dispose deletes an owned object at once. The finalizer hands it to the hospice when there
	/// is one and deletes it itself only while a transaction rolls back. A weak link owns nothing.
	/// </summary>
	internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		FabricationServiceButton* ownedObject = m_pOwnedObject;
		if (ownedObject == null)
		{
			return;
		}
		if (disposing)
		{
			Module1.FabricationServiceButton_Delete(ownedObject);
		}
		else if (Module1.wrr() != null)
		{
			Module1.DiscardedObjectsHospice_scheduleDelete_FabricationServiceButton(Module1.twb(Module1.wrr()), ownedObject);
		}
		else if (Module1.wrq())
		{
			Module1.FabricationServiceButton_Delete(ownedObject);
		}
		m_pOwnedObject = null;
	}

	public unsafe bool IsValidObject
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool valid = ((m_pOwnedObject != null) ? true : (m_wpRefObject.isValid() ? true : false));
			GC.KeepAlive(this);
			return valid;
		}
	}

	protected unsafe FabricationServiceButton* getValidObject()
	{
		FabricationServiceButton* ownedObject = m_pOwnedObject;
		// With no owned object the weak reference decides; a null result ends in
		// InvalidObjectExceptionProxy rather than a null dereference.
		FabricationServiceButton* validObject = ((ownedObject != null) ? ownedObject : m_wpRefObject.getValidPtr());
		if (validObject == null)
		{
			throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIFabricationServiceButtonProxy.cpp", 519, "Autodesk::Revit::Proxy::DB::FabricationServiceButtonProxy::getValidObject"), "Cannot access disposed object of type FabricationServiceButton.");
		}
		// Keeps the proxy alive until the pointer has been read, so a finalizer cannot run
		// mid-call.
		GC.KeepAlive(this);
		return validObject;
	}

	internal unsafe FabricationServiceButton* getNativeObjectAsFabricationServiceButton()
	{
		return getValidObject();
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				ReleaseUnmanagedResources(disposing: true);
			}
			finally
			{
				// In a finally so the weak reference is released even if freeing the owned object
				// throws.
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
