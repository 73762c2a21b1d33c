/*
 * Wraps a native ElectricalLoadZoneType as an ElementProxy, handing the pointer and ownership flag
 * to the base unchanged. Each Dispose branch runs RunDestructor or RunFinalizer, which call the
 * empty, overridable ReleaseUnmanagedResources. The base Dispose then runs with the same flag.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Electrical;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.Electrical;
namespace Autodesk.Revit.Proxy.DB.Electrical
{
	internal class AreaBasedLoadTypeProxy : ElementProxy
	{
		internal unsafe AreaBasedLoadTypeProxy(ElectricalLoadZoneType* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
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
					// This sits in a finally, so the base still releases if an override throws.
					base.Dispose(true);
				}
			}
			else
			{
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
