/*
 * Proxies a native DerivedGeolocation, upcast to GeolocationBase for the base proxy. The
 * parameterless constructor builds an owned proxy around the pointer returned by Module1.ere.
 * Dispose runs this class's hook and then, in a finally, base.Dispose with the same flag, so base
 * cleanup runs even if the hook throws.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;

namespace Autodesk.Revit.Proxy.DB.Geolocation
{
	internal class DerivedGeolocationProxy : GeolocationBaseProxy
	{
		internal unsafe DerivedGeolocationProxy(global::DerivedGeolocation* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base((global::GeolocationBase*)@object, owned)
		{
		}

		internal unsafe DerivedGeolocationProxy()
			: base((global::GeolocationBase*)Module1.ere(), owned: true)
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

		/// <summary>
		/// Empty hook; this layer holds no unmanaged state of its own.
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
}
