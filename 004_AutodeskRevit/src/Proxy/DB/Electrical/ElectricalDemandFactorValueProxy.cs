using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Electrical;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.Electrical;
namespace Autodesk.Revit.Proxy.DB.Electrical
{
	/// <summary>
	/// Wraps an ElectricalDemandFactorValue that this wrapper always owns. It has no weak link, so
	/// it becomes invalid only after it is released.
	/// </summary>
	internal class ElectricalDemandFactorValueProxy : IDisposable
	{
		protected unsafe global::ElectricalDemandFactorValue* m_pOwnedObject;

		/// <summary>
		/// The pointer is stored before the null check, so a null argument leaves the field null
		/// and throws.
		/// </summary>
		internal unsafe ElectricalDemandFactorValueProxy(global::ElectricalDemandFactorValue* @object)
		{
			m_pOwnedObject = @object;
			if (@object == null)
			{
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIElectricalDemandFactorValueProxy.cpp", 23, "Autodesk::Revit::Proxy::DB::Electrical::ElectricalDemandFactorValueProxy::ElectricalDemandFactorValueProxy"), "object");
			}
		}

		/// <summary>
		/// This constructor creates a new native value from a range and a factor, and the wrapper
		/// owns that value.
		/// </summary>
		internal unsafe ElectricalDemandFactorValueProxy(double minRange, double maxRange, double factor)
		{
			m_pOwnedObject = Module1.oej(minRange, maxRange, factor);
			GC.KeepAlive(this);
		}

		internal unsafe ElectricalDemandFactorValueProxy()
		{
			m_pOwnedObject = Module1.oej();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// An explicit dispose destroys the value directly. The finalizer hands it to the hospice
		/// if one exists. The field is nulled, so release happens only once.
		/// </summary>
		internal unsafe virtual void ReleaseUnmanagedResources(bool disposing)
		{
			global::ElectricalDemandFactorValue* ptr = m_pOwnedObject;
			if (ptr != null)
			{
				global::ElectricalDemandFactorValue* ptr2;
				if (disposing)
				{
					global::ElectricalDemandFactorValue* ptr3 = ptr;
					Module1.whj(ptr3);
					Module1.ubr(ptr3);
				}
				else if (Module1.wrr() != null)
				{
					global::DiscardedObjectsHospice* ownerHospice = Module1.twb(Module1.wrr());
					ptr = m_pOwnedObject;
					Module1.qeo(ownerHospice, ptr);
				}
				else if (Module1.wrq())
				{
					ptr = m_pOwnedObject;
					ptr2 = ptr;
					if (ptr2 != null)
					{
						Module1.whj(ptr2);
						Module1.ubr(ptr2);
					}
				}
				m_pOwnedObject = null;
			}
		}

		/// <summary>
		/// A null pointer here means the value was already released, so accessing it throws.
		/// </summary>
		protected unsafe global::ElectricalDemandFactorValue* getValidObject()
		{
			global::ElectricalDemandFactorValue* ptr = m_pOwnedObject;
			if (ptr == null)
			{
				throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIElectricalDemandFactorValueProxy.cpp", 220, "Autodesk::Revit::Proxy::DB::Electrical::ElectricalDemandFactorValueProxy::getValidObject"), "Cannot access disposed object of type ElectricalDemandFactorValue.");
			}
			return ptr;
		}

		internal unsafe global::ElectricalDemandFactorValue* getNativeObjectAsElectricalDemandFactorValue()
		{
			return getValidObject();
		}

		/// <summary>
		/// Both branches only release the owned value, because there is no weak link to clean up.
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
}
