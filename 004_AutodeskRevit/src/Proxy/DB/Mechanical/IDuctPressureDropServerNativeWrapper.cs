/*
 * Native wrapper for IDuctPressureDropServerBase on top of IExternalServerNativeWrapper. Dispose
 * calls the empty, overridable ReleaseUnmanagedResources hook for either flag. It then calls the
 * base Dispose with that flag inside finally, so the base call runs even if the hook throws.
 */
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB.Mechanical;

internal class IDuctPressureDropServerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, IDuctPressureDropServerBase
{
	private void releaseOnDispose()
	{
		ReleaseUnmanagedResources(disposing: true);
	}

	private void releaseOnFinalize()
	{
		ReleaseUnmanagedResources(disposing: false);
	}

	protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
	}

	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				releaseOnDispose();
			}
			finally
			{
				base.Dispose(true);
			}
		}
		else
		{
			try
			{
				releaseOnFinalize();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}
