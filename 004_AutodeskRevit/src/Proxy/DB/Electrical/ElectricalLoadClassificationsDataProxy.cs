/*
 * Exposes a native ElectricalLoadClassificationsData either as an owned object in m_pOwnedObject
 * or through the weak link m_wpRefObject, as the owned flag decides. Reads check the owned pointer
 * first and fall back to the link, and getValidObject throws when both yield null. Dispose(true)
 * releases an owned object with uch then uce and also disposes the link. The non-disposing path
 * only hands off or releases the owned object.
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
	internal class ElectricalLoadClassificationsDataProxy : IDisposable
	{
		protected readonly ElectricalLoadClassificationsDataWeakRef m_wpRefObject;

		protected unsafe global::ElectricalLoadClassificationsData* m_pOwnedObject;

		/// <summary>
		/// With <paramref name="owned"/> the proxy keeps the native object and releases it on dispose;
		/// otherwise it only holds a weak link to it.
		/// </summary>
		internal unsafe ElectricalLoadClassificationsDataProxy(global::ElectricalLoadClassificationsData* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
		{
			m_wpRefObject = new ElectricalLoadClassificationsDataWeakRef();
			if (owned)
			{
				m_pOwnedObject = @object;
			}
			else
			{
				// In borrowed mode, this proxy never releases the native object.
				m_wpRefObject.assign(@object);
			}
		}

		internal unsafe virtual void ReleaseUnmanagedResources(bool disposing)
		{
			global::ElectricalLoadClassificationsData* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				global::ElectricalLoadClassificationsData* finalizedObject;
				if (disposing)
				{
					global::ElectricalLoadClassificationsData* disposedObject = ownedObject;
					Module1.uch(disposedObject);
					// On the Dispose path, uch runs first and then uce, on the same pointer.
					Module1.uce(disposedObject);
				}
				else if (Module1.wrr() != null)
				{
					// Without disposing, a non-null wrr means the object is handed to qfc with the
					// hospice from twb instead of being released here.
					global::DiscardedObjectsHospice* ownerHospice = Module1.twb(Module1.wrr());
					ownedObject = m_pOwnedObject;
					Module1.qfc(ownerHospice, ownedObject);
				}
				else if (Module1.wrq())
				{
					ownedObject = m_pOwnedObject;
					finalizedObject = ownedObject;
					if (finalizedObject != null)
					{
						Module1.uch(finalizedObject);
						Module1.uce(finalizedObject);
					}
				}
				// The pointer is cleared on every branch, even when nothing was released, so a
				// repeat call finds null and returns.
				m_pOwnedObject = null;
			}
		}

		public unsafe bool IsValidObject
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool result;
				if (m_pOwnedObject != null)
				{
					result = true;
				}
				else
				{
					// For example, a borrowed proxy before Dispose returns true while the link's
					// getObject is non-null; after Dispose the link field is null, so it returns
					// false.
					result = m_wpRefObject.isValid();
				}
				GC.KeepAlive(this);
				return result;
			}
		}

		protected unsafe global::ElectricalLoadClassificationsData* getValidObject()
		{
			global::ElectricalLoadClassificationsData* validObject;
			global::ElectricalLoadClassificationsData* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				validObject = ownedObject;
			}
			else
			{
				validObject = m_wpRefObject.getValidPtr();
			}
			// Null from either source, whether an owned pointer cleared by release or a link that
			// yields null, becomes InvalidObjectExceptionProxy.
			if (validObject == null)
			{
				throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIElectricalLoadClassificationsDataProxy.cpp", 371, "Autodesk::Revit::Proxy::DB::Electrical::ElectricalLoadClassificationsDataProxy::getValidObject"), "Cannot access disposed object of type ElectricalLoadClassificationsData.");
			}
			GC.KeepAlive(this);
			return validObject;
		}

		internal unsafe global::ElectricalLoadClassificationsData* getNativeObjectAsElectricalLoadClassificationsData()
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
