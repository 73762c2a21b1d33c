/*
 * Holds two owning proxies for plumbing fluid data: one wraps a native FluidTemperatureSetIterator
 * and the other a native RbsFluidTemperature. Each keeps its pointer only in m_pOwnedObject, with
 * no weak link, and getValidObject throws InvalidObjectExceptionProxy once
 * ReleaseUnmanagedResources has cleared it. Release deletes at once on Dispose and otherwise
 * follows the hospice or Module1.wrq() rule.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.Plumbing;

internal class FluidTemperatureSetIteratorProxy : IDisposable
{
	protected unsafe FluidTemperatureSetIterator* m_pOwnedObject;

	internal unsafe FluidTemperatureSetIteratorProxy(FluidTemperatureSetIterator* @object)
	{
		m_pOwnedObject = @object;
		// The pointer is stored before the null check, so a null argument fails construction with
		// ArgumentNullExceptionProxy.
		if (@object == null)
		{
			throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIRbsFluidTypeProxy.cpp", 30, "Autodesk::Revit::Proxy::DB::Plumbing::FluidTemperatureSetIteratorProxy::FluidTemperatureSetIteratorProxy"), "object");
		}
	}

	internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// The early return covers proxies already released, so at most one deletion happens.
		FluidTemperatureSetIterator* ownedObject = m_pOwnedObject;
		if (ownedObject == null)
		{
			return;
		}
		if (disposing)
		{
			// Module1.uiz runs on the object before Module1.delete frees its storage.
			FluidTemperatureSetIterator* disposedObject = ownedObject;
			Module1.uiz(disposedObject);
			Module1.delete(disposedObject, 32uL);
		}
		else if (Module1.wrr() != null)
		{
			// Without disposing, a non-null Module1.wrr() gives a DiscardedObjectsHospice that
			// takes the object instead of it being deleted here.
			DiscardedObjectsHospice* hospice = Module1.twb(Module1.wrr());
			ownedObject = m_pOwnedObject;
			Module1.qrj(hospice, ownedObject);
		}
		else if (Module1.wrq())
		{
			// With no hospice, the object is deleted only when Module1.wrq() is true, and the
			// pointer below is cleared in every case.
			ownedObject = m_pOwnedObject;
			FluidTemperatureSetIterator* finalizedObject = ownedObject;
			if (finalizedObject != null)
			{
				Module1.uiz(finalizedObject);
				Module1.delete(finalizedObject, 32uL);
			}
		}
		m_pOwnedObject = null;
	}

	protected unsafe FluidTemperatureSetIterator* getValidObject()
	{
		FluidTemperatureSetIterator* ownedObject = m_pOwnedObject;
		if (ownedObject == null)
		{
			throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIRbsFluidTypeProxy.cpp", 138, "Autodesk::Revit::Proxy::DB::Plumbing::FluidTemperatureSetIteratorProxy::getValidObject"), "Cannot access disposed object of type FluidTemperatureSetIterator.");
		}
		return ownedObject;
	}

	internal unsafe FluidTemperatureSetIterator* getNativeObjectAsFluidTemperatureSetIterator()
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
/// <summary>
/// Owns a native RbsFluidTemperature, either taken from the caller or built from three values.
/// Release follows the same disposing, hospice and Module1.wrq() rules as the iterator proxy above.
/// </summary>
internal class FluidTemperatureProxy : IDisposable
{
	protected unsafe RbsFluidTemperature* m_pOwnedObject;

	internal unsafe FluidTemperatureProxy(RbsFluidTemperature* @object)
	{
		m_pOwnedObject = @object;
		if (@object == null)
		{
			throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIRbsFluidTypeProxy.cpp", 154, "Autodesk::Revit::Proxy::DB::Plumbing::FluidTemperatureProxy::FluidTemperatureProxy"), "object");
		}
	}

	internal unsafe FluidTemperatureProxy(double temperature, double viscosity, double density)
	{
		// Builds a native object from temperature, viscosity and density through Module1.our. The
		// result is not null-checked here, so a null would surface from getValidObject.
		m_pOwnedObject = Module1.our(temperature, viscosity, density);
		GC.KeepAlive(this);
	}

	internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		RbsFluidTemperature* ownedObject = m_pOwnedObject;
		if (ownedObject == null)
		{
			return;
		}
		// Dispose runs Module1.utk then Module1.udq on the object. Otherwise the object goes to
		// the hospice if Module1.wrr() is non-null, else it is deleted only when Module1.wrq() is
		// true.
		if (disposing)
		{
			RbsFluidTemperature* disposedObject = ownedObject;
			Module1.utk(disposedObject);
			Module1.udq(disposedObject);
		}
		else if (Module1.wrr() != null)
		{
			DiscardedObjectsHospice* hospice = Module1.twb(Module1.wrr());
			ownedObject = m_pOwnedObject;
			Module1.qrl(hospice, ownedObject);
		}
		else if (Module1.wrq())
		{
			ownedObject = m_pOwnedObject;
			RbsFluidTemperature* finalizedObject = ownedObject;
			if (finalizedObject != null)
			{
				Module1.utk(finalizedObject);
				Module1.udq(finalizedObject);
			}
		}
		m_pOwnedObject = null;
	}

	protected unsafe RbsFluidTemperature* getValidObject()
	{
		RbsFluidTemperature* ownedObject = m_pOwnedObject;
		if (ownedObject == null)
		{
			throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIRbsFluidTypeProxy.cpp", 320, "Autodesk::Revit::Proxy::DB::Plumbing::FluidTemperatureProxy::getValidObject"), "Cannot access disposed object of type RbsFluidTemperature.");
		}
		return ownedObject;
	}

	internal unsafe RbsFluidTemperature* getNativeObjectAsRbsFluidTemperature()
	{
		return getValidObject();
	}

	/// <summary>
	/// Both flags go to ReleaseUnmanagedResources; a second Dispose finds the field null and does
	/// nothing.
	/// </summary>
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
