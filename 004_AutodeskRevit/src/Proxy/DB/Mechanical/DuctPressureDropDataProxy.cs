/*
 * Wraps a native DuctPressureDropData, owned or borrowed as the constructor's flag chooses, and
 * pairs it with the DuctPressureDropDataWeakRef defined above. Reads prefer m_pOwnedObject and
 * fall back to the link, throwing when neither yields an object. Dispose releases an owned object
 * with ubo and delete and then disposes the link, while the non-disposing path deals only with the
 * owned object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Mechanical;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.Mechanical;
namespace Autodesk.Revit.Proxy.DB.Mechanical
{
	internal class DuctPressureDropDataProxy : IDisposable
	{
		protected readonly DuctPressureDropDataWeakRef m_wpRefObject;

		protected unsafe global::DuctPressureDropData* m_pOwnedObject;

		/// <summary>
		/// With <paramref name="owned"/> the proxy keeps the native object and releases it on dispose;
		/// otherwise it only holds a weak link to it.
		/// </summary>
		internal unsafe DuctPressureDropDataProxy(global::DuctPressureDropData* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
		{
			m_wpRefObject = new DuctPressureDropDataWeakRef();
			if (owned)
			{
				m_pOwnedObject = @object;
			}
			else
			{
				// In borrowed mode, assign links the object and m_pOwnedObject stays null.
				m_wpRefObject.assign(@object);
			}
		}

		internal unsafe virtual void ReleaseUnmanagedResources(bool disposing)
		{
			global::DuctPressureDropData* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				global::DuctPressureDropData* finalizedObject;
				if (disposing)
				{
					global::DuctPressureDropData* disposedObject = ownedObject;
					// ubo runs before delete, which receives 152uL as shown.
					Module1.ubo(disposedObject);
					Module1.delete(disposedObject, 152uL);
				}
				else if (Module1.wrr() != null)
				{
					// If wrr is non-null, release is left to qed with the hospice that twb
					// returns.
					global::DiscardedObjectsHospice* ownerHospice = Module1.twb(Module1.wrr());
					ownedObject = m_pOwnedObject;
					Module1.qed(ownerHospice, ownedObject);
				}
				else if (Module1.wrq())
				{
					ownedObject = m_pOwnedObject;
					finalizedObject = ownedObject;
					if (finalizedObject != null)
					{
						Module1.ubo(finalizedObject);
						Module1.delete(finalizedObject, 152uL);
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
				if (m_pOwnedObject != null)
				{
					result = true;
				}
				else
				{
					result = m_wpRefObject.isValid();
				}
				// Keeps this proxy reachable until the result is computed.
				GC.KeepAlive(this);
				return result;
			}
		}

		protected unsafe global::DuctPressureDropData* getValidObject()
		{
			global::DuctPressureDropData* validObject;
			global::DuctPressureDropData* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				validObject = ownedObject;
			}
			else
			{
				// In borrowed mode, getValidPtr validates before returning the target.
				validObject = m_wpRefObject.getValidPtr();
			}
			if (validObject == null)
			{
				throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIDuctPressureDropDataProxy.cpp", 501, "Autodesk::Revit::Proxy::DB::Mechanical::DuctPressureDropDataProxy::getValidObject"), "Cannot access disposed object of type DuctPressureDropData.");
			}
			// Keeps the proxy reachable until the pointer is taken, so it cannot be collected
			// mid-call.
			GC.KeepAlive(this);
			return validObject;
		}

		internal unsafe global::DuctPressureDropData* getNativeObjectAsDuctPressureDropData()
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
					// The link is disposed after the owned release, even if that release throws.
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
