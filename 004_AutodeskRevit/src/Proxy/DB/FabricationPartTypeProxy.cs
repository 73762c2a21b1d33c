/*
 * Proxy for a native FabricationPartType that leaves ownership and validity to ElementTypeProxy.
 * Its Dispose runs this class's own ReleaseUnmanagedResources hook, empty here, before the base
 * Dispose. The finally block makes the base call happen even if the hook throws.
 */
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB;

internal class FabricationPartTypeProxy : ElementTypeProxy
{
	internal unsafe FabricationPartTypeProxy(FabricationPartType* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
		: base(@object, owned)
	{
	}

	/// <summary>
	/// The cast relies on the constructor having passed a FabricationPartType pointer to the base.
	/// </summary>
	internal unsafe FabricationPartType* getNativeObjectAsFabricationPartType() => (FabricationPartType*)getNativeObjectAsElement();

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
