/*
 * Exposes a native GeolocationJsonRecord through either an owned pointer or a weak pointer. Access
 * goes through getValidObject, which takes the owned pointer first and otherwise resolves the weak
 * pointer, throwing InvalidObjectExceptionProxy when that fails. IsValidObject reports the same
 * choice as a bool. Dispose(true) frees the owned record and then, in a finally, the weak pointer.
 * Dispose(false) frees only the owned record.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.Geolocation
{
	internal class GeolocationJsonRecordProxy : IDisposable
	{
		protected readonly Autodesk.Revit.GeolocationJsonRecordWeakPointer m_wpRefObject;

		/// <summary>
		/// Holds the record only when this proxy owns it; after release it is null and the weak
		/// pointer is used instead.
		/// </summary>
		protected unsafe global::GeolocationJsonRecord* m_pOwnedObject;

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
		/// Explicit disposal frees the record with Module1.fpv then Module1.fpu. During
		/// finalization, a non-null Module1.fuy routes the pointer to Module1.ewb with Module1.frl
		/// of that value. Otherwise the record is freed only when Module1.fux returns true, and is
		/// left untouched if it returns false.
		/// </summary>
		internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			global::GeolocationJsonRecord* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				if (disposing)
				{
					global::GeolocationJsonRecord* disposedObject = ownedObject;
					Module1.fpv(disposedObject);
					Module1.fpu(disposedObject);
				}
				else if (Module1.fuy() != null)
				{
					Module1.ewb(Module1.frl(Module1.fuy()), m_pOwnedObject);
				}
				else if (Module1.fux())
				{
					global::GeolocationJsonRecord* finalizedObject = m_pOwnedObject;
					if (finalizedObject != null)
					{
						Module1.fpv(finalizedObject);
						Module1.fpu(finalizedObject);
					}
				}
				// Reset regardless of branch, making repeated release calls harmless.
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
				// A proxy that owns nothing is valid exactly when its weak pointer reports so.
				bool result = m_wpRefObject.isValid();
				GC.KeepAlive(this);
				return result;
			}
		}

		protected unsafe global::GeolocationJsonRecord* getValidObject()
		{
			global::GeolocationJsonRecord* validObject = ((m_pOwnedObject == null) ? m_wpRefObject.getValidPtr() : m_pOwnedObject);
			if (validObject == null)
			{
				string msg = "Cannot access disposed object of type GeolocationJsonRecord.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\gensrc\\APIGeolocationJsonRecordProxy.cpp", 190, "Autodesk::Revit::Proxy::DB::Geolocation::GeolocationJsonRecordProxy::getValidObject"), msg);
			}
			GC.KeepAlive(this);
			return validObject;
		}

		internal unsafe global::GeolocationJsonRecord* getNativeObjectAsGeolocationJsonRecord()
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
					// Runs even when freeing the owned record throws, so the weak pointer is still
					// released.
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
