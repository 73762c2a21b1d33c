using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB;

/// <summary>
/// Owns its native object outright; with no weak reference, a null pointer always means the object
/// was disposed.
/// </summary>
internal class MEPCalculationServerInfoProxy : IDisposable
{
	protected unsafe MEPCalculationServerInfo* m_pOwnedObject;

	internal unsafe MEPCalculationServerInfoProxy(MEPCalculationServerInfo* @object)
	{
		m_pOwnedObject = @object;
		// The field is assigned before the check, so a null argument leaves a null pointer that
		// release simply skips.
		if (@object == null)
		{
			throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIMEPCalculationEnumsProxy.cpp", 30, "Autodesk::Revit::Proxy::DB::MEPCalculationServerInfoProxy::MEPCalculationServerInfoProxy"), "object");
		}
	}

	internal unsafe MEPCalculationServerInfoProxy(MEPCalculationServerInfoProxy other)
	{
		// The copy gets its own native object, which this proxy then owns and frees.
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
		MEPCalculationServerInfo* ptr = m_pOwnedObject;
		if (ptr == null)
		{
			return;
		}
		// Finalization never frees inline when a hospice is available; the object is queued for
		// later cleanup instead.
		if (disposing)
		{
			MEPCalculationServerInfo* ptr2 = ptr;
			Module1.vml(ptr2);
			Module1.uda(ptr2);
		}
		else if (Module1.wrr() != null)
		{
			DiscardedObjectsHospice* hospice = Module1.twb(Module1.wrr());
			ptr = m_pOwnedObject;
			Module1.qmd(hospice, ptr);
		}
		else if (Module1.wrq())
		{
			ptr = m_pOwnedObject;
			MEPCalculationServerInfo* ptr3 = ptr;
			if (ptr3 != null)
			{
				Module1.vml(ptr3);
				Module1.uda(ptr3);
			}
		}
		// Makes a repeated release a no-op.
		m_pOwnedObject = null;
	}

	protected unsafe MEPCalculationServerInfo* getValidObject()
	{
		MEPCalculationServerInfo* ptr = m_pOwnedObject;
		// No fallback exists here, so disposal makes every later access throw.
		if (ptr == null)
		{
			throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIMEPCalculationEnumsProxy.cpp", 254, "Autodesk::Revit::Proxy::DB::MEPCalculationServerInfoProxy::getValidObject"), "Cannot access disposed object of type MEPCalculationServerInfo.");
		}
		return ptr;
	}

	internal unsafe MEPCalculationServerInfo* getNativeObjectAsMEPCalculationServerInfo()
	{
		return getValidObject();
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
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
