/*
 * Disposal layer for a proxy built on CreateGeolocationDataProxy. It keeps no state of its own
 * here, and its release hook is empty. Dispose runs that hook and then delegates to the base with
 * the same disposing flag, in a finally, so base cleanup is not skipped if the hook throws.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.Geolocation.Services
{
	internal partial class DerivedGeolocationDataProxy : CreateGeolocationDataProxy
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
		/// No-op; the native object and weak pointer are released further down the chain.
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
