/*
 * Proxies a native EngineeringGeolocation by passing it to the base as a GeolocationBase pointer
 * together with an ownership flag. The parameterless constructor wraps the pointer from
 * Module1.erj as owned. Dispose runs the empty local hook first and then base.Dispose in a
 * finally, keeping the disposing flag as given.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;

namespace Autodesk.Revit.Proxy.DB.Geolocation
{
	internal class EngineeringGeolocationProxy : GeolocationBaseProxy
	{
		internal unsafe EngineeringGeolocationProxy(global::EngineeringGeolocation* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base((global::GeolocationBase*)@object, owned)
		{
		}

		internal unsafe EngineeringGeolocationProxy()
			: base((global::GeolocationBase*)Module1.erj(), owned: true)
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
		/// Nothing to free here; all native cleanup is left to the base proxy.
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
