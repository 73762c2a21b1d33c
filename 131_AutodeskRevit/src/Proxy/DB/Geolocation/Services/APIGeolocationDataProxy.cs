/*
 * Proxies for native GeolocationData and its CreateGeolocationData subtype, plus two proxy
 * subclasses built on that subtype. The root proxy reaches the native object through an owned
 * pointer when it has one and through a weak pointer otherwise. Each subclass adds an empty
 * release hook and a Dispose override. That override runs its own hook first and then, in a
 * finally, the base Dispose with the same flag. Disposing any proxy here therefore walks down to
 * the root, which runs ReleaseUnmanagedResources and then disposes the weak pointer.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.Geolocation.Services
{
	internal partial class GeolocationDataProxy : IDisposable
	{
		protected readonly Autodesk.Revit.GeolocationDataWeakPointer m_wpRefObject;

		/// <summary>
		/// Non-null only while this proxy owns the native object; getValidObject then returns it
		/// directly without consulting the weak pointer.
		/// </summary>
		protected unsafe global::GeolocationData* m_pOwnedObject;

		private void OnDispose()
		{
			ReleaseUnmanagedResources(disposing: true);
			GC.SuppressFinalize(this);
		}

		private void OnFinalize()
		{
			ReleaseUnmanagedResources(disposing: false);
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
				bool result = m_wpRefObject.isValid();
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The owned pointer wins. Otherwise the weak pointer resolves the object and throws
		/// InvalidObjectExceptionProxy if it no longer exists.
		/// </summary>
		protected unsafe global::GeolocationData* getValidObject()
		{
			global::GeolocationData* validObject;
			if (m_pOwnedObject != null)
			{
				validObject = m_pOwnedObject;
			}
			else
			{
				validObject = m_wpRefObject.getValidPtr();
				if (validObject == null)
				{
					string msg = "Cannot access disposed object of type GeolocationData.";
					throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\gensrc\\APIGeolocationDataProxy.cpp", 113, "Autodesk::Revit::Proxy::DB::Geolocation::Services::GeolocationDataProxy::getValidObject"), msg);
				}
			}
			// Keeps the proxy, and the weak pointer it holds, reachable until the pointer has been
			// fetched.
			GC.KeepAlive(this);
			return validObject;
		}

		internal unsafe global::GeolocationData* getNativeObjectAsGeolocationData()
		{
			return getValidObject();
		}

		/// <summary>
		/// With disposing true, OnDispose releases resources and suppresses finalization, and the
		/// finally then disposes the weak pointer even if that throws. With disposing false, only
		/// ReleaseUnmanagedResources runs and the weak pointer is not touched.
		/// </summary>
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
	/// <summary>
	/// Adds only constructors and a disposal layer. Both constructors upcast the native
	/// CreateGeolocationData pointer to GeolocationData. One passes the owned flag through, and the
	/// other uses the base's single-argument constructor.
	/// </summary>
	internal class CreateGeolocationDataProxy : GeolocationDataProxy
	{
		internal unsafe CreateGeolocationDataProxy(global::CreateGeolocationData* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base((global::GeolocationData*)@object, owned)
		{
		}

		internal unsafe CreateGeolocationDataProxy(global::CreateGeolocationData* @object)
			: base((global::GeolocationData*)@object)
		{
		}

		private void OnDispose()
		{
			ReleaseUnmanagedResources(disposing: true);
			GC.SuppressFinalize(this);
		}

		private void OnFinalize()
		{
			ReleaseUnmanagedResources(disposing: false);
		}

		internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Runs this level's empty hook, then base.Dispose in a finally, so the root cleanup still
		/// happens if the hook throws.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDispose();
				}
				finally
				{
					base.Dispose(true);
				}
				return;
			}
			try
			{
				ReleaseUnmanagedResources(disposing: false);
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
	internal partial class AdvancedGeolocationDataProxy : CreateGeolocationDataProxy
	{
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
		/// Empty hook; this class keeps no unmanaged state at this level.
		/// </summary>
		internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDispose();
				}
				finally
				{
					base.Dispose(true);
				}
				return;
			}
			try
			{
				ReleaseUnmanagedResources(disposing: false);
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
	internal partial class BasicGeolocationDataProxy : CreateGeolocationDataProxy
	{
		private void OnDispose()
		{
			ReleaseUnmanagedResources(disposing: true);
			GC.SuppressFinalize(this);
		}

		private void OnFinalize()
		{
			ReleaseUnmanagedResources(disposing: false);
		}

		internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Same chain as the other layers: its own hook, then CreateGeolocationDataProxy's Dispose,
		/// then the root's.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDispose();
				}
				finally
				{
					base.Dispose(true);
				}
				return;
			}
			try
			{
				ReleaseUnmanagedResources(disposing: false);
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}
