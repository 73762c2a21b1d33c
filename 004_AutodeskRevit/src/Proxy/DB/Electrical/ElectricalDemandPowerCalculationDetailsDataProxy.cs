/*
 * Exposes a native ElectricalDemandPowerCalculationDetailsData in one of two modes fixed at
 * construction. In owned mode the pointer sits in m_pOwnedObject; in borrowed mode it is reached
 * through the weak link in m_wpRefObject. IsValidObject and getValidObject try the owned pointer
 * first and fall back to the link. Of the native data, only an owned object is released: by ucg
 * then delete on Dispose, or through the hospice or wrq path otherwise.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Electrical;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.Electrical;
namespace Autodesk.Revit.Proxy.DB.Electrical
{
	internal class ElectricalDemandPowerCalculationDetailsDataProxy : IDisposable
	{
		protected readonly ElectricalDemandPowerCalculationDetailsDataWeakRef m_wpRefObject;

		protected unsafe global::ElectricalDemandPowerCalculationDetailsData* m_pOwnedObject;

		/// <summary>
		/// With <paramref name="owned"/> the proxy keeps the native object and releases it on dispose;
		/// otherwise it only holds a weak link to it.
		/// </summary>
		internal unsafe ElectricalDemandPowerCalculationDetailsDataProxy(global::ElectricalDemandPowerCalculationDetailsData* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
		{
			// The weak reference exists in both modes, so Dispose can always call its Dispose; in
			// owned mode it is never assigned and stays empty.
			m_wpRefObject = new ElectricalDemandPowerCalculationDetailsDataWeakRef();
			if (owned)
			{
				m_pOwnedObject = @object;
			}
			else
			{
				m_wpRefObject.assign(@object);
			}
		}

		internal unsafe virtual void ReleaseUnmanagedResources(bool disposing)
		{
			global::ElectricalDemandPowerCalculationDetailsData* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				global::ElectricalDemandPowerCalculationDetailsData* finalizedObject;
				// On the Dispose path, ucg runs on the object before delete receives it along with
				// 96uL.
				if (disposing)
				{
					global::ElectricalDemandPowerCalculationDetailsData* disposedObject = ownedObject;
					Module1.ucg(disposedObject);
					Module1.delete(disposedObject, 96uL);
				}
				else if (Module1.wrr() != null)
				{
					global::DiscardedObjectsHospice* ownerHospice = Module1.twb(Module1.wrr());
					ownedObject = m_pOwnedObject;
					Module1.qez(ownerHospice, ownedObject);
				}
				else if (Module1.wrq())
				{
					ownedObject = m_pOwnedObject;
					finalizedObject = ownedObject;
					if (finalizedObject != null)
					{
						Module1.ucg(finalizedObject);
						Module1.delete(finalizedObject, 96uL);
					}
				}
				m_pOwnedObject = null;
			}
		}

		public unsafe bool IsValidObject
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool result;
				// An owned pointer counts as valid without asking native code. For example, after
				// Dispose on a borrowed proxy the owned pointer is null and the link field has
				// been nulled, so isValid returns false.
				if (m_pOwnedObject != null)
				{
					result = true;
				}
				else
				{
					result = m_wpRefObject.isValid();
				}
				GC.KeepAlive(this);
				return result;
			}
		}

		protected unsafe global::ElectricalDemandPowerCalculationDetailsData* getValidObject()
		{
			global::ElectricalDemandPowerCalculationDetailsData* validObject;
			global::ElectricalDemandPowerCalculationDetailsData* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				validObject = ownedObject;
			}
			else
			{
				// In borrowed mode, getValidPtr runs its validation calls before the null test
				// below.
				validObject = m_wpRefObject.getValidPtr();
			}
			if (validObject == null)
			{
				throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIElectricalDemandPowerCalculationDetailsDataProxy.cpp", 163, "Autodesk::Revit::Proxy::DB::Electrical::ElectricalDemandPowerCalculationDetailsDataProxy::getValidObject"), "Cannot access disposed object of type ElectricalDemandPowerCalculationDetailsData.");
			}
			GC.KeepAlive(this);
			return validObject;
		}

		internal unsafe global::ElectricalDemandPowerCalculationDetailsData* getNativeObjectAsElectricalDemandPowerCalculationDetailsData()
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
					// This sits in a finally, so the link is released even if releasing the owned
					// object throws; the false branch leaves the link alone.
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
}
