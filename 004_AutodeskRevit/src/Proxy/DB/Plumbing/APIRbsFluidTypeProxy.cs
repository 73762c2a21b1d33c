using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.Plumbing;

/// <summary>
/// Owns a native iterator; its release pairs a call to Module1.uiz with a sized delete of 32 bytes.
/// </summary>
internal class FluidTemperatureSetIteratorProxy : IDisposable
{
	protected unsafe FluidTemperatureSetIterator* m_pOwnedObject;

	internal unsafe FluidTemperatureSetIteratorProxy(FluidTemperatureSetIterator* @object)
	{
		m_pOwnedObject = @object;
		// Throws after assigning, so the field stays null and release does nothing for this
		// instance.
		if (@object == null)
		{
			throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIRbsFluidTypeProxy.cpp", 30, "Autodesk::Revit::Proxy::DB::Plumbing::FluidTemperatureSetIteratorProxy::FluidTemperatureSetIteratorProxy"), "object");
		}
	}

	internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		FluidTemperatureSetIterator* ptr = m_pOwnedObject;
		if (ptr == null)
		{
			return;
		}
		if (disposing)
		{
			FluidTemperatureSetIterator* ptr2 = ptr;
			Module1.uiz(ptr2);
			// The size passed must match the native object's allocation size; change both
			// together.
			Module1.delete(ptr2, 32uL);
		}
		else if (Module1.wrr() != null)
		{
			DiscardedObjectsHospice* hospice = Module1.twb(Module1.wrr());
			ptr = m_pOwnedObject;
			// Finalizer path: the hospice takes ownership, so the iterator is not deleted here.
			Module1.qrj(hospice, ptr);
		}
		else if (Module1.wrq())
		{
			ptr = m_pOwnedObject;
			FluidTemperatureSetIterator* ptr3 = ptr;
			if (ptr3 != null)
			{
				Module1.uiz(ptr3);
				Module1.delete(ptr3, 32uL);
			}
		}
		// Cleared on every path, so release runs at most once.
		m_pOwnedObject = null;
	}

	protected unsafe FluidTemperatureSetIterator* getValidObject()
	{
		FluidTemperatureSetIterator* ptr = m_pOwnedObject;
		if (ptr == null)
		{
			throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIRbsFluidTypeProxy.cpp", 138, "Autodesk::Revit::Proxy::DB::Plumbing::FluidTemperatureSetIteratorProxy::getValidObject"), "Cannot access disposed object of type FluidTemperatureSetIterator.");
		}
		return ptr;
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
/// Owns a native RbsFluidTemperature, either adopted from a pointer or built from values.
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
		// Temperature, viscosity and density go through in that order; swapping the arguments
		// would silently store wrong values.
		m_pOwnedObject = Module1.our(temperature, viscosity, density);
		GC.KeepAlive(this);
	}

	internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		RbsFluidTemperature* ptr = m_pOwnedObject;
		if (ptr == null)
		{
			return;
		}
		// Explicit disposal frees inline; during finalization the hospice takes the object, or it
		// is freed only when Module1.wrq() allows.
		if (disposing)
		{
			RbsFluidTemperature* ptr2 = ptr;
			Module1.utk(ptr2);
			Module1.udq(ptr2);
		}
		else if (Module1.wrr() != null)
		{
			DiscardedObjectsHospice* hospice = Module1.twb(Module1.wrr());
			ptr = m_pOwnedObject;
			Module1.qrl(hospice, ptr);
		}
		else if (Module1.wrq())
		{
			ptr = m_pOwnedObject;
			RbsFluidTemperature* ptr3 = ptr;
			if (ptr3 != null)
			{
				Module1.utk(ptr3);
				Module1.udq(ptr3);
			}
		}
		// Later getValidObject calls throw instead of using a freed pointer.
		m_pOwnedObject = null;
	}

	protected unsafe RbsFluidTemperature* getValidObject()
	{
		RbsFluidTemperature* ptr = m_pOwnedObject;
		// No weak fallback, so a null pointer here always means the object was released or never
		// set.
		if (ptr == null)
		{
			throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIRbsFluidTypeProxy.cpp", 320, "Autodesk::Revit::Proxy::DB::Plumbing::FluidTemperatureProxy::getValidObject"), "Cannot access disposed object of type RbsFluidTemperature.");
		}
		return ptr;
	}

	internal unsafe RbsFluidTemperature* getNativeObjectAsRbsFluidTemperature()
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
