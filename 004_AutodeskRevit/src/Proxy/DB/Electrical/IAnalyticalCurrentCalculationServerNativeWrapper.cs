/*
 * Native wrapper for IAnalyticalCurrentCalculationServerBase, built on
 * IExternalServerNativeWrapper. Dispose sends both flags through ReleaseUnmanagedResources, which
 * is empty here for subclasses to override. It then calls the base Dispose with the same flag from
 * finally, so a hook that throws still reaches it.
 */
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB.Electrical;

internal class IAnalyticalCurrentCalculationServerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, IAnalyticalCurrentCalculationServerBase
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
