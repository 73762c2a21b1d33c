/*
 * Owns a native ElectricalDemandFactorValue outright and has no weak-link mode. The pointer
 * constructor refuses null, and the other two build the object through Module1.oej, with or
 * without range and factor values. getNativeObjectAsElectricalDemandFactorValue goes through
 * getValidObject, which throws once ReleaseUnmanagedResources has cleared the pointer.
 */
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
	internal class ElectricalDemandFactorValueProxy : IDisposable
	{
		protected unsafe global::ElectricalDemandFactorValue* m_pOwnedObject;

		internal unsafe ElectricalDemandFactorValueProxy(global::ElectricalDemandFactorValue* @object)
		{
			m_pOwnedObject = @object;
			// Null is refused up front because getValidObject would later report it as a disposed
			// object.
			if (@object == null)
			{
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIElectricalDemandFactorValueProxy.cpp", 23, "Autodesk::Revit::Proxy::DB::Electrical::ElectricalDemandFactorValueProxy::ElectricalDemandFactorValueProxy"), "object");
			}
		}

		internal unsafe ElectricalDemandFactorValueProxy(double minRange, double maxRange, double factor)
		{
			// minRange, maxRange and factor go to oej as given, with no range checking in this
			// class.
			m_pOwnedObject = Module1.oej(minRange, maxRange, factor);
			GC.KeepAlive(this);
		}

		internal unsafe ElectricalDemandFactorValueProxy()
		{
			m_pOwnedObject = Module1.oej();
			GC.KeepAlive(this);
		}

		internal unsafe virtual void ReleaseUnmanagedResources(bool disposing)
		{
			global::ElectricalDemandFactorValue* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				global::ElectricalDemandFactorValue* finalizedObject;
				if (disposing)
				{
					// Dispose releases the object at once, calling whj and then ubr in that order.
					global::ElectricalDemandFactorValue* disposedObject = ownedObject;
					Module1.whj(disposedObject);
					Module1.ubr(disposedObject);
				}
				else if (Module1.wrr() != null)
				{
					global::DiscardedObjectsHospice* ownerHospice = Module1.twb(Module1.wrr());
					ownedObject = m_pOwnedObject;
					Module1.qeo(ownerHospice, ownedObject);
				}
				else if (Module1.wrq())
				{
					ownedObject = m_pOwnedObject;
					finalizedObject = ownedObject;
					if (finalizedObject != null)
					{
						Module1.whj(finalizedObject);
						Module1.ubr(finalizedObject);
					}
				}
				// This is reached on every branch, so a second call does nothing and
				// getValidObject throws from then on.
				m_pOwnedObject = null;
			}
		}

		protected unsafe global::ElectricalDemandFactorValue* getValidObject()
		{
			global::ElectricalDemandFactorValue* ownedObject = m_pOwnedObject;
			if (ownedObject == null)
			{
				throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIElectricalDemandFactorValueProxy.cpp", 220, "Autodesk::Revit::Proxy::DB::Electrical::ElectricalDemandFactorValueProxy::getValidObject"), "Cannot access disposed object of type ElectricalDemandFactorValue.");
			}
			return ownedObject;
		}

		internal unsafe global::ElectricalDemandFactorValue* getNativeObjectAsElectricalDemandFactorValue()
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
}
