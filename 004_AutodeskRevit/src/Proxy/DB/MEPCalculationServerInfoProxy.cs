/*
 * Wraps a native MEPCalculationServerInfo that the proxy always owns, with no weak link. The
 * pointer comes from the caller or from a Module1.oow overload and stays until
 * ReleaseUnmanagedResources clears it. Every later getNativeObjectAsMEPCalculationServerInfo call
 * then throws.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB;

internal class MEPCalculationServerInfoProxy : IDisposable
{
	protected unsafe MEPCalculationServerInfo* m_pOwnedObject;

	internal unsafe MEPCalculationServerInfoProxy(MEPCalculationServerInfo* @object)
	{
		m_pOwnedObject = @object;
		// The field is set before the check, so a null argument leaves it null and construction
		// fails with ArgumentNullExceptionProxy.
		if (@object == null)
		{
			throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIMEPCalculationEnumsProxy.cpp", 30, "Autodesk::Revit::Proxy::DB::MEPCalculationServerInfoProxy::MEPCalculationServerInfoProxy"), "object");
		}
	}

	internal unsafe MEPCalculationServerInfoProxy(MEPCalculationServerInfoProxy other)
	{
		// The result of Module1.oow is not checked here; a null only shows up later as
		// InvalidObjectExceptionProxy from getValidObject.
		m_pOwnedObject = Module1.oow(other);
		GC.KeepAlive(this);
	}

	internal unsafe MEPCalculationServerInfoProxy(Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase server)
	{
		m_pOwnedObject = Module1.oow(server);
		GC.KeepAlive(this);
	}

	internal unsafe MEPCalculationServerInfoProxy()
	{
		m_pOwnedObject = Module1.oow();
		GC.KeepAlive(this);
	}

	internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Returns at once when already released, so repeated Dispose calls do nothing more.
		MEPCalculationServerInfo* ownedObject = m_pOwnedObject;
		if (ownedObject == null)
		{
			return;
		}
		if (disposing)
		{
			MEPCalculationServerInfo* disposedObject = ownedObject;
			Module1.vml(disposedObject);
			Module1.uda(disposedObject);
		}
		else if (Module1.wrr() != null)
		{
			// Without disposing, a non-null Module1.wrr() hands the object to its hospice;
			// otherwise it is deleted here only when Module1.wrq() is true.
			DiscardedObjectsHospice* hospice = Module1.twb(Module1.wrr());
			ownedObject = m_pOwnedObject;
			Module1.qmd(hospice, ownedObject);
		}
		else if (Module1.wrq())
		{
			ownedObject = m_pOwnedObject;
			MEPCalculationServerInfo* finalizedObject = ownedObject;
			if (finalizedObject != null)
			{
				Module1.vml(finalizedObject);
				Module1.uda(finalizedObject);
			}
		}
		m_pOwnedObject = null;
	}

	protected unsafe MEPCalculationServerInfo* getValidObject()
	{
		MEPCalculationServerInfo* ownedObject = m_pOwnedObject;
		if (ownedObject == null)
		{
			throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIMEPCalculationEnumsProxy.cpp", 254, "Autodesk::Revit::Proxy::DB::MEPCalculationServerInfoProxy::getValidObject"), "Cannot access disposed object of type MEPCalculationServerInfo.");
		}
		return ownedObject;
	}

	internal unsafe MEPCalculationServerInfo* getNativeObjectAsMEPCalculationServerInfo()
	{
		return getValidObject();
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both flags lead to the same release method; only the flag passed on differs.
		if (disposing)
		{
			ReleaseUnmanagedResources(disposing: true);
			return;
		}
		ReleaseUnmanagedResources(disposing: false);
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
