/*
 * Adds only a disposal layer on top of CreateGeolocationDataProxy. Both Dispose paths call the
 * empty local hook first and then the base Dispose in a finally with the flag unchanged. All real
 * release work therefore happens in the GeolocationDataProxy root.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;

namespace Autodesk.Revit.Proxy.DB.Geolocation.Services
{
	internal partial class EngineeringGeolocationDataProxy : CreateGeolocationDataProxy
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
		/// Empty; nothing is owned at this level.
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
