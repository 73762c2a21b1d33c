/*
 * Native wrapper for IPipeFittingAndAccessoryPressureDropServerBase, built on
 * IExternalServerNativeWrapper. Dispose runs the empty, overridable ReleaseUnmanagedResources hook
 * for either flag. It then calls the base Dispose with the same flag from finally, so a hook that
 * throws still reaches it.
 */
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB.Plumbing;

internal class IPipeFittingAndAccessoryPressureDropServerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, IPipeFittingAndAccessoryPressureDropServerBase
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
