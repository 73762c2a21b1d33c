/*
 * Reaches a native GeographicalCoordinate through one of two routes: an owned pointer or a
 * non-owning weak pointer. getValidObject prefers the owned pointer and otherwise asks the weak
 * pointer, which throws if the target no longer exists. IsValidObject answers the same question
 * without throwing. Dispose(true) frees the owned object and then disposes the weak pointer in a
 * finally. The finalizer path touches only the owned object.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.Geolocation
{
	internal class GeographicalCoordinateProxy : IDisposable
	{
		protected readonly Autodesk.Revit.GeographicalCoordinateWeakPointer m_wpRefObject;

		/// <summary>
		/// Non-null only while this proxy owns the native object; ReleaseUnmanagedResources frees
		/// it and nulls it, and after that access goes through m_wpRefObject.
		/// </summary>
		protected unsafe global::GeographicalCoordinate* m_pOwnedObject;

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
		/// There are three cases. On explicit dispose, the object is freed directly with
		/// Module1.fqv and then Module1.fqr. On finalization, if Module1.fuy returns non-null, the
		/// pointer is passed to Module1.evn together with Module1.frl of that value. Otherwise the
		/// object is freed only when Module1.fux returns true.
		/// </summary>
		internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			global::GeographicalCoordinate* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				if (disposing)
				{
					global::GeographicalCoordinate* disposedObject = ownedObject;
					Module1.fqv(disposedObject);
					Module1.fqr(disposedObject);
				}
				else if (Module1.fuy() != null)
				{
					Module1.evn(Module1.frl(Module1.fuy()), m_pOwnedObject);
				}
				else if (Module1.fux())
				{
					global::GeographicalCoordinate* finalizedObject = m_pOwnedObject;
					if (finalizedObject != null)
					{
						Module1.fqv(finalizedObject);
						Module1.fqr(finalizedObject);
					}
				}
				// Cleared in every branch, including the one that frees nothing, so a repeated
				// call finds null and does nothing.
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
				// An owned object counts as valid without a lookup; otherwise validity is whatever
				// the weak pointer's isValid reports.
				bool result = m_wpRefObject.isValid();
				GC.KeepAlive(this);
				return result;
			}
		}

		protected unsafe global::GeographicalCoordinate* getValidObject()
		{
			global::GeographicalCoordinate* validObject = ((m_pOwnedObject == null) ? m_wpRefObject.getValidPtr() : m_pOwnedObject);
			if (validObject == null)
			{
				string msg = "Cannot access disposed object of type GeographicalCoordinate.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\gensrc\\APIGeographicalCoordinateProxy.cpp", 141, "Autodesk::Revit::Proxy::DB::Geolocation::GeographicalCoordinateProxy::getValidObject"), msg);
			}
			GC.KeepAlive(this);
			return validObject;
		}

		internal unsafe global::GeographicalCoordinate* getNativeObjectAsGeographicalCoordinate()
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
					// In a finally so the weak pointer is released even if freeing the owned
					// object throws.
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
