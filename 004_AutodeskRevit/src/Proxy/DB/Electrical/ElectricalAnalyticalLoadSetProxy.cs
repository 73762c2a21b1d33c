/*
 * Wraps a native ElectricalAnalyticalLoadSet as an ElementProxy, passing the pointer and owned
 * flag straight to the base. Dispose adds a hook step: ReleaseUnmanagedResources, empty here and
 * open to overrides, runs before base.Dispose. base.Dispose sits in a finally, so the base release
 * happens whatever the hook does.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Electrical;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.Electrical;
namespace Autodesk.Revit.Proxy.DB.Electrical
{
	internal class ElectricalAnalyticalLoadSetProxy : ElementProxy
	{
		internal unsafe ElectricalAnalyticalLoadSetProxy(ElectricalAnalyticalLoadSet* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base(@object, owned)
		{
		}

		private void RunDestructor()
		{
			ReleaseUnmanagedResources(disposing: true);
		}

		private void RunFinalizer()
		{
			ReleaseUnmanagedResources(disposing: false);
		}

		internal virtual void ReleaseUnmanagedResources(bool disposing)
		{
		}

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					RunDestructor();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				// With disposing false, the same order runs through RunFinalizer.
				try
				{
					RunFinalizer();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
}
