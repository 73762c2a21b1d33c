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

	public unsafe bool IsValidObject
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool flag = ((m_pOwnedObject != null) ? true : (m_wpRefObject.isValid() ? true : false));
			GC.KeepAlive(this);
			return flag;
		}
	}

	protected unsafe FabricationServiceButton* getValidObject()
	{
		FabricationServiceButton* ptr = m_pOwnedObject;
		// With no owned object the weak reference decides; a null result ends in
		// InvalidObjectExceptionProxy rather than a null dereference.
		FabricationServiceButton* ptr2 = ((ptr != null) ? ptr : m_wpRefObject.getValidPtr());
		if (ptr2 == null)
		{
			throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIFabricationServiceButtonProxy.cpp", 519, "Autodesk::Revit::Proxy::DB::FabricationServiceButtonProxy::getValidObject"), "Cannot access disposed object of type FabricationServiceButton.");
		}
		// Keeps the proxy alive until the pointer has been read, so a finalizer cannot run
		// mid-call.
		GC.KeepAlive(this);
		return ptr2;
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
