/*
 * Proxies a native BasicGeolocation, upcast to GeolocationBase so the base proxy stores the
 * pointer and the owned flag. The parameterless constructor takes the pointer from Module1.eqq and
 * marks it owned. Dispose runs this level's hook first and then calls the base Dispose in a
 * finally, passing the disposing flag through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;

namespace Autodesk.Revit.Proxy.DB.Geolocation
{
	internal class BasicGeolocationProxy : GeolocationBaseProxy
	{
		internal unsafe BasicGeolocationProxy(global::BasicGeolocation* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base((global::GeolocationBase*)@object, owned)
		{
		}

		internal unsafe BasicGeolocationProxy()
			: base((global::GeolocationBase*)Module1.eqq(), owned: true)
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
		/// Releases nothing at this level; the effect of Dispose comes from the base call.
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
