/*
 * Wraps a native GeolocationBoundingBox, either owned outright through m_pOwnedObject or borrowed
 * through a GeolocationBoundingBoxWeakPointer. getValidObject returns the owned pointer when
 * present and otherwise resolves the weak pointer, which throws if the target is gone.
 * IsValidObject performs the same choice without throwing. Explicit disposal frees the owned
 * object and then the weak pointer. Finalization releases only the owned object.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.Geolocation
{
	internal class GeolocationBoundingBoxProxy : IDisposable
	{
		protected readonly Autodesk.Revit.GeolocationBoundingBoxWeakPointer m_wpRefObject;

		/// <summary>
		/// Set only when this proxy owns the native box; nulled by ReleaseUnmanagedResources.
		/// </summary>
		protected unsafe global::GeolocationBoundingBox* m_pOwnedObject;

		private void OnDispose()
		{
			ReleaseUnmanagedResources(disposing: true);
			GC.SuppressFinalize(this);
		}

		private void OnFinalize()
		{
			ReleaseUnmanagedResources(disposing: false);
		}

		/// <summary>
		/// With disposing true, Module1.fqj and Module1.fqi free the object in that order.
		/// Otherwise, a non-null Module1.fuy sends the pointer to Module1.evx along with
		/// Module1.frl of that value. Failing that, the object is freed only if Module1.fux returns
		/// true.
		/// </summary>
		internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			global::GeolocationBoundingBox* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				if (disposing)
				{
					global::GeolocationBoundingBox* disposedObject = ownedObject;
					Module1.fqj(disposedObject);
					Module1.fqi(disposedObject);
				}
				else if (Module1.fuy() != null)
				{
					Module1.evx(Module1.frl(Module1.fuy()), m_pOwnedObject);
				}
				else if (Module1.fux())
				{
					global::GeolocationBoundingBox* finalizedObject = m_pOwnedObject;
					if (finalizedObject != null)
					{
						Module1.fqj(finalizedObject);
						Module1.fqi(finalizedObject);
					}
				}
				// Nulled whichever branch ran, so a second call skips everything.
				m_pOwnedObject = null;
			}
		}

		public unsafe bool IsValidObject
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				if (m_pOwnedObject != null)
				{
					return true;
				}
				// Without an owned object, validity depends only on the weak pointer.
				bool result = m_wpRefObject.isValid();
				GC.KeepAlive(this);
				return result;
			}
		}

		protected unsafe global::GeolocationBoundingBox* getValidObject()
		{
			global::GeolocationBoundingBox* validObject = ((m_pOwnedObject == null) ? m_wpRefObject.getValidPtr() : m_pOwnedObject);
			if (validObject == null)
			{
				string msg = "Cannot access disposed object of type GeolocationBoundingBox.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\gensrc\\APIGeolocationBoundingBoxProxy.cpp", 172, "Autodesk::Revit::Proxy::DB::Geolocation::GeolocationBoundingBoxProxy::getValidObject"), msg);
			}
			GC.KeepAlive(this);
			return validObject;
		}

		internal unsafe global::GeolocationBoundingBox* getNativeObjectAsGeolocationBoundingBox()
		{
			return getValidObject();
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDispose();
				}
				finally
				{
					// The finally releases the weak pointer even if ReleaseUnmanagedResources
					// throws.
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
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
