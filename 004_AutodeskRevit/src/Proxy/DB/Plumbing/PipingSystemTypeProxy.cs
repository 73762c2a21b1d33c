/*
 * Proxy for a native RbsPipingSystemType that relies on MEPSystemTypeProxy for ownership and
 * validity. Dispose runs this class's ReleaseUnmanagedResources hook, empty here, before the base
 * Dispose. The finally block makes the base call happen even if the hook throws.
 */
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB.Plumbing;

internal class PipingSystemTypeProxy : MEPSystemTypeProxy
{
	internal unsafe PipingSystemTypeProxy(RbsPipingSystemType* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
		: base(@object, owned)
	{
	}

	private void releaseOnDispose()
	{
		ReleaseUnmanagedResources(disposing: true);
	}

	private void releaseOnFinalize()
	{
		ReleaseUnmanagedResources(disposing: false);
	}

	internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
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
