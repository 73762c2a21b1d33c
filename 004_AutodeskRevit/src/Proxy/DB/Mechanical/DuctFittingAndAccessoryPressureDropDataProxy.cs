/*
 * Gives managed code access to a native DuctFittingAndAccessoryPressureDropData, either owning it
 * or borrowing it through DuctFittingAndAccessoryPressureDropDataWeakRef. The owned pointer wins
 * whenever it is set; otherwise every read goes through the link. Release concerns only the owned
 * object: Dispose runs uaq and then delete with 56uL. The non-disposing path either passes it to
 * qdy with a hospice or releases it when wrq is true.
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
	internal class DuctFittingAndAccessoryPressureDropDataProxy : IDisposable
	{
		protected readonly DuctFittingAndAccessoryPressureDropDataWeakRef m_wpRefObject;

		protected unsafe global::DuctFittingAndAccessoryPressureDropData* m_pOwnedObject;

		/// <summary>
		/// With <paramref name="owned"/> the proxy keeps the native object and releases it on dispose;
		/// otherwise it only holds a weak link to it.
		/// </summary>
		internal unsafe DuctFittingAndAccessoryPressureDropDataProxy(global::DuctFittingAndAccessoryPressureDropData* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
		{
			// The weak reference is created even in owned mode, so Dispose can dispose it
			// unconditionally.
			m_wpRefObject = new DuctFittingAndAccessoryPressureDropDataWeakRef();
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
			global::DuctFittingAndAccessoryPressureDropData* ownedObject = m_pOwnedObject;
			// A borrowed proxy, or one already released, skips all of this.
			if (ownedObject != null)
			{
				global::DuctFittingAndAccessoryPressureDropData* finalizedObject;
				if (disposing)
				{
					global::DuctFittingAndAccessoryPressureDropData* disposedObject = ownedObject;
					Module1.uaq(disposedObject);
					Module1.delete(disposedObject, 56uL);
				}
				else if (Module1.wrr() != null)
				{
					global::DiscardedObjectsHospice* ownerHospice = Module1.twb(Module1.wrr());
					ownedObject = m_pOwnedObject;
					// In the hospice branch, the object is handed to qdy and not released here.
					Module1.qdy(ownerHospice, ownedObject);
				}
				else if (Module1.wrq())
				{
					ownedObject = m_pOwnedObject;
					finalizedObject = ownedObject;
					if (finalizedObject != null)
					{
						Module1.uaq(finalizedObject);
						Module1.delete(finalizedObject, 56uL);
					}
				}
				// The pointer is cleared whichever branch ran, including when wrq is false and no
				// release happens.
				m_pOwnedObject = null;
			}
		}

		public unsafe bool IsValidObject
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool result;
				// Any owned pointer counts as valid; for a borrowed one, the link decides.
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

		protected unsafe global::DuctFittingAndAccessoryPressureDropData* getValidObject()
		{
			global::DuctFittingAndAccessoryPressureDropData* validObject;
			global::DuctFittingAndAccessoryPressureDropData* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				validObject = ownedObject;
			}
			else
			{
				validObject = m_wpRefObject.getValidPtr();
			}
			// If either route yields null, the call ends here with InvalidObjectExceptionProxy
			// naming the type.
			if (validObject == null)
			{
				throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIDuctFittingAndAccessoryPressureDropDataProxy.cpp", 357, "Autodesk::Revit::Proxy::DB::Mechanical::DuctFittingAndAccessoryPressureDropDataProxy::getValidObject"), "Cannot access disposed object of type DuctFittingAndAccessoryPressureDropData.");
			}
			GC.KeepAlive(this);
			return validObject;
		}

		internal unsafe global::DuctFittingAndAccessoryPressureDropData* getNativeObjectAsDuctFittingAndAccessoryPressureDropData()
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
					// This sits in a finally, so the link is disposed even if the owned release
					// throws.
					m_wpRefObject.Dispose();
				}
			}
			else
			{
				// The non-disposing path touches only the owned object.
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
